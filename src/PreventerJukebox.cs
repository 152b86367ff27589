using UnityEngine;

public class PreventerJukebox : SpecificJukebox
{
    public static PreventerJukebox instance = null;

    public int LastRewinderRNG = -1;

    public AudioClip HappyTrack;
    public AudioClip BadTrack;

    public static PreventerJukebox Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreventerJukebox>();
        }
        return instance;
    }

    /// <summary>
    /// One of Rewinder1..3, never the same one twice in a row.
    /// </summary>
    public void PlayRewinderClick()
    {
        int current = -1;
        do
        {
            current = UnityEngine.Random.Range(1, 4);
        } while (current == LastRewinderRNG);
        LastRewinderRNG = current;
        Jukebox.Get().Play("Rewinder" + current, SoundType.SoundEffect);
    }

    /// <summary>
    /// The music turns bad during puzzle 8's narration, so states 0 to 8 get the happy track and
    /// state 9 and above the bad one, the same one-state offset as the other stories' jukeboxes.
    /// </summary>
    public override AudioClip GetTrack(int currentState)
    {
        if (currentState < 9)
        {
            return HappyTrack;
        }
        return BadTrack;
    }
}
