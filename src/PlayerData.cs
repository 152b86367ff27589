using System;
using System.Collections.Generic;

/// <summary>
/// One saved profile. Each story's progress is the puzzle key reached in it: INVALIDMISSINGNONE (-1)
/// means never started, 0 and above is the puzzle in progress, and 99 means the story is complete.
/// </summary>
[Serializable]
public class PlayerData
{
    public string id;
    public string FriendlyName;

    public int AlchemistLatestUnlocked = (int)DioramaType.INVALIDMISSINGNONE;
    public int AthleteLatestUnlocked = (int)DioramaType.INVALIDMISSINGNONE;
    public int JailerLatestUnlocked = (int)DioramaType.INVALIDMISSINGNONE;
    public int JournalistLatestUnlocked = (int)DioramaType.INVALIDMISSINGNONE;
    public int PreventerLatestUnlocked = (int)DioramaType.INVALIDMISSINGNONE;

    public bool FullCompletion;
    public List<DioramaType> FinalChoices = new List<DioramaType>();

    public List<string> TutorialsDone = new List<string>();
    // Save order stamp: each write gets one more than the highest stamp on disk, so the latest save
    // is the one with the highest stamp.
    public long LastSaved;
}
