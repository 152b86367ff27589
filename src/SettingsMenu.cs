/*
 * Runs a settings screen with four tabbed panels (display, sound, gameplay and a session/debug
 * panel) plus a list of saved games to load, editing a GameSettings object fetched from
 * SaveGameManager. Start pauses time outside the main menu, fetches the settings, wires every
 * panel, then picks the opening tab and layout from MyMode and screen orientation. Resolution and
 * fullscreen edits stay tentative until Apply, which sets the screen, saves settings and
 * PlayerPrefs, and reloads the scene; volume, tutorial and language edits go into settings at once
 * and are saved by OK. Choosing a save replaces the player data and loads a scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public Button OKButton;
    public Button ApplyButton;
    public Button CancelButton;

    public Button LanguageLeftButton;
    public Button LanguageRightButton;
    
    

    public VersionPrefab VersionPrefab;
    public TextMeshProUGUI VersionText;

    private GameSettings settings;
    /// <summary>
    /// Upper mixer level, in the mixer's decibel units, that a full music slider reaches; SoundCap
    /// plays the same role for effects.
    /// </summary>
    public static float MusicCap = -4f;
    public static float SoundCap = -2.5f;

    public SettingScreenMode MyMode;

    /// <summary>
    /// Counts taps on the Sound tab in a row; any other tab resets it, and ten in a row turn on
    /// full debug keys.
    /// </summary>
    private int debugTracker = 0;

    public Toggle TutorialToggle;
    public GameObject LoadModeParent;
    public Button LoadCancelButton;
    public GameObject ScrollableContentParent;
    public LoadGamePanel TemplatePanel;
    public Image LoadmodeBack;
    /// <summary>
    /// True while the save list replaces the session buttons; each tab handler leaves this mode
    /// first, except GoDebug on the load-only screen.
    /// </summary>
    private bool IsLoadMode = false;
    public Button StartNewGameButton;

    public Button DisplayButton;
    public Button SoundButton;
    public Button GameplayButton;
    public Button DebugButton;

    public void Start()
    {
        // Time stays frozen while the menu is open in any scene but the main menu; SettingsOkayed,
        // Kill and the scene-loading handlers put it back to 1.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            Time.timeScale = 0;
        }
        
        Debug.Log("settings pos to zero");
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
        // Must run before the Populate calls, which all read or write the settings field.
        SyncToSettings();
        string ver = "" + VersionPrefab.versionMajor + "." + VersionPrefab.versionMinor + "." +
                     VersionPrefab.BuildNumber;
        VersionText.SetText(ver);
        
        DisplayButton.onClick.AddListener(GoDisplay);
        SoundButton.onClick.AddListener(GoSound);
        GameplayButton.onClick.AddListener(GoGameplay);
        DebugButton.onClick.AddListener(GoDebug);
        
        
        PopulateDisplay();
        PopulateDebug();
        PopulateSound();
        PopulateGameplay();

        // Deactivating the display panel here lets the GoDisplay call below pass its already-open
        // check.
        DisplayParent.gameObject.SetActive(false);
        OKButton.onClick.AddListener(SettingsOkayed);


        // MainMenuOptions hides the debug tab and opens on Display; MainMenuLoad shows only the
        // debug tab, whose panel PopulateDebug has already put into load mode; every other mode
        // opens on Debug.
        if (MyMode == SettingScreenMode.MainMenuOptions)
        {
            DebugButton.gameObject.SetActive(false);
            DisplayButton.transform.Translate(-1,0,0);
            SoundButton.transform.Translate(-1,0,0);
            GameplayButton.transform.Translate(-1,0,0);
            GoDisplay();
        }else if (MyMode == SettingScreenMode.MainMenuLoad)
        {
            DisplayButton.gameObject.SetActive(false);
            SoundButton.gameObject.SetActive(false);
            GameplayButton.gameObject.SetActive(false);
            DebugButton.gameObject.SetActive(true);
            DebugButton.transform.Translate(2.5f, 0, 0);
            ActiveBracket.gameObject.SetActive(false);
            GoDebug();
        }
        else
        {
            GoDebug();
        }
        
        //phone specific stuff- overrides above
        if (!CameraLoader.Get().IsLandscape())
        {
            // Drag threshold scales with screen density, e.g. 400 dpi gives 40 pixels;
            // SettingsOkayed and Kill set it back to 5.
            FindObjectOfType<EventSystem>().pixelDragThreshold = Convert.ToInt32((Screen.dpi / 10));
            DisplayButton.gameObject.SetActive(false);
            DebugButton.gameObject.SetActive(false);
            
            SoundButton.transform.Translate(-200, 0, 0);
            GameplayButton.transform.Translate(-100, 0, 0);

            var c = GameObject.Find("UnblurredCanvas");
            // In portrait the load button and the save list are moved into the gameplay panel,
            // because the debug tab that normally holds them is hidden.
            LoadGameButton.transform.SetParent(GameplayParent.transform);
            LoadGameButton.rectTransform().Translate(new Vector2(0,
                -200 * c.transform.localScale.y));
            LoadGameButton.GetComponentInChildren<TextMeshProUGUI>().SetTerm("Change Profile");
            LoadModeParent.transform.SetParent(GameplayParent.transform);
           
            DebugClearButton.transform.Translate(0, 600 * c.transform.localScale.y, 0);
            if (CameraLoader.Get().IsSuperTall())
            {
               transform.localScale = Vector3.one * .9f;
               
            }
            // Portrait opens on Sound, so debugTracker starts at 1 here and nine more Sound taps
            // reach the debug threshold.
            GoSound();
          
        }
        else
        {
            StartNewGameButton.gameObject.SetActive(false);
            // Outside the main menu in landscape the whole menu is drawn half again larger.
            if (Application.loadedLevelName != "MainMenu")
            {
                transform.localScale *= 1.5f;
            }
            
        }

        // The clear-saves button only shows while some debug key state is active.
        if (DebugKeys.Get().DebugState != DebugKeyState.None)
        {
            DebugClearButton.gameObject.SetActive(true);
        }
        else
        {
            DebugClearButton.gameObject.SetActive(false);
        }
    }

    private void PopulateGameplay()
    {
        PopulateLanguage();


        // The toggle gets its saved value before the listener is attached, so setting it does not
        // call TutorialStateChange.
        TutorialToggle.isOn = settings.TutorialsEnabled;

        TutorialToggle.onValueChanged.AddListener(TutorialStateChange);
    }

    private void TutorialStateChange(bool newState)
    {
        settings.TutorialsEnabled = newState;
    }

    private void SyncToSettings()
    {
        settings = SaveGameManager.Get().GetGameSettings();
    }

    /// <summary>
    /// Saves the Start display values into settings and the Tentative ones into PlayerPrefs, writes
    /// settings through SaveGameManager, then destroys the menu.
    /// </summary>
    private void SettingsOkayed()
    {
        Jukebox.Get().Play("QuietClick", SoundType.SoundEffect);
        


        settings.PreferredWidth = StartXRes;
        settings.PreferredHeight = StartYRes;
        settings.PreferredFullscreen = StartFullscreen;
        
        PlayerPrefs.SetInt("Screenmanager Resolution Height", TentativeHeight);
        PlayerPrefs.SetInt("Screenmanager Resolution Width", TentativeWidth);
        if (TentativeFullscreen)
        {
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
        }
        PlayerPrefs.Save();
        
        SaveGameManager.Get().SaveSettings(settings);

        Debug.Log(SceneManager.GetActiveScene().name);
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            Time.timeScale = 1;
        }

        FindObjectOfType<EventSystem>().pixelDragThreshold = 5;
        Destroy(this.gameObject);
       
    }

    private void GoDisplay()
    {
        if (IsLoadMode)
        {
            RegularMode();
        }
      debugTracker = 0;

      // Pressing the tab that is already open does nothing beyond leaving load mode and resetting
      // the tap counter.
      if (DisplayParent.activeInHierarchy)
      {
          return;
      }
   

        ShowPanel(true,false,false,false);
        ActiveBracket.transform.position = DisplayButton.transform.position;
    }

    private void GoSound()
    {
        if (IsLoadMode)
        {
            RegularMode();
        }

        debugTracker++;

        // E.g. ten Sound taps with no other tab in between set DebugState to Full with a magenta
        // flash; once debug is on, further taps only change panels.
        if (debugTracker >= 10)
        {
        if (DebugKeys.Get().DebugState == DebugKeyState.None)
        {
            DebugKeys.Get().DebugState = DebugKeyState.Full;
           Flasher.Get().RequestFlash(Color.magenta,.1f);
           Jukebox.Get().Play("BigFlash", SoundType.SoundEffect);
        }
      }

      if (SoundParent.activeInHierarchy)
      {
          return;
      }

        ShowPanel(false,true,false,false);
        ActiveBracket.transform.position = SoundButton.transform.position;
    }
    
    private void GoGameplay()
    {
        if (IsLoadMode)
        {
            RegularMode();
        }
        debugTracker = 0;

        if (GameplayParent.activeInHierarchy)
        {
            return;
        }
        ShowPanel(false,false,true,false);
        ActiveBracket.transform.position = GameplayButton.transform.position;

    }

    private void GoDebug()
    {
        // On the load-only screen the save list is the whole purpose of the debug panel, so it is
        // kept instead of being swapped back to the buttons.
        if (IsLoadMode && MyMode!= SettingScreenMode.MainMenuLoad)
        {
            RegularMode();
        }
        debugTracker = 0;
        Debug.Log("going debug");

        if (DebugParent.activeInHierarchy)
        {
            return;
        }

        ShowPanel(false,false,false,true);
        ActiveBracket.transform.position = DebugButton.transform.position;
    }


    /// <summary>
    /// Hides the session buttons and OK, then fills ScrollableContentParent with one panel per
    /// save; RegularMode undoes the button changes.
    /// </summary>
    private void LoadMode()
    {
       
      
          IsLoadMode = true;
        QuitToMenuButton.gameObject.SetActive(false);
            QuitToDesktopButton.gameObject.SetActive(false);
            LoadGameButton.gameObject.SetActive(false);
            OKButton.gameObject.SetActive(false);
            
            LoadmodeBack.gameObject.SetActive(true);
        
            DebugClearButton.gameObject.SetActive(false);
        // Saves whose id contains "Debug" are listed only while a debug key state is active.
        bool ShowDebugSaves = !(DebugKeys.Get().DebugState == DebugKeyState.None);
        LoadSaves(ShowDebugSaves);

        LoadCancelButton.gameObject.SetActive(true);
        LoadModeParent.gameObject.SetActive(true);
    }

    private void RegularMode()
    {
        IsLoadMode = false;
        
        
        QuitToMenuButton.gameObject.SetActive(true);
        QuitToDesktopButton.gameObject.SetActive(true);
        LoadGameButton.gameObject.SetActive(true);
        OKButton.gameObject.SetActive(true);
        if (DebugKeys.Get().DebugState != DebugKeyState.None)
        {
            DebugClearButton.gameObject.SetActive(true);
        }
        else
        {
            DebugClearButton.gameObject.SetActive(false);
        }
        
        LoadCancelButton.gameObject.SetActive(false);
        LoadModeParent.gameObject.SetActive(false);
 
    }

    /// <summary>
    /// Each panel is a copy of TemplatePanel renamed "TempDeleteMe", which is the name the
    /// load-cancel handler searches for when it clears the list.
    /// </summary>
    private void LoadSaves(bool showDebugSaves = false)
    {
        var saves = SaveGameManager.Get().GetAllSaveGames(false);
        Debug.Log("savecount is " + saves.Count);
        foreach (var playerData in saves)
        {
            if (playerData.id.Contains("Debug"))
            {
                if (showDebugSaves == false)
                {
                    continue;
                }
            }
            Debug.Log("creating panel");
            var newPanel = Instantiate(TemplatePanel);
            newPanel.name = "TempDeleteMe";
            newPanel.gameObject.SetActive(true);
            newPanel.SetToGame(playerData,this);
            newPanel.transform.SetParent(ScrollableContentParent.transform);
            newPanel.transform.localScale = Vector3.one;

            // The save matching the player already in memory is marked as the current game.
            if (playerData.id == ThePlayer.Get().data.id)
            {
                newPanel.SetCurrentGame();
            }
        }

        // In portrait the new-game button is moved into the scroll content after the saves, so it
        // sits at the end of the list.
        if (!CameraLoader.Get().IsLandscape())
        {
            StartNewGameButton.gameObject.SetActive(true);
            StartNewGameButton.transform.SetParent(ScrollableContentParent.transform);
        }


    }

    /// <summary>
    /// SetToGame hands each panel this menu; this method swaps the given data into ThePlayer,
    /// flushes it, restores time and loads MirrorRoom or Diorama depending on ThePlayer.
    /// </summary>
    public void ProcessLoadRequest(PlayerData myData)
    {
       Debug.Log("procesing request");
       


        ThePlayer.Get().data = myData;
        ThePlayer.Get().Flush();
        if (ThePlayer.Get().ShouldLoadToMirrorInsteadOfDirectToDiorama())
        {
            Time.timeScale = 1f;
            Application.LoadLevel("MirrorRoom");
        }
        else
        {
            Time.timeScale = 1f;
            Application.LoadLevel("Diorama");
        }
    }

    /// <summary>
    /// Flags map in order to Display, Sound, Gameplay and Debug panels; exactly one is passed true
    /// by each caller.
    /// </summary>
    private void ShowPanel(bool b, bool b1, bool b2, bool b3)
    {
        Jukebox.Get().Play("QuietClick");
        DisplayParent.SetActive(b);
        SoundParent.SetActive(b1);
        GameplayParent.SetActive(b2);
        DebugParent.SetActive(b3);
    }

    public GameObject DisplayParent;
    public GameObject SoundParent;
    public GameObject GameplayParent;
    public GameObject DebugParent;
    
    
    public Image ActiveBracket;


    public Slider MusicSlider;
    public Slider SFXSlider;
    public Slider SpeechSlider;
 
    public AudioMixer MainMixer;

    private void PopulateSound()
    {
        // Listeners are attached before the saved volumes are set, so assigning each slider value
        // runs its handler and pushes the saved level into the mixer when the menu opens.
        MusicSlider.onValueChanged.AddListener(MusicChangedTo);
        SFXSlider.onValueChanged.AddListener(SoundChangedTo);
        SpeechSlider.onValueChanged.AddListener(SpeechChangedTo);

        MusicSlider.value = settings.MusicVol;
        Debug.Log("settings mus to " + settings.MusicVol);
        SFXSlider.value = settings.SoundVol;
        
        SpeechSlider.value = settings.VoiceVol;
       
    }

    /// <summary>
    /// Accumulated slider travel since the last click sound; MusicChangedTo and SpeechChangedTo
    /// both add to it.
    /// </summary>
    private float tickCounter;
    private float lastClick;

    /// <summary>
    /// A click plays each time the summed movement reaches 0.04, e.g. four steps of 0.01; the mixer
    /// level is then derived from the slider through Curves.easeOutExpo with -80 and MusicCap as
    /// its bounds.
    /// </summary>
    private void MusicChangedTo(float newVol)
    {
        
        float diff = newVol - settings.MusicVol;
        tickCounter += Mathf.Abs(diff);
        if (tickCounter >= 0.04f)
        {
            tickCounter = 0f;
            Jukebox.Get().Play("QuietClick",SoundType.SoundEffect);
        }

      MainMixer.SetFloat("MusicVol",Curves.easeOutExpo(-80, MusicCap,newVol));
        settings.MusicVol = newVol;
    }
    private void SoundChangedTo(float newVol)
    {
        
        
        // Here the click is measured from the value at the last click: from 0.50, moving to 0.55
        // differs by 0.05 and clicks, and 0.55 becomes the new reference.
        if (Mathf.Abs(lastClick - newVol) > .04f)
        {
            lastClick = newVol;
            Jukebox.Get().Play("QuietClick",SoundType.SoundEffect);
        }
   
        MainMixer.SetFloat("SFXVol",Curves.easeOutExpo(-80,SoundCap,newVol));
        settings.SoundVol = newVol;
    }
    private void SpeechChangedTo(float newVol)
    {
       
        
        float diff = newVol - settings.VoiceVol;
        tickCounter += Mathf.Abs(diff);
        if (tickCounter >= 0.04f)
        {
            tickCounter = 0f;
            Jukebox.Get().Play("QuietClick",SoundType.SoundEffect);
        }
        
        // Speech has no cap field; its curve runs from -80 up to 0.
        MainMixer.SetFloat("SpeechVol",Curves.easeOutExpo(-80,0,newVol));
        settings.VoiceVol = newVol;
    }

   
    public List<TMP_Dropdown.OptionData> SaveOptions;
    public TMP_Dropdown SaveBox;

    public Button DebugClearButton;
    public Button LoadGameButton;
    public Button QuitToMenuButton;
    public Button QuitToDesktopButton;

    private void PopulateDebug()
    {
     
        
        // Each quit path restores time and flushes the player before leaving, because the menu
        // froze time on open.
        QuitToMenuButton.onClick.AddListener(delegate
        {
            Time.timeScale = 1;
            
            ThePlayer.Get().Flush();
            Application.LoadLevel("MainMenu");
        });
        
        QuitToDesktopButton.onClick.AddListener(delegate
        {
            Time.timeScale = 1;
            
            ThePlayer.Get().Flush();
            Application.Quit(); 
        });
        
        LoadGameButton.onClick.AddListener(delegate
        {
          Debug.Log("going loadmode");
           
          ThePlayer.Get().Flush();
            LoadMode();
        });

        StartNewGameButton.onClick.AddListener(delegate
        {
            StartNewProfile();
        });
        // Wipes every save and resets the player, then destroys the LoadPackage and Jukebox
        // objects immediately, before the next scene load; portrait goes to MirrorRoom and
        // landscape to PresceneLoader.
        DebugClearButton.onClick.AddListener(delegate
        {
            SaveGameManager.Get().ClearAllSaves();
            ThePlayer.Get().ReloadToFresh();
            var lp = FindObjectOfType<LoadPackage>();
            DestroyImmediate(lp.gameObject);

            var j = FindObjectOfType<Jukebox>();
            DestroyImmediate(j.gameObject);
            Time.timeScale = 1;
            if (!CameraLoader.Get().IsLandscape())
            {
                Application.LoadLevel("MirrorRoom");
            }
            else
            {
                Application.LoadLevel("PresceneLoader");
            }
            
        });


        // On the load-only screen, cancelling closes the whole menu; in other modes it returns to
        // the session buttons and destroys the listed save panels.
        if (MyMode == SettingScreenMode.MainMenuLoad)
        {
            LoadCancelButton.onClick.AddListener(delegate
        {
            Time.timeScale = 1;
            Destroy(gameObject);
          
        });
            LoadMode();
        }
        else
    {
        
       
        LoadCancelButton.onClick.AddListener(delegate()
        {
            RegularMode();
            LoadmodeBack.gameObject.SetActive(false);
            if (!CameraLoader.Get().IsLandscape())
            {
                StartNewGameButton.gameObject.SetActive(false);
                StartNewGameButton.transform.SetParent(transform);
            }
            // GetComponentsInChildren with true also reaches inactive panels, so hidden ones are
            // destroyed too.
            foreach (var tempGoodbye in ScrollableContentParent.transform.GetComponentsInChildren<Transform>(true))
            {
                if (tempGoodbye.gameObject.name == "TempDeleteMe")
                {
                    Destroy(tempGoodbye.gameObject);
                }

            }
        });
        RegularMode();

    }
    }

    private void StartNewProfile()
    {
      ThePlayer.Get().ReloadToFresh();
      Time.timeScale = 1;
      Application.LoadLevel("PreSceneLoader");
          
    }

    

    /// <summary>
    /// Start values hold the committed display mode; the Tentative fields hold the pending one that
    /// Apply commits.
    /// </summary>
    public int StartXRes;
    public int StartYRes;
    public bool StartFullscreen;
    public int StartResIndex;

    public int CurrentLanguageIndex;
    
    private void PopulateDisplay()
    {
       
        
        
        // Both committed and pending values begin as the current screen, so Apply and Cancel stay
        // hidden until a dropdown changes.
        StartXRes = UnityEngine.Screen.width;
        TentativeWidth = StartXRes;
        StartYRes = UnityEngine.Screen.height;
        TentativeHeight = StartYRes;
        StartFullscreen = UnityEngine.Screen.fullScreen;
        TentativeFullscreen = StartFullscreen;
        
        ResolutionOptions = new List<TMP_Dropdown.OptionData>();
       
        int runner = 0;
        // Screen.resolutions can list one size several times at different refresh rates;
        // duplicates are skipped, so runner stays equal to each option's dropdown index, e.g.
        // 1920x1080 at 60 Hz and at 144 Hz become one entry.
        foreach (var resolution in UnityEngine.Screen.resolutions)
        {
            string thisText = resolution.width + " x " + resolution.height;
            if (ResolutionOptions.Find((q) => { return (q.text == thisText); } ) != null)
            {
                continue;
            }
            ResolutionOptions.Add(new TMP_Dropdown.OptionData(thisText));
            if (resolution.width == StartXRes && resolution.height == StartYRes)
            {
                 // If no listed size matches the current screen, StartResIndex keeps whatever
                 // value it already held.
                 StartResIndex = runner;
            }

            runner++;
        }

        ResolutionBox.options = ResolutionOptions;
        // Value is set before the listener is attached, so this does not call ResolutionChangedTo.
        ResolutionBox.value = StartResIndex;
        ResolutionBox.onValueChanged.AddListener(ResolutionChangedTo);

        List<string> options = new List<string>()
        {
            "Fullscreen","Windowed"
        };
        
       FullscreenBox.AddOptions(options);
       if (UnityEngine.Screen.fullScreen)
       {
           // Index 0 means Fullscreen and 1 Windowed, following the order of the options list.
           FullscreenBox.value = 0;
       }
       else
       {
           FullscreenBox.value = 1;
           
       }
       FullscreenBox.onValueChanged.AddListener(FullscreenChangeTo);

       ApplyButton.onClick.AddListener(this.ApplyDisplay);
       CancelButton.onClick.AddListener(this.CancelDisplay);

       LanguageLeftButton.onClick.AddListener(LanguageLeft);
       LanguageRightButton.onClick.AddListener(LanguageRight);
       
       ApplyButton.gameObject.SetActive(false);
       CancelButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Blocks input through InputDefender until SecondStageResChange lowers it again.
    /// </summary>
    private void ApplyDisplay()
    {
        Jukebox.Get().Play("QuietClick");
        Debug.Log("All good now setting to " + TentativeWidth+"x"+TentativeHeight + " FS: "+ TentativeFullscreen);
        InputDefender.Get().RaiseTotalBlock();
        
        // Leaving fullscreen for windowed is done in two steps: first windowed at the current
        // size, then, after WaitThenApply's pause of four frame ends, the chosen size.
        if (TentativeFullscreen == false && StartFullscreen)
        {
           
            Debug.Log("Doing same-res windowed hack, thatssounity.jpg");
            Screen.SetResolution(Screen.width, Screen.height, TentativeFullscreen);
           
           
            
            StartCoroutine(WaitThenApply());  
        }
        else
        {
            
        SecondStageResChange();  
        }
        
        
    }
    
    public List<TMP_Dropdown.OptionData> ResolutionOptions;
    public TMP_Dropdown ResolutionBox;

    public TMP_Dropdown FullscreenBox;

    private bool TentativeFullscreen = false;
    private int TentativeWidth = 0;
    private int TentativeHeight = 0;

    public List<string> LanguageOptions;
    
    public TMP_Text LangaugeLabel;

    /// <summary>
    /// Skips the "Debug" and "Description" entries, and runner counts only added languages, so
    /// CurrentLanguageIndex indexes LanguageOptions; an unset or empty saved language counts as
    /// English.
    /// </summary>
    private void PopulateLanguage()
    {
        var theLanguage = SaveGameManager.Get().GetGameSettings().Language;
        if (theLanguage == "Unset"|| string.IsNullOrEmpty(theLanguage))
        {
            theLanguage = "English";
        }
        Debug.Log("savegame language is " +theLanguage);
        int runner = 0;
       
        foreach (var lang in LocalizationManager.GetAllLanguages(true))
        {
          
            if (lang == "Debug")
            {
                continue;
            }

            if (lang == "Description")
            {
                continue;
            }
            
            string clang = lang;
            LanguageOptions.Add(clang);
            // If the saved language is not among the options, the index keeps its prior value and
            // the current language is left unchanged.
            if (theLanguage == lang)
            {
                this.CurrentLanguageIndex = runner;
                UpdateLanguage();
            }

            runner++;

        }
    }

    public void LanguageLeft()
    {
        // Wraps below zero to the last option, e.g. from 0 to 2 with three languages.
        CurrentLanguageIndex--;

        if (CurrentLanguageIndex < 0)
        {
            CurrentLanguageIndex = LanguageOptions.Count - 1;
        }
        
        UpdateLanguage();

    }
    public void LanguageRight()
    {
        CurrentLanguageIndex++;
        // Wraps past the end, e.g. 2 + 1 = 3, and 3 % 3 = 0 with three languages.
        CurrentLanguageIndex = CurrentLanguageIndex % LanguageOptions.Count;
        UpdateLanguage();

    }

    public void UpdateLanguage()
    {
        Debug.Log("index now " + CurrentLanguageIndex);
        var theLanguage = LanguageOptions[CurrentLanguageIndex];
        LocalizationManager.CurrentLanguage = theLanguage;
        // The saved language is read back from LocalizationManager after it is set, not taken from
        // the list.
        settings.Language = LocalizationManager.CurrentLanguage;
    }
    

    public IEnumerator WaitThenApply()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        SecondStageResChange();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }
    
    /// <summary>
    /// Commits the pending mode as the new Start values, saves it to settings and PlayerPrefs,
    /// lowers the input block and reloads the current scene, which also removes this menu.
    /// </summary>
    private void SecondStageResChange()
    {
        Screen.SetResolution(TentativeWidth,TentativeHeight,TentativeFullscreen);
        StartXRes = TentativeWidth;
        StartYRes = TentativeHeight;
        StartFullscreen =TentativeFullscreen;
        StartResIndex = ResolutionBox.value;
        CheckTentative();
        

Debug.Log("ll");
        settings.PreferredWidth = StartXRes;
        settings.PreferredHeight = StartYRes;
        settings.PreferredFullscreen = StartFullscreen;
        
        
        
        PlayerPrefs.SetInt("Screenmanager Resolution Height", TentativeHeight);
        PlayerPrefs.SetInt("Screenmanager Resolution Width", TentativeWidth);
        if (TentativeFullscreen)
        {
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
        }
        PlayerPrefs.Save();
        SaveGameManager.Get().SaveSettings(settings);
        InputDefender.Get().LowerTotalBlock();
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Setting the dropdown values fires their change handlers when the value differs, which reset
    /// the tentative width, height and fullscreen before CheckTentative hides Apply and Cancel.
    /// </summary>
    private void CancelDisplay()
    {
        Jukebox.Get().Play("QuietClick");
        ResolutionBox.value = StartResIndex;
        FullscreenBox.value = StartFullscreen ? 0 : 1;
        CheckTentative();
        
      
    }

    private void FullscreenChangeTo(int index)
    {
        if (index == 0)
        {
            TentativeFullscreen = true;
        }
        else
        {
            TentativeFullscreen = false;
        }
        CheckTentative();
    }

    /// <summary>
    /// OK is offered only while nothing is pending; any pending difference shows Apply and Cancel
    /// instead.
    /// </summary>
    private void CheckTentative()
    {
        if (TentativeFullscreen != StartFullscreen || TentativeWidth != StartXRes || TentativeHeight != StartYRes)
        {
            OKButton.gameObject.SetActive(false);
            ApplyButton.gameObject.SetActive(true);
            CancelButton.gameObject.SetActive(true);
        }
        else
        {
            OKButton.gameObject.SetActive(true);
            ApplyButton.gameObject.SetActive(false);
            CancelButton.gameObject.SetActive(false);
        }
        
    }
    public void ResolutionChangedTo(int index)
    {
       var text = ResolutionOptions[index];
     
       // An option such as "1920 x 1080" splits on 'x' into "1920 " and " 1080", which trim and
       // convert to 1920 and 1080.
       string[] aparts = text.text.Split('x');
       TentativeWidth = Convert.ToInt32(aparts[0].Trim());
       TentativeHeight = Convert.ToInt32(aparts[1].Trim());
       
       Debug.Log("idx " +index + " str " +text.text + " w "+TentativeWidth + " h" +TentativeHeight);

       CheckTentative();
    }

    void Update()
    {
       
        
    }

    /// <summary>
    /// Closes the menu without saving anything, restoring the drag threshold and, outside the main
    /// menu, the time scale.
    /// </summary>
    public void Kill()
    {
        FindObjectOfType<EventSystem>().pixelDragThreshold = 5;
        Destroy(this.gameObject);
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            Time.timeScale = 1;
        }
    }
}
