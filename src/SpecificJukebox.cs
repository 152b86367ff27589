using UnityEngine;

/// <summary>
/// A story's own sound set, loaded under the Jukebox while its diorama runs. It picks the music
/// for each diorama state.
/// </summary>
public class SpecificJukebox : MonoBehaviour
{
    public static SpecificJukebox instance = null;

    void Awake()
    {
        instance = this;
    }

    public virtual AudioClip GetTrack(int currentState)
    {
        return null;
    }
}
