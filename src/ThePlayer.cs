using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current profile. It lives on the persistent LoadPackage object; on first use it holds the
/// latest save, or a fresh profile when there is none.
/// </summary>
public class ThePlayer : MonoBehaviour
{
    public static ThePlayer instance = null;

    private PlayerData current;

    public PlayerData data
    {
        get
        {
            if (current == null)
            {
                current = SaveGameManager.Get().GetLatestSave();
                if (current == null)
                {
                    current = MakeFresh();
                }
            }
            return current;
        }
        set { current = value; }
    }

    public static ThePlayer Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<ThePlayer>();
        }
        return instance;
    }

    /// <summary>
    /// A profile with no progress (every story at INVALIDMISSINGNONE) and the first free id.
    /// </summary>
    private PlayerData MakeFresh()
    {
        HashSet<string> used = new HashSet<string>();
        foreach (PlayerData save in SaveGameManager.Get().GetAllSaveGames(false))
        {
            used.Add(save.id);
        }
        int number = 1;
        while (used.Contains("Profile_" + number))
        {
            number++;
        }
        PlayerData fresh = new PlayerData();
        fresh.id = "Profile_" + number;
        fresh.FriendlyName = "Profile " + number;
        return fresh;
    }

    public void Flush()
    {
        SaveGameManager.Get().SaveGame(data);
    }

    /// <summary>
    /// Starts a new profile and saves it at once, so that a reboot picks it as the latest save.
    /// </summary>
    public void ReloadToFresh()
    {
        data = MakeFresh();
        Flush();
    }

    public bool ShouldLoadToMirrorInsteadOfDirectToDiorama()
    {
        return ShouldLoadToMirrorInsteadOfDirectToDiorama(data);
    }

    /// <summary>
    /// The mirror room is the checkpoint between stories: go there when no story is under way and at
    /// least one is complete, or once the game has been finished.
    /// </summary>
    public bool ShouldLoadToMirrorInsteadOfDirectToDiorama(PlayerData save)
    {
        if (save.FullCompletion)
        {
            return true;
        }
        int progress = GetProgress(save, GetActiveDiorama(save));
        if (progress >= 0 && progress != 99)
        {
            return false;
        }
        return save.AlchemistLatestUnlocked == 99;
    }

    public DioramaType GetActiveDiorama()
    {
        return GetActiveDiorama(data);
    }

    /// <summary>
    /// The first story, in play order, that is not complete; the last one when all are.
    /// </summary>
    private static DioramaType GetActiveDiorama(PlayerData save)
    {
        DioramaType[] order = { DioramaType.Alchemist, DioramaType.Athlete, DioramaType.Jailer, DioramaType.Journalist };
        foreach (DioramaType dio in order)
        {
            if (GetProgress(save, dio) != 99)
            {
                return dio;
            }
        }
        return DioramaType.Preventer;
    }

    private static int GetProgress(PlayerData save, DioramaType dio)
    {
        switch (dio)
        {
            case DioramaType.Alchemist: return save.AlchemistLatestUnlocked;
            case DioramaType.Athlete: return save.AthleteLatestUnlocked;
            case DioramaType.Jailer: return save.JailerLatestUnlocked;
            case DioramaType.Journalist: return save.JournalistLatestUnlocked;
            case DioramaType.Preventer: return save.PreventerLatestUnlocked;
        }
        return (int)DioramaType.INVALIDMISSINGNONE;
    }

    /// <summary>
    /// Records the puzzle key reached in a story (99: complete) and saves. Progress only moves
    /// forward, so replaying a finished story keeps it complete.
    /// </summary>
    public void SetProgress(DioramaType dio, int progress)
    {
        if (progress <= GetProgress(data, dio))
        {
            return;
        }
        switch (dio)
        {
            case DioramaType.Alchemist: data.AlchemistLatestUnlocked = progress; break;
            case DioramaType.Athlete: data.AthleteLatestUnlocked = progress; break;
            case DioramaType.Jailer: data.JailerLatestUnlocked = progress; break;
            case DioramaType.Journalist: data.JournalistLatestUnlocked = progress; break;
            case DioramaType.Preventer: data.PreventerLatestUnlocked = progress; break;
        }
        Flush();
    }

    /// <summary>
    /// A tutorial counts as done once seen, or for every tutorial while tutorials are switched off
    /// in the settings.
    /// </summary>
    public bool HasDoneTutorial(string tutorial)
    {
        if (!SaveGameManager.Get().GetGameSettings().TutorialsEnabled)
        {
            return true;
        }
        return data.TutorialsDone.Contains(tutorial);
    }

    public void SetTutorialDone(string tutorial)
    {
        if (!data.TutorialsDone.Contains(tutorial))
        {
            data.TutorialsDone.Add(tutorial);
            Flush();
        }
    }

    /// <summary>
    /// Saves one non-winning pick of the final choice, so a reload rebuilds the same steps.
    /// </summary>
    public void AddFinalChoice(DioramaType choice)
    {
        data.FinalChoices.Add(choice);
        Flush();
    }
}
