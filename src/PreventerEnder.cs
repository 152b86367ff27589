using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Preventer story's ending, begun after the final puzzle. Like the other enders it saves the
/// story as completed, leaves a completed MirrorRoomToken and loads the mirror room in the
/// background; meanwhile the camera closes in and the diorama plays its last stages (11 to 12,
/// the last state setter, which the story's puzzles never reach, then 12 to 12b, 12b to 12c and
/// 12c to 12d), each when the one before it has called back. The mirror room takes over after the
/// fade to black.
/// </summary>
public class PreventerEnder : DioramaEnder
{
    public override void BeginTheEnd()
    {
        StartCoroutine(FinalEnd());
    }

    private IEnumerator FinalEnd()
    {
        InputDefender.Get().RaiseTotalBlock();
        ThePlayer.Get().SetProgress(DioramaType.Preventer, 99);

        GameObject token = new GameObject("StandardFinishMirrorToken");
        DontDestroyOnLoad(token);
        MirrorRoomToken mt = token.AddComponent<MirrorRoomToken>();
        mt.SourceDiorama = DioramaType.Preventer;
        mt.DidComplete = true;
        AsyncOperation loadOp = SceneManager.LoadSceneAsync("MirrorRoom");
        loadOp.allowSceneActivation = false;

        Jukebox.Get().CueEpilogue("PreventerEpilogue");
        FindObjectOfType<PerlinWobble>().SpinMagnitudeMultiTo(0f, 0.25f);

        yield return new WaitForSeconds(2f);
        Camera.main.DOOrthoSize(Camera.main.orthographicSize * 0.7f, 10f);
        FindObjectOfType<eeLetterbox>().GoWithGap(1.6f, 8f);
        BossMan.Get().EnderViewfinder.DOFade(0f, 1.5f);

        yield return new WaitForSeconds(2f);
        PreventerTransitionController tc = PreventerTransitionController.Get();
        bool stageDone = false;
        tc.DoElevenToTwelveSpecial(() => stageDone = true);
        yield return new WaitUntil(() => stageDone);
        yield return new WaitForSeconds(4f);

        stageDone = false;
        tc.DoTwelveToTwelveBSpecial(() => stageDone = true);
        yield return new WaitUntil(() => stageDone);
        yield return new WaitForSeconds(4f);

        stageDone = false;
        tc.DoTwelveBToTwelveCSpecial(() => stageDone = true);
        yield return new WaitUntil(() => stageDone);
        yield return new WaitForSeconds(4f);

        stageDone = false;
        tc.DoTwelveCToTwelveDSpecial(() => stageDone = true);
        yield return new WaitUntil(() => stageDone);
        yield return new WaitForSeconds(6f);

        FindObjectOfType<FadeToBlacker>().Go();
        yield return new WaitForSeconds(4f);
        loadOp.allowSceneActivation = true;
    }
}
