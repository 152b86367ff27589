/*
 * Plays the Journalist diorama's ending as one timed coroutine. BeginTheEnd starts DebugGo.
 * DebugGo blocks input, records progress and starts loading the MirrorRoom scene in the background
 * with activation held back. It then runs camera tweens, the letterbox, narration lines and the
 * transition controller's special steps, fades to black, and only then lets the preloaded scene
 * activate. A MirrorRoomToken object survives the load and carries the source diorama and
 * completion flag into the next scene.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JournalistEnder : DioramaEnder
{
    public JournalistTransitionController transitionController;

    public Com.LuisPedroFonseca.ProCamera2D.ProCamera2D MainCamera;
    public AnimationCurve ZoomCurve;

    public TextMeshPro NarrationTextMesh;

    void Start()
    {
        // DebugGo calls three special steps on this reference, so Start must have run before
        // BeginTheEnd.
        transitionController = FindObjectOfType<JournalistTransitionController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void BeginTheEnd()
    {
        StartCoroutine(DebugGo());
    }

    IEnumerator DebugGo()
    {
        // The input block is not released anywhere in this coroutine; it stays up until the scene
        // changes.
        InputDefender.Get().RaiseTotalBlock();
        ThePlayer.Get().SetProgress(DioramaType.Journalist, 99);

        //prelaunch everything
        GameObject token = new GameObject("StandardFinishMirrorToken");
        // Keeping the token alive across the load lets the MirrorRoom scene read SourceDiorama and
        // DidComplete.
        DontDestroyOnLoad(token);
        MirrorRoomToken mt = token.AddComponent<MirrorRoomToken>();
        mt.SourceDiorama = DioramaType.Journalist;
        mt.DidComplete = true;
        AsyncOperation loadOp = SceneManager.LoadSceneAsync("MirrorRoom");
        // Loading starts now, but activation waits for the end of the sequence: the scripted waits
        // add up to 56.45 seconds (1+3+2+8+8+8+8+6+1+2+2.95+6.5).
        loadOp.allowSceneActivation = false;

        Jukebox.Get().CueEpilogue("JournalistEpilogue");

        FindObjectOfType<PerlinWobble>().SpinMagnitudeMultiTo(0, 0.25f);
        yield return new WaitForSeconds(1f);
        Camera cam = Camera.main;
        float originalOrtho = cam.orthographicSize;
        // An orthographic size of 5 becomes 3.5, a 30% zoom-in tweened over 10 seconds.
        float targetOrtho = originalOrtho * 0.7f;
        cam.DOOrthoSize(targetOrtho, 10);

        float TargetY = CameraLoader.Get().IsLandscape() ? -0.7f : -0.7f;
        // The target is -0.7 plus the Y offset of the loader's PerlinWobble, so an offset of 0.2
        // gives a target of -0.5.
        TargetY += DioramaLoader.Get().GetComponent<PerlinWobble>().Offset.y;

        // SetRelative(false) makes the value an absolute local position rather than a delta, and
        // ZoomCurve shapes the easing.
        MainCamera.transform.DOLocalMoveY(TargetY, 11f)
               .SetRelative(false)
               .SetEase(ZoomCurve); // Smooth out the start and end

        // The X move lasts 16 seconds against 11 for Y, so the camera keeps drifting sideways
        // after the vertical move ends.
        MainCamera.transform.DOLocalMoveX(-0.7f, 16f)
               .SetRelative(false)
               .SetEase(ZoomCurve);

        BossMan.Get().EnderViewfinder.DOFade(0, 1.5f);

        yield return new WaitForSeconds(3f);
        FindObjectOfType<eeLetterbox>().GoWithGap(2f, 14f);
        yield return new WaitForSeconds(2f);

        //load past pen into present day orientation but don't bring it back yet.
        transitionController.DoFourteenToFifteenASpecial();

        // Each narration line is followed by an 8-second wait, which spaces the lines apart.
        NarrationSay("But It was too little too late...", "Journalist49ButItWasToo", 1);

        yield return new WaitForSeconds(8f);

        NarrationSay("I made the world a worse place.", "Journalist50IMadeTheWorld", 1);

        yield return new WaitForSeconds(8f);

        //now "do" the state 15a that's already loaded in
        transitionController.DoFifteenAToFifteenBSpecial();

        NarrationSay("I ruined my family legacy.", "Journalist51IRuinedMyFamily", 1);

        yield return new WaitForSeconds(8f);

        NarrationSay("I doomed all my employees.", "Journalist52IDoomed", 1);

        yield return new WaitForSeconds(8f);

        NarrationSay("I never should have changed the paper.", "Journalist53INeverShould", 1);

        // This move to local Y 1 runs for 10 seconds, overlapping the explosion and the last
        // narration line.
        MainCamera.transform.DOLocalMoveY(1, 10f)
               .SetRelative(false)
               .SetEase(ZoomCurve); // Smooth out the start and end

        yield return new WaitForSeconds(6f);

        transitionController.DoFifteenBToFifteenCSpecial();
        Jukebox.Get().Play("TheExplosion");

        yield return new WaitForSeconds(1f);

        NarrationSay("I should have let it fail.", "Journalist54IShouldHaveLet", 1);

        yield return new WaitForSeconds(2f);

        FindObjectOfType<NarrationController>().Disappear();

        yield return new WaitForSeconds(2.95f);

        // The screen goes black at once; the ExposureHider image is enabled only if an object with
        // that name exists.
        FindObjectOfType<FadeToBlacker>().GoInstant();

        GameObject hider = GameObject.Find("ExposureHider");
        if (hider != null)
        {
            hider.GetComponent<Image>().enabled = true;
        }

        yield return new WaitForSeconds(6.5f);

        // Lets the preloaded MirrorRoom scene activate and replace this one.
        loadOp.allowSceneActivation = true;

    }

    /// <summary>
    /// The NarrationController is looked up on every call; if none exists, nc is null and the call
    /// throws.
    /// </summary>
    void NarrationSay(string text, string soundClip, float bonusTime = 1f)
    {
        NarrationController nc = FindObjectOfType<NarrationController>();
        nc.GoWith(text, soundClip, bonusTime);
    }


}
