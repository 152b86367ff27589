/*
 * Routes EasyTouch gestures according to GameStateController's current state. In PuzzleSolving
 * they are forwarded to the puzzle controller's Filtered_ methods, and in ReadingNarration taps
 * advance the narration. In SearchingForPhotograph, a touch zooms the camera in and each held
 * frame steers a camera target from the finger, aims a hint pointer and builds lock progress while
 * the view stays inside the diorama search collider; DoTrackComplete then reveals the photograph
 * and loads the puzzle. In AwaitingPhotographDeposit, a vertical drag lifts the photo and touch-up
 * decides, by distance or velocity, whether it is deposited. Init must run before gestures arrive,
 * and PrepareNextRiddle positions the search target ahead of each search.
 */
using Assets.Scripts;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using HedgehogTeam.EasyTouch;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Lives as a scene component reached through the static Get(); the handlers share the lock
/// counters, MagnetVector and InTouchLifecycle, so those must be reset through LoseSearchTracking
/// whenever a search touch ends.
/// </summary>
public class PuzzlePhotographsInputHandler : MonoBehaviour
{
    /// <summary>
    /// Private and assigned only in Init, so it stays null, and every handler that forwards to it
    /// fails, until Init has run.
    /// </summary>
    private PuzzleControllerBase PhotoPuzzleController;
    public ZoomedCameraController tempCamera;
    public GameObject zoomedCameraTarget;

    public SpriteRenderer BasePhotograph;
    public Image ViewFinderObject;

    public Image ZoomedViewfinder;
    public Image FrameObject;
    public Image WholeFrameScreenObject;

    public GameObject DioramaSearchTarget;
    private BoxCollider2D DioramaSearchCollider;
    public DioramaCameraBlurrer dioramaBlurrer;
    public Image FullDioramaViewfinder;
    public Image FullDioramaRecSign;
    public Image ZoomedDioramaViewfinder;
    public Image LandscapeHintPointer;
    public Image LandscapeTaker;
    bool ActuallyPortrait;
    public GameObject PortraitChromes;
    public Riddler LandscapeRiddler;
    public Riddler PortraitRiddler;

    public RectTransform ZoomCanvas;
    public RectTransform MainSubcanvas;

    public Image OverlayCameraTL;
    /// <summary>
    /// Captured in Init from the overlay corner images; LandscapeZoomOut tweens each corner back to
    /// these local positions after a zoom.
    /// </summary>
    public Vector3 TLStartPos;

    public Image OverlayCameraTR;
    public Vector3 TRStartPos;

    public Image OverlayCameraBL;
    public Vector3 BLStartPos;

    public Image OverlayCameraBR;
    public Vector3 BRStartPos;

    /// <summary>
    /// Hold the return tweens LandscapeZoomOut starts for the four overlay corners, so that
    /// TouchDown in scrolling window mode can kill them before placing the corners itself each
    /// frame.
    /// </summary>
    public Tween o1;
    public Tween o2;
    public Tween o3;
    public Tween o4;

    public GameObject LandscapeSubs;
    /// <summary>
    /// Chooses between zooming the main camera (true) and the tempCamera path when a search touch
    /// ends; it is set true both here and in Init.
    /// </summary>
    bool LandscapeHack = true;

    /// <summary>
    /// True from a search or deposit touch start until its touch up or a completed lock; TouchDown
    /// replays TouchStart when it finds this false.
    /// </summary>
    public bool InTouchLifecycle;

    /// <summary>
    /// Seconds the view must stay inside the search collider before lock progress starts;
    /// CheckTargetBounds overwrites it with 0.8 in landscape and 0.6 in portrait on every call.
    /// </summary>
    float prelockCap = 0.55f;
    /// <summary>
    /// Seconds of continued lock needed to finish; lock fraction is progress divided by this, so 1
    /// second of lock reads as 0.5.
    /// </summary>
    float targetLockCap = 2f;

    public Tweener LandscapeReturnTweener;

    public SpriteRenderer SearcherFrameSprite;
    public SpriteRenderer ClippedSearcherSprite;
    public Camera MainCamera;
    public Image SearchHintPointer;
    public Transform LookAtHelper;
    public bool DoneHintHelperBounce;
    public bool tempDeleteThisVariabler;

    public GameObject LandscapeHelperL;
    public GameObject LandscapeHelperR;
    public GameObject LandscapeHelperT;
    public GameObject LandscapeHelperB;

    public GameObject ViewfinderChromeParent;

    public AnimationCurve PortraitWindowCurve;
    public Vector3 CurrentPortraitSearchPos;
    public GameObject TestObject; //for debug

    public Camera UnblurredCamera;

    float SearchRadius = 0.45f;

    /// <summary>
    /// Both counters are in seconds, grow by Time.deltaTime per held frame inside the collider, and
    /// return to zero in LoseSearchTracking.
    /// </summary>
    float currentPrelockProgress = 0f;
    float currentTargetLockProgress = 0f;

    float PercentLockProg;

    /// <summary>
    /// Offset added to the camera target and the portrait search point on every held frame;
    /// CheckTargetBounds grows it toward the collider centre while locked, pulling the view onto
    /// the target, and LoseSearchTracking zeroes it.
    /// </summary>
    Vector3 MagnetVector = Vector3.zero;

    float fullyRetractedYPosition = -7f;
    float fullyExtendedYPosition = -6f;

    /// <summary>
    /// Ensures the rollover sound and punch scale play once per lock; cleared by LoseSearchTracking
    /// and DoTrackComplete.
    /// </summary>
    bool donePunch = false;

    public AnimationCurve TakerScaleCurve;

    /// <summary>
    /// Y of the deposit touch start as a fraction of screen height, the origin used by
    /// DoDepositSwipeHandling.
    /// </summary>
    public float StartSwipeYPercent;

    public bool RewinderWatcherTriggered;

    /// <summary>
    /// Local Y of the photograph at rest and fully lifted during the deposit drag; the drag
    /// interpolates between these two.
    /// </summary>
    float preDepositRetractedYPosition = 0f;
    float preDepositExtendedYPosition = 1f;

    public SpriteRenderer RealPhoto;
    public SpriteRenderer PhotoFrame;

    public HorizontalScrollSnap RewinderSnapper;

    /// <summary>
    /// Cache filled lazily by Get().
    /// </summary>
    public static PuzzlePhotographsInputHandler instance = null;

    public SettingsMenu LiveSettings;

    public GameObject UnblurredCanvasParent;

    public Riddler TheRiddler;

    /// <summary>
    /// Returns LandscapeRiddler in both orientations.
    /// </summary>
    public Riddler GetRiddler()
    {
        return LandscapeRiddler;
    }

  /// <summary>
  /// Caches the collider, puzzle controller and blurrer, hides the zoomed viewfinder and records
  /// the overlay corner home positions. In landscape it places the four portrait corner images at
  /// the screen projections of the helper edges, pushed 6 units outward along their own axes, then
  /// sizes ZoomCanvas to 90% of the TR-to-BL span divided by the canvas scaleFactor. Example: a
  /// 1000 by 800 span with scaleFactor 2 gives 0.9 × 1000 / 2 = 450 by 0.9 × 800 / 2 = 360.
  /// </summary>
  public   void Init()
    {
        LandscapeHack = true;
        DioramaSearchCollider = DioramaSearchTarget.GetComponent<BoxCollider2D>();
        
        PhotoPuzzleController = GameStateController.Get().PuzzleController;

        dioramaBlurrer = Camera.main.GetComponent<DioramaCameraBlurrer>();

        ZoomedDioramaViewfinder.SetA(0f);

        TLStartPos = OverlayCameraTL.transform.localPosition;
        TRStartPos = OverlayCameraTR.transform.localPosition;
        BRStartPos = OverlayCameraBR.transform.localPosition;
        BLStartPos = OverlayCameraBL.transform.localPosition;

        if (CameraLoader.Get().IsLandscape())
        {
            var upc = CameraLoader.Get().UnblurredCanvas;

            var tl = CameraLoader.Get().PortraitTL;
            var tr = CameraLoader.Get().PortraitTR;
            var br = CameraLoader.Get().PortraitBR;
            var bl = CameraLoader.Get().PortraitBL;


            var l = CameraLoader.Get().HelperL;
            var t = CameraLoader.Get().HelperT;
            var r = CameraLoader.Get().HelperR;
            var b = CameraLoader.Get().HelperB;


            float mult = 1f;
            // Each corner combines one horizontal helper x with one vertical helper y, here left
            // and top, projected to a screen point through the main camera.
            Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(l.transform.position.x, t.transform.position.y, 0));
            tl.transform.position = screenPosition * mult;
            tl.transform.Translate(-6f, 6f, 0f);

            Vector2 screenPosition2 = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(r.transform.position.x, t.transform.position.y, 0));
            tr.transform.position = screenPosition2 * mult;
            tr.transform.Translate(6f, 6f, 0f);

            Vector2 screenPosition3 = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(r.transform.position.x, b.transform.position.y, 0));
            br.transform.position = screenPosition3 * mult;
            br.transform.Translate(6f, -6f, 0f);


            Vector2 screenPosition4 = RectTransformUtility.WorldToScreenPoint(Camera.main, new Vector3(l.transform.position.x, b.transform.position.y, 0));
            bl.transform.position = screenPosition4 * mult;
            bl.transform.Translate(-6f, -6f, 0f);


            var f = tr.transform.position - bl.transform.position;
            f *= 0.9f;
            Debug.Log("boundso n this one is " + f.x + "," + f.y);
            // Dividing by scaleFactor converts the screen-space span into the canvas's own units
            // before it becomes a sizeDelta.
            float SF = 1 / upc.scaleFactor;
            ZoomCanvas.sizeDelta = new Vector2(f.x * SF, f.y * SF);

        }



      }

    /// <summary>
    /// Subscribes every gesture handler; OnDisable removes them with fresh delegates, which works
    /// because delegate equality compares target and method.
    /// </summary>
    private void OnEnable()
    {
        EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler(HandleStartSwipe);
        EasyTouch.On_Swipe += new EasyTouch.SwipeHandler(HandleSwipe);
        EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(HandleEndSwipe);

        EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(EasyTouch_On_TouchStart);
        EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(EasyTouch_On_TouchDown);
        EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(EasyTouch_On_TouchUp);
        EasyTouch.On_SimpleTap += new EasyTouch.SimpleTapHandler(EasyTouch_On_SimpleTap);

    }



    /// <summary>
    /// Ignores gestures InputDefender rejects, then dispatches on the current game state; in search
    /// and deposit states it opens a touch lifecycle that TouchUp or DoTrackComplete closes.
    /// </summary>
    void EasyTouch_On_TouchStart(Gesture gesture)
    {

        if (!InputDefender.Get().
            ShouldProcessGesture(gesture))
        {
            return;
        }


        if (GameStateController.Get().CurrentState == GameState.PuzzleSolving)
        {
            PhotoPuzzleController.Filtered_TouchStart(gesture);
        }
        else if (GameStateController.Get().CurrentState == GameState.ReadingNarration)
        {

            DoNarrationTapChecks();
        }
        else if (GameStateController.Get().CurrentState == GameState.AwaitingPhotographDeposit)
        {
            Debug.Log("Touchstart true");
            this.InTouchLifecycle = true;
            InTouchLifecycle = true;
            int ScreenHeight = Screen.height;
            // Example: a touch at y = 300 on a 1200-pixel-high screen stores 0.25.
            StartSwipeYPercent = gesture.position.y / ScreenHeight;

        }
        else if (GameStateController.Get().CurrentState == GameState.SearchingForPhotograph)
        {
            Debug.Log("Touchstart true");
            this.InTouchLifecycle = true;

            // The riddle is shown again on every search touch start; TouchUp and DoTrackComplete
            // fade TheRiddler out.
            GetRiddler().RiddleMeThis(PhotoPuzzleController.CurrentPuzzleDefinition);



            if (LandscapeHack)
            {

                // Zooms to a quarter of the best orthographic size in landscape (4× magnification)
                // and to half in portrait (2×), over 0.2 seconds; LandscapeZoomOut restores the
                // full size.
                if (CameraLoader.Get().IsLandscape())
                {
                    Camera.main.DOOrthoSize(
                        CameraLoader.Get().BestOrthoSize * 0.25f,
                        0.2f);
                }
                else
                {
                    Camera.main.DOOrthoSize(
                        CameraLoader.Get().BestOrthoSize * 0.5f,
                        0.2f);
                }


                FullDioramaViewfinder.DOFade(0f, 0.1f);
                FullDioramaRecSign.DOFade(0f, 0.1f);


                ZoomedDioramaViewfinder.DOFade(1f, 0.1f);


                // A short blur masks the zoom and is stopped after 0.5 seconds, while the
                // viewfinder effects blur stays on until LandscapeZoomOut stops it.
                dioramaBlurrer.StartBlur(0.4f, 0.3f, 0.3f);
                dioramaBlurrer.StartViewfinderEffectsBlur();


                StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(dioramaBlurrer.StopBlur, 0.5f));


                // DoTrackComplete scales LandscapeTaker up to 1.6 and then to zero, so its scale
                // is restored here before a new search touch can fill it.
                LandscapeTaker.transform.localScale = Vector3.one * 0.79f;

                Cursor.visible = false;
                Jukebox.Get().Play("ZoomIn", SoundType.SoundEffect);
                MangifierHinter.Get().Away();
            }



        }
    }

    /// <summary>
    /// Only PuzzleSolving uses simple taps; every other state ignores them.
    /// </summary>
    void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        if (!InputDefender.Get().
                        ShouldProcessGesture(gesture))
        {
            return;
        }

        if (GameStateController.Get().CurrentState == GameState.PuzzleSolving)
        {
            PhotoPuzzleController.Filtered_SimpleTap(gesture);
        }
    }

    /// <summary>
    /// A CurrentIndex of -1 means no narration is active and taps do nothing. A tap while a line is
    /// still animating finishes it, except in the special preventer puzzle, while a tap on a
    /// finished line plays the skip sound and advances. Past the last text, FinishNarrationTaps
    /// closes the narration; otherwise the next text and clip start through GoWith.
    /// </summary>
    public void DoNarrationTapChecks()
    {
        NarrationController c = NarrationController.Get();
        PuzzleControllerBase pcb = GameStateController.Get().PuzzleController;
        PuzzleDefinitionBase d = pcb.CurrentPuzzleDefinition;


        // Puzzle 8 of the preventer set gets unskippable lines and its own per-line delays.
        bool IsPreventerSpecial = (d is PreventerPuzzleDefinition && d.PuzzleIndex == 8);

        if (c.CurrentIndex != -1)
        {

            if (c.IsCurrentlyAnimating())
            {
                if (!IsPreventerSpecial)
                {
                    c.ForceFinishAnimation(d.NarrationTexts[c.CurrentIndex]);
                }

            }
            else
            {
                Jukebox.Get().Play("SpeechSkip", SoundType.SoundEffect);

                // The index is advanced before the bounds check, so tapping past a list of 3 texts
                // moves it to 3, which equals Count and ends the narration.
                c.CurrentIndex++;

                if (c.CurrentIndex >= d.NarrationTexts.Count)
                {
                    FinishNarrationTaps(c, pcb, d);
                }
                else
                {
                    float f = 0f;
                    if (c.CurrentIndex == 1)
                    {
                        f = 2f;
                    }

                    // In the special puzzle the delay passed to GoWith depends on the new index: 5
                    // for index 1, 2 for indices 2 and 3, 3 for indices 4 and 5, and 0 beyond; the
                    // other branch always passes 0.
                    if (IsPreventerSpecial)
                    {
                        if (c.CurrentIndex == 1)
                        {
                            f = 5f;
                        }
                        if (c.CurrentIndex == 2)
                        {
                            f = 2f;
                        }
                        if (c.CurrentIndex == 3)
                        {
                            f = 2f;
                        }

                        if (c.CurrentIndex == 4)
                        {
                            f = 3f;
                        }
                        if (c.CurrentIndex == 5)
                        {
                            f = 3f;
                        }

                        

                        if (c.CurrentIndex == 4)
                        {
                            var particu = GameObject.Find
                               ("ObscurerParticles").GetComponent<ParticleSystem>();

                            var emi = particu.emission;
                            emi.enabled = false;
                            Destroy(particu.gameObject, 8f);

                            StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() =>
                            {
                                Jukebox.Get().CueMusic(null, true);
                            }, 0.5f));
                            StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() =>
                            {
                                Jukebox.Get().Play("StingerPreventer", SoundType.Stinger);
                            }, 0.2f));

                            StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() =>
                            {
                                Jukebox.Get().CueMusic(PreventerJukebox.Get().BadTrack, true);
                            }, 5f));
                        }


                        c.GoWith(d.NarrationTexts[c.CurrentIndex], d.NarrationClips[c.CurrentIndex], f);

                    }
                    else
                    {

                        c.GoWith(d.NarrationTexts[c.CurrentIndex], d.NarrationClips[c.CurrentIndex], 0f);
                    }




                }




            }



        }
    }

    /// <summary>
    /// Hides the narration and sets its index to -1, so DoNarrationTapChecks ignores later taps,
    /// then lets the puzzle controller finish the photo reveal.
    /// </summary>
    private void FinishNarrationTaps(NarrationController narrationController, PuzzleControllerBase puzzleController, PuzzleDefinitionBase CurrentPuzzleDefinition)
    {
        narrationController.Disappear();
        narrationController.CurrentIndex = -1;
        puzzleController.FinishPhotoReveal();

        // Puzzles 1 and 2 of the alchemist and athlete controllers each spawn their diorama's
        // second tutorial prefab.
        if ((CurrentPuzzleDefinition.PuzzleIndex == 1 && PhotoPuzzleController is AlchemistPuzzleController) ||
            (
            CurrentPuzzleDefinition.PuzzleIndex == 2 && PhotoPuzzleController is AlchemistPuzzleController))
        {
            Instantiate(AlchemistBossMan.Get().AlchTutor2Prefab);
        }
        if ((CurrentPuzzleDefinition.PuzzleIndex == 1 && PhotoPuzzleController is AthletePuzzleController) ||
           (
           CurrentPuzzleDefinition.PuzzleIndex == 2 && PhotoPuzzleController is AthletePuzzleController))
        {
            Instantiate(AthleteBossMan.Get().AlchTutor2Prefab);
        }

    }

    /// <summary>
    /// Forwards to the puzzle controller in PuzzleSolving. In the deposit state it closes the
    /// lifecycle and lets DoDepositSwipeHandling decide on a deposit. In the search state it zooms
    /// out, fades the riddle and resets all lock progress, so an unfinished lock never carries over
    /// to the next touch.
    /// </summary>
    void EasyTouch_On_TouchUp(Gesture gesture)
    {
        if (!InputDefender.Get().
            ShouldProcessGesture(gesture))
        {
            return;
        }

        if (GameStateController.Get().CurrentState == GameState.PuzzleSolving)
        {
            PhotoPuzzleController.Filtered_TouchUp(gesture);
        }
        else
        {

            var state = GameStateController.Get().CurrentState;

            if (state == GameState.AwaitingPhotographDeposit)
            {
                Debug.Log("removing touchlifecycle");
                this.InTouchLifecycle = false;

                DoDepositSwipeHandling(gesture, true);
            }
            else if (GameStateController.Get().CurrentState == GameState.SearchingForPhotograph)
            {
                if (GameStateController.Get().CurrentState == GameState.SearchingForPhotograph)
                {
                    Debug.Log("removing touchlifecycle");
                    this.InTouchLifecycle = false;

                    if (LandscapeHack)
                    {
                        Cursor.visible = true;
                        LandscapeZoomOut();
                        TheRiddler.FadeOut();

                        Jukebox.Get().Play("ZoomOut", SoundType.SoundEffect);
                        LoseSearchTracking();
                    }
                    else
                    {
                        Debug.Log("coming out...");

                        tempCamera.gameObject.SetActive(false);
                        dioramaBlurrer.StopBlur();

                        Cursor.visible = true;

                        Jukebox.Get().Play("ZoomOut", SoundType.SoundEffect);
                        SearcherFrameSprite.gameObject.SetActive(false);
                        LoseSearchTracking();
                    }




                }
            }
        }
    }

    /// <summary>
    /// Undoes the search zoom: restores the orthographic size, swaps the viewfinder images back,
    /// moves the camera to (0, 0, -100) and briefly blurs. It is called on touch up and when
    /// DoTrackComplete's sequence ends.
    /// </summary>
    void LandscapeZoomOut()
    {
        Cursor.visible = true;
        Camera.main.DOOrthoSize(CameraLoader.Get().BestOrthoSize, 0.2f);


        FullDioramaViewfinder.DOFade(1f, 0.1f);
        FullDioramaRecSign.DOFade(1f, 0.1f);


        ZoomedDioramaViewfinder.DOFade(0f, 0.1f);
        // The return move is kept so TouchDown can kill it if a new drag starts within its 0.1
        // seconds.
        LandscapeReturnTweener = Camera.main.transform.DOMove(new Vector3(0f, 0f, -100f), 0.1f);

        dioramaBlurrer.StopViewfinderEffectsBlur();

        dioramaBlurrer.StartBlur(0.05f, 0.001f, 0.05f);
        StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(dioramaBlurrer.StopBlur, 0.2f));


        // Portrait only: the chrome corners return to their home positions and the overlay images
        // return to the start positions recorded in Init, and the chrome parent goes back from the
        // 0.5 scale used while zoomed to 1.
        if (!CameraLoader.Get().IsLandscape())
        {
            var loader = CameraLoader.Get();

            var _tl = loader.ViewFinderTopLeftChrome;
            var _tr = loader.ViewFinderTopRightChrome;
            var _bl = loader.ViewFinderBottomLeftChrome;
            var _br = loader.ViewFinderBottomRightChrome;

     



            _tl.transform.DOLocalMove(CameraLoader.Get().ViewFinderTopLeftHomePosition, 0.2f);
            _tr.transform.DOLocalMove(CameraLoader.Get().ViewFinderTopRightHomePosition, 0.2f);
            _bl.transform.DOLocalMove(CameraLoader.Get().ViewFinderBottomLeftHomePosition, 0.2f);
            _br.transform.DOLocalMove(CameraLoader.Get().ViewFinderBottomRightHomePosition, 0.2f);


            var _tlp = RectTransformUtility.WorldToScreenPoint(Camera.main, CameraLoader.Get().ViewFinderTopLeftHomePosition);
            var _trp = RectTransformUtility.WorldToScreenPoint(Camera.main, CameraLoader.Get().ViewFinderTopRightHomePosition);
            var _brp = RectTransformUtility.WorldToScreenPoint(Camera.main, CameraLoader.Get().ViewFinderBottomRightHomePosition);
            var _blp = RectTransformUtility.WorldToScreenPoint(Camera.main, CameraLoader.Get().ViewFinderBottomLeftHomePosition);
            Debug.Log("returning to tlstartpos of " + TLStartPos);
            o1 = this.OverlayCameraTL.transform.DOLocalMove(TLStartPos, 0.2f);
            o2 = this.OverlayCameraTR.transform.DOLocalMove(TRStartPos, 0.2f);
            o3 = this.OverlayCameraBL.transform.DOLocalMove(BLStartPos, 0.2f);
            o4 = this.OverlayCameraBR.transform.DOLocalMove(BRStartPos, 0.2f);


            _tr.transform.parent.DOScale(Vector3.one * 1f, 0.2f);
        }

        LandscapeHintPointer.DOFade(0f, 0.01f);
    }

    /// <summary>
    /// Clears everything a lock builds up: the punch flag, the magnet pull, the shutter sound, both
    /// progress counters and the taker fill. CheckTargetBounds calls it on every frame the view is
    /// outside the collider.
    /// </summary>
    void LoseSearchTracking()
    {
        donePunch = false;
        MagnetVector = Vector3.zero;
        Jukebox.Get().StopShutterTrack();
        currentTargetLockProgress = 0f;
        currentPrelockProgress = 0f;

        LandscapeTaker.enabled = false;
        LandscapeTaker.fillAmount = 0f;


    }

    /// <summary>
    /// Runs on every frame a finger is held. In the deposit state it moves the photo with the
    /// finger. In the search state it maps the finger position onto the camera target, places the
    /// portrait window chrome, updates the hint pointer and then checks for a lock.
    /// </summary>
    void EasyTouch_On_TouchDown(Gesture gesture)
    {
        if (!InputDefender.Get().
            ShouldProcessGesture(gesture))
        {
            return;
        }

        if (GameStateController.Get().CurrentState == GameState.PuzzleSolving)
        {
            PhotoPuzzleController.Filtered_Touchdown(gesture);
        }
        else if (GameStateController.Get().CurrentState == GameState.AwaitingPhotographDeposit)
        {
            if (!this.InTouchLifecycle)
            {
                Debug.Log("dodgy sitch");
                // Replays TouchStart when this touch was never marked, for example when it began
                // under another state, so the start Y or the zoom-in exist before the drag logic
                // uses them.
                EasyTouch_On_TouchStart(gesture);
            }

            DoDepositSwipeHandling(gesture, false);


        }
        else if (GameStateController.Get().CurrentState == GameState.SearchingForPhotograph)
        {
            if (!this.InTouchLifecycle)
            {
                Debug.Log("dodgy sitch");
                EasyTouch_On_TouchStart(gesture);
            }

            if (LandscapeHack)
            {
                if (tempDeleteThisVariabler)
                {
                    // When this flag is set the whole search frame is skipped, including the hint
                    // pointer and the lock check.
                    return;
                }



                // Finger position as 0–1 fractions of the screen; Y is then reshaped by
                // PortraitWindowCurve.
                var procentX = gesture.position.x / Screen.width;
                var procentY = gesture.position.y / Screen.height;

                procentY = PortraitWindowCurve.Evaluate(procentY);

                float helperVerticalMod = 2f;
                float helperVerticalMod2 = 0f;
                float helperVerticalMod3 = 1f;



                if (!CameraLoader.Get().IsLandscape())
                {
                    helperVerticalMod = 2f;
                    helperVerticalMod2 = 0f;
                    helperVerticalMod3 = 1.5f;
                }

                // X is interpolated between the left and right helpers, each inset by 2 units, so
                // a finger at either screen edge stops the camera short of the helper lines.
                var targX = Curves.easeInOutSine(LandscapeHelperL.transform.position.x + helperVerticalMod,
                   LandscapeHelperR.transform.position.x - helperVerticalMod,
                   procentX);




                // Y runs from the bottom helper to the top helper minus 1 unit in landscape or 1.5
                // in portrait, and portrait switches from Curves.linear to Curves.easeOutSine.
                var targY = Curves.linear(LandscapeHelperB.transform.position.y + helperVerticalMod2,
                  LandscapeHelperT.transform.position.y - helperVerticalMod3,
                 procentY);


                if (!CameraLoader.Get().IsLandscape())
                {
                    targY = Curves.easeOutSine(LandscapeHelperB.transform.position.y + helperVerticalMod2,
                LandscapeHelperT.transform.position.y - helperVerticalMod3,
               procentY);
                }

                Vector3 targetPos = new Vector3(targX, targY, -100);

                // A return-to-centre tween still running from a just-ended touch would drag the
                // camera back, so it is killed first.
                if (LandscapeReturnTweener != null && LandscapeReturnTweener.IsPlaying())
                {
                    LandscapeReturnTweener.Kill();
                }

                // The target is placed, then offset by the accumulated magnet pull, and
                // ProCamera2D is advanced by this frame's delta so the view follows immediately.
                zoomedCameraTarget.transform.position = targetPos.WithZ(80);



                Vector3 resultado = zoomedCameraTarget.transform.position + MagnetVector;
                zoomedCameraTarget.transform.position = resultado;
                Camera.main.GetComponent<ProCamera2D>().Move(Time.deltaTime);





                // Scrolling window mode moves a window over the scene instead of only the camera:
                // the overlay return tweens are killed, each chrome corner gets its own target
                // from the loader's zoomed min and max bounds, and the overlays follow the
                // corners.
                if (CameraLoader.Get().ScrollingWindowMode)
                {
                    if (o1 != null)
                    {
                        Debug.Log("killingo1");
                        o1.Kill(); o1 = null;
                    }


                    if (o2 != null) { o2.Kill(); o2 = null; }
                    if (o3 != null) { o3.Kill(); o3 = null; }
                    if (o4 != null) { o4.Kill(); o4 = null; }

                    var loader = CameraLoader.Get();

                    var _tl = loader.ViewFinderTopLeftChrome;
                    var _tr = loader.ViewFinderTopRightChrome;
                    var _bl = loader.ViewFinderBottomLeftChrome;
                    var _br = loader.ViewFinderBottomRightChrome;



                    float targX2 = Curves.easeInOutSine(
                        loader.ViewFinderTopLeftMinZoomedX,
                        loader.ViewFinderTopLeftMaxZoomedX,
                        procentX);


                    float targY2 = Curves.linear(loader.ViewFinderTopLeftMinZoomedY,
                        loader.ViewFinderTopLeftMaxZoomedY,
                        procentY);



                    float targX3 = Curves.easeInOutSine(
                       loader.ViewFinderTopRightMinZoomedX,
                       loader.ViewFinderTopRightMaxZoomedX,
                       procentX);


                    float targY3 = Curves.linear(loader.ViewFinderTopRightMinZoomedY,
                        loader.ViewFinderTopRightMaxZoomedY,
                        procentY);



                    float targX4 = Curves.easeInOutSine(
                       loader.ViewFinderBottomLeftMinZoomedX,
                       loader.ViewFinderBottomLeftMaxZoomedX,
                       procentX);


                    float targY4 = Curves.linear(loader.ViewFinderBottomLeftMinZoomedY,
                        loader.ViewFinderBottomLeftMaxZoomedY,
                        procentY);



                    float targX5 = Curves.easeInOutSine(
                       loader.ViewFinderBottomRightMinZoomedX,
                       loader.ViewFinderBottomRightMaxZoomedX,
                       procentX);


                    float targY5 = Curves.linear(loader.ViewFinderBottomRightMinZoomedY,
                        loader.ViewFinderBottomRightMaxZoomedY,
                        procentY);




                    // Screen points are read before the new corner tweens start, so the overlays
                    // are pinned to where the chrome is now.
                    Vector2 screenPositionTL = RectTransformUtility.WorldToScreenPoint(Camera.main, _tl.transform.position);
                    Vector2 screenPositionTR = RectTransformUtility.WorldToScreenPoint(Camera.main, _tr.transform.position);

                    Vector2 screenPositionBR = RectTransformUtility.WorldToScreenPoint(Camera.main, _br.transform.position);

                    Vector2 screenPositionBL = RectTransformUtility.WorldToScreenPoint(Camera.main, _bl.transform.position);

                    _tl.transform.DOLocalMove(new Vector3(targX2, targY2, 0f), 0.2f);
                    _tr.transform.DOLocalMove(new Vector3(targX3, targY3, 0f), 0.2f);
                    _bl.transform.DOLocalMove(new Vector3(targX4, targY4, 0f), 0.2f);
                    _br.transform.DOLocalMove(new Vector3(targX5, targY5, 0f), 0.2f);

                    OverlayCameraTL.transform.position = screenPositionTL;
                    OverlayCameraTR.transform.position = screenPositionTR;

                    OverlayCameraBR.transform.position = screenPositionBR;
                    OverlayCameraBL.transform.position = screenPositionBL;


                    // The chrome parent is halved while zoomed; LandscapeZoomOut scales it back to
                    // 1.
                    _tr.transform.parent.DOScale(Vector3.one * 0.5f, 0.2f);

                    // The window centre takes X from the top corners and Y from the left corners,
                    // is projected to the screen by the main camera and back into the world
                    // through MainCamera, then shifted by MagnetVector. The result is the portrait
                    // search point that CheckTargetBounds and the hint pointer use.
                    float avgX = (_tl.transform.position.x + _tr.transform.position.x) / 2;
                    float avgY = (_bl.transform.position.y + _tl.transform.position.y) / 2;
                    Vector3 screenPoint = Camera.main.WorldToScreenPoint(new Vector3(avgX, avgY, 0));
                    Vector3 middl = MainCamera.ScreenToWorldPoint(screenPoint);
                    Vector3 resultado2 = middl + MagnetVector;
                    middl = resultado2;

                    TestObject.transform.position = middl;


                    CurrentPortraitSearchPos = middl;
                    Vector3 plainMiddle = new Vector3(avgX, avgY, 0f);

                    Vector2 screenPositionmiddle = RectTransformUtility.WorldToScreenPoint(Camera.main, plainMiddle);
                    ZoomCanvas.transform.position = screenPositionmiddle;

                    ZoomCanvas.anchorMin = new Vector2(0.5f, 0.5f);
                    ZoomCanvas.anchorMax = new Vector2(0.5f, 0.5f);

                    Vector3 sp = MainCamera.WorldToScreenPoint(_tl.transform.position);

                    Vector3 sp2 = MainCamera.WorldToScreenPoint(_br.transform.position);

                    float finalOuterDist = sp2.x - sp.x;


                    // ZoomCanvas is given a fixed 600 by 600 size and scaled by 1.333334 divided
                    // by height over width. Example: 1080 by 1920 gives 1920 / 1080 ≈ 1.7778 and a
                    // scale of 0.75.
                    ZoomCanvas.sizeDelta = new Vector2(600f, 600f);

                    var heightProcent = Screen.height / (Screen.width * 1f);
                    var idealheightProcent = 1.333334f;
                    var ratio = idealheightProcent / heightProcent;
                    ZoomCanvas.transform.localScale = new Vector3(ratio, ratio, 1f);


                }

            }

            // The hint pointer is shown only in early puzzles, index 3 or lower for the alchemist
            // diorama and 2 or lower otherwise, plus alchemist puzzle 6.
            int minpuz = (GameStateController.Get().CurrentDiorama.DioramaType == DioramaType.Alchemist) ? 3 : 2;

            bool InMiddlePuzzles = PhotoPuzzleController.CurrentPuzzleDefinition.PuzzleIndex <= minpuz;

            if
            (
              (GameStateController.Get().CurrentDiorama.DioramaType == DioramaType.Alchemist) &&
              PhotoPuzzleController.CurrentPuzzleDefinition.PuzzleIndex == 6)
            {
                InMiddlePuzzles = true;
            }

            var HintImage = LandscapeHack ? LandscapeHintPointer : SearchHintPointer;
            if (InMiddlePuzzles)
            {
                // The six-step bounce, 0.2 seconds out and 0.3 back each, lasts 3 seconds and
                // starts only while DoneHintHelperBounce is false; it is set true here.
                if (!DoneHintHelperBounce)
                {
                    var Sequence = DOTween.Sequence();

                    DoneHintHelperBounce = true;

                    int numJumps = 6;
                    for (int i = 0; i < numJumps; i++)
                    {
                        Sequence.Append(HintImage.transform.DOScaleX(1.15f, 0.2f).SetEase(Ease.OutCirc));
                        Sequence.Append(HintImage.transform.DOScaleX(1f, 0.3f).SetEase(Ease.InCirc));
                    }
                }

                // Landscape measures from the camera position and portrait from the window centre
                // computed above.
                Vector3 effectiveCameraPos = Camera.main.transform.position;

                bool isPort = !CameraLoader.Get().IsLandscape();

                if (isPort)
                {
                    effectiveCameraPos = CurrentPortraitSearchPos;
                }

                HintImage.enabled = true;
                Vector3 playerpos = new Vector3(effectiveCameraPos.x, effectiveCameraPos.y, 0f);


                var dioPos = DioramaSearchTarget.transform.position;
                var dist = Vector2.Distance(playerpos, dioPos);
                float tempAlpha = 1f;

                float proceLandscape = 40f;
                float endWidthLandscape = 360f;

                float proceLandscapeDistMax = 0.8f;
                float proceLandscapeDistMin = 0.5f;

                float tempHeight = 60f;
                if (isPort)
                {
                    proceLandscape = 40f;
                    endWidthLandscape = 180f;

                    proceLandscapeDistMax = 0.5f;
                    proceLandscapeDistMin = 0.3f;

                    tempHeight = 30f;
                }

                // The pointer keeps full width and alpha until the distance to the target drops to
                // 0.8 in landscape or 0.5 in portrait. Closer in, the distance is clamped to its
                // band and mapped as (d − min) / 0.2. Example: landscape 0.6 gives 0.5, and
                // portrait runs from 0 at 0.3 to 1 at 0.5, so the pointer narrows toward 40 and
                // fades as the view nears the target.
                var widthCurrent = endWidthLandscape;
                if (dist <= proceLandscapeDistMax)
                {
                    var trueProc = Mathf.Clamp(dist, proceLandscapeDistMin,
                        proceLandscapeDistMax);

                    var baseCurve = (trueProc - proceLandscapeDistMin) / 0.2f;

                    tempAlpha = Curves.easeOutCirc(0f, 1f, baseCurve);

                    widthCurrent = Curves.easeOutCirc(proceLandscape, endWidthLandscape, baseCurve);

                }

                HintImage.rectTransform.sizeDelta = new Vector2(widthCurrent,
                    tempHeight);


                HintImage.SetA(tempAlpha);

                // The helper is placed at the search point, aimed at the target and turned −90°
                // about its local Y before the image copies its rotation.
                LookAtHelper.transform.position = playerpos;
                LookAtHelper.LookAt(dioPos);



                LookAtHelper.Rotate(0f, -90f, 0f);




                HintImage.transform.rotation = LookAtHelper.rotation;
                Debug.DrawLine(playerpos, dioPos);



            }
            else
            {
                HintImage.enabled = false;
            }

            // Lock progress is checked only after the view has moved for this frame.
            CheckTargetBounds();
        }



    }


    /// <summary>
    /// Tests whether the current view point lies in the search collider: the camera target in
    /// landscape, the window centre in portrait. Inside, time first fills the prelock, then one
    /// punch plays, the shutter track runs, lock progress grows and the magnet draws the view to
    /// the collider centre. The fill follows the lock fraction, and DoTrackComplete fires at 2
    /// seconds. At 60 fps a landscape lock needs about 48 frames of prelock plus 120 of lock;
    /// leaving the collider on any frame resets everything.
    /// </summary>
    void CheckTargetBounds()
    {
        if (CameraLoader.Get().IsLandscape())
        {
            prelockCap = 0.8f;
        }
        else
        {
            prelockCap = 0.6f;
        }



        bool NewState = false;

        if (CameraLoader.Get().IsLandscape())
        {
            NewState = DioramaSearchCollider.OverlapPoint(zoomedCameraTarget.transform.position);
        }
        else
        {
            NewState = DioramaSearchCollider.OverlapPoint(CurrentPortraitSearchPos);
        }
        var tlaker = LandscapeTaker;

        if (NewState)
        {
            // Progress grows only while below the cap, so it ends up to one frame over it.
            if (currentPrelockProgress < prelockCap)
            {
                currentPrelockProgress += Time.deltaTime;
            }
            else
            {
                if (NewState)
                {
                    if (NewState && !donePunch)
                    {
                        donePunch = true;
                        Jukebox.Get().Play("rollover23", SoundType.SoundEffect);
                        CameraLoader.Get().LandscapeViewfinder.transform.DOPunchScale(Vector3.one * 0.1f, 0.2f).OnComplete(() => { CameraLoader.Get().LandscapeViewfinder.transform.localScale = Vector3.one; });

                        LandscapeSubs.transform.DOPunchScale(Vector3.one * 0.1f, 0.2f).OnComplete(() => { LandscapeSubs.transform.localScale = Vector3.one; });
                   
                    }

                    Jukebox.Get().StartShutterTrack();

                    currentTargetLockProgress += Time.deltaTime;
                    float procent = Mathf.Clamp01(currentTargetLockProgress / targetLockCap);



                    PercentLockProg = procent;



                    if (CameraLoader.Get().IsLandscape())
                    {

                        // Landscape pulls at 30 units per second toward the collider centre and
                        // stops within 0.1 on both axes; portrait pulls at 0.2 per second and
                        // stops within 0.05.
                        var mod = DioramaSearchCollider.transform.position - zoomedCameraTarget.transform.position;

                        if (Mathf.Abs(mod.x) < 0.1f && Mathf.Abs(mod.y) < 0.1f)
                        {

                        }
                        else
                        {
                            MagnetVector += mod.normalized * (Time.deltaTime * 30f);
                        }

                    }
                    else
                    {
                        var mod = DioramaSearchCollider.transform.position - CurrentPortraitSearchPos;

                        if (Mathf.Abs(mod.x) < 0.05f && Mathf.Abs(mod.y) < 0.05f)
                        {

                        }
                        else
                        {
                            MagnetVector += mod.normalized * (Time.deltaTime * 0.2f);
                        }
                    }
                    if (!LandscapeHack)
                    {
                        tlaker.transform.position = ViewFinderObject.transform.position;
                    }

                    tlaker.enabled = true;
                    // The fill reflects the lock fraction through an ease-out sine.
                    tlaker.fillAmount = Curves.easeOutSine(0f, 1f, procent);

                    // Completion moves the game out of the search state, so later TouchDown frames
                    // no longer reach this check.
                    if (procent >= 1f)
                    {
                        DoTrackComplete();
                    }

                }



            }


        }
        else
        {
            LoseSearchTracking();

        }



    }

    /// <summary>
    /// Ends a successful lock. It resets the punch flag, closes the touch lifecycle, raises
    /// InputDefender's total block and stops the shutter after 0.5 seconds. The taker pops to 1.6,
    /// holds 0.1 seconds and collapses in 0.05 before LandscapeZoomOut runs, with the cursor and
    /// zoom-out sound at 0.3 seconds. It stops the wobble spin, enters TransitioningToPuzzleSolving
    /// and shows the photograph through DoShowBlank after 0.8 seconds.
    /// </summary>
    public void DoTrackComplete()
    {
        donePunch = false;

        StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() => { Jukebox.Get().StopShutterTrack(); }, 0.5f));
        WholeFrameScreenObject.DOFade(0.610f, 0.1f).SetDelay(0.3f);

        TheRiddler.FadeOut();

        this.InTouchLifecycle = false;
        InputDefender.Get().RaiseTotalBlock();




        var tlaker = LandscapeTaker;
        var Sequence = DOTween.Sequence();

        Sequence.Append(tlaker.transform.DOScale(Vector3.one * 1.6f, 0.2f).SetEase(Ease.OutCirc));

        Sequence.AppendInterval(0.1f);

        StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() =>
        {

            Cursor.visible = true;
            Jukebox.Get().Play("ZoomOut", SoundType.SoundEffect);
        }, 0.3f));

        Sequence.Append(tlaker.transform.DOScale(Vector3.zero, 0.05f).SetEase(Ease.InCirc)).OnComplete
            (
            LandscapeZoomOut);


        FindObjectOfType<PerlinWobble>().SpinMagnitudeMultiTo(0.00f, 0.25f);



        GameStateController.Get().TransitionToState(GameState.TransitioningToPuzzleSolving);

        StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() => { DoShowBlank(false); }, 0.8f));

    }


    /// <summary>
    /// Enables the background darkener at alpha 0 and fades it to 0.4 over 1 second after a
    /// 0.2-second delay. It shows the photograph at the search target's position and sizes it to
    /// the diorama's scale, offset 0.24 up for the athlete diorama. Normally the photo hops to
    /// local Y 3, drops to the offset, grows over 0.4 seconds and loads the puzzle with false once
    /// its 0.51-second X move ends; with moyRapido it is placed at once and the puzzle loads with
    /// true.
    /// </summary>
    public void DoShowBlank(bool moyRapido = false)
    {
        GameStateController.Get().TransitionToState(GameState.TransitioningToPuzzleSolving);

        PhotoPuzzleController.PhotoBackgroundDarkener.enabled = true;

        PhotoPuzzleController.PhotoBackgroundDarkener.SetA(0.00f);

        PhotoPuzzleController.PhotoBackgroundDarkener.DOFade(0.4f, 1f).SetEase(Ease.OutSine).SetDelay(0.2f);

        BasePhotograph.DOFade(1f, 0.1f);
        BasePhotograph.transform.position = DioramaSearchTarget.transform.position;
        BasePhotograph.gameObject.SetActive(true);

        BasePhotograph.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        BasePhotograph.transform.localScale = Vector3.one;

        float scaleMod = 1f;

        var Sequence = DOTween.Sequence();

        Vector3 buffAmount = Vector3.zero;

        float avg = (buffAmount.x + BasePhotograph.transform.position.x) / 2;


        float finalYPoint = Mathf.Max(1.25f, BasePhotograph.transform.position.y + 1f);
        var clambedYPoint = Mathf.Clamp(finalYPoint, -2.5f, 2.5f);


        var FinalScale = PuzzleDiorama.GetScale(GameStateController.Get().CurrentDiorama.DioramaType);

        // The athlete offset is read only by the tweens and placement below, not by the earlier
        // average.
        if (GameStateController.Get().CurrentDiorama.DioramaType == DioramaType.Athlete)
        {
            buffAmount = new Vector3(0f, 0.24f, 0f);
        }
        if (!moyRapido)
        {
            BasePhotograph.transform.DOScale(new Vector3(FinalScale, FinalScale, 1f), 0.4f).SetEase(Ease.InSine);
            var Sequence2 = DOTween.Sequence();
            Sequence2.Append(BasePhotograph.transform.DOLocalMoveY(3f, 0.2f).SetEase(Ease.OutCirc));
            Sequence2.Append(BasePhotograph.transform.DOLocalMoveY(buffAmount.y, 0.4f).SetEase(Ease.InCirc));
            BasePhotograph.transform.DOLocalMoveX(buffAmount.x, 0.51f).SetEase(Ease.OutSine).OnComplete
                (() => { StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(PhotoPuzzleController.LoadPuzzle, 0.01f, false)); });
            BasePhotograph.transform.DOMoveZ(1f, 0.4f);
        }
        else
        {
            BasePhotograph.transform.localScale = new Vector3(FinalScale, FinalScale, 1f);
            BasePhotograph.transform.localPosition = new Vector3(buffAmount.x, buffAmount.y);
            StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(PhotoPuzzleController.LoadPuzzle, 0.01f, true));
        }


        // The photograph's collider is turned off so it does not take input while shown.
        BasePhotograph.GetComponent<Collider2D>().enabled = false;



    }

    /// <summary>
    /// Mirrors OnEnable, so a disabled handler receives no gestures.
    /// </summary>
    void OnDisable()
    {
        EasyTouch.On_SwipeStart -= new EasyTouch.SwipeStartHandler(HandleStartSwipe);
        EasyTouch.On_Swipe -= new EasyTouch.SwipeHandler(HandleSwipe);
        EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(HandleEndSwipe);


        EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(EasyTouch_On_TouchStart);
        EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(EasyTouch_On_TouchDown);
        EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(EasyTouch_On_TouchUp);
        EasyTouch.On_SimpleTap -= new EasyTouch.SimpleTapHandler(EasyTouch_On_SimpleTap);


    }

    /// <summary>
    /// Swipe starts matter only while solving; every other state ignores them.
    /// </summary>
    public void HandleStartSwipe(Gesture g)
    {
        if (!InputDefender.Get().
            ShouldProcessGesture(g))
        {
            return;
        }

        var state = GameStateController.Get().CurrentState;

        if (state == GameState.PuzzleSolving)
        {
            PhotoPuzzleController.Filtered_StartSwipe(g);
        }
    }

    /// <summary>
    /// Swipe movement is forwarded only in PuzzleSolving.
    /// </summary>
    public void HandleSwipe(Gesture g)
    {

        if (!InputDefender.Get().
            ShouldProcessGesture(g))
        {
            return;
        }

        var state = GameStateController.Get().CurrentState;

        if (GameStateController.Get().CurrentState == GameState.PuzzleSolving)
        {
            PhotoPuzzleController.Filtered_Swipe(g);

        }


    }




    /// <summary>
    /// Maps the finger's screen-height fraction to a 0–1 progress: (y − |start − 0.1|) / (start +
    /// 0.2), clamped. Example: start 0.25 and finger at 0.5 give (0.5 − 0.15) / 0.45 ≈ 0.78, and
    /// the start point itself already gives 0.1 / 0.45 ≈ 0.22. Progress drives the lift from local
    /// Y 0 to 1, the scale from the diorama scale to 1.112 and the darkener alpha from 0.4 to 0.3.
    /// </summary>
    void DoDepositSwipeHandling(Gesture g, bool ending)
    {
        float StartPoint = StartSwipeYPercent;
        float EndPoint = StartSwipeYPercent + 0.2f;

        int ScreenHeight = Screen.height;
        float DistFromStart = (g.position.y / ScreenHeight) - (Mathf.Abs(StartSwipeYPercent - 0.1f));
        float currentProgress = Mathf.Clamp01(DistFromStart / EndPoint);
        float currentY = Curves.easeInOutCirc(preDepositRetractedYPosition, preDepositExtendedYPosition, currentProgress);

        var finalScale = PuzzleDiorama.GetScale(GameStateController.Get().CurrentDiorama.DioramaType);

        float currentScale = Curves.linear(finalScale, 1.112f, currentProgress);

        float currentAlpha = Curves.easeInQuad(0.4f, 0.3f, currentProgress);


        if (!ending)
        {


            BasePhotograph.transform.SetLocalY(currentY);
            BasePhotograph.transform.localScale = new Vector3(currentScale, currentScale, 1f);
            PhotoPuzzleController.PhotoBackgroundDarkener.SetA(currentAlpha);
        }
        else
        {
            // A release deposits the photo when progress has reached 0.48 or the swipe velocity
            // exceeds 600; otherwise the photo springs back.
            bool thresholdPassed = (currentProgress >= 0.48f);
            bool velocityPassed = g.GetSwipeVelocity() > 600f;

            bool willDoDepositAnimation = (thresholdPassed || velocityPassed);

            Debug.Log("sweipe vel " + g.GetSwipeVelocity());

            Debug.Log("CP is " + currentProgress);
            if (willDoDepositAnimation)
            {
                Debug.Log("updating to UD");

                GameStateController.Get().TransitionToState(GameState.UpdatingDiorama);
                Jukebox.Get().Play("PhotoWhoosh", SoundType.SoundEffect);


                EventPublisher.Get().FireDepositingPhoto();

                var pdb = PhotoPuzzleController.CurrentPuzzleDefinition;

                // The LUT action is invoked with false only when the definition supplies one.
                if (pdb.LutAction != null)
                {
                    pdb.LutAction.Invoke(false);
                }


                // LinkedPuzzles must be null or non-empty, since First() and Last() throw on an
                // empty list. The last entry marks the final linked stage, and null means a single
                // photo.
                var linkedPuzzles = pdb.LinkedPuzzles;
                int highest = (linkedPuzzles == null) ? -1 : linkedPuzzles.Last();
                int lowest = (linkedPuzzles == null) ? -1 : linkedPuzzles.First();
                bool isLast = pdb.PuzzleIndex == highest;
                int totalPuzzles = linkedPuzzles == null ? 0 : linkedPuzzles.Count;

                bool isMultiTime = linkedPuzzles != null;


                if (isMultiTime)
                {
                    // Every linked stage flies a copy into the diorama; only the final stage then
                    // collects them all, while earlier stages continue through MultiPhotoProceed
                    // after 0.6 seconds.
                    DoMultiStagePhotoAnimateIn(pdb, linkedPuzzles, lowest);
                    if (isLast)
                    {
                        StartCoroutine(DoMultiStageFinish());
                    }
                    else
                    {
                        StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(GameStateController.Get().MultiPhotoProceed, 0.6f));
                    }

                }
                else
                {
                    // A single photo hops up to local Y 3, falls to −3, shrinks to 0.01 and fades
                    // over 0.6 seconds, the same time after which Proceed runs.
                    var Sequence = DOTween.Sequence();
                    Sequence.Append(BasePhotograph.transform.DOLocalMoveY(3f, 0.2f).SetEase(Ease.OutCirc));

                    Sequence.Append(BasePhotograph.transform.DOLocalMoveY(-3f, 0.4f).SetEase(Ease.InCirc));

                    BasePhotograph.transform.DOScale(new Vector3(0.01f, 0.01f, 1f), 0.6f);
                    RealPhoto.DOFade(0f, 0.6f).SetEase(Ease.InQuad);
                    PhotoFrame.DOFade(0f, 0.6f).SetEase(Ease.InQuad);


                    PhotoPuzzleController.PhotoBackgroundDarkener.DOFade(0f, 0.4f).SetEase(Ease.OutSine);



                    StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(GameStateController.Get().Proceed, 0.6f));

                }


            }
            else
            {
                // A rejected drag tweens the photo back to its rest height and diorama scale and
                // the darkener back to 0.4.
                BasePhotograph.transform.DOLocalMoveY(preDepositRetractedYPosition, 0.2f).SetEase(Ease.OutCirc); ;
                BasePhotograph.transform.DOScale(new Vector3(finalScale, finalScale, finalScale), 0.2f).SetEase(Ease.OutCirc);
                PhotoPuzzleController.PhotoBackgroundDarkener.DOFade(0.4f, 0.1f).SetEase(Ease.InOutCirc);

            }


        }


    }

    /// <summary>
    /// Waits 0.7 seconds so the latest copy's 0.61-second move has finished and added it to
    /// PendingPhotographs. Each pending photo hops 1.5 units up and back over 0.9 seconds while
    /// shrinking from 0.4 to 0.01, and is destroyed at 0.91 seconds. The list is cleared, and
    /// Proceed runs, only in a callback after the loop, since clearing a list during its own
    /// foreach would throw.
    /// </summary>
    IEnumerator DoMultiStageFinish()
    {
        yield return new WaitForSeconds(0.7f);

        foreach (var item in PhotoPuzzleController.PendingPhotographs)
        {
            GameStateController.Get().TransitionToState(GameState.UpdatingDiorama);

            var Sequence = DOTween.Sequence();

            Sequence.Append(item.transform.DOLocalMoveY(item.transform.localPosition.y + 1.5f, 0.3f).SetEase
                (Ease.OutCirc));

            // The return height is read when the sequence is built, before the hop moves the
            // photo, so each photo lands back at its starting Y.
            Sequence.Append(item.transform.DOLocalMoveY(item.transform.localPosition.y, 0.6f).SetEase(Ease.InCirc));


            var Sequence2 = DOTween.Sequence();

            Sequence2.Append(
                item.transform.DOScale(
                new Vector3(0.4f, 0.4f, 1f), 0.3f).SetEase(Ease.OutSine));

            Sequence2.Append(
                item.transform.DOScale(new Vector3(0.01f, 0.01f, 1f), 0.6f).SetEase(Ease.InSine));


            PhotoPuzzleController.PhotoBackgroundDarkener.DOFade(0f, 0.4f).SetEase(Ease.OutSine);
            Destroy(item.gameObject, 0.91f);
        }

        StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() =>
        {
            PhotoPuzzleController.PendingPhotographs.Clear();
            GameStateController.Get().Proceed();


        }, 0.91f));
    }


    /// <summary>
    /// Replaces the photograph with a copy and flies it to the stage's riddle location plus the
    /// wobble offset, the same point PrepareNextRiddle uses for the search target. It hides the
    /// original. Athlete puzzle 6 first calls MidnightBargain(false).
    /// </summary>
    void DoMultiStagePhotoAnimateIn(PuzzleDefinitionBase currentPuzzle, List<int> linkedPuzzles, int lowestLinkIndex)
    {
        if (GameStateController.Get().CurrentDiorama.DioramaType == DioramaType.Athlete &&
            AthletePuzzleController.Get().CurrentPuzzleDefinition.PuzzleIndex == 6)
        {
            AthleteTransitionController.Get().MidnightBargain(false);
        }




        SpriteRenderer photocopy = Instantiate(BasePhotograph);

        photocopy.transform.parent = BasePhotograph.transform.parent;
        photocopy.transform.localPosition = BasePhotograph.transform.localPosition;
        photocopy.transform.localScale = BasePhotograph.transform.localScale;

        BasePhotograph.gameObject.SetActive(false);


        var endPos = currentPuzzle.RiddleLocation;

        Vector3 extraoffs = DioramaLoader.Get().GetComponent<PerlinWobble>().Offset;

        endPos += extraoffs;


        Sequence DropSeq = DOTween.Sequence();

        // The copy hops to local Y 3 and then drops to 0.5 above the target Y, while a separate
        // tween scales it to 0.3 over 0.6 seconds.
        DropSeq.Append(photocopy.transform.DOLocalMoveY(3f, 0.2f).SetEase
        (Ease.OutCirc));

        DropSeq.Append(photocopy.transform.DOLocalMoveY(endPos.y+0.5f, 0.4f).SetEase(Ease.InCirc));



        Tweener scaleOp = photocopy.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.6f);
        // When the 0.61-second X move ends, the copy joins PendingPhotographs for
        // DoMultiStageFinish and moves to the MultiStagePhoto sorting layer with its children. It
        // is reparented under LiveDiorama, keeping its world position, and the scale tween is
        // killed so the 0.1 scale set here holds.
        photocopy.transform.DOLocalMoveX(endPos.x, 0.61f).SetEase(Ease.InOutSine)
            .OnComplete(() =>
            {
                PhotoPuzzleController.PendingPhotographs.Add(photocopy);
                photocopy.sortingLayerName = "MultiStagePhoto";


                foreach (var spri in photocopy.GetComponentsInChildren<SpriteRenderer>())
                {
                    spri.sortingLayerName = "MultiStagePhoto";
                }

                var party = GameObject.Find("LiveDiorama");
                photocopy.transform.parent = party.GetComponent<Transform>();


                scaleOp.Kill();
                photocopy.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            });

        // At 1.5 seconds, after the move has ended, the copy is set back to 0.3 scale.
        StartCoroutine(Assets.Scripts.Helpers.CallThisMethodInSeconds(() =>
        {
            photocopy.transform.localScale = Vector3.one * 0.3f;
        }, 1.5f));
        

        PhotoPuzzleController.PhotoBackgroundDarkener.DOFade(0f, 0.4f).SetEase(Ease.OutSine);

    }

    public void HandleEndSwipe(Gesture g)
    {
        if (!InputDefender.Get().
            ShouldProcessGesture(g))
        {
            return;
        }
        if (GameStateController.Get().CurrentState == GameState.PuzzleSolving)
        {
            PhotoPuzzleController.Filtered_EndSwipe(g);
        }
    }
    /// <summary>
    /// Escape, which Unity also reports for the Android back button, opens or closes settings
    /// unless input is totally blocked.
    /// </summary>
    private void Update()
    {
        if (
            Input.GetKeyDown(KeyCode.Escape)
            &&
            !InputDefender.Get().TotalBlock
            )
        {
            GoSettings();
        }

    }

    /// <summary>
    /// The first press instantiates the in-game settings menu under the unblurred canvas. A press
    /// while the menu is open quits the app on Android and closes the menu elsewhere. The null test
    /// uses Unity's object comparison, so a destroyed menu counts as null and is created again.
    /// </summary>
    public void GoSettings()
    {
        if (InputDefender.Get().TotalBlock)
        {
            return;
        }
        if (LiveSettings == null)
        {
            Debug.Log("l5   ");
            LiveSettings = Instantiate(BossMan.Get().SettingsMenu);
            LiveSettings.transform.SetParent(UnblurredCanvasParent.transform);
            LiveSettings.MyMode = SettingScreenMode.InGame;

            if (CameraLoader.Get().IsLandscape())
            {
                LiveSettings.transform.localScale = Vector3.one * 1f;
            }
            else
            {
                LiveSettings.transform.localScale = Vector3.one;
            }
            LiveSettings.transform.position = new Vector3(0f, 0f, -10f);
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.Quit();
            }
            else
            {
                LiveSettings.Kill();
            }
        }

    }

    /// <summary>
    /// Moves the search target to the riddle location plus the diorama wobble offset, nudges it
    /// 0.01 along its own Z and sizes its collider from the definition. Landscape multiplies the
    /// size by 1.5 and portrait by 0.75, so a 2 by 1 box becomes 3 by 1.5 or 1.5 by 0.75.
    /// </summary>
    public void PrepareNextRiddle(PuzzleDefinitionBase upcomingPuzzle)
    {
        Vector3 endPos = upcomingPuzzle.RiddleLocation;

        Vector3 extraoffs = DioramaLoader.Get().GetComponent<PerlinWobble>().Offset;

        endPos += extraoffs;

        DioramaSearchTarget.transform.position = endPos;
        DioramaSearchTarget.transform.Translate(0f, 0f, 0.01f);        DioramaSearchCollider.size = new Vector2(upcomingPuzzle.SearchBoxX, upcomingPuzzle.SearchBoxY);


        if (CameraLoader.Get().IsLandscape())
        {
            DioramaSearchCollider.size *= 1.5f;
        }
        else
        {
            DioramaSearchCollider.size *= 0.75f;
        }
    }


    /// <summary>
    /// Clears any lock state and ramps the wobble spin back to 1 over 10 seconds, undoing the stop
    /// in DoTrackComplete.
    /// </summary>
    public void DoReset()
    {
        LoseSearchTracking();

        FindObjectOfType<PerlinWobble>().SpinMagnitudeMultiTo(1f, 10f);
    }

    /// <summary>
    /// Finds the component on first use; the null test uses Unity's object comparison, so a
    /// destroyed instance triggers a fresh search.
    /// </summary>
    public static PuzzlePhotographsInputHandler Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PuzzlePhotographsInputHandler>();
        }

        return instance;
    }
}
