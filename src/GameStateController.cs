using System;
using UnityEngine;

/// <summary>
/// Runs the Diorama scene's loop for one story: find the photograph, solve its puzzle, read the
/// narration, deposit it, watch the diorama move one state on, then the next puzzle, until the
/// story's last puzzle starts its ending. The diorama state is the key of the puzzle being played
/// and is what the profile saves as the story's progress.
/// </summary>
public class GameStateController : MonoBehaviour
{
    public static GameStateController instance = null;

    /// <summary>
    /// Null in a scene without one (the mirror room).
    /// </summary>
    public static GameStateController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<GameStateController>();
        }
        return instance;
    }

    private GameState currentState;

    public GameState CurrentState
    {
        get { return currentState; }
        set
        {
            if (value != currentState)
            {
                Debug.Log("GameState " + currentState + " -> " + value);
            }
            currentState = value;
        }
    }

    public PuzzleDiorama CurrentDiorama;
    public PuzzleControllerBase PuzzleController;
    public TransitionController DioramaTransitionController;
    public DefinitionProviderBase DefinitionProvider;
    public DioramaEnder Ender;

    private DioramaType story;

    /// <summary>
    /// The diorama and its transition controller exist from Awake on, so the story's ender finds
    /// the controller in its Start.
    /// </summary>
    void Awake()
    {
        instance = this;
        story = ReadStoryToLoad();
        CurrentDiorama = DioramaLoader.Get().LoadDiorama(story);
        Type controllerType = TransitionControllerType(story);
        DioramaTransitionController = (TransitionController)CurrentDiorama.GetComponent(controllerType);
        if (DioramaTransitionController == null)
        {
            DioramaTransitionController = (TransitionController)FindObjectOfType(controllerType);
        }
        if (DioramaTransitionController == null)
        {
            DioramaTransitionController = (TransitionController)CurrentDiorama.gameObject.AddComponent(controllerType);
        }
    }

    void Start()
    {
        PuzzleController = PickPuzzleController();
        DefinitionProvider = PuzzleController.GetComponent<DefinitionProviderBase>();
        DefinitionProvider.Init();
        Ender = FindStoryEnder();

        // A profile saved mid-story rebuilds the diorama at its saved state and resumes at that
        // puzzle; a finished story is replayed from the start.
        int state = SavedProgress();
        DioramaTransitionController.CurrentState = state;
        DioramaTransitionController.Init();
        ThePlayer.Get().SetProgress(story, state);

        LoadStoryPieces(state);
        ReplayLastGrade(state);

        PuzzlePhotographsInputHandler handler = PuzzlePhotographsInputHandler.Get();
        handler.Init();
        PuzzleController.Init();
        PuzzleController.ResetToNew();
        handler.PrepareNextRiddle(PuzzleController.CurrentPuzzleDefinition);
        TransitionToState(GameState.SearchingForPhotograph);
    }

    public void TransitionToState(GameState newState)
    {
        CurrentState = newState;
        if (newState == GameState.SearchingForPhotograph && MangifierHinter.Get() != null)
        {
            MangifierHinter.Get().Go();
        }
    }

    /// <summary>
    /// After a deposit: the story's last puzzle starts the ending; any other moves the diorama one
    /// state on, saves that state, and once the diorama has finished changing sets up the next
    /// riddle.
    /// </summary>
    public void Proceed()
    {
        if (IsLastPuzzle())
        {
            TransitionToState(GameState.UpdatingDiorama);
            if (Ender == null)
            {
                Debug.LogError("No ending found for the " + story + " story");
                return;
            }
            Ender.BeginTheEnd();
            return;
        }
        MoveOn();
    }

    /// <summary>
    /// After the deposit of a linked photograph that is not the group's last: the next linked
    /// puzzle follows. Its diorama slot is empty, so the diorama changes only after the last one.
    /// </summary>
    public void MultiPhotoProceed()
    {
        MoveOn();
    }

    void MoveOn()
    {
        TransitionToState(GameState.UpdatingDiorama);
        DioramaTransitionController.ProgressToNextState(PrepareNextPuzzle);
        ThePlayer.Get().SetProgress(story, DioramaTransitionController.CurrentState);
        ThePlayer.Get().Flush();
    }

    void PrepareNextPuzzle()
    {
        PuzzlePhotographsInputHandler handler = PuzzlePhotographsInputHandler.Get();
        handler.DoReset();
        PuzzleController.ResetToNew();
        handler.PrepareNextRiddle(PuzzleController.CurrentPuzzleDefinition);
        TransitionToState(GameState.SearchingForPhotograph);
    }

    bool IsLastPuzzle()
    {
        return PuzzleController.CurrentPuzzleDefinition.IsFinal ||
               DioramaTransitionController.CurrentState >= LastStoryKey(story);
    }

    /// <summary>
    /// The newest load token names the story; every token is removed. Without one, the profile's
    /// story under way.
    /// </summary>
    DioramaType ReadStoryToLoad()
    {
        DioramaLoadToken[] tokens = FindObjectsOfType<DioramaLoadToken>();
        if (tokens.Length == 0)
        {
            return ThePlayer.Get().GetActiveDiorama();
        }
        DioramaLoadToken newest = tokens[0];
        foreach (DioramaLoadToken token in tokens)
        {
            if (token.Order > newest.Order)
            {
                newest = token;
            }
        }
        DioramaType chosen = newest.DioramaToLoad;
        foreach (DioramaLoadToken token in tokens)
        {
            Destroy(token.gameObject);
        }
        return chosen;
    }

    /// <summary>
    /// The story's controller is switched on; the other stories' controllers are switched off.
    /// </summary>
    PuzzleControllerBase PickPuzzleController()
    {
        Type wanted = PuzzleControllerType(story);
        PuzzleControllerBase[] controllers = FindObjectsOfType<PuzzleControllerBase>(true);
        PuzzleControllerBase picked = null;
        foreach (PuzzleControllerBase controller in controllers)
        {
            if (controller.GetType() == wanted)
            {
                picked = controller;
            }
        }
        foreach (PuzzleControllerBase controller in controllers)
        {
            if (controller != picked && controller.gameObject != picked.gameObject)
            {
                controller.gameObject.SetActive(false);
            }
        }
        picked.gameObject.SetActive(true);
        return picked;
    }

    DioramaEnder FindStoryEnder()
    {
        foreach (DioramaEnder ender in FindObjectsOfType<DioramaEnder>())
        {
            if (ender.GetType().Name.StartsWith(story.ToString()))
            {
                JailerEnder jailerEnder = ender as JailerEnder;
                if (jailerEnder != null && jailerEnder.tc == null)
                {
                    jailerEnder.tc = (JailerTransitionController)DioramaTransitionController;
                }
                return ender;
            }
        }
        return null;
    }

    int SavedProgress()
    {
        PlayerData data = ThePlayer.Get().data;
        int progress;
        switch (story)
        {
            case DioramaType.Alchemist: progress = data.AlchemistLatestUnlocked; break;
            case DioramaType.Athlete: progress = data.AthleteLatestUnlocked; break;
            case DioramaType.Jailer: progress = data.JailerLatestUnlocked; break;
            case DioramaType.Journalist: progress = data.JournalistLatestUnlocked; break;
            default: progress = data.PreventerLatestUnlocked; break;
        }
        if (progress < 0 || progress == 99)
        {
            return 0;
        }
        return Mathf.Min(progress, LastStoryKey(story));
    }

    /// <summary>
    /// The story's sound set (found in the scene, else loaded from Resources "&lt;Story&gt;Jukebox"
    /// under the Jukebox) and prefab holder (else Resources "BossMen/..." under BossMan), as the
    /// pre-credit run loads them; then the music for the diorama state.
    /// </summary>
    void LoadStoryPieces(int state)
    {
        SpecificJukebox storyJukebox = null;
        foreach (SpecificJukebox candidate in FindObjectsOfType<SpecificJukebox>())
        {
            if (candidate.GetType().Name.StartsWith(story.ToString()))
            {
                storyJukebox = candidate;
            }
        }
        if (storyJukebox == null)
        {
            UnityEngine.Object jukeboxPrefab = Resources.Load(story + "Jukebox", typeof(SpecificJukebox));
            if (jukeboxPrefab != null)
            {
                storyJukebox = (SpecificJukebox)Instantiate(jukeboxPrefab);
                storyJukebox.transform.parent = Jukebox.Get().transform;
            }
        }

        string bossManPath = story == DioramaType.Preventer ? "BossMen/NewPreventerBossMan" : "BossMen/" + story + "BossMan";
        MonoBehaviour bossManPrefab = Resources.Load(bossManPath, typeof(MonoBehaviour)) as MonoBehaviour;
        if (bossManPrefab != null && FindObjectOfType(bossManPrefab.GetType()) == null)
        {
            MonoBehaviour bossMan = (MonoBehaviour)Instantiate(bossManPrefab);
            bossMan.transform.parent = BossMan.Get().transform;
        }

        if (storyJukebox != null)
        {
            Jukebox.Get().DioramaJukebox = storyJukebox;
            AudioClip track = storyJukebox.GetTrack(state);
            if (track != null)
            {
                Jukebox.Get().CueMusic(track, true);
            }
        }
    }

    /// <summary>
    /// A colour grade set by a solved puzzle lasts until the next one, so on a resume the latest
    /// one before this state is applied at once.
    /// </summary>
    void ReplayLastGrade(int state)
    {
        for (int key = state - 1; key >= 0; key--)
        {
            PuzzleDefinitionBase solved = DefinitionProvider.GetPuzzleDefinition(key);
            if (solved != null && solved.LutAction != null)
            {
                solved.LutAction.Invoke(true);
                return;
            }
        }
    }

    static Type PuzzleControllerType(DioramaType type)
    {
        switch (type)
        {
            case DioramaType.Alchemist: return typeof(AlchemistPuzzleController);
            case DioramaType.Athlete: return typeof(AthletePuzzleController);
            case DioramaType.Jailer: return typeof(JailerPuzzleController);
            case DioramaType.Journalist: return typeof(JournalistPuzzleController);
            default: return typeof(PreventerPuzzleController);
        }
    }

    static Type TransitionControllerType(DioramaType type)
    {
        switch (type)
        {
            case DioramaType.Alchemist: return typeof(AlchemistTransitionController);
            case DioramaType.Athlete: return typeof(AthleteTransitionController);
            case DioramaType.Jailer: return typeof(JailerTransitionController);
            case DioramaType.Journalist: return typeof(JournalistTransitionController);
            default: return typeof(PreventerTransitionController);
        }
    }

    /// <summary>
    /// The key of each story's last puzzle: the keys after it are the ender puzzles that the
    /// pre-credit run plays (from 13, 18, 17, 18 and 16).
    /// </summary>
    static int LastStoryKey(DioramaType type)
    {
        switch (type)
        {
            case DioramaType.Alchemist: return 12;
            case DioramaType.Athlete: return 17;
            case DioramaType.Jailer: return 16;
            case DioramaType.Journalist: return 17;
            default: return 15;
        }
    }
}
