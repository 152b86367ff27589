/*
 * Runs the end-game sequence for the winning diorama. DoIt spawns that diorama's jukebox and boss
 * prefabs, then a coroutine fades the screen to black, resets the winner's puzzle controller,
 * flies the base photograph into place and loads one puzzle. PuzzleSubindex is kept on the
 * instance and picks which of three consecutive puzzle definitions loads, counting from a
 * per-winner base index. Each call to ProgressToNextPuzzleOrCreditRun advances it. The first two
 * advances light another ender particle and replay the puzzle sequence; the third plays the
 * winner's two narration lines and then activates the credit runner.
 */
using System;
using System.Collections;
using Assets.Scripts;
using DG.Tweening;
using UnityEngine;

public class PreCreditRunner : MonoBehaviour
{
    /// <summary>
    /// Cache for Get, filled on the first lookup.
    /// </summary>
    public static PreCreditRunner instance = null;

    public DioramaType WinnerID;
    
    /// <summary>
    /// Offset added to the base puzzle index. It starts at 0 and reaches 3 only when the narration
    /// starts, so the puzzles loaded are base+0, base+1 and base+2.
    /// </summary>
    public int PuzzleSubindex;

    public PuzzleControllerBase LivePuzzleController;

    public SpriteRenderer PreCreditBG;

    public NarrationController MyNarrationController;
    
    public GameObject EnderIndicatorParent;
    
    public ParticleSystem[] EnderParticles;

    /// <summary>
    /// Overwritten by GetBasePuzzleFor at the start of every DoFinalPuzzles run, so 13 only applies
    /// before the first run.
    /// </summary>
    private int BasePuzzleIndex = 13;

    public void DoIt(DioramaType winnerID)
    {
        // The prefabs are instantiated synchronously before the coroutine starts, so
        // Jukebox.DioramaJukebox is already set during the one-second wait. Each call instantiates
        // another jukebox and boss pair.
        CreateDJAndBossmanForPuzzle(winnerID);
        StartCoroutine(DoFinalPuzzles(winnerID));
    }
    
    private IEnumerator DoFinalPuzzles(DioramaType winnerID)
    {
        WinnerID = winnerID;
        // Recomputed on each pass, giving the same value for the same winner. For example, Jailer
        // gives 17, so its three puzzles are 17, 18 and 19.
        BasePuzzleIndex = GetBasePuzzleFor(winnerID);

        yield return new WaitForSeconds(1f);
        
        if (WinnerID == DioramaType.Athlete)
        {
            // Only an Athlete winner moves the ender indicator, to local (0, 5, 18). For other
            // winners it keeps its scene position.
            EnderIndicatorParent.transform.SetLocalPosition(0, 5f - 00, 18f);
        }
        
        
        PreCreditBG.enabled = true;

        Camera.main.transform.SetLocalY(0f);
        // The background fades to black over one second, and the webcam deactivation below is
        // delayed by the same second, so the feed switches off as the fade completes.
        PreCreditBG.DOColor(Color.black, 1f);
        StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
        {
            FindObjectOfType<WebcamShower>().Deactivate();
        }, 1f));
        
        MirrorRoomController mrc = MirrorRoomController.Get();
        // The controller comes from the mirror room's lookup for this winner. Its definition
        // provider is initialised here, ahead of the GetPuzzleDefinition call in the tween
        // callback below.
        LivePuzzleController = mrc.ControllerLookup[winnerID];
        var definitionProvider = LivePuzzleController.gameObject.GetComponent<DefinitionProviderBase>();
        definitionProvider.Init();
        
        LivePuzzleController.gameObject.SetActive(true);
        LivePuzzleController.Init();
        LivePuzzleController.ResetToNew();

        var BasePhoto = MirrorRoomController.Get().BasePhotograph;
        BasePhoto.DOFade(1f, 0.1f);
        BasePhoto.transform.position = Vector3.zero;
        BasePhoto.gameObject.SetActive(true);
        BasePhoto.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);


        BasePhoto.transform.localScale = Vector3.one;
        float moveTime = 1f;

        Vector3 DioramaTargetPos = new Vector3(0f, 0f, 0f);
        float HalfwayToTargetY = Mathf.Max(1.25f, BasePhoto.transform.position.y + 1f);
        Mathf.Clamp(HalfwayToTargetY, -2.5f, 2.5f);

        float targetScale = PuzzleDiorama.GetScale(winnerID);
        
        if (winnerID == DioramaType.Athlete)
        {
            DioramaTargetPos = new Vector3(0, 0.24f, 0);
        }

        DioramaTargetPos += new Vector3(0f, 0f, 0f);

        BasePhoto.transform.DOScale(new Vector3(targetScale, targetScale, 1f), 0.4f).SetEase(Ease.InSine);
        

        // Y rises to 3 in 0.2 s, then drops to the target in 0.4 s, for 0.6 s in total. It lands
        // at 0.24 for Athlete and at 0 otherwise.
        Sequence linkSeqY =  DOTween.Sequence();
        linkSeqY.Append(BasePhoto.transform.DOLocalMoveY(3f, 0.2f).SetEase(Ease.OutCirc)); 
        linkSeqY.Append(BasePhoto.transform.DOLocalMoveY(DioramaTargetPos.y, 0.4f).SetEase(Ease.InCirc));
        // The X tween, not the Y sequence, triggers the puzzle load: it completes at 0.51 s,
        // before the Y drop ends at 0.6 s. Its callback picks definition BasePuzzleIndex +
        // PuzzleSubindex, e.g. 16 + 1 = 17 for Preventer's second puzzle, and defers LoadPuzzle by
        // 0.01 s.
        BasePhoto.transform.DOLocalMoveX(DioramaTargetPos.x, 0.51f).SetEase(Ease.OutSine).OnComplete(
            () =>
            {
                Debug.Log("completed");
                LivePuzzleController.CurrentPuzzleDefinition = definitionProvider.GetPuzzleDefinition(BasePuzzleIndex + PuzzleSubindex);
                StartCoroutine(Helpers.CallThisMethodInSeconds(LivePuzzleController.LoadPuzzle, 0.01f, false));
            }
            );
        
        // Logged as soon as the tweens are scheduled. The coroutine ends here, before the
        // completion callback fires.
        Debug.Log("finished method");
    }

    /// <summary>
    /// Removes the photograph, stops music and blocks all input. After 7 s it plays the winner's
    /// first line, plays the second 7 s later, hides narration 5 s after that and activates the
    /// credits 0.5 s later: 19.5 s in all for the five listed winners. Any other winner gets no
    /// narration and reaches the credits after 7 s.
    /// </summary>
    private IEnumerator DoFinalNarration()
    {
        
        Destroy(MirrorRoomController.Get().BasePhotograph.gameObject);
        Jukebox.Get().KillMusic(false);
        InputDefender.Get().RaiseTotalBlock();
        
        yield return new WaitForSeconds(7f);

        // The five checks are separate ifs, but WinnerID holds one value, so at most one branch
        // runs.
        if (WinnerID == DioramaType.Alchemist)
        {
            
            MyNarrationController.GoWith("I never should have given her the cure.", "NeverShouldHaveGiven", 0f);
            
            yield return new WaitForSeconds(7f);
            
            MyNarrationController.GoWith("I should have let her die.", "ShouldHaveLetHerDie", 0f);

            yield return new WaitForSeconds(5f);
            MyNarrationController.Disappear();
            yield return new WaitForSeconds(0.5f);
        }
        
        if (WinnerID == DioramaType.Athlete)
        {
            
            
            MyNarrationController.GoWith("I should never have taken the drugs.", "AthleteNarration38", 0f);
            
            yield return new WaitForSeconds(7f);
            
            MyNarrationController.GoWith("I should have just quit.", "AthleteNarration40", 0f);

            yield return new WaitForSeconds(5f);
            MyNarrationController.Disappear();
            yield return new WaitForSeconds(0.5f);
        }
        
        if (WinnerID == DioramaType.Jailer)
        {

            MyNarrationController.GoWith("I should never have let it go so far.", "JailerNarration41", 0f);
            
            yield return new WaitForSeconds(7f);
            
            MyNarrationController.GoWith("I should have killed them all when I had the chance.", "JailerNarration42", 0f);

            yield return new WaitForSeconds(5f);
            MyNarrationController.Disappear();
            yield return new WaitForSeconds(0.5f);
        }
        
        if (WinnerID == DioramaType.Journalist)
        {
            
            
            MyNarrationController.GoWith("I never should have changed the paper.", "Journalist53INeverShould", 0f);
            
            yield return new WaitForSeconds(7f);
            
            MyNarrationController.GoWith("I should have let it fail.", "Journalist54IShouldHaveLet", 0f);

            yield return new WaitForSeconds(5f);
            MyNarrationController.Disappear();
            yield return new WaitForSeconds(0.5f);
        }
        
        if (WinnerID == DioramaType.Preventer)
        {
            MyNarrationController.GoWith("But I should never have let Annie and Gabriel get mixed up in this.", "Preventer60IShouldNever", 0f);
            
            yield return new WaitForSeconds(7f);
            
            MyNarrationController.GoWith("I should have confessed everything.", "Preventer61IShouldHaveConfessed", 0f);
            yield return new WaitForSeconds(5f);
            MyNarrationController.Disappear();
            yield return new WaitForSeconds(0.5f);
        }

        // The identity is assigned before the credit runner's object is activated.
        MirrorRoomController.Get().CreditRunner.identity = WinnerID;
        MirrorRoomController.Get().CreditRunner.gameObject.SetActive(true);
    }

    /// <summary>
    /// Maps each winner to the first of its three puzzle definitions. Any other value throws, which
    /// ends DoFinalPuzzles before its one-second wait.
    /// </summary>
    private int GetBasePuzzleFor(DioramaType winnerId)
    {
        switch (winnerId)
        {
            case DioramaType.Alchemist:
                return 13;
            case DioramaType.Athlete:
                return 18;
            case DioramaType.Jailer:
                return 17;
            case DioramaType.Journalist:
                return 18;
            case DioramaType.Preventer:
                return 16;
            default:
                throw new ArgumentOutOfRangeException(nameof(winnerId), winnerId, null);
        }
    }

    /// <summary>
    /// Both paths start as the Alchemist ones, and each if overrides both. Any type not matched
    /// below therefore gets the Alchemist prefabs.
    /// </summary>
    private void CreateDJAndBossmanForPuzzle(DioramaType dt)
    {
        string resource_path = "AlchemistJukebox";
        string boss_man_path = "BossMen/AlchemistBossMan";
        if (dt == DioramaType.Athlete)
        {
            resource_path = "AthleteJukebox";
            boss_man_path = "BossMen/AthleteBossMan";
        }

        if (dt == DioramaType.Jailer)
        {
            resource_path = "JailerJukebox";
            boss_man_path = "BossMen/JailerBossMan";
        }

        if (dt == DioramaType.Journalist)
        {
            resource_path = "JournalistJukebox";
            boss_man_path = "BossMen/JournalistBossMan";
        }

        if (dt == DioramaType.Preventer)
        {
            resource_path = "PreventerJukebox";
            boss_man_path = "BossMen/NewPreventerBossMan";
        }

        // The loaded prefab is instantiated and cast back to its component type. The copy is
        // parented under the global Jukebox and registered as its DioramaJukebox.
        SpecificJukebox jb = (SpecificJukebox)(Instantiate(Resources.Load(resource_path, typeof(SpecificJukebox))));
        jb.gameObject.transform.parent = Jukebox.Get().transform;
        Jukebox.Get().DioramaJukebox = jb;
        
        MonoBehaviour bossMan = (MonoBehaviour)(Instantiate(Resources.Load(boss_man_path, typeof(MonoBehaviour))));
        bossMan.transform.parent = BossMan.Get().transform;

    }

    public void ProgressToNextPuzzleOrCreditRun()
    {
        // Example: after the first puzzle the subindex goes from 0 to 1, EnderParticles[0] turns
        // on and puzzle base+1 loads. After the second it is 2, with particles 0 and 1 on. The
        // third completion reaches 3 and starts the narration instead, so EnderParticles needs at
        // least two entries.
        PuzzleSubindex += 1;
        if (PuzzleSubindex == 3)
        {
            StartCoroutine(DoFinalNarration());
        }
        else
        {
            for (int i = 0; i < PuzzleSubindex; i++)
            {
                EnderParticles[i].gameObject.SetActive(true);
            }
            
            StartCoroutine(DoFinalPuzzles(WinnerID));
        }
    }

    /// <summary>
    /// Lazy lookup. If no PreCreditRunner exists it returns null and searches again on the next
    /// call.
    /// </summary>
    public static PreCreditRunner Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreCreditRunner>();
        }

        return instance;
    }
}
