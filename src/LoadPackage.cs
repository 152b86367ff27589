using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The persistent bootstrap object. Every scene carries one; the first survives scene loads and
/// carries the profile (ThePlayer) and the debug unlock (DebugKeys), and any later copy removes
/// itself. When it first starts it applies the saved settings. Clearing the saves destroys it, so the
/// next scene's copy starts over from the save folder.
/// </summary>
public class LoadPackage : MonoBehaviour
{
    // The game's mixer (the one the settings screen drives); the volumes are applied when it is set.
    public AudioMixer MainMixer;

    private void Awake()
    {
        foreach (LoadPackage other in FindObjectsOfType<LoadPackage>())
        {
            if (other != this)
            {
                DestroyImmediate(gameObject);
                return;
            }
        }
        DontDestroyOnLoad(gameObject);
        if (GetComponent<ThePlayer>() == null)
        {
            gameObject.AddComponent<ThePlayer>();
        }
        if (GetComponent<DebugKeys>() == null)
        {
            gameObject.AddComponent<DebugKeys>();
        }
    }

    // In Start, so that the mixer field is set by then; a copy that removed itself (at once, so it
    // never starts) does not get here.
    private void Start()
    {
        ApplySettings(SaveGameManager.Get().GetGameSettings());
    }

    /// <summary>
    /// Puts the saved volumes, language and display size into effect, as the settings screen does
    /// when it opens.
    /// </summary>
    private void ApplySettings(GameSettings settings)
    {
        if (MainMixer != null)
        {
            MainMixer.SetFloat("MusicVol", Curves.easeOutExpo(-80, SettingsMenu.MusicCap, settings.MusicVol));
            MainMixer.SetFloat("SFXVol", Curves.easeOutExpo(-80, SettingsMenu.SoundCap, settings.SoundVol));
            MainMixer.SetFloat("SpeechVol", Curves.easeOutExpo(-80, 0, settings.VoiceVol));
        }
        if (!string.IsNullOrEmpty(settings.Language) && settings.Language != "Unset")
        {
            LocalizationManager.CurrentLanguage = settings.Language;
        }
        if (settings.PreferredWidth > 0 && settings.PreferredHeight > 0)
        {
            Screen.SetResolution(settings.PreferredWidth, settings.PreferredHeight, settings.PreferredFullscreen);
        }
    }
}
