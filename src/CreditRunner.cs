/*
 * Plays the end-of-game credits. On Awake it marks full completion, lays out the photo group and
 * credit text for a landscape or portrait screen, and calls Go, which starts two coroutines side
 * by side. One coroutine is chosen by identity: it loads that ending's diorama, attaches a
 * transition controller to this GameObject, and steps the controller's ProgressCreditAnim
 * enumerator by hand on a fixed timetable, mixing in music, photos, subtitles and particles. The
 * other coroutine fades the shared text element through the credit cards on its own timetable.
 * Each ending coroutine blocks input when it starts and ends by fading to black and calling
 * DoFinish, which lifts the block, restores the cursor and shows an alert whose dismissal loads
 * the MirrorRoom scene.
 */
using System;
using System.Collections;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The whole lifetime of this MonoBehaviour is the credit sequence, and nothing in it reacts to
/// input, because every step is driven by elapsed time inside coroutines.
/// </summary>
public class CreditRunner : MonoBehaviour
{
    public Canvas TheCanvas;
    /// <summary>
    /// Instantiated once in DoFinish and parented under UnblurredCanvasParent; its DismissCallback
    /// is replaced there to load the next scene.
    /// </summary>
    public AlertPopup EndgameAlertPrefab;
    public Canvas UnblurredCanvasParent;
    /// <summary>
    /// Needs at least four entries, since the enders index 0 to 3. Awake treats the parent of
    /// Photos[0] as the container for the whole group and moves only that parent.
    /// </summary>
    public Image[] Photos;
    /// <summary>
    /// A single text element shared by every credit card. DoPlacement also moves it on narrow
    /// landscape screens, overriding the position Awake gave it.
    /// </summary>
    public TextMeshProUGUI text;
    /// <summary>
    /// Full-screen backdrop: hidden in Awake, then shown as solid black in Go.
    /// </summary>
    public SpriteRenderer bg;
    /// <summary>
    /// Only the Alchemist, Preventer and Athlete enders tween this upward, over 120 s.
    /// </summary>
    public GameObject ScrollParent;
    public TextMeshProUGUI SubtitleTMP;
    public AudioClip EndGameTheme;

    public DioramaLoader loader;
    /// <summary>
    /// Selects which ending Go plays and which label DoFinish shows. A value outside the five
    /// handled cases throws ArgumentOutOfRangeException in both places.
    /// </summary>
    public DioramaType identity = DioramaType.Jailer;
    private bool CreditsFinished = false;

    /// <summary>
    /// Stays hidden until an ender reparents it onto a named object inside the loaded diorama and
    /// activates it.
    /// </summary>
    public ParticleSystem DingParticle;
    /// <summary>
    /// Each transition controller receives this through ForceMaterial right after Init.
    /// </summary>
    public Material EnderMaterial;

    private void Awake()
    {
        // Photos start invisible and disabled; BringPhotoIn later enables them and fades them up.
        foreach (var image in Photos)
        {
            image.SetA(0);
            image.enabled = false;
        }

        // The completion flag is set and flushed here, before any coroutine starts, so it does not
        // depend on the credits reaching DoFinish.
        ThePlayer.Get().data.FullCompletion = true;
        ThePlayer.Get().Flush();


        if (CameraLoader.Get().IsLandscape())
        {
            Debug.Log("Landscape Credits....");

            // Landscape puts the photo group left of centre at 1.75 times its current scale and
            // the text to the right at 1.5 times. These multiplications compound with whatever
            // scale the objects already have.
            Photos[0].transform.parent.rectTransform().anchoredPosition = new Vector2(-400, -200);
            Photos[0].transform.parent.localScale *= 1.75f;

            text.transform.localScale *= 1.5f;
            text.rectTransform.anchoredPosition = new Vector2(600, 0);
        }
        else
        {
            Debug.Log("Portrait Credits....");
            // Portrait stacks the text under a centred photo group.
            text.rectTransform.anchoredPosition = new Vector2(0, -350);
            Photos[0].transform.parent.rectTransform().anchoredPosition = new Vector2(0f, 0f);

            // Height-to-width ratio test. A 1080 by 2400 screen gives 2.22 and takes the super
            // tall branch, which resets the scale to exactly one. A 1080 by 1920 screen gives 1.78
            // and multiplies the existing scale by 1.25.
            if ((Screen.height * 1f) / (Screen.width * 1f) > 2.1f)
            {
                Debug.Log("Super tall");
                Photos[0].transform.parent.localScale = Vector3.one;
            }
            else
            {
                Debug.Log("regular height");
                Photos[0].transform.parent.localScale *= 1.25f;
            }
        }

        // The backdrop is hidden and the text made transparent before Go runs; Go then turns the
        // backdrop on as black.
        bg.enabled = false;
        bg.transform.position = new Vector3(0, 0, -5);
        text.SetA(0);
        // Called directly from Awake, so the sequence starts as soon as the scene loads.
        Go();
    }


    private void Update()
    {
    }

    /// <summary>
    /// Starts the visual ender and the text credits as two independent coroutines. They share no
    /// state and are kept in step only by their timings. The text starts after 11 s, or 9 s for the
    /// Preventer, while the enders' own lead-ins run from 4 to 7 s.
    /// </summary>
    public void Go()
    {
        // Hides the settings UI, and below, the mouse cursor, for the whole sequence; DoFinish
        // makes the cursor visible again.
        SettingsInvoker.Get().Hide();
        Debug.Log("showing ender");
        bg.gameObject.SetActive(true);
        bg.enabled = true;
        bg.color = Color.black;
        text.SetA(0);
        Camera.main.transform.SetLocalY(1.3f);


        Cursor.visible = false;

        switch (identity)
        {
            case DioramaType.Alchemist:
                StartCoroutine(ShowAlchEnder());
                StartCoroutine(ShowTextEnder(11));
                break;
            case DioramaType.Athlete:
                StartCoroutine(ShowAthleteEnder());
                StartCoroutine(ShowTextEnder(11));
                break;
            case DioramaType.Jailer:
                StartCoroutine(ShowJailEnder());
                StartCoroutine(ShowTextEnder(11));
                break;
            case DioramaType.Journalist:
                StartCoroutine(ShowJournEnder());
                StartCoroutine(ShowTextEnder(11));
                break;
            case DioramaType.Preventer:
                StartCoroutine(ShowPrevEnder());
                StartCoroutine(ShowTextEnder(9));
                break;
            // Any other DioramaType has no ender, so the call aborts here before a coroutine
            // starts.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Every ender follows the same shape: wait, load and place the diorama, attach and prime the
    /// matching transition controller, cue the end theme, block input, then call MoveNext on the
    /// controller's credit enumerator after each timed wait. The enumerator is never passed to
    /// StartCoroutine, so whatever it yields is ignored and only the waits here set the pace of
    /// each step.
    /// </summary>
    private IEnumerator ShowJailEnder()
    {
        yield return new WaitForSeconds(7);
        Debug.Log("Load Dio" + Time.timeSinceLevelLoad );

        PuzzleDiorama pd = loader.LoadDiorama(DioramaType.Jailer);
        // Detaching the diorama makes the localPosition set in DoPlacement a world position.
        pd.transform.parent = null;
        DoPlacement(pd);


        // The controller is added to this runner's own GameObject and starts from state 0.
        var tgo = gameObject.AddComponent<JailerTransitionController>();
        tgo.CurrentState = 0;
        tgo.Init();

        tgo.ForceMaterial(EnderMaterial);
       
        Debug.Log("setting enderfifty" + Time.timeSinceLevelLoad);
        tgo.SetToEnderFifty();
        // After the shared placement, a per-ending offset nudges the diorama; here landscape also
        // lifts it by 0.4.
        if (CameraLoader.Get().IsLandscape())
        {
            pd.transform.Translate(new Vector3(0.1f, 0.4f, 0));
        }
        else
        {
            pd.transform.Translate(new Vector3(0.1f, 0f, 0));
        }
        Debug.Log("start co");

        // Looping is turned off on both the active and inactive music sources, so neither repeats
        // the theme.
        Jukebox.Get().CueMusic(EndGameTheme, true);
        Jukebox.Get().inactiveMusicSource.loop = false;
        Jukebox.Get().activeMusicSource.loop = false;

        // Input stays blocked until DoFinish lowers this block.
        InputDefender.Get().RaiseTotalBlock();
        IEnumerator advancer = tgo.ProgressCreditAnim();
        // The first MoveNext runs the enumerator immediately up to its first yield; each later
        // call advances it by one more yield.
        advancer.MoveNext();

        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(3f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(3f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(3f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(3f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();

        // After the thirteenth step the theme is killed and the cricketsmod effect plays in the
        // silence.
        Jukebox.Get().KillMusic(true);

        Jukebox.Get().Play("cricketsmod", SoundType.SoundEffect, 1f);


        yield return new WaitForSeconds(10f);
        advancer.MoveNext();

        yield return new WaitForSeconds(3f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(3f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        Debug.Log("advancing on 62");
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();

        yield return new WaitForSeconds(9f);
        advancer.MoveNext();
        yield return new WaitForSeconds(4f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);

        // The blacker is forced to transparent black and then given full alpha through SetA,
        // whereas the other enders tween the same fade with DOFade over 1 s. DoFinish follows 6 s
        // later, after the Jailerbomb effect.
        MirrorRoomController.Get().FadeInBlacker.enabled = true;
        MirrorRoomController.Get().FadeInBlacker.color = new Color(0, 0, 0, 0);
        MirrorRoomController.Get().FadeInBlacker.SetA(1);

        Jukebox.Get().Play("Jailerbomb", SoundType.SoundEffect, 1f);

        yield return new WaitForSeconds(6f);
        DoFinish();
    }

    /// <summary>
    /// Journalist ending. It has the shortest lead-in, 4 s, and it is the only ender that shows
    /// subtitles alongside its four outro photos.
    /// </summary>
    private IEnumerator ShowJournEnder()
    {
        yield return new WaitForSeconds(4);
        Debug.Log("Load Dio" + Time.timeSinceLevelLoad);

        PuzzleDiorama pd = loader.LoadDiorama(DioramaType.Journalist);
        pd.transform.parent = null;

        DoPlacement(pd);

        if (CameraLoader.Get().IsLandscape())
        {
            pd.transform.Translate(new Vector3(0.4f, -0.4f, 0));
        }
        else
        {
            pd.transform.Translate(new Vector3(0.4f, 0f, 0));
        }

        var tgo = gameObject.AddComponent<JournalistTransitionController>();
        tgo.CurrentState = 0;
        tgo.Init();

        tgo.ForceMaterial(EnderMaterial);

        Debug.Log("setting enderfifty" + Time.timeSinceLevelLoad);
        tgo.SetToEnderFifty();

        Debug.Log("start co");

        Jukebox.Get().CueMusic(EndGameTheme, true);
        Jukebox.Get().inactiveMusicSource.loop = false;
        Jukebox.Get().activeMusicSource.loop = false;

        InputDefender.Get().RaiseTotalBlock();
        IEnumerator advancer = tgo.ProgressCreditAnim();
        advancer.MoveNext();

        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();

        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();

        yield return new WaitForSeconds(2f);

        // Sprites are looked up by name at this point, so SpriteLocator must resolve all four
        // names.
        Photos[0].sprite = SpriteLocator.Get().GetSpriteByName("JournalistOutro1");
        Photos[1].sprite = SpriteLocator.Get().GetSpriteByName("JournalistOutro2");
        Photos[2].sprite = SpriteLocator.Get().GetSpriteByName("JournalistOutro3");
        Photos[3].sprite = SpriteLocator.Get().GetSpriteByName("JournalistOutro4");

        // Photos arrive 8 s apart, with 6 s after the last before they fade. Each is paired with a
        // subtitle term, which MaybeShowSubtitle fades in 0.4 s later and out again after 5 s.
        BringPhotoIn(Photos[0]);
        MaybeShowSubtitle("HE LOVED TOO MUCH");
        yield return new WaitForSeconds(8f);

        BringPhotoIn(Photos[1]);
        MaybeShowSubtitle("STRESSED CHILD MAKES MISTAKE");
        yield return new WaitForSeconds(8f);

        BringPhotoIn(Photos[2]);
        MaybeShowSubtitle("THEIR UNTOLD STORY");
        yield return new WaitForSeconds(8f);

        BringPhotoIn(Photos[3]);
        MaybeShowSubtitle("WHAT WOULD YOU DO?");
        yield return new WaitForSeconds(6f);

        // Staggered fade-out, repeated in the other photo enders: each photo starts 0.1 s after
        // the previous one, so the fourth begins at 0.3 s and is gone by 0.5 s, well inside the
        // following 2 s wait.
        Photos[0].DOFade(0, 0.2f).SetDelay(0f);
        Photos[1].DOFade(0, 0.2f).SetDelay(0.1f);
        Photos[2].DOFade(0, 0.2f).SetDelay(0.2f);
        Photos[3].DOFade(0, 0.2f).SetDelay(0.3f);
        yield return new WaitForSeconds(2f);

        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);

        Jukebox.Get().Play("CreditsPotionGet", SoundType.SoundEffect, 1f);
        // GameObject.Find searches the whole scene for an active object with this exact name. It
        // must exist in the loaded diorama, otherwise reading .transform on the null result
        // throws.
        DingParticle.transform.parent = GameObject.Find("Man@61").transform;
        // Once the particle is parented, these local values place it relative to that object at
        // unit scale.
        DingParticle.transform.localPosition = new Vector3(0.06f, 0, 0);
        DingParticle.transform.localScale = Vector3.one;
        DingParticle.gameObject.SetActive(true);

        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        MaybeShowSubtitle("Justice For The Preventers");
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(9f);
        advancer.MoveNext();
        yield return new WaitForSeconds(4f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);

        // The colour is reset to transparent black first, so the 1 s DOFade always starts from
        // zero alpha. DoFinish follows 2 s later, after the fade has completed.
        MirrorRoomController.Get().FadeInBlacker.enabled = true;
        MirrorRoomController.Get().FadeInBlacker.color = new Color(0, 0, 0, 0);
        MirrorRoomController.Get().FadeInBlacker.DOFade(1, 1f);

        yield return new WaitForSeconds(2f);

        DoFinish();
    }

    /// <summary>
    /// When the current localization language is English, this returns without touching
    /// SubtitleTMP. Otherwise the string is applied as a localization term. The element fades in
    /// over 0.1 s after a 0.4 s delay and out over 0.2 s starting at 5 s; both tweens are queued at
    /// the same moment.
    /// </summary>
    private void MaybeShowSubtitle(string subString)
    {
        if (LocalizationManager.CurrentLanguage == "English")
        {
            return;
        }

        SubtitleTMP.SetA(0);
        SubtitleTMP.SetTerm(subString);
        SubtitleTMP.DOFade(1, 0.1f).SetDelay(0.4f);
        SubtitleTMP.DOFade(0, 0.2f).SetDelay(5);
    }

    /// <summary>
    /// Alchemist ending. Unlike the Journalist, Preventer and Athlete enders, it assigns no photo
    /// sprites, so the four photos show whatever sprites Photos already holds.
    /// </summary>
    private IEnumerator ShowAlchEnder()
    {
        yield return new WaitForSeconds(5);
        PuzzleDiorama pd = loader.LoadDiorama(DioramaType.Alchemist);
        pd.transform.parent = null;

        DoPlacement(pd);


        var tgo = gameObject.AddComponent<AlchemistTransitionController>();
        tgo.CurrentState = 0;
        tgo.Init();

        tgo.ForceMaterial(EnderMaterial);
       
        tgo.SetToEnderFifty();
        Debug.Log("start co");

        Jukebox.Get().CueMusic(EndGameTheme, true);
        Jukebox.Get().inactiveMusicSource.loop = false;
        Jukebox.Get().activeMusicSource.loop = false;

        // Tweens ScrollParent to the world position (0, 50, 0) over 120 s. The tween runs on its
        // own while the steps below continue.
        ScrollParent.transform.DOMove(Vector3.up * 50, 120f);



        
        InputDefender.Get().RaiseTotalBlock();
        IEnumerator advancer = tgo.ProgressCreditAnim();
        advancer.MoveNext();

        yield return new WaitForSeconds(12f);
        advancer.MoveNext();
        yield return new WaitForSeconds(12f);
        advancer.MoveNext();
        yield return new WaitForSeconds(12f);
        advancer.MoveNext();
        yield return new WaitForSeconds(10f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);

        BringPhotoIn(Photos[0]);

        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[1]);

        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[2]);

        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[3]);

        yield return new WaitForSeconds(6f);

        Photos[0].DOFade(0, 0.2f).SetDelay(0f);
        Photos[1].DOFade(0, 0.2f).SetDelay(0.1f);
        Photos[2].DOFade(0, 0.2f).SetDelay(0.2f);
        Photos[3].DOFade(0, 0.2f).SetDelay(0.3f);

        yield return new WaitForSeconds(2f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(10f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        // Two MoveNext calls back to back advance the controller two steps in the same frame.
        advancer.MoveNext();
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();

        yield return new WaitForSeconds(0.5f);

        Jukebox.Get().Play("CreditsPotionGet", SoundType.SoundEffect, 1f);
        // Same lookup rule as in the Journalist ender: the named object must exist and be active,
        // or this line throws.
        DingParticle.transform.parent = GameObject.Find("AlchemistWithCure@62").transform;
        DingParticle.transform.localPosition = new Vector3(0.09f, 0.05f, 0);
        DingParticle.transform.localScale = Vector3.one;
        DingParticle.gameObject.SetActive(true);

        yield return new WaitForSeconds(5.5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(1f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);

        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);

        yield return new WaitForSeconds(6f);

        MirrorRoomController.Get().FadeInBlacker.enabled = true;
        MirrorRoomController.Get().FadeInBlacker.color = new Color(0, 0, 0, 0);
        MirrorRoomController.Get().FadeInBlacker.DOFade(1, 1f);

        yield return new WaitForSeconds(2f);

        DoFinish();
    }

    /// <summary>
    /// Preventer ending. Its text credits start 2 s earlier than the others. It cues the theme only
    /// after the first animation step has run for 2 s, whereas the other enders cue it before the
    /// first step.
    /// </summary>
    private IEnumerator ShowPrevEnder()
    {
        yield return new WaitForSeconds(5);
        PuzzleDiorama pd = loader.LoadDiorama(DioramaType.Preventer);
        pd.transform.parent = null;

        DoPlacement(pd);

        // In portrait only, the diorama moves 0.6 along its own negative x axis after placement.
        if (!CameraLoader.Get().IsLandscape())
        {
            pd.gameObject.transform.Translate(-0.6f, 0, 0);
        }


        var tgo = gameObject.AddComponent<PreventerTransitionController>();
        tgo.CurrentState = 0;
        tgo.Init();

        tgo.ForceMaterial(EnderMaterial);

        tgo.SetToEnderFifty();

        // The diorama is shifted 500 units along its own x axis and shifted back by the same
        // amount 2 s later, so the first animation step plays far to the side. The two moves
        // cancel as long as the diorama's rotation does not change between them.
        pd.transform.Translate(500f, 0, 0);
        
        Debug.Log("start co");
        ScrollParent.transform.DOMove(Vector3.up * 50, 120f);

        InputDefender.Get().RaiseTotalBlock();
        IEnumerator advancer = tgo.ProgressCreditAnim();
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        pd.transform.Translate(-500f, 0, 0);


        Jukebox.Get().CueMusic(EndGameTheme, true);
        Jukebox.Get().inactiveMusicSource.loop = false;
        Jukebox.Get().activeMusicSource.loop = false;



        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(4f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2.5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(0.1f);

        Photos[0].sprite = SpriteLocator.Get().GetSpriteByName("PreventerOutro1");
        Photos[1].sprite = SpriteLocator.Get().GetSpriteByName("PreventerOutro2");
        Photos[2].sprite = SpriteLocator.Get().GetSpriteByName("PreventerOutro3");
        Photos[3].sprite = SpriteLocator.Get().GetSpriteByName("PreventerOutro4");

        BringPhotoIn(Photos[0]);
        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[1]);
        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[2]);
        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[3]);
        yield return new WaitForSeconds(6f);

        Photos[0].DOFade(0, 0.2f).SetDelay(0f);
        Photos[1].DOFade(0, 0.2f).SetDelay(0.1f);
        Photos[2].DOFade(0, 0.2f).SetDelay(0.2f);
        Photos[3].DOFade(0, 0.2f).SetDelay(0.3f);

        yield return new WaitForSeconds(2f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();

        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();

        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        advancer.MoveNext();
        yield return new WaitForSeconds(6f);

        yield return new WaitForSeconds(5f);

        MirrorRoomController.Get().FadeInBlacker.enabled = true;
        MirrorRoomController.Get().FadeInBlacker.color = new Color(0, 0, 0, 0);
        MirrorRoomController.Get().FadeInBlacker.DOFade(1, 1f);

        yield return new WaitForSeconds(2f);

        DoFinish();
    }

    /// <summary>
    /// Shared ending for all five enders: it undoes the input block and the hidden cursor, then
    /// builds the endgame alert.
    /// </summary>
    private void DoFinish()
    {
        Cursor.visible = true;
        CreditsFinished = true;
        InputDefender.Get().LowerTotalBlock();

        var t = Instantiate(EndgameAlertPrefab);
        // SetParent keeps the world position by default, so the position and anchoredPosition set
        // afterwards are what actually place the alert.
        t.transform.SetParent(UnblurredCanvasParent.transform);
        if (CameraLoader.Get().IsLandscape())
        {
            t.transform.localScale = Vector3.one*1.0f;
        }
        else
        {
            t.transform.localScale = Vector3.one;
        }
        t.transform.position = new Vector3(0, 0, -10);

        // Whatever scale was chosen above, the alert is then set to 0.01 and tweened to full size
        // over 0.3 s with OutBack, which overshoots slightly before settling.
        t.transform.localScale = Vector3.one * 0.01f;
        t.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);

        // Maps identity to a localization term. The default case throws, so a new DioramaType must
        // be handled both here and in Go.
        string type=String.Empty;
        switch (identity)
        {
            case DioramaType.Alchemist:
                type = "The Alchemist";
                break;
            case DioramaType.Athlete:
                type = "The Athlete";
                break;
            case DioramaType.Jailer:
                type = "The Jailer";
                break;
            case DioramaType.Journalist:
                type = "The Journalist";
                break;
            case DioramaType.Preventer:
                type = "The Preventer";
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // The SavedID object is looked up by name across the scene. It must exist and carry a
        // Localize component, or this line throws.
        GameObject.Find("SavedID").GetComponent<Localize>().SetTerm(type);
        t.rectTransform().anchoredPosition = Vector2.zero;
        // The scene change waits until the alert invokes its DismissCallback, so the alert stays
        // up until then.
        t.DismissCallback = delegate
        {
            Application.LoadLevel("MirrorRoom");
        };
    }

    /// <summary>
    /// Sets the diorama's absolute position and uniform scale, overwriting any earlier position, so
    /// any ender-specific Translate offset must come after this call. Landscape screens narrower
    /// than 1.4 width to height, or with an orthographic size under 5.3, get a smaller diorama, and
    /// the text moves in from 600 to 460. For example, 1280 by 1024 gives 1.25 and takes that
    /// branch, while 1920 by 1080 gives 1.78 and, with a size of 5.3 or more, gets scale 6 at x
    /// -4.5.
    /// </summary>
    private void DoPlacement(PuzzleDiorama pd)
    {
        //====placement
        if (CameraLoader.Get().IsLandscape())
        {
            if(Screen.width*1f/(Screen.height*1f) < 1.4f || Camera.main.orthographicSize<5.3f)
            {
                Debug.Log("Cursed Aspect");
                pd.transform.localPosition = new Vector3(-3.5f, 0, -50);
                pd.transform.localScale = Vector3.one * 5f;
                text.rectTransform.anchoredPosition = new Vector2(460f, 0);

            }
            else
            {
                pd.transform.localPosition = new Vector3(-4.5f, 0, -50);
                pd.transform.localScale = Vector3.one * 6f;
            }     

        }
        else
        {
            pd.transform.localPosition = new Vector3(0f, 1.8f, -50);
            pd.transform.localScale = Vector3.one * 4f;
        }
    }

    /// <summary>
    /// Athlete ending. Here DoPlacement runs after the controller is primed rather than before, and
    /// the offsets lift the diorama by 2.8 in landscape or 2 in portrait.
    /// </summary>
    private IEnumerator ShowAthleteEnder()
    {
        yield return new WaitForSeconds(5);
        PuzzleDiorama pd = loader.LoadDiorama(DioramaType.Athlete);
        pd.transform.parent = null;
        pd.transform.localPosition = new Vector3(-6.5f, 3f, 0);



        var tgo = gameObject.AddComponent<AthleteTransitionController>();
        tgo.CurrentState = 0;
        tgo.Init();

        tgo.ForceMaterial(EnderMaterial);

        tgo.SetToEnderFifty();
        DoPlacement(pd);

        if (CameraLoader.Get().IsLandscape())
        {
            pd.transform.Translate(new Vector3(-1.3f, 2.8f, 0));
        }
        else
        {
            pd.transform.Translate(new Vector3(-1.3f, 2f, 0));
        }

        Debug.Log("start co");

        Jukebox.Get().CueMusic(EndGameTheme, true);
        Jukebox.Get().inactiveMusicSource.loop = false;
        Jukebox.Get().activeMusicSource.loop = false;

        // Same 120 s scroll as the Alchemist and Preventer enders.
        ScrollParent.transform.DOMove(Vector3.up * 50, 120f);

        InputDefender.Get().RaiseTotalBlock();
        IEnumerator advancer = tgo.ProgressCreditAnim();
        advancer.MoveNext();

        yield return new WaitForSeconds(12f);
        advancer.MoveNext();
        yield return new WaitForSeconds(9f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);


        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        advancer.MoveNext();

        yield return new WaitForSeconds(0.1f);

        Photos[0].sprite = SpriteLocator.Get().GetSpriteByName("AthleteOutro1");
        Photos[1].sprite = SpriteLocator.Get().GetSpriteByName("AthleteOutro2");
        Photos[2].sprite = SpriteLocator.Get().GetSpriteByName("AthleteOutro3");
        Photos[3].sprite = SpriteLocator.Get().GetSpriteByName("AthleteOutro4");

        BringPhotoIn(Photos[0]);
        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[1]);
        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[2]);
        yield return new WaitForSeconds(8f);
        BringPhotoIn(Photos[3]);
        yield return new WaitForSeconds(6f);

        Photos[0].DOFade(0, 0.2f).SetDelay(0f);
        Photos[1].DOFade(0, 0.2f).SetDelay(0.1f);
        Photos[2].DOFade(0, 0.2f).SetDelay(0.2f);
        Photos[3].DOFade(0, 0.2f).SetDelay(0.3f);

        yield return new WaitForSeconds(2f);
        Debug.Log("go 55");

        Debug.Log("go 55");

        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);


        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        advancer.MoveNext();
        yield return new WaitForSeconds(7f);
        Debug.Log("go 60");

        advancer.MoveNext();
        yield return new WaitForSeconds(7f);

        advancer.MoveNext();
        yield return new WaitForSeconds(2f);
        Debug.Log("go 61");

        // Six pairs of steps follow, with the two steps in each pair fired 0.05 s apart. A 3 s
        // pause follows each of the first five pairs and a 5 s pause follows the last.
        advancer.MoveNext();
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(0.05f);
        advancer.MoveNext();
        Debug.Log("pop done waiting1");
        yield return new WaitForSeconds(3);
        advancer.MoveNext();
        yield return new WaitForSeconds(0.05f);
        advancer.MoveNext();
        Debug.Log("pop done waiting2");
        yield return new WaitForSeconds(3);
        advancer.MoveNext();
        yield return new WaitForSeconds(0.05f);
        advancer.MoveNext();
        Debug.Log("pop done waiting3");
        yield return new WaitForSeconds(3);
        advancer.MoveNext();
        yield return new WaitForSeconds(0.05f);
        advancer.MoveNext();
        Debug.Log("pop done waiting4");
        yield return new WaitForSeconds(3);
        advancer.MoveNext();
        yield return new WaitForSeconds(0.05f);
        advancer.MoveNext();
        Debug.Log("pop done waiting5");
        yield return new WaitForSeconds(3);
        advancer.MoveNext();
        yield return new WaitForSeconds(0.05f);
        advancer.MoveNext();
        Debug.Log("medalmode");
        yield return new WaitForSeconds(5f);
        advancer.MoveNext();
        yield return new WaitForSeconds(8f);

        advancer.MoveNext();
        yield return new WaitForSeconds(4f);
        Debug.Log("go 63");

        advancer.MoveNext();
        yield return new WaitForSeconds(6f);
        Debug.Log("go 64");

        advancer.MoveNext();
        yield return new WaitForSeconds(6);
        Debug.Log("go 65");

        advancer.MoveNext();
        yield return new WaitForSeconds(7);

        MirrorRoomController.Get().FadeInBlacker.enabled = true;
        MirrorRoomController.Get().FadeInBlacker.color = new Color(0, 0, 0, 0);
        MirrorRoomController.Get().FadeInBlacker.DOFade(1, 1f);

        yield return new WaitForSeconds(2f);

        DoFinish();
    }

    /// <summary>
    /// Runs in parallel with the ender and alone drives the text element. After initialDelay the
    /// waits add up to 161 s. With the default 11 s, the last card has faded by about 162.3 s and
    /// the coroutine ends 172 s after Go.
    /// </summary>
    private IEnumerator ShowTextEnder(float initialDelay = 11f)
    {
        //====initalprep
        if (CameraLoader.Get().IsLandscape())
        {
        }
        else
        {
            // In portrait, TextMeshPro's auto-sized font is capped at 64.
            text.fontSizeMax = 64;
            if (Screen.height / Screen.width > 2)
            {
                Vector2 v = text.rectTransform.sizeDelta;
                v.Set(540, text.rectTransform.sizeDelta.y);
            }
        }

        yield return new WaitForSeconds(initialDelay);
        // The opening card stays for 12 s, and the next card arrives 21 s later. Every later card
        // also fades out before the next one starts: the shortest gap is 8 s, and later cards have
        // a showTime of 6 or less.
        var nt = ShowText("A Sam Fielding Game", String.Empty, 12f);
        yield return new WaitForSeconds(5f);
        yield return new WaitForSeconds(8f);
        yield return new WaitForSeconds(8f);
        ShowText("Design by", "Sam Fielding", 4);
        yield return new WaitForSeconds(6f);
        yield return new WaitForSeconds(10f);
        ShowText("Art", "Tomas Ortega\nSam Fielding", 6);
        yield return new WaitForSeconds(10f);
        yield return new WaitForSeconds(6f);
        ShowText("Music", "Owen Hale", 6);
        yield return new WaitForSeconds(10f);
        yield return new WaitForSeconds(6f);
        ShowText("Written by", "Sam Fielding", 6);
        yield return new WaitForSeconds(8f);
        ShowText("Testing", "Peter Lund\nMara Quill\nDan Ostrow", 6);
        yield return new WaitForSeconds(8f);
        yield return new WaitForSeconds(6f);
        ShowText("Testing", "Ines Varga\nColin Brandt\nFelix Mourne", 6);
        yield return new WaitForSeconds(8f);
        ShowText("Localisation", "Julien Carrel\nIvan Soloto\nPaolo Verri\nTobias Krall\nDiego Morales\nClaire Dubois\nOlga Sverina", 6);
        yield return new WaitForSeconds(8f);

        yield return new WaitForSeconds(6f);
        ShowText("Voice", "Rupert Vance\nHannah Lowe\nSimon Pike\nEd Farrow\nNina Marsh", 6);
        yield return new WaitForSeconds(10f);
        yield return new WaitForSeconds(6f);
        ShowText("End Theme", "Brightwell\n\n", 6);
        yield return new WaitForSeconds(10f);
        yield return new WaitForSeconds(6f);
        ShowText("Special Thanks", "Anton Kessel\nRosa Finch", 6);
        yield return new WaitForSeconds(10f);
        yield return new WaitForSeconds(6f);
    }

    /// <summary>
    /// Builds one card. The header is translated through the localization manager's
    /// GetTermTranslation, and the names after the newline are appended as they are. Both fade
    /// tweens are queued at once: fade in over 0.3 s, then fade out over 0.3 s starting showTime
    /// seconds later, so a showTime of 6 means the card is fully gone at 6.3 s.
    /// </summary>
    private TextMeshProUGUI ShowText(string localizedHeader, string unlocalizedName, float showTime)
    {
        var str = LocalizationManager.GetTermTranslation(localizedHeader) + "\n" + unlocalizedName;
        TextMeshProUGUI goodtext = text;

        goodtext.SetTerm("A Sam Fielding Game");
        goodtext.SetText(str);
        text.DOFade(1, 0.3f);
        text.DOFade(0, 0.3f).SetDelay(showTime);
        return goodtext;
    }

    /// <summary>
    /// Enables the photo and animates its entry: it starts transparent at double size, shrinks to
    /// normal over 0.6 s, and reaches full alpha within the first 0.3 s.
    /// </summary>
    private void BringPhotoIn(Image photo)
    {
        photo.enabled = true;
        photo.SetA(0);
        photo.transform.localScale = new Vector3(2, 2, 2);
        photo.transform.DOScale(Vector3.one, 0.6f);
        // The photo gets a random tilt of up to ±8° and then rotates back to its original angle.
        // For example, with a start angle of 0 and tilt = 5, it begins at -5° and turns to 0° over
        // 0.6 s.
        float tilt = UnityEngine.Random.Range(-8f, 8f);
        float originalAngle = photo.transform.rotation.eulerAngles.z;
        photo.transform.Rotate(0, 0, -tilt);
        photo.transform.DORotate(new Vector3(0, 0, originalAngle), 0.6f, RotateMode.Fast);
        photo.DOFade(1, 0.3f);
        // On super tall screens, a photo more than 50 units off centre in local x is moved 70
        // units along its own x axis toward the middle; photos within ±50 stay where they are.
        if (CameraLoader.Get().IsSuperTall())
        {
            Debug.Log(photo.transform.localPosition.x);
            if (photo.transform.localPosition.x > 50)
            {
                photo.transform.Translate(-70, 0, 0);
            }
            if (photo.transform.localPosition.x < -50)
            {
                photo.transform.Translate(70f, 0, 0);
            }
        }
    }
}
