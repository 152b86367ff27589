/*
 * Plays randomised one-shot effects through the shared Jukebox, drawing a numbered variant that
 * never repeats the previous one of its kind, and chooses a happy or bad music track by state.
 */
using HedgehogTeam.EasyTouch;
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Security.Cryptography;

public class AthleteJukebox : SpecificJukebox
{
    public int LastFootstepRNG = -1;
    public int LastRewinderRNG = -1;
    public int LastRootsRNG = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Filled on first Get by a scene search; if none exists Get returns null and searches again
    /// next call.
    /// </summary>
    new public static AthleteJukebox instance = null;
    public static AthleteJukebox Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<AthleteJukebox>();
        }

        return instance;
    }
    public void PlayGrassFootstep()
    {

        int feetstepRNG = -1;
        // Range's upper bound is exclusive, so this draws 1 to 4; rerolling while it equals the
        // last pick means two footsteps in a row always differ.
        do
        {
            feetstepRNG = UnityEngine.Random.Range(1, 4 + 1);
        }
        while (feetstepRNG == LastFootstepRNG);

        string TheTrack = "Footstep0" + feetstepRNG;

        LastFootstepRNG = feetstepRNG;

        Jukebox.Get().Play(TheTrack, SoundType.SoundEffect);
    }


    public void PlayWheelClick()
    {

        int RewinderRNG = -1;
        do
        {
            // Draws 1 to 3 with the same no-repeat rule; roots below work the same way.
            RewinderRNG = UnityEngine.Random.Range(1, 3 + 1);
        }
        while (RewinderRNG == LastRewinderRNG);

        string TheTrack = "Rewinder" + RewinderRNG;

        LastRewinderRNG = RewinderRNG;

        Jukebox.Get().Play(TheTrack, SoundType.SoundEffect);
    }

    public void PlayRoots()
    {

        int RootsRNG = -1;
        do
        {
            RootsRNG = UnityEngine.Random.Range(1, 3 + 1);
        }
        while (RootsRNG == LastRootsRNG);

        string TheTrack = "Grow" + RootsRNG;

        LastRootsRNG = RootsRNG;

        Jukebox.Get().Play(TheTrack, SoundType.SoundEffect);
    }

    public AudioClip HappyTrack;
    public AudioClip BadTrack;
    public override AudioClip GetTrack(int currentState)
    {
        // States below 9, negatives included, get the happy track; 9 and up get the bad one.
        if (currentState < 9)
        {
            return HappyTrack;
        }

        return BadTrack;
    }
}
