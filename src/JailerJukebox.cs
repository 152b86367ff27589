/*
 * Supplies Jailer-specific music and randomized sound effects. Each effect is played by name
 * through the shared Jukebox with a random pitch between 0.8 and 1.2.
 */
using System.Collections.Generic;
using UnityEngine;

public class JailerJukebox : SpecificJukebox
{
    public static  JailerJukebox instance = null;

    public AudioClip HappyTrack;
    public AudioClip BadTrack;

    public List<AudioClip> GrowClips;
    public List<AudioClip> ChompClips;
    public List<AudioClip> WaterClips;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The scene instance is found on first use and then cached, and the method returns null if no
    /// instance exists.
    /// </summary>
    public static JailerJukebox Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<JailerJukebox>();
        }
        return instance;
    }

    /// <summary>
    /// States up to 10 get the happy track, so 10 plays the happy track and 11 plays the bad one.
    /// </summary>
    public override AudioClip GetTrack(int currentState)
    {
        if (currentState <= 10)
        {
            return HappyTrack;
        } else
        {
            return BadTrack;
        }
    }

    public void PlayCropGrow()
    {
        // The upper bound of the integer overload is exclusive, so any clip in the list can be
        // picked. An empty list makes the index lookup throw.
        int index = Random.Range(0, GrowClips.Count);
        var sound = GrowClips[index];
        var soundName = sound.name;
        Jukebox.Get().PlayWithPitch(soundName, Random.Range(0.8f, 1.2f), 1f);
    }

    public void PlayChomp()
    {
        int index = Random.Range(0, ChompClips.Count);
        var sound = ChompClips[index];
        var soundName = sound.name;
        Jukebox.Get().PlayWithPitch(soundName, Random.Range(0.8f, 1.2f), 1f);
    }

    internal void PlayWater()
    {
        int index = Random.Range(0, WaterClips.Count);
        var sound = WaterClips[index];
        var soundName = sound.name;
        // This works like the other two methods but passes 0.6 as the last argument instead of 1.
        Jukebox.Get().PlayWithPitch(soundName, Random.Range(0.8f, 1.2f), 0.6f);
    }
}
