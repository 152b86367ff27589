/*
 * Runs the main menu. Start shows the Continue button only when the saved alchemist progress is
 * set, and connects every button to its handler. Continue and New Game both call DoFancyLoad,
 * which blocks input, plays a flash and an iris shutter, and starts FancyLoadCo. That coroutine
 * shows the tale text, then leaves a DioramaLoadToken that survives the scene change and starts an
 * async load of the mirror room or the diorama scene. The debug buttons appear once DebugKeys
 * reports Full; they swap in named saves and load scenes directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using Assets.Scripts;

public class MainMenuController : MonoBehaviour {

    public AudioClip MenuTheme;
    public Button ContinueButton;
    public Button NewButton;
    public Button LoadButton;
    public Button OptionsButton;
    public Button QuitButton;

    public GameObject DebugParent;
    public Button DebugAlchButton;
    public Button DebugAthleteButton;
    public Button DebugJailerButton;
    public Button DebugJournalistButton;
    public Button DebugPreventerButton;
    public Button DebugChoice;
    public Button DebugAlchCredits;
    public Button DebugPrevCredits;
    public Button DebugAthCredits;
    public Button DebugJournCredits;
    public Button DebugJailerCredits;

    public TextMeshProUGUI NewContinueText;

    public SettingsMenu LiveSettings;
    public Canvas MainCameraCanvas;
    /// <summary>
    /// Set once the debug panel has been shown. Because of the &amp;&amp; in Update, the DebugKeys
    /// lookup then stops running.
    /// </summary>
    private bool GoneDebug;

    public SpriteRenderer TaleBackground;
    public Iriser iris;
    public TextMeshPro TaleText;
    public TextMeshPro ExpectationText;

    /// <summary>
    /// LoadOp is assigned when FancyLoadCo's tween completes. SpinWaitingForDioramaLoad reads it
    /// together with loadFlag.
    /// </summary>
    public bool loadFlag = false;
    public AsyncOperation LoadOp = null;


    public MainMenuController() {
    }

    private void Start() {
        Jukebox.Get().CueMusic(MenuTheme, false);

        // Continue appears only when AlchemistLatestUnlocked differs from INVALIDMISSINGNONE cast
        // to int.
        if (ThePlayer.Get().data.AlchemistLatestUnlocked != (int)DioramaType.INVALIDMISSINGNONE) {
            Debug.Log("actually started, alch at " + ThePlayer.Get().data.AlchemistLatestUnlocked);
            ContinueButton.gameObject.SetActive(true);
        } else {
            ContinueButton.gameObject.SetActive(false);
        }

        ContinueButton.onClick.AddListener(ContinueClick);
        NewButton.onClick.AddListener(NewGame);
        LoadButton.onClick.AddListener(LoadGame);
        OptionsButton.onClick.AddListener(ShowOptions);
        QuitButton.onClick.AddListener(Quit);

        DebugAlchButton.onClick.AddListener(DebugAlchLoad);
        DebugAthleteButton.onClick.AddListener(DebugAthleteLoad);
        DebugJailerButton.onClick.AddListener(DebugJailerLoad);
        DebugJournalistButton.onClick.AddListener(DebugJournalistLoad);
        DebugPreventerButton.onClick.AddListener(DebugPreventerLoad);

        DebugChoice.onClick.AddListener(DebugChoiceLoad);
        DebugAlchCredits.onClick.AddListener(DebugAlchCreditsLoad);
        DebugPrevCredits.onClick.AddListener(DebugPrevCreditsLoad);
        DebugAthCredits.onClick.AddListener(DebugAthCreditsLoad);
        DebugJournCredits.onClick.AddListener(DebugJournCreditsLoad);
        DebugJailerCredits.onClick.AddListener(DebugJailCreditsLoad);
    }
    /// <summary>
    /// The five diorama debug loaders differ only in the fixed save id they pass to DebugLoad.
    /// </summary>
    private void DebugAlchLoad() {
        DebugLoad("Debug_Alchemist_0");
    }
    private void DebugAthleteLoad() {
        DebugLoad("Debug_Athlete_0");
    }
    private void DebugJailerLoad() {
        DebugLoad("Debug_Jailer_0");
    }
    private void DebugJournalistLoad() {
        DebugLoad("Debug_Journalist_0");
    }
    private void DebugPreventerLoad() {
        DebugLoad("Debug_Preventer_0");
    }
    /// <summary>
    /// Puts the "Debug_Preventer_Complete" save in place without flushing and goes straight to
    /// MirrorRoom. If GetData finds nothing, the player data becomes null. The time scale is reset
    /// to 1 before each debug scene change.
    /// </summary>
    private void DebugChoiceLoad() {
        ThePlayer.Get().data = GetData("Debug_Preventer_Complete");
        Time.timeScale = 1f;
        Debug.Log("save found, loading with alch complete of " + ThePlayer.Get().data.AlchemistLatestUnlocked);
        Application.LoadLevel("MirrorRoom");
    }
    /// <summary>
    /// The credits loaders use the same save as DebugChoiceLoad. Each also leaves an empty
    /// GameObject that persists into MirrorRoom, and the handlers differ only in that object's
    /// name.
    /// </summary>
    private void DebugAlchCreditsLoad() {
        ThePlayer.Get().data = GetData("Debug_Preventer_Complete");
        GameObject gb = new GameObject("MagicSkipTokenAlchemist");
        DontDestroyOnLoad(gb);
        Time.timeScale = 1f;
        Application.LoadLevel("MirrorRoom");
    }
    private void DebugPrevCreditsLoad() {
        ThePlayer.Get().data = GetData("Debug_Preventer_Complete");
        GameObject gb = new GameObject("MagicSkipTokenPreventer");
        DontDestroyOnLoad(gb);
        Time.timeScale = 1f;
        Application.LoadLevel("MirrorRoom");
    }
    private void DebugAthCreditsLoad() {
        ThePlayer.Get().data = GetData("Debug_Preventer_Complete");
        GameObject gb = new GameObject("MagicSkipTokenAthlete");
        DontDestroyOnLoad(gb);
        Time.timeScale = 1f;
        Application.LoadLevel("MirrorRoom");
    }
    private void DebugJournCreditsLoad() {
        ThePlayer.Get().data = GetData("Debug_Preventer_Complete");
        GameObject gb = new GameObject("MagicSkipTokenJournalist");
        DontDestroyOnLoad(gb);
        Time.timeScale = 1f;
        Application.LoadLevel("MirrorRoom");
    }
    private void DebugJailCreditsLoad() {
        ThePlayer.Get().data = GetData("Debug_Preventer_Complete");
        GameObject gb = new GameObject("MagicSkipTokenJailer");
        DontDestroyOnLoad(gb);
        Time.timeScale = 1f;
        Application.LoadLevel("MirrorRoom");
    }
    /// <summary>
    /// Scans every save returned by GetAllSaveGames(true) for a matching id. On a match, the save
    /// becomes the player's data under a new "DL_" plus GUID id and a fixed friendly name, so the
    /// data no longer carries the debug id. It is flushed before the Diorama scene loads. When no
    /// save matches, nothing happens.
    /// </summary>
    private void DebugLoad(string id) {
        List<PlayerData> games = SaveGameManager.Get().GetAllSaveGames(true);
        foreach (PlayerData g in games) {
            if (g.id == id) {
                ThePlayer.Get().data = g;
                ThePlayer.Get().data.id = "DL_" + System.Guid.NewGuid();
                ThePlayer.Get().data.FriendlyName = "Development Save";
                ThePlayer.Get().Flush();
                Time.timeScale = 1f;
                Application.LoadLevel("Diorama");
            }
        }

    }
    /// <summary>
    /// Returns the first save whose id matches. On no match it logs an error and returns null,
    /// which the debug callers assign to the player data unchecked.
    /// </summary>
    public PlayerData GetData(string id) {
        List<PlayerData> games = SaveGameManager.Get().GetAllSaveGames(true);
        foreach (PlayerData g in games) {
            if (g.id == id) {
                return g;
            }
        }
        Debug.LogError("No save called" + id);
        return null;
    }

    /// <summary>
    /// ThePlayer chooses the mirror room or the diorama; no expectation text is shown.
    /// </summary>
    private void ContinueClick() {
        DoFancyLoad(ThePlayer.Get().ShouldLoadToMirrorInsteadOfDirectToDiorama());
    }

    private void Update() {
        // DoFancyLoad raises TotalBlock, so Escape cannot open options during the transition.
        if (Input.GetKeyDown(KeyCode.Escape) && !InputDefender.Get().TotalBlock) {
            ShowOptions();
        }

        if (GoneDebug == false && FindObjectOfType<DebugKeys>().DebugState == DebugKeyState.Full) {
            GoneDebug = true;
            DebugParent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds the settings menu from the BossMan prefab only when none is live. It parents it to
    /// the camera canvas, scales it 1.4 in landscape and places it at z -10. LoadGame shares
    /// LiveSettings, so while either menu exists both buttons do nothing. Unity's null comparison
    /// also treats a destroyed instance as null.
    /// </summary>
    private void ShowOptions() {
        if (LiveSettings == null) {
            Debug.Log("l2");
            LiveSettings = Instantiate(BossMan.Get().SettingsMenu);
            LiveSettings.transform.parent = MainCameraCanvas.transform;
            if (CameraLoader.Get().IsLandscape()) {
                LiveSettings.transform.localScale = Vector3.one * 1.4f;
            } else {
                LiveSettings.transform.localScale = Vector3.one;
            }
            LiveSettings.MyMode = SettingScreenMode.MainMenuOptions;
            LiveSettings.transform.position = new Vector3(0f, 0f, -10f);
        }
    }
    /// <summary>
    /// Same as ShowOptions, but opens the menu in MainMenuLoad mode.
    /// </summary>
    private void LoadGame() {
        if (LiveSettings == null) {
            Debug.Log("l3");
            LiveSettings = Instantiate(BossMan.Get().SettingsMenu);
            LiveSettings.transform.parent = MainCameraCanvas.transform;
            if (CameraLoader.Get().IsLandscape()) {
                LiveSettings.transform.localScale = Vector3.one * 1.4f;
            } else {
                LiveSettings.transform.localScale = Vector3.one;
            }
            LiveSettings.MyMode = SettingScreenMode.MainMenuLoad;
            LiveSettings.transform.position = new Vector3(0f, 0f, -10f);
        }
    }

    private void Quit() {
        Application.Quit();
    }

    /// <summary>
    /// Polls once per frame until the load reports at least 0.9 progress and loadFlag is set, then
    /// allows activation. Unity's async loads stop at 0.9 while activation is held back.
    /// </summary>
    private IEnumerator SpinWaitingForDioramaLoad() {
        while (true) {
            if (LoadOp.progress >= 0.9f && loadFlag) {
                break;
            }
            yield return 0;
        }
        LoadOp.allowSceneActivation = true;
    }
    /// <summary>
    /// The player is reset before DoFancyLoad reads the active diorama, so the tale title matches
    /// the fresh save.
    /// </summary>
    private void NewGame() {
        ThePlayer.Get().ReloadToFresh();
        DoFancyLoad(false, true);
    }

    /// <summary>
    /// The active diorama is read first and passed along, so later changes to the player don't
    /// affect which scene loads. The iris closes in 0.2s, holds for 1.5s and opens in 0.6s.
    /// </summary>
    private void DoFancyLoad(bool loadToMirror = false, bool showExpectationText = false) {
        DioramaType dio = ThePlayer.Get().GetActiveDiorama();
        InputDefender.Get().RaiseTotalBlock();
        Jukebox.Get().PlayIn("BigFlash", 0.3f);
        iris.gameObject.SetActive(true);
        iris.targetDownTime = 0.2f;
        iris.targetUpTime = 0.6f;
        iris.holdTime = 1.5f;
        iris.DoShutter();
        StartCoroutine(FancyLoadCo(dio, loadToMirror, showExpectationText));
    }

    /// <summary>
    /// Timeline for a new game: a 1.5s wait, the expectation text fades in and holds 8s, fades out,
    /// then a 0.8s wait. The tale text then fades in from alpha 0, followed by a 0.2s wait. The
    /// slide then takes a 1s delay plus 1s, so the load starts about 12.5s after the click.
    /// Continuing to the mirror never shows the text, but the tween still runs, so the load starts
    /// after about 3.5s.
    /// </summary>
    private IEnumerator FancyLoadCo(DioramaType dioToLoad, bool loadToMirror, bool showExpectationText) {
        TaleBackground.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        if (showExpectationText) {
            ExpectationText.gameObject.SetActive(true);
            ExpectationText.DOFade(1f, 0.2f);

            yield return new WaitForSeconds(8f);

            ExpectationText.DOFade(0f, 0.2f);

            yield return new WaitForSeconds(0.8f);
            TaleText.color = Color.white;
            TaleText.SetA(0f);
            TaleText.gameObject.SetActive(true);
            TaleText.SetTerm(Helpers.GetTaleNameFor(dioToLoad));
            // Raises the text 0.4 so the relative -0.4 slide below brings it back to where it
            // started.
            TaleText.transform.Translate(0f, 0.4f, 0f);
            TaleText.DOFade(1f, 0.2f);

            yield return new WaitForSeconds(0.2f);
        } else if (loadToMirror == false) {
            TaleText.color = Color.white;
            TaleText.gameObject.SetActive(true);
            TaleText.SetTerm(Helpers.GetTaleNameFor(dioToLoad));
            TaleText.transform.Translate(0f, 0.4f, 0f);


        }

        // The OnComplete callback creates a token carrying the chosen diorama and keeps it across
        // the scene change. It then starts the async load, which assigns LoadOp.
        TaleText.transform.DOMoveY(-0.4f, 1f).SetRelative().SetDelay(1f).OnComplete(() => {
            GameObject lt = new GameObject();
            DioramaLoadToken ltc = lt.AddComponent<DioramaLoadToken>();
            ltc.DioramaToLoad = dioToLoad;
            DontDestroyOnLoad(lt);
            string sceneToLoad = loadToMirror ? "MirrorRoom" : "Diorama";
            LoadOp = SceneManager.LoadSceneAsync(sceneToLoad);
        });

        // These run right after the tween is scheduled, not when it finishes, so the background
        // turns black during the slide.
        TaleBackground.enabled = true;
        TaleBackground.color = Color.black;
    }
}
