using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads and writes the profiles and the settings as JSON in the save folder: one file
/// "save_&lt;id&gt;.json" per profile and one "settings.json". The debug templates ship read-only in
/// Resources/SaveTemplates. Everything is read from disk when asked, so nothing goes stale.
/// </summary>
public class SaveGameManager
{
    public static SaveGameManager instance = null;

    private const string SavePrefix = "save_";
    private const string SettingsFile = "settings.json";

    private static readonly string[] DebugTemplates =
    {
        "Debug_Alchemist_0", "Debug_Athlete_0", "Debug_Jailer_0", "Debug_Journalist_0", "Debug_Preventer_0",
        "Debug_Preventer_Complete"
    };

    public static SaveGameManager Get()
    {
        if (instance == null)
        {
            instance = new SaveGameManager();
        }
        return instance;
    }

    /// <summary>
    /// Called at boot: makes sure the save folder exists and rewrites every profile in the current
    /// format, so fields added since it was written are filled in.
    /// </summary>
    public static void UpdateSaves()
    {
        Directory.CreateDirectory(Get().Folder);
        foreach (PlayerData data in Get().ReadSaves())
        {
            Get().WriteSave(data);
        }
    }

    private string Folder
    {
        get { return Application.persistentDataPath; }
    }

    private string PathFor(string id)
    {
        return Path.Combine(Folder, SavePrefix + id + ".json");
    }

    private List<PlayerData> ReadSaves()
    {
        List<PlayerData> saves = new List<PlayerData>();
        foreach (string file in Directory.GetFiles(Folder, SavePrefix + "*.json"))
        {
            PlayerData data = JsonConvert.DeserializeObject<PlayerData>(File.ReadAllText(file));
            if (data != null && !string.IsNullOrEmpty(data.id))
            {
                saves.Add(data);
            }
        }
        saves.Sort((a, b) => string.CompareOrdinal(a.id, b.id));
        return saves;
    }

    private void WriteSave(PlayerData data)
    {
        File.WriteAllText(PathFor(data.id), JsonConvert.SerializeObject(data, Formatting.Indented));
    }

    /// <summary>
    /// Every saved profile; with includeDebugTemplates the shipped templates come first, so a lookup
    /// by a template's id finds the template.
    /// </summary>
    public List<PlayerData> GetAllSaveGames(bool includeDebugTemplates)
    {
        List<PlayerData> games = new List<PlayerData>();
        if (includeDebugTemplates)
        {
            foreach (string name in DebugTemplates)
            {
                TextAsset asset = Resources.Load<TextAsset>("SaveTemplates/" + name);
                if (asset != null)
                {
                    games.Add(JsonConvert.DeserializeObject<PlayerData>(asset.text));
                }
            }
        }
        games.AddRange(ReadSaves());
        return games;
    }

    /// <summary>
    /// The profile written last, or null when there is none.
    /// </summary>
    public PlayerData GetLatestSave()
    {
        PlayerData latest = null;
        foreach (PlayerData data in ReadSaves())
        {
            if (latest == null || data.LastSaved > latest.LastSaved)
            {
                latest = data;
            }
        }
        return latest;
    }

    /// <summary>
    /// Writes the profile under its id, stamped as the latest save.
    /// </summary>
    public void SaveGame(PlayerData data)
    {
        long stamp = 0;
        foreach (PlayerData other in ReadSaves())
        {
            if (other.LastSaved > stamp)
            {
                stamp = other.LastSaved;
            }
        }
        data.LastSaved = stamp + 1;
        WriteSave(data);
    }

    public GameSettings GetGameSettings()
    {
        string file = Path.Combine(Folder, SettingsFile);
        if (File.Exists(file))
        {
            GameSettings settings = JsonConvert.DeserializeObject<GameSettings>(File.ReadAllText(file));
            if (settings != null)
            {
                return settings;
            }
        }
        return new GameSettings();
    }

    public void SaveSettings(GameSettings settings)
    {
        File.WriteAllText(Path.Combine(Folder, SettingsFile), JsonConvert.SerializeObject(settings, Formatting.Indented));
    }

    /// <summary>
    /// Deletes every profile; the settings stay.
    /// </summary>
    public void ClearAllSaves()
    {
        foreach (string file in Directory.GetFiles(Folder, SavePrefix + "*.json"))
        {
            File.Delete(file);
        }
    }
}
