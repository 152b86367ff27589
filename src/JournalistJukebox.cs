/*
 * Supplies the Journalist diorama's audio: a pen scratch loop, a track chosen by state, footsteps
 * and ink splats. BoostPen adds volume and starts the pen source if needed. Update drains
 * PenVolumeMod by 5 per second, clamps it to 0..1 and stops the source at zero, so the sound lasts
 * only while callers keep boosting it.
 */
using System;
using UnityEngine;

public class JournalistJukebox : SpecificJukebox
{
    public static JournalistJukebox instance = null;
    public AudioSource PenSource;

    public float PenVolumeMod = 0;
    public AudioClip HappyTrack;
    public AudioClip BadTrack;

    public AudioSource FootstepsSource;

    void Start()
    {
        PenSource.volume = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // At 60 frames per second each frame removes about 0.083, so a boost of 0.1 per frame
        // still nets a slow rise.
        PenVolumeMod -= Time.deltaTime * 5f;
        PenVolumeMod = Mathf.Clamp01(PenVolumeMod);
        PenSource.volume = PenVolumeMod;
        if (PenVolumeMod == 0)
        {
            PenSource.Stop();
        }
    }

    public void BoostPen(float by)
    {
        if(!PenSource.isPlaying && by != 0)
        {
            PenSource.Play();
        }    

        // The sum is not clamped here; the next Update clamps it to 0..1.
        PenVolumeMod += by;
        PenSource.volume = PenVolumeMod;
    }

    public static JournalistJukebox Get()
    {
        if (instance == null)
        {
            // The instance is found on first use and cached.
            instance = FindObjectOfType<JournalistJukebox>();
        }
        return instance;
    }

    public override AudioClip GetTrack(int currentState)
    {
        // States 0 through 7 get the happy track; state 8 and above get the bad one.
        if (currentState < 8)
        {
            return HappyTrack;
        }
        else
        {
            return BadTrack;
        }
    }

    public void PlayRewinderClick()
    {
    }

    public void PlayLineFootsteps(bool turnOn)
    {
        if (turnOn)
        {
            FootstepsSource.Play();
        }
        else
        {
            FootstepsSource.Stop();
        }
    }

    public void PlayInk(JournalistPieceType identity)
    {
        // The integer Range excludes its upper bound, so the result is 1..100 and the
        // greater-than-50 check splits the two splats evenly.
        int myrand = UnityEngine.Random.Range(1, 101);

        float pitch = UnityEngine.Random.Range(.9f, 1.1f);

        if (myrand > 50)
        {
            Jukebox.Get().PlayWithPitch("ModSplat03", pitch);
        }
        else
        {
            Jukebox.Get().PlayWithPitch("ModSplat07", pitch);
        }
    }

}
