using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the settings screen's save list: the profile's name and how many stories it has
/// completed. Clicking it loads the profile.
/// </summary>
public class LoadGamePanel : MonoBehaviour
{
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI ProgressText;
    public Button LoadButton;
    // Shown on the row of the profile being played.
    public GameObject CurrentMarker;

    private PlayerData myData;
    private SettingsMenu myMenu;

    public void SetToGame(PlayerData data, SettingsMenu menu)
    {
        myData = data;
        myMenu = menu;
        NameText.text = string.IsNullOrEmpty(data.FriendlyName) ? data.id : data.FriendlyName;
        ProgressText.text = CompletedStories(data) + "/5";
        // The rows share one object name, so the button carries the profile id to tell them apart.
        LoadButton.name = "Load_" + data.id;
        LoadButton.onClick.AddListener(Clicked);
        CurrentMarker.SetActive(false);
    }

    public void SetCurrentGame()
    {
        CurrentMarker.SetActive(true);
    }

    private void Clicked()
    {
        myMenu.ProcessLoadRequest(myData);
    }

    private static int CompletedStories(PlayerData data)
    {
        int done = 0;
        foreach (int progress in new[] { data.AlchemistLatestUnlocked, data.AthleteLatestUnlocked, data.JailerLatestUnlocked,
                     data.JournalistLatestUnlocked, data.PreventerLatestUnlocked })
        {
            if (progress == 99)
            {
                done++;
            }
        }
        return done;
    }
}
