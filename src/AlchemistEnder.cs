/*
 * Plays the Alchemist diorama's ending as one timed coroutine. It blocks input, records progress,
 * leaves a persistent token for the mirror room, and starts loading that scene in the background
 * with activation held back. Over about a minute it zooms and raises the camera, fires the
 * transition controller's specials in order, and speaks four narration lines. It then fades to
 * black and lets the waiting scene switch in. Start must have run before BeginTheEnd, since it
 * fills the transition controller reference that the sequence uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Com.LuisPedroFonseca.ProCamera2D;

public class AlchemistEnder : DioramaEnder
{
    public AlchemistTransitionController transitionController;
    public ProCamera2D MainCamera;
    ProCamera2DCinematics EndCinematic;
    public GameObject CinematicTargetGameobject;
    public AnimationCurve ZoomCurve;
    public TextMeshPro NarrationTextMesh;

    void Start()
    {
        EndCinematic = GetComponent<ProCamera2DCinematics>();
        transitionController = FindObjectOfType<AlchemistTransitionController>();
    }

    void Update()
    {
        
    }

    

    public override void BeginTheEnd()
    {
        StartCoroutine(DebugGo());
    }

    IEnumerator DebugGo()
    {
        InputDefender.Get().RaiseTotalBlock();
        ThePlayer.Get().SetProgress(DioramaType.Alchemist, 99);
        CinematicTargetGameobject = BossMan.Get().CinematicHint;
        // DontDestroyOnLoad keeps this token alive through the scene change, so the mirror room
        // can read which diorama finished and that it was completed.
        GameObject token = new GameObject("StandardFinishMirrorToken");
        DontDestroyOnLoad(token);
        var tokenScript = token.AddComponent<MirrorRoomToken>();
        tokenScript.SourceDiorama = DioramaType.Alchemist;
        tokenScript.DidComplete = true;
        AsyncOperation mirrorLoadOperation = SceneManager.LoadSceneAsync("MirrorRoom");
        // Holding activation keeps the mirror room loading quietly during the whole sequence; the
        // scene appears only when the flag is set at the very end.
        mirrorLoadOperation.allowSceneActivation = false;
        Jukebox.Get().CueEpilogue("AlchemistEpilogue");
        FindObjectOfType<PerlinWobble>().SpinMagnitudeMultiTo(0f, 0.25f);

        yield return new WaitForSeconds(2);

        Camera mainCamera = Camera.main;
        // Halving the orthographic size doubles the zoom, e.g. 5 becomes 2.5 over 14 seconds.
        float targetOrtho = mainCamera.orthographicSize * 0.5f;
        mainCamera.DOOrthoSize(targetOrtho, 14f);
        float yTarget = CameraLoader.Get().IsLandscape() ? 2.2f : 2.2f;
        yTarget += DioramaLoader.Get().GetComponent<PerlinWobble>().Offset.y;

        // SetRelative makes yTarget an offset from the camera's current local height rather than
        // an absolute position, and ZoomCurve shapes that 15 second rise.
        MainCamera.transform.DOLocalMoveY(yTarget, 15f).SetRelative(true).SetEase(ZoomCurve);
        FindObjectOfType<eeLetterbox>().GoWithGap(1f, 10f);
        BossMan.Get().EnderViewfinder.DOFade(0f, 1.5f);
        // The waits add up to a fixed timeline after BeginTheEnd: transitions at 8, 16, 24, 36 and
        // 44 seconds, narration at 8, 28, 36 and 44, and the fade at 56.
        yield return new WaitForSeconds(6f);
        transitionController.DoNineToTenSpecial();
        NarrationSay("In the end, It was too much for her.", "InTheEnd",1);

        yield return new WaitForSeconds(8f);

        transitionController.DoTenToElevenSpecial();
        yield return new WaitForSeconds(8f);

        transitionController.DoElevenToTwelveSpecial();
        yield return new WaitForSeconds(4f);
        NarrationSay("She died alone, scared, confused.", "AloneScaredConfused",1);

        yield return new WaitForSeconds(8f);

        transitionController.DoTwelveToThirteenSpecial();
        NarrationSay("I never should have given her the cure.","NeverShouldHaveGiven",1);
        yield return new WaitForSeconds(6f);
        yield return new WaitForSeconds(2f);
        transitionController.DoThirteenToFourteenSpecial();
        NarrationSay("I should have let her die.","ShouldHaveLetHerDie",1f);
        yield return new WaitForSeconds(7f);
        FindObjectOfType<NarrationController>().Disappear();
        yield return new WaitForSeconds(5f);
        FindObjectOfType<FadeToBlacker>().Go();
        yield return new WaitForSeconds(3f);
        // Activation is released three seconds after the fade starts, about 59 seconds in.
        mirrorLoadOperation.allowSceneActivation = true;
    }

    /// <summary>
    /// The narration controller is looked up again on each call, and bonusTime is passed straight
    /// through.
    /// </summary>
    void NarrationSay(string text, string soundClip, float bonusTime = 1f)
    {
        NarrationController current = FindObjectOfType<NarrationController>();
        current.GoWith(text, soundClip, bonusTime);
    }
}
