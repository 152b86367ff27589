using System;

/// <summary>
/// Settings kept apart from the profiles. The volumes are slider values from 0 to 1.
/// </summary>
[Serializable]
public class GameSettings
{
    public bool TutorialsEnabled = true;
    // 0 means no display size has been chosen yet.
    public int PreferredWidth;
    public int PreferredHeight;
    public bool PreferredFullscreen = true;
    public string Language = "Unset";
    public float MusicVol = 1f;
    public float SoundVol = 1f;
    public float VoiceVol = 1f;
}
