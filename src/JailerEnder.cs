/*
 * Plays the closing cinematic for the Jailer diorama and then hands off to the mirror room.
 * BeginTheEnd starts the FinalEnd coroutine. FinalEnd preloads the next scene with activation held
 * back, blocks input and records progress. It then runs a fixed timetable of camera zoom and pans,
 * letterboxing, narration lines and numbered transition-controller steps. Narration lines go
 * through a NarrationController found in the scene, and a delayed callback hides each one again.
 * The scene switches only after the fade to black has had time to finish.
 */
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

using static Assets.Scripts.Helpers;

public class JailerEnder : DioramaEnder
{
    public JailerEnder()
    {
    }


    public GameObject CinematicTargetGameobject;

    public AnimationCurve ZoomCurve;

    //the player has done it, yo
    public JailerTransitionController tc;
    public NarrationController nc;

    private IEnumerator FinalEnd()
    {

        // The token survives the scene load, so the mirror room can read which diorama finished
        // and that it was completed.
        GameObject token = new GameObject("StandardFinishMirrorToken");
        DontDestroyOnLoad(token);
        MirrorRoomToken mt = token.AddComponent<MirrorRoomToken>();
        mt.SourceDiorama = DioramaType.Jailer;
        mt.DidComplete = true;
        // Loading starts here but stays inactive until the end of the coroutine, so the whole
        // cinematic covers the load time.
        AsyncOperation loadOp = SceneManager.LoadSceneAsync("MirrorRoom");
        loadOp.allowSceneActivation = false;

        Jukebox.Get().CueEpilogue("JailerEpilogue");
        // This replaces any inspector value, and the delayed Disappear callbacks below read this
        // field.
        nc = FindObjectOfType<NarrationController>();
        InputDefender.Get().RaiseTotalBlock();
        ThePlayer.Get().SetProgress(DioramaType.Jailer, 99);

        yield return new WaitForSeconds(2f);
        ProCamera2D MainCamera = Camera.main.GetComponent<ProCamera2D>();


        CinematicTargetGameobject = BossMan.Get().CinematicHint;

        FindObjectOfType<PerlinWobble>().SpinMagnitudeMultiTo(0f, 0.25f);

        yield return new WaitForSeconds(0.2f);
        

        Camera mainCamera = Camera.main;
        float photoSize = 5.6f; // baseheight
        float cameraXSize = mainCamera.BoundsMax().x * 2;
        float yMoveUp = 3.5f;
        float yMoveDown = -4.1f;

        if (CameraLoader.Get().IsLandscape())
        {
            cameraXSize = CameraLoader.Get().GetCameraXSize();
            yMoveUp = 3.7f;
        }
        // The zoom factor is the base width divided by the current view width. For example, a
        // width of 11.2 gives 0.5, which halves the orthographic size and zooms in.
        float modificationRequired = photoSize / cameraXSize;
        float targetOrtho = mainCamera.orthographicSize * modificationRequired;
        mainCamera.DOOrthoSize(targetOrtho, 6.5f);
        // SetRelative moves the camera by yMoveUp from its current height rather than to that
        // height. The later move down is also relative, so the net offset is 3.5 - 4.1 = -0.6, or
        // 3.7 - 4.1 = -0.4 in landscape.
        MainCamera.transform.DOLocalMoveY(yMoveUp, 9f).SetRelative().SetEase(ZoomCurve);

        FindObjectOfType<eeLetterbox>().GoWithGap(1.6f, 8f);
        BossMan.Get().EnderViewfinder.DOFade(0f, 1.5f);

        yield return new WaitForSeconds(2f);
        NarrationSay("They said I had to prove my loyalty.", "JailerNarration40", 1f);
        StartCoroutine(CallThisMethodInSeconds(() => nc.Disappear(), 4.5f));

        tc.DoPreSceneSpecial();
        yield return new WaitForSeconds(7f);
        // This extra wait follows each transition step below.
        float occludedTime = 1.2f;


        tc.DoSpecialOne();
        yield return new WaitForSeconds(6);
        yield return new WaitForSeconds(occludedTime);

        tc.DoSpecialTwo();
        yield return new WaitForSeconds(6);
        yield return new WaitForSeconds(occludedTime);
        tc.DoSpecialThree();
        yield return new WaitForSeconds(6);
        yield return new WaitForSeconds(occludedTime);
        tc.DoSpecialFour();
        yield return new WaitForSeconds(5);
        yield return new WaitForSeconds(occludedTime);
        tc.DoSpecialFive();
        yield return new WaitForSeconds(2f);
        NarrationSay("I should never have let it go so far.", "JailerNarration41", 1f);
        StartCoroutine(CallThisMethodInSeconds(() => nc.Disappear(), 4.5f));
        yield return new WaitForSeconds(6);
        MainCamera.transform.DOLocalMoveY(yMoveDown, 10f).SetRelative().SetEase(ZoomCurve);
        yield return new WaitForSeconds(10.5f);



        yield return new WaitForSeconds(occludedTime);
        tc.DoSpecialSix();
        yield return new WaitForSeconds(4);
        yield return new WaitForSeconds(occludedTime);
        tc.DoSpecialSeven();
        yield return new WaitForSeconds(6);
        yield return new WaitForSeconds(occludedTime);
        tc.DoSpecialNine();
        yield return new WaitForSeconds(6);

        // Unlike the other two narration lines, this one is given no bonus time.
        NarrationController.Get().GoWith("I should have killed them all when I had the chance.", "JailerNarration42", 0f);
        StartCoroutine(CallThisMethodInSeconds(() => nc.Disappear(), 4.5f));

        yield return new WaitForSeconds(6);
        FindObjectOfType<NarrationController>().Disappear();

        yield return new WaitForSeconds(4f);
        FindObjectOfType<FadeToBlacker>().Go();
        yield return new WaitForSeconds(4f);
        // The preloaded MirrorRoom replaces this scene only after the fade has run for four
        // seconds.
        loadOp.allowSceneActivation = true;
        yield break;
    }



    private void Update()
    {
    }

    /// <summary>
    /// The sequence runs as a coroutine on this component, so deactivating or destroying this
    /// object stops the ending partway.
    /// </summary>
    public override void BeginTheEnd()
    {
        StartCoroutine(FinalEnd());
    }

    private void NarrationSay(string text, string soundClip, float bonusTime = 1f)
    {
        // The controller is looked up on every call instead of using the nc field.
        NarrationController nc = FindObjectOfType<NarrationController>();
        nc.GoWith(text, soundClip, bonusTime);
    }
}
