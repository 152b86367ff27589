using UnityEngine;

/// <summary>
/// The in-game button that opens the settings menu.
/// </summary>
public class SettingsInvoker : MonoBehaviour
{
    public static SettingsInvoker instance = null;

    public static SettingsInvoker Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<SettingsInvoker>();
        }
        return instance;
    }

    /// <summary>
    /// Takes the button off the screen, as the ending credits do.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
