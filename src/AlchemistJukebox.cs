/*
 * Picks varied sound effects for the Alchemist diorama and chooses its music by state. Each Play
 * method rerolls a random index until it differs from the one used last time for that sound. It
 * then builds a clip ID from the index and hands it to the shared Jukebox as a sound effect.
 */
using UnityEngine;

public class AlchemistJukebox : SpecificJukebox
{
    public static AlchemistJukebox instance = null;

    public AudioClip HappyTrack;
    public AudioClip BadTrack;

    public int LastFootstepRNG = -1;
    public int LastRewinderRNG = -1;
    public int LastRootsRNG = -1;

    void Start()
    {

    }

    void Update()
    {
        
    }

    /// <summary>
    /// Lazy lookup: the scene is searched only while no instance is cached.
    /// </summary>
    public static AlchemistJukebox Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<AlchemistJukebox>();
        }

        return instance;
    }
    public void PlayGrassFootstep()
    {
        int current = -1;
        do
        {
            // Integer Range excludes its maximum, so this gives 1 to 4, which means IDs Footstep01
            // to Footstep04.
            current = UnityEngine.Random.Range(1, 5);
        } while (current == LastFootstepRNG);
        string ID = "Footstep0" + current;
        LastFootstepRNG = current;
        Jukebox.Get().Play(ID, SoundType.SoundEffect);
    }
    public void PlayRewinderClick()
    {
        int current = -1;
        do
        {
            // Gives 1 to 3, so the IDs are Rewinder1 to Rewinder3.
            current = UnityEngine.Random.Range(1, 4);
        } while (current == LastRewinderRNG);
        string ID = "Rewinder" + current;
        LastRewinderRNG = current;
        Jukebox.Get().Play(ID, SoundType.SoundEffect);
    }
    public void PlayRoots()
    {
        int current = -1;
        do
        {
            current = UnityEngine.Random.Range(1, 4);
        } while (current == LastRootsRNG);
        string ID = "Grow" + current;
        LastRootsRNG = current;
        Jukebox.Get().Play(ID, SoundType.SoundEffect);
    }
    /// <summary>
    /// States 0 to 5 get HappyTrack; state 6 and above get BadTrack.
    /// </summary>
    public override AudioClip GetTrack (int currentState)
    {
        if(currentState < 6 )
        {
            return HappyTrack;
        }
        return BadTrack;
    }
}
