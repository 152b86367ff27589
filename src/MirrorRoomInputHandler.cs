/*
 * Drives the mirror-room viewfinder: touch input zooms the camera in, moves a search point over
 * the diorama, and locks onto a slot after the point rests on it long enough. Each EasyTouch event
 * passes through InputDefender and then goes to the credits, the pre-credit puzzle or the final
 * chooser while those are active, and only otherwise reaches the viewfinder logic. Init must run
 * first: it stores the controller, records the overlay start positions and starts loading the
 * "Diorama" scene in the background. A completed lock plays the capture animation and shutter,
 * then shows the tale title; when the title tween finishes, loadFlag is set and the waiting scene
 * is allowed to activate.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MirrorRoomInputHandler : MonoBehaviour
{
	/// <summary>
	/// Cached by Get on its first lookup; the shown code assigns it nowhere else.
	/// </summary>
	public static MirrorRoomInputHandler instance = null;

	public ZoomedCameraController tempCamera;
	public GameObject zoomedCameraTarget;
	public Image PhotoTaker;
	public Image ViewFinderObject;

	public Image FrameObject;
	public Image WholeFrameScreenObject;

	public DioramaCameraBlurrer dioramaBlurrer;
	public Image FullDioramaViewfinder;
	public Image FullDioramaRecSign;
	public Image ZoomedDioramaViewfinder;

	public Image LandscapeHintPointer;

	public Image LandscapeTaker;
	/// <summary>
	/// Local positions of the four overlay corner images, captured in Init so LandscapeZoomOut can
	/// tween them back after a drag has moved them.
	/// </summary>
	private bool ActuallyPortrait;
	public RectTransform ZoomCanvas;
	public MirrorRoomController mrc;
	public AsyncOperation LoadOp;

	public Image OverlayCameraTL;
	public Vector3 TLStartPos;

	public Image OverlayCameraTR;
	public Vector3 TRStartPos;

	public Image OverlayCameraBL;
	public Vector3 BLStartPos;

	public Image OverlayCameraBR;
	public Vector3 BRStartPos;

	/// <summary>
	/// Return tweens started by LandscapeZoomOut; TouchDown kills them and sets them to null so
	/// they do not fight the per-frame overlay positions.
	/// </summary>
	public Tween o1;
	public Tween o2;
	public Tween o3;
	public Tween o4;
	public GameObject LandscapeSubs;
	/// <summary>
	/// True between a handled TouchStart and the matching TouchUp or a completed lock; TouchDown
	/// checks it to catch a drag that arrived without a start.
	/// </summary>
	public bool InTouchLifecycle;
	/// <summary>
	/// Camera return-to-centre tween from LandscapeZoomOut, kept so a new drag can stop it.
	/// </summary>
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
	/// <summary>
	/// World-space centre of the four viewfinder corners, written by TouchDown in scrolling-window
	/// mode and tested against slot search boxes in portrait.
	/// </summary>
	public Vector3 CurrentPortraitSearchPos;

	public Camera UnblurredCamera;

	/// <summary>
	/// Both progress values count seconds of Time.deltaTime, added once per TouchDown, while the
	/// search point is over a slot; LoseSearchTracking zeroes them.
	/// </summary>
	float currentPrelockProgress;
	float currentTargetLockProgress;
	MirrorRoomSlot TrackingSlot;
	bool donePunch;
	public AnimationCurve TakerScaleCurve;
	public Iriser iris;
	public TextMeshPro TaleText;
	public SpriteRenderer TaleBackground;
	/// <summary>
	/// Set only when the tale title tween ends; SpinWaitingForDioramaLoad waits for it before
	/// activating the loaded scene.
	/// </summary>
	public bool loadFlag;
	public SettingsMenu LiveSettings;
	public GameObject UnblurredCanvasParent;

	/// <summary>
	/// Chooses the branch of TouchDown, LoseSearchTracking and DoTrackComplete: true uses
	/// LandscapeTaker and the helper-bounded camera target, false uses PhotoTaker and the separate
	/// zoom camera.
	/// </summary>
	private bool LandscapeHack = true;
	/// <summary>
	/// Seconds of hovering before lock progress starts; CheckTargetBounds sets this to 0.8 in
	/// landscape and 0.6 in portrait.
	/// </summary>
	private float prelockCap = 0.6f;
	/// <summary>
	/// Seconds of lock progress needed to complete a capture; 1 second held gives a fill fraction
	/// of 0.5.
	/// </summary>
	private float targetLockCap = 2f;
	private float SearchRadius = 0.45f;


    /// <summary>
    /// Must be called before any touch arrives, because every handler reads mrc and the blurrer set
    /// here.
    /// </summary>
    public void Init(MirrorRoomController buddy)
    {
	    mrc = buddy;

	    LandscapeHack = true;
	    dioramaBlurrer = Camera.main.GetComponent<DioramaCameraBlurrer>();
	    ZoomedDioramaViewfinder.SetA(0f);
	    ZoomedDioramaViewfinder.SetA(0f);
	    // Overlay start positions are read before any tween can move them, so they hold the
	    // layout's resting places.
	    TLStartPos = OverlayCameraTL.transform.localPosition;

	    TRStartPos = OverlayCameraTR.transform.localPosition;
	    BRStartPos = OverlayCameraBR.transform.localPosition;
	    BLStartPos = OverlayCameraBL.transform.localPosition;
	    // In landscape, puts the four portrait corner markers on the screen projections of the
	    // helper rectangle's corners, pushed 6 pixels outward, and sizes the zoom canvas to 90% of
	    // the span between them.
	    if (CameraLoader.Get().IsLandscape())
	    {
		    var canvas = CameraLoader.Get().UnblurredCanvas;

		    var PortraitTL = CameraLoader.Get().PortraitTL;

		    var PortraitTR = CameraLoader.Get().PortraitTR;

		    var PortraitBR = CameraLoader.Get().PortraitBR;

		    var PortraitBL = CameraLoader.Get().PortraitBL;
		    GameObject LandscapeHelperL = CameraLoader.Get().HelperL;
		    GameObject LandscapeHelperT = CameraLoader.Get().HelperT;
		    GameObject LandscapeHelperR = CameraLoader.Get().HelperR;
		    GameObject LandscapeHelperB = CameraLoader.Get().HelperB;
		    // A multiplier of 1 leaves the screen points unchanged.
		    float factor = 1;

		    var transformP = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    new Vector3(LandscapeHelperL.transform.position.x, LandscapeHelperT.transform.position.y,
				    0));
		    PortraitTL.transform.position = transformP * factor;
		    PortraitTL.transform.Translate(-6, 6, 0);
		    var transformPo = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    new Vector3(LandscapeHelperR.transform.position.x, LandscapeHelperT.transform.position.y,
				    0));
		    PortraitTR.transform.position = transformPo * factor;
		    PortraitTR.transform.Translate(6, 6, 0);
		    var transformPoi = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    new Vector3(LandscapeHelperR.transform.position.x, LandscapeHelperB.transform.position.y,
				    0));
		    PortraitBR.transform.position = transformPoi * factor;
		    PortraitBR.transform.Translate(6, -6, 0);
		    var transformPoin = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    new Vector3(LandscapeHelperL.transform.position.x, LandscapeHelperB.transform.position.y,
				    0));
		    PortraitBL.transform.position = transformPoin * factor;
		    PortraitBL.transform.Translate(-6, -6, 0);
		    // Span from bottom-left to top-right in screen pixels; for example 1000 by 600 becomes
		    // 900 by 540 after the 0.9 shrink.
		    var z = PortraitTR.transform.position - PortraitBL.transform.position;
		    z *= .9f;
		    Debug.Log("boundso n this one is " + z.x + "," + z.y);

		    // sizeDelta is in canvas units, so pixels are divided by the canvas scale factor: 900
		    // pixels at scale factor 2 gives 450 units.
		    float factor2 = 1f / (canvas.scaleFactor);
		    ZoomCanvas.sizeDelta = new Vector2(z.x * factor2, z.y * factor2);
	    }

	    // Unity holds a load with activation disabled at progress 0.9, so the scene is prepared
	    // but not shown until the coroutine below releases it.
	    LoadOp = SceneManager.LoadSceneAsync("Diorama");
	    LoadOp.allowSceneActivation = false;
	    StartCoroutine(SpinWaitingForDioramaLoad());
    }

    /// <summary>
    /// Polls every frame until the scene data is ready and the tale animation has set loadFlag,
    /// then frees specific audio and unused assets before letting the scene activate.
    /// </summary>
    IEnumerator SpinWaitingForDioramaLoad()
    {
	    while (true)
	    {
		    if (LoadOp.progress >= 0.9f && loadFlag)
		    {
			    break;
		    }

		    yield return 0;
	    }

	    Jukebox.Get().PurgeSpecifics();
	    Resources.UnloadUnusedAssets();
	    LoadOp.allowSceneActivation = true;
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable so a disabled handler receives no EasyTouch events.
    /// </summary>
    void OnEnable()
    {
        EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
        EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
        EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
    }

    /// <summary>
    /// Starts a zoomed search: the camera zooms to a quarter of the best ortho size in landscape or
    /// half in portrait over 0.2 s, the full viewfinder fades for the zoomed one, a 0.5 s blur
    /// marks the transition and the cursor is hidden.
    /// </summary>
    private void EasyTouch_On_TouchStart(Gesture gesture)
    {
	    if (!InputDefender.Get().ShouldProcessGesture(gesture))
	    {
		    return;
	    }
	    // While the credits run, touches are swallowed; the pre-credit puzzle and the final
	    // chooser each take the gesture instead of the viewfinder.
	    if (mrc.CreditRunner.gameObject.activeInHierarchy)
	    {
		    return;
	    }
	    if (mrc.PreCreditRunner.gameObject.activeInHierarchy)
	    {
		    mrc.PreCreditRunner.LivePuzzleController.Filtered_TouchStart(gesture);
		    return;
	    }
	    if (mrc.ChoiceMode)
	    {
		    mrc.FinalChooser.Filtered_TouchStart(gesture);
		    return;
	    }

	    InTouchLifecycle = true;

	    if (LandscapeHack)
	    {
		    if (CameraLoader.Get().IsLandscape())
		    {
			    Camera.main.DOOrthoSize(CameraLoader.Get().BestOrthoSize * .25f, .2f);
		    }
		    else
		    {
			    Camera.main.DOOrthoSize(CameraLoader.Get().BestOrthoSize * .5f, .2f);
		    }
	    }

	    FullDioramaViewfinder.DOFade(0f, 0.1f);
	    FullDioramaRecSign.DOFade(0f, 0.1f);


	    ZoomedDioramaViewfinder.DOFade(1f, 0.1f);

	    dioramaBlurrer.StartBlur(.4f, .3f, .3f);
	    dioramaBlurrer.StartViewfinderEffectsBlur();

	    StartCoroutine(Helpers.CallThisMethodInSeconds(dioramaBlurrer.StopBlur, .5f));

	    LandscapeTaker.transform.localScale = Vector3.one * .79f;

	    Cursor.visible = false;

	    Jukebox.Get().Play("ZoomIn");
    }

    /// <summary>
    /// Taps only matter for the pre-credit puzzle and the final chooser; unlike the other handlers
    /// there is no credits check here.
    /// </summary>
    private void EasyTouch_On_SimpleTap(Gesture gesture)
    {
	    if (!InputDefender.Get().ShouldProcessGesture(gesture))
	    {
		    return;
	    }
	    if (mrc.PreCreditRunner.gameObject.activeInHierarchy)
	    {
		    mrc.PreCreditRunner.LivePuzzleController.Filtered_SimpleTap(gesture);
		    return;
	    }
	    if (mrc.ChoiceMode)
	    {
		    mrc.FinalChooser.Filtered_SimpleTap(gesture);
		    return;
	    }
    }

    /// <summary>
    /// Ends the search: restores the cursor, zooms back out and clears any partial lock, so lifting
    /// early discards progress.
    /// </summary>
    private void EasyTouch_On_TouchUp(Gesture gesture)
    {
	    if (!InputDefender.Get().ShouldProcessGesture(gesture))
	    {
		    return;
	    }
	    if (mrc.CreditRunner.gameObject.activeInHierarchy)
	    {
		    return;
	    }
	    if (mrc.PreCreditRunner.gameObject.activeInHierarchy)
	    {
		    mrc.PreCreditRunner.LivePuzzleController.Filtered_TouchUp(gesture);
		    return;
	    }

	    if (mrc.ChoiceMode)
	    {
		    mrc.FinalChooser.Filtered_TouchUp(gesture);
		    return;
	    }

	    InTouchLifecycle = false;
	    Cursor.visible = true;

	    LandscapeZoomOut();
	    Jukebox.Get().Play("ZoomOut");
	    LoseSearchTracking();
    }

    /// <summary>
    /// Returns the view to rest, restoring ortho size and the full viewfinder, recentring the
    /// camera at z -100 and giving a short blur. The camera and overlay tweens are stored so a
    /// following TouchDown can kill them before placing the view itself.
    /// </summary>
    void LandscapeZoomOut()
    {
	    Cursor.visible = true;
	    Camera.main.DOOrthoSize(CameraLoader.Get().BestOrthoSize, .2f);
	    FullDioramaViewfinder.DOFade(1f, 0.1f);
	    FullDioramaRecSign.DOFade(1f, 0.1f);
	    ZoomedDioramaViewfinder.DOFade(0f, 0.1f);
	    LandscapeReturnTweener = Camera.main.transform.DOMove(new Vector3(0, 0, -100), ZoomOutTimeIdk, false);

	    dioramaBlurrer.StopViewfinderEffectsBlur();
	    dioramaBlurrer.StartBlur(0.05f, 0.001f, 0.05f);
	    StartCoroutine(Helpers.CallThisMethodInSeconds(dioramaBlurrer.StopBlur, .2f));

	    // Only portrait moves the viewfinder chrome: corners return to their home positions,
	    // overlay images to the positions recorded in Init, and the chrome parent scales back from
	    // 0.5 to 1.
	    if (!CameraLoader.Get().IsLandscape())
	    {
		    var camLoad = CameraLoader.Get();

		    var ViewFinderTopLeftChrome = camLoad.ViewFinderTopLeftChrome;

		    var ViewFinderTopRightChrome = camLoad.ViewFinderTopRightChrome;

		    var ViewFinderBottomLeftChrome = camLoad.ViewFinderBottomLeftChrome;

		    var ViewFinderBottomRightChrome = camLoad.ViewFinderBottomRightChrome;

		    ViewFinderTopLeftChrome.transform.DOLocalMove(CameraLoader.Get().ViewFinderTopLeftHomePosition,
			    ZoomOutEveryOtherWordTime, false);
		    ViewFinderTopRightChrome.transform.DOLocalMove(CameraLoader.Get().ViewFinderTopRightHomePosition,
			    ZoomOutEveryOtherWordTime, false);
		    ViewFinderBottomLeftChrome.transform.DOLocalMove(CameraLoader.Get().ViewFinderBottomLeftHomePosition,
			    ZoomOutEveryOtherWordTime, false);
		    ViewFinderBottomRightChrome.transform.DOLocalMove(CameraLoader.Get().ViewFinderBottomRightHomePosition,
			    ZoomOutEveryOtherWordTime, false);

		    var ppo1 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    CameraLoader.Get().ViewFinderTopLeftHomePosition);
		    var ppo2 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    CameraLoader.Get().ViewFinderTopRightHomePosition);
		    var ppo3 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    CameraLoader.Get().ViewFinderBottomRightHomePosition);
		    var ppo4 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			    CameraLoader.Get().ViewFinderBottomLeftHomePosition);

		    Debug.Log("returning to tlstartpos of " + TLStartPos);
		    o1 = OverlayCameraTL.transform.DOLocalMove(TLStartPos,
			    ZoomOutEveryOtherWordTime, false);
		    o2 = OverlayCameraTR.transform.DOLocalMove(TRStartPos,
			    ZoomOutEveryOtherWordTime, false);
		    o3 = OverlayCameraBL.transform.DOLocalMove(BLStartPos,
			    ZoomOutEveryOtherWordTime, false);
		    o4 = OverlayCameraBR.transform.DOLocalMove(BRStartPos,
			    ZoomOutEveryOtherWordTime, false);
		    ViewFinderTopRightChrome.transform.parent.DOScale(Vector3.one * 1f,
			    ZoomOutEveryOtherWordTime);
	    }

	    // The hint pointer is hidden almost at once on each zoom-out.
	    LandscapeHintPointer.DOFade(0f, 0.01f);
    }

    /// <summary>
    /// Clears all lock state, so the next slot needs the full pre-lock and lock time again and the
    /// punch feedback can play again.
    /// </summary>
    void LoseSearchTracking()
    {
	    donePunch = false;
	    Jukebox.Get().StopShutterTrack();
	    currentTargetLockProgress = 0f;
	    currentPrelockProgress = 0f;
	    TrackingSlot = null;
	    var tp = LandscapeHack ? LandscapeTaker : PhotoTaker;
	    tp.enabled = false;
    }

    /// <summary>
    /// Runs for each TouchDown event while a finger is held: moves the search point to follow the
    /// touch, then checks for a slot under it.
    /// </summary>
    private void EasyTouch_On_TouchDown(Gesture gesture)
    {
	    if (!InputDefender.Get().ShouldProcessGesture(gesture))
	    {
		    return;
	    }
	    if (mrc.CreditRunner.gameObject.activeInHierarchy)
	    {
		    return;
	    }
	    if (mrc.PreCreditRunner.gameObject.activeInHierarchy)
	    {
		    mrc.PreCreditRunner.LivePuzzleController.Filtered_Touchdown(gesture);
		    return;
	    }
	    if (mrc.ChoiceMode)
	    {
		    mrc.FinalChooser.Filtered_Touchdown(gesture);
		    return;
	    }

	    // If no TouchStart was handled for this touch, TouchStart is run now so the zoom and blur
	    // setup happens before tracking.
	    if (!InTouchLifecycle)
	    {
		    Debug.Log("dodgy sitch");
		    EasyTouch_On_TouchStart(gesture);
	    }

	    if (LandscapeHack)
	    {
		    if (tempDeleteThisVariabler)
		    {
			    return;
		    }

		    // Screen position becomes a 0 to 1 fraction; x 540 on a 1080-wide screen gives 0.5. Y
		    // is then reshaped by PortraitWindowCurve.
		    var screenPos = gesture.position;
		    var percentageX = screenPos.x / Screen.width;
		    var percentageY = screenPos.y / Screen.height;
		    {
			    percentageY = PortraitWindowCurve.Evaluate(percentageY);
		    }
		    // Insets from the helper rectangle: 2 units on each side, and a top inset of 1 in
		    // landscape or 1.5 in portrait, keep the target away from the edges.
		    var axisShrink = 2f;
		    var yAxisShrink = 0f;
		    var yHigher = 1f;
		    if (!CameraLoader.Get().IsLandscape())
		    {
			    axisShrink = 2f;
			    yAxisShrink = 0f;
			    yHigher = 1.5f;
		    }

		    // X is found by passing the fraction and the inset helper bounds to
		    // Curves.easeInOutSine; Y uses Curves.linear in landscape and Curves.easeOutSine in
		    // portrait.
		    var constrainedX = Curves.easeInOutSine(LandscapeHelperL.transform.position.x + axisShrink, LandscapeHelperR.transform.position.x - axisShrink, percentageX);
		    var constrainedY = Curves.linear(LandscapeHelperB.transform.position.y + yAxisShrink, LandscapeHelperT.transform.position.y - yHigher, percentageY);
		    if (!CameraLoader.Get().IsLandscape())
		    {
			    constrainedY = Curves.easeOutSine(LandscapeHelperB.transform.position.y + yAxisShrink, LandscapeHelperT.transform.position.y - yHigher, percentageY);
		    }

		    var srp = new Vector3(constrainedX, constrainedY, -100);
		    // A running return tween would drag the camera back to centre while the finger moves,
		    // so it is killed.
		    if (LandscapeReturnTweener != null && LandscapeReturnTweener.IsPlaying())
		    {
			    LandscapeReturnTweener.Kill();
		    }

		    var vv = srp;
		    zoomedCameraTarget.transform.position = vv.WithZ(80);
	        // The follow camera is advanced by this frame's time so the view tracks the new target
	        // at once.
	        Camera.main.GetComponent<ProCamera2D>().Move(Time.deltaTime);

	        // Scrolling-window mode also moves the four viewfinder chrome corners across their
	        // zoomed ranges with the same fractions, and pins the overlay images to their screen
	        // positions.
	        if (CameraLoader.Get().ScrollingWindowMode)
	        {
		        if (o1 != null)
		        {
			        Debug.Log("killingo1");
			        o1.Kill();
			        o1 = null;
		        }

		        if (o2 != null)
		        {
			        o2.Kill();
			        o2 = null;
		        }

		        if (o3 != null)
		        {
			        o3.Kill();
			        o3 = null;
		        }

		        if (o4 != null)
		        {
			        o4.Kill();
			        o4 = null;
		        }

		        var cl = CameraLoader.Get();
		        var ViewFinderTopLeftChrome = cl.ViewFinderTopLeftChrome;

		        var ViewFinderTopRightChrome = cl.ViewFinderTopRightChrome;

		        var ViewFinderBottomLeftChrome = cl.ViewFinderBottomLeftChrome;

		        var ViewFinderBottomRightChrome = cl.ViewFinderBottomRightChrome;

		        var constraintXTL = Curves.easeInOutSine(cl.ViewFinderTopLeftMinZoomedX, cl.ViewFinderTopLeftMaxZoomedX,
			        percentageX);
		        var constraintYTL =
			        Curves.linear(cl.ViewFinderTopLeftMinZoomedY, cl.ViewFinderTopLeftMaxZoomedY, percentageY);
		        var constraintXTR =
			        Curves.easeInOutSine(cl.ViewFinderTopRightMinZoomedX, cl.ViewFinderTopRightMaxZoomedX, percentageX);
		        var constraintYTR =
			        Curves.linear(cl.ViewFinderTopRightMinZoomedY, cl.ViewFinderTopRightMaxZoomedY, percentageY);

		        var constraintXBL =
			        Curves.easeInOutSine(cl.ViewFinderBottomLeftMinZoomedX, cl.ViewFinderBottomLeftMaxZoomedX,
				        percentageX);
		        var constraintYBL = Curves.linear(cl.ViewFinderBottomLeftMinZoomedY, cl.ViewFinderBottomLeftMaxZoomedY,
			        percentageY);
		        var constraintXBR = Curves.easeInOutSine(cl.ViewFinderBottomRightMinZoomedX,
			        cl.ViewFinderBottomRightMaxZoomedX,
			        percentageX);
		        var constraintYBR = Curves.linear(cl.ViewFinderBottomRightMinZoomedY, cl.ViewFinderBottomRightMaxZoomedY,
			        percentageY);
		        ViewFinderTopLeftChrome.transform.DOLocalMove(new Vector3(constraintXTL, constraintYTL, 0), .2f,
			        false);
		        ViewFinderTopRightChrome.transform.DOLocalMove(new Vector3(constraintXTR, constraintYTR, 0),
			        .2f, false);
		        ViewFinderBottomLeftChrome.transform.DOLocalMove(new Vector3(constraintXBL, constraintYBL, 0),
			        .2f, false);
		        ViewFinderBottomRightChrome.transform.DOLocalMove(new Vector3(constraintXBR, constraintYBR, 0),
			        .2f, false);

		        // These read the corners' current positions, which trail the 0.2 s tweens started
		        // just above by up to that time.
		        var pp1 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			        ViewFinderTopLeftChrome.transform.position);
		        var pp2 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			        ViewFinderTopRightChrome.transform.position);
		        var pp3 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			        ViewFinderBottomRightChrome.transform.position);
		        var pp4 = RectTransformUtility.WorldToScreenPoint(Camera.main,
			        ViewFinderBottomLeftChrome.transform.position);

		        OverlayCameraTL.transform.position = pp1;
		        OverlayCameraTR.transform.position = pp2;
		        OverlayCameraBR.transform.position = pp3;
		        OverlayCameraBL.transform.position = pp4;
		        ViewFinderTopRightChrome.transform.parent.DOScale(Vector3.one * .5f,
			        ResizeEveryOtherWordTime);

		        // Centre of the viewfinder: x averages the top corners, y averages the left
		        // corners. It is stored as CurrentPortraitSearchPos for slot checks.
		        var avgX = (ViewFinderTopLeftChrome.transform.position.x +
		                    ViewFinderTopRightChrome.transform.position.x) / 2f;
		        var avgY = (ViewFinderBottomLeftChrome.transform.position.y +
		                    ViewFinderTopLeftChrome.transform.position.y) / 2f;

		        var pos = Camera.main.WorldToScreenPoint(new Vector3(avgX, avgY, 0));
		        var vvv = MainCamera.ScreenToWorldPoint(pos);
		        this.CurrentPortraitSearchPos = vvv;
		        var anch = new Vector3(avgX, avgY, 0);
		        var ptr = RectTransformUtility.WorldToScreenPoint(Camera.main, anch);

		        ZoomCanvas.transform.position = ptr;
		        ZoomCanvas.anchorMin = new Vector2(.5f, .5f);
		        ZoomCanvas.anchorMax = new Vector2(.5f, .5f);

		        var origin = MainCamera.WorldToScreenPoint(ViewFinderTopLeftChrome.transform.position);
		        var ext = MainCamera.WorldToScreenPoint(ViewFinderBottomRightChrome.transform.position);
		        var fullSize = ext.x - origin.x;

		        // Canvas size is fixed at 600 by 600 and scaled by (16/12) divided by
		        // height/width: a 1080 by 1920 screen gives 1.333 / 1.778 = 0.75.
		        ZoomCanvas.sizeDelta = new Vector2(600, 600);
		        var aspect = Screen.height / (Screen.width * 1f);
		        var aspect2 = 16f / 12f / aspect;
		        ZoomCanvas.transform.localScale = new Vector3(aspect2, aspect2, 1);
	        }
		}
	    else
	    {

		    // The zoom camera is switched on the first time through, with the blur, sound and hint
		    // dismissal that go with it.
		    if (!tempCamera.gameObject.activeSelf)
		    {
			    dioramaBlurrer.StartBlur(.4f, .3f, .3f);
			    Jukebox.Get().Play("ZoomIn");
			    MangifierHinter.Get().Away();
			    tempCamera.gameObject.SetActive(true);
		    }

		    if (!SearcherFrameSprite.gameObject.activeInHierarchy)
		    {
			    SearcherFrameSprite.gameObject.SetActive(true);
		    }

		    SearcherFrameSprite.color = Color.white;
		    SearcherFrameSprite.transform.localScale = new Vector3(.3f * 10.1f, .3f * 10.1f, .3f * 10.1f);
		    var vpt = gesture.GetTouchToWorldPoint(0);
		    zoomedCameraTarget.transform.position = vpt + new Vector3(0, 0, 0);
		    // Touch point is offset in normalized space (0.17 left, 0.05 up, a further 0.05 on
		    // mobile) and shifted by half the zoom camera's pixel size before projecting to world.
		    var nx = gesture.NormalizedPosition().x - 0.17f;

		    bool isMobile = Application.isMobilePlatform;
		    var mobileShift = isMobile ? 0.05f : 0f;
		    var ny = gesture.NormalizedPosition().y + .05f + mobileShift;

		    var adjustmentX = nx * Screen.width;
		    var adjustmentY = ny * Screen.height;
		    var cameraWidth = tempCamera.theCamera.pixelWidth;
		    var cameraHeight = tempCamera.theCamera.pixelHeight;

		    Vector3 worldPosition = Camera.main.ScreenToWorldPoint(
			    new Vector3(adjustmentX + (cameraWidth / 2f), adjustmentY + (cameraHeight / 2f), 10f));


		    // Clamping by the sprite's extents keeps the whole searcher frame inside the main
		    // camera's view.
		    Vector2 minDif = ExtensionMethods.BoundsMin(Camera.main);
		    Vector2 minCameraPosition = minDif + (Vector2)ClippedSearcherSprite.bounds.extents;

		    Vector2 maxDif = ExtensionMethods.BoundsMax(Camera.main);
		    Vector2 maxCameraPosition = maxDif - (Vector2)ClippedSearcherSprite.bounds.extents;

		    float targetX = Mathf.Clamp(worldPosition.x, minCameraPosition.x, maxCameraPosition.x);
		    float targetY = Mathf.Clamp(worldPosition.y, minCameraPosition.y, maxCameraPosition.y);

		    SearcherFrameSprite.transform.position = new Vector3(targetX, targetY, 0.0f);
		    var width = Camera.main.Extents().x * 1f;
		    var fullWidth = Camera.main.Extents().x * 2f;
		    var height = Camera.main.Extents().y * 1f;
		    var fullheight = Camera.main.Extents().y * 2f;
		    // Frame position as a 0 to 1 fraction of the view: x 0 in a view 10 units wide gives
		    // (0 + 5) / 10 = 0.5, which positions the zoom camera's rect.
		    Vector2 dar = new Vector2((SearcherFrameSprite.transform.position.x + width) / fullWidth,
			    (SearcherFrameSprite.transform.position.y + height) / fullheight);
		    tempCamera.SetRect(dar.x, dar.y);
		}

		CheckTargetBounds();
    }

    /// <summary>
    /// Finds the slot whose search box contains the search point, then advances the pre-lock and
    /// lock timers; when several boxes overlap, the last in SlotLookup order wins. With no slot
    /// under the point, all tracking is cleared.
    /// </summary>
    void CheckTargetBounds()
    {
	    if (CameraLoader.Get().IsLandscape())
	    {
		    prelockCap = .8f;
	    }
	    else
	    {
		    prelockCap = .6f;
	    }

	    MirrorRoomSlot ts = null;
	    foreach (MirrorRoomSlot mirrorRoomSlot in mrc.SlotLookup.Values)
	    {
		    if (CameraLoader.Get().IsLandscape())
		    {
			    if (mirrorRoomSlot.SearchBox.OverlapPoint(zoomedCameraTarget.transform.position))
			    {
				    ts = mirrorRoomSlot;
			    }
		    }
		    else
		    {
			    if (mirrorRoomSlot.SearchBox.OverlapPoint(CurrentPortraitSearchPos))
			    {
				    ts = mirrorRoomSlot;
			    }
		    }
	    }

	    var showImage = LandscapeTaker;
	    if (ts != null)
	    {
		    // The pre-lock delay returns early each event until it reaches the cap, so brief
		    // passes over a slot give no feedback.
		    if (currentPrelockProgress < prelockCap)
		    {
			    currentPrelockProgress += Time.deltaTime;
			    return;
		    }

		    if (ts != null)
		    {
			    // Moving straight onto a different slot restarts lock progress but keeps the
			    // pre-lock already earned.
			    if (TrackingSlot != null && ts != TrackingSlot)
			    {
				    currentTargetLockProgress = 0;
			    }

			    // The first locked event plays a rollover sound and one punch on the viewfinder
			    // and subtitles, resetting their scale when done.
			    if (!donePunch)
			    {
				    donePunch = true;
				    Jukebox.Get().Play("rollover23");
				    CameraLoader.Get().LandscapeViewfinder.transform.DOPunchScale(Vector3.one * .1f, .2f).OnComplete(() =>
				    {
					    CameraLoader.Get().LandscapeViewfinder.transform.localScale = Vector3.one;
				    });
				    LandscapeSubs.transform.DOPunchScale(Vector3.one * .1f, .2f).OnComplete(() =>
				    {
					    LandscapeSubs.transform.localScale = Vector3.one;
				    });
			    }

			    TrackingSlot = ts;
			    Jukebox.Get().StartShutterTrack();
			    currentTargetLockProgress += Time.deltaTime;
			    // Fill follows an eased curve of progress over the cap; once it reaches 1 the
			    // capture fires.
			    float ff = Mathf.Clamp01(currentTargetLockProgress / targetLockCap);
			    if (!LandscapeHack)
			    {
				    showImage.transform.position = ViewFinderObject.transform.position;
			    }

			    showImage.enabled = true;
			    showImage.fillAmount = Curves.easeOutSine(0f, 1f, ff);
			    if (ff >= 1f)
			    {
				    DoTrackComplete(ts.Identity);
			    }
		    }
	    }
	    else
	    {
		    LoseSearchTracking();
	    }
    }

    /// <summary>
    /// Tween durations in seconds used by the zoom-out and drag code.
    /// </summary>
    private const float ZoomOutEveryOtherWordTime = .2f;
    private const float ZoomOutTimeIdk = .1f;
    private const float ResizeEveryOtherWordTime = .2f;

    /// <summary>
    /// Plays the capture: the taker image swells to 1.6 over 0.2 s, holds 0.1 s and shrinks to
    /// nothing in 0.05 s. At 0.3 s the cursor returns with the zoom-out sound, and SelectedAThingy
    /// runs at 0.1 s.
    /// </summary>
    public void DoTrackComplete(DioramaType dio)
    {
	    StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
	    {
		    Jukebox.Get().StopShutterTrack();
	    }, .5f));
	    WholeFrameScreenObject.DOFade(.61f, .1f).SetDelay(.3f);



	    // Clearing this means a TouchDown arriving later takes the TouchStart path again.
	    InTouchLifecycle = false;
	    if (LandscapeHack)
	    {
		    // Input is fully blocked from this point, so Escape and touches no longer reach the
		    // menus.
		    InputDefender.Get().RaiseTotalBlock();
		    var taker = LandscapeTaker;
		    Sequence s = DOTween.Sequence();
		    s.Append(taker.transform.DOScale(Vector3.one * 1.6f, .2f).SetEase(Ease.OutCirc));
		    s.AppendInterval(.1f);
		    StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
		    {
			    Cursor.visible = true;
			    Jukebox.Get().Play("ZoomOut");
			}, .3f));

		    s.Append(taker.transform.DOScale(Vector3.zero, .05f).SetEase(Ease.InCirc)).OnComplete(() =>
		    {
			    LandscapeZoomOut();
		    });
	    }
	    else
	    {
		    Sequence s = DOTween.Sequence();
		    s.Append(PhotoTaker.transform.DOScale(Vector3.one * 1.6f, .2f).SetEase(Ease.OutCirc));
		    s.AppendInterval(.1f);
		    StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
		    {
			    Cursor.visible = true;
			    Jukebox.Get().Play("ZoomOut");
			    dioramaBlurrer.StopBlur();
		    }, .3f));

		    s.Append(PhotoTaker.transform.DOScale(Vector3.zero, .05f).SetEase(Ease.InCirc));
		    // Portrait also collapses the zoom camera's rect to its centre point from 0.3 s and
		    // then deactivates it, while the searcher frame shrinks and fades.
		    var c = tempCamera.GetComponent<Camera>();
		    var c2 = c.rect;
		    var x = (c2.x + c2.width / 2f);
		    var y = (c2.y + c2.height / 2f);
		    s.Insert(.3f, DOTween.To(() => c.rect, r => c.rect = r, new Rect(x, y, 0, 0), .1f)
			    .SetEase(Ease.InCirc).OnComplete(() =>
			    {
				    c.gameObject.SetActive(false);
			    }));
		    s.Insert(.3f,
			    SearcherFrameSprite.transform.DOScale(Vector3.zero, .1f).SetEase(Ease.InCirc));
		    s.Insert(.36f,
			    SearcherFrameSprite.DOFade(0f, .1f).OnComplete(() =>
			    {
				    SearcherFrameSprite.gameObject.SetActive(false);
			    }));
	    }

	    StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
	    {
		    SelectedAThingy(dio);
	    }, .1f));
    }

    /// <summary>
    /// Records the chosen diorama on a new object kept across scene loads, runs the iris shutter,
    /// and after 1.5 s shows the tale title on black. The title starts 0.4 above its place and
    /// after a 3 s delay slides back down over 3 s; only then is loadFlag set, about 7.5 s after
    /// this call.
    /// </summary>
    public void SelectedAThingy(DioramaType dio)
    {
	    InputDefender.Get().RaiseTotalBlock();
	    GameObject go = new GameObject();
	    DioramaLoadToken dalt = go.AddComponent<DioramaLoadToken>();
	    dalt.DioramaToLoad = dio;
	    DontDestroyOnLoad(go);
	    Jukebox.Get().PlayIn("BigFlash", .3f);
	    var bbbl = FindObjectOfType<ExposureWatcher>();
	    if (bbbl != null)
	    {
		    bbbl.gameObject.SetActive(false);
	    }
	    iris.gameObject.SetActive(true);
	    iris.targetDownTime = .2f;
	    iris.targetUpTime = .6f;
	    iris.holdTime = 1.5f;
	    iris.DoShutter();

	    StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
	    {
		    TaleText.color = Color.white;
		    TaleText.gameObject.SetActive(true);
		    TaleText.SetTerm(Helpers.GetTaleNameFor(dio));
		    TaleText.transform.Translate(0, .4f, 0);
		    TaleText.transform.DOMoveY(-.4f, 3f).SetRelative().SetDelay(3f).OnComplete(() =>
		    {
			    loadFlag = true;
		    });

		    TaleBackground.enabled = true;
		    TaleBackground.color = Color.black;
	    }, 1.5f));
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
        EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
    }

    /// <summary>
    /// Escape opens or closes settings unless input is totally blocked; on Android the back key
    /// arrives as Escape.
    /// </summary>
    void Update()
    {
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
		    if (!InputDefender.Get().TotalBlock)
		    {
			    GoSettings();
		    }
	    }
    }

    /// <summary>
    /// Toggles the in-game settings menu, creating it under the unblurred canvas when absent. When
    /// it is already open, Android quits the application and other platforms close the menu.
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

		    LiveSettings.transform.position = new Vector3(0, 0, -10f);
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
    /// Restores the frame and taker to visible, white and unit scale, clears tracking and sets the
    /// wobble spin multiplier back to 1.
    /// </summary>
    public void DoReset()
    {
	    FrameObject.enabled = true;
	    FrameObject.color = Color.white;
	    PhotoTaker.enabled = true;
	    PhotoTaker.color = Color.white;
	    PhotoTaker.transform.localScale = new Vector3(1f, 1f, 1f);
	    LoseSearchTracking();
	    FindObjectOfType<PerlinWobble>().SpinMagnitudeMultiTo(1f, 10);
    }

    /// <summary>
    /// Looks up the scene's handler once and caches it; FindObjectOfType returns null when none
    /// exists, so the lookup is repeated on later calls.
    /// </summary>
    public static MirrorRoomInputHandler Get()
    {
	    if (instance == null)
	    {
		    instance = FindObjectOfType<MirrorRoomInputHandler>();
	    }

	    return instance;
    }
}
