/*
 * Plays a layered sprite scene that is built up step by step, plus a separate sequence of scenes
 * numbered 50 to 73. Sprites sit in SpriteLookup under keys made of a name, an @ and the step they
 * belong to. Init registers the step methods in StateSetters, adjusts the draw order of three
 * sprites, then passes CurrentState to SkipToStateAndRemoveSetupFlag. Each Do...To... method lays
 * out a timeline in seconds, gives each sprite its own start delay for the fade, flash and clip
 * helpers, and schedules Callback once the last effect has had time to play. ProgressCreditAnim is
 * a coroutine split into steps by yields, and every effect in it starts at zero delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using DG.Tweening;

/// <summary>
/// Holds the per-step transition scripts for this scene and one shared instance found through Get.
/// All sprites are reached by string key, so a key that is renamed on the sprite side must also be
/// renamed here.
/// </summary>
public class PreventerTransitionController : TransitionController
{
    /// <summary>
    /// Cached by Get on first lookup and not assigned anywhere else in this class.
    /// </summary>
    public static PreventerTransitionController instance = null;

    public PreventerTransitionController()
    {
    }

	void Start ()
	{
	}

	void Update ()
	{

	}

	/// <summary>
	/// StateSetters must have at least 17 slots, or the index 16 assignment throws
	/// IndexOutOfRangeException. The setters are filled before base.Init runs, and the layering
	/// tweaks come after it.
	/// </summary>
	public override void Init()
	{
        StateSetters[0] = DoZero;
        StateSetters[1] = DoZeroToOne;
        StateSetters[2] = DoOneToTwo;
        StateSetters[3] = null;
        // Slots 3, 8, 11 and 12 get no setter, so slot numbers and method names drift apart after
        // slot 2. For example, slot 4 runs DoTwoToThree and slot 13 runs DoEightToNine.
        StateSetters[4] = DoTwoToThree;
        StateSetters[5] = DoThreeToFour;
        StateSetters[6] = DoFourToFive;
        StateSetters[7] = DoFiveToSix;
        StateSetters[8] = null;
        StateSetters[9] = DoSixToSeven;
        StateSetters[10] = DoSevenToEight;
        StateSetters[11] = null;
        StateSetters[12] = null;
        StateSetters[13] = DoEightToNine;
        StateSetters[14] = DoNineToTen;
        StateSetters[15] = DoTenToEleven;

        // Slot 16 is the last registered setter. The three Twelve...Special methods below are not
        // in the array and can only be reached by calling them directly.
        StateSetters[16] = DoElevenToTwelveSpecial;

        base.Init();


        // Each tweak is guarded by ContainsKey so that Init does not throw KeyNotFoundException
        // when a sprite is absent. In all three pairs the local z equals minus sortingOrder / 100
        // (75 gives -0.75, 20 gives -0.2, 120 gives -1.2), so depth and sort order stay
        // consistent.
        if (SpriteLookup.ContainsKey("BasementWallpaper@10"))
        {
            SpriteLookup["BasementWallpaper@10"].sortingOrder = 75;
            SpriteLookup["BasementWallpaper@10"].transform.SetLocalZ(-0.75f);
        }

        if (SpriteLookup.ContainsKey("GroundFloorWallpaper@10"))
        {
            SpriteLookup["GroundFloorWallpaper@10"].sortingOrder = 20;
            SpriteLookup["GroundFloorWallpaper@10"].transform.SetLocalZ(-0.2f);
        }

        if (SpriteLookup.ContainsKey("Bulbs@1"))
        {
            SpriteLookup["Bulbs@1"].sortingOrder = 120;
            SpriteLookup["Bulbs@1"].transform.SetLocalZ(-1.2f);
        }

        // This runs last, after the setters are registered and the draw orders are adjusted.
        SkipToStateAndRemoveSetupFlag(CurrentState);
    }

    public void DoZero(System.Action Callback)
    {
        Debug.Log("doing zero");
        foreach (KeyValuePair<string, SpriteRenderer> kvp in SpriteLookup)
        {
            if (!kvp.Key.Contains("@0"))
            {
                kvp.Value.enabled = false;
            }
            else
            {
                kvp.Value.enabled = true;
            }
        }
    }

    /// <summary>
    /// Timeline example: Bridge at 0 s, GroundFloor clip-in at 0.6 s, touchdown at 1.45 s, then 4.4
    /// s for ChairsLeft, 4.6, 4.8 and 5.0 for the next props, 5.7 to 6.5 s for the five characters,
    /// and Callback at 6.9 s.
    /// </summary>
    void DoZeroToOne(System.Action Callback)
    {
        // t is a running offset in seconds from the moment this method is called. Each helper call
        // receives the value t has at that point, so advancing t later only moves the calls that
        // follow.
        float t = 0;

        UpBounceFadeIn("Bridge@1", t, "hammer1");

        t += 0.6f;

        SpriteRenderer floor = LowerClipIn("GroundFloor@1", t, LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f).WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f));
        // The touchdown particles and thud are skipped while InitialSetupFlag is set, leaving only
        // the sprite effects.
        if (!InitialSetupFlag)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                // The lambda reads floor.bounds when it fires, 0.85 s after the clip-in starts, so
                // the spawn point follows wherever the floor is at that moment. The point is 0.3
                // to the right of its centre, on its bottom edge, at z 0.
                Vector3 spawnPos = new Vector3(floor.bounds.center.x + 0.3f, floor.bounds.min.y, 0);
                ParticleSystem ps = GameObject.Instantiate<ParticleSystem>(BossMan.Get().TouchdownParticles);
                ps.transform.position = spawnPos;
                var main = ps.main;
                main.startColor = new Color(0.5f, 0.5f, 1f);
                Jukebox.Get().Play("JustThud");
            }, t + 0.85f));
        }


        // These two advances add up to a 3.8 s gap after the floor starts, leaving room for the
        // clip-in and jump before the furniture appears.
        t += 2f;

        t += 1.8f;

        UpBounceFadeIn("ChairsLeft@1", t, "smooth_rollover02");
        UpBounceFadeIn("ChairsRight@1", t + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Bulbs@1", t + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("Blackboard@1", t + 0.6f, "smooth_rollover02");

        t += 1.3f;
        UpBounceFadeIn("Annie@1", t, "smooth_rollover02");
        UpBounceFadeIn("GreenTrainee@1", t + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Glace@1", t + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("Jewel@1", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("YellowTrainee@1", t + 0.8f, "smooth_rollover02");

        t += 1.2f;

        // Callback fires at the final t; firing sooner would let the next step start while these
        // effects are still running.
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }



    /// <summary>
    /// Timeline: characters flash out at 0 s, ChairsRight swaps at 1 s and 1.4 s, rooms at 1.8 and
    /// 2.2 s, CrystalBall@2 at 4.3 s with its flash at 5.3 s, Factory and glows from 5.8 s, Worker
    /// at 8.3 s, trainees up to 9.9 s, and Callback at 10.8 s.
    /// </summary>
    void DoOneToTwo(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("YellowTrainee@1", t, false, "smoke_whoosh_14");
        RapidFlashOut("Jewel@1", t);
        RapidFlashOut("Glace@1", t);
        RapidFlashOut("GreenTrainee@1", t);
        RapidFlashOut("Annie@1", t);
        t++;

        RapidFlashOut("ChairsRight@1", t, false, "smoke_whoosh_12");
        UpBounceFadeIn("ChairsRight@2", t + 0.4f, "smooth_rollover02");

        t += 0.8f;
        SimpleFadeIn("CrystalBallRoom@2", t, SimpleFadeInParams.Create().WithFlashHoldTime(0.4f).WithFadeInTime(0.5f), "smooth_rollover10");
        SimpleFadeIn("InactiveRoom@2", t + 0.4f, SimpleFadeInParams.Create().WithFlashHoldTime(0.4f).WithFadeInTime(0.5f), "smooth_rollover07");

        t += 2.5f;
        UpBounceFadeIn("CrystalBall@2", t, "smooth_rollover02");
        t++;
        // Started as a separate coroutine, so the delay is counted from now and does not hold up
        // the lines below.
        StartCoroutine(CrystalBallBounce("CrystalBall@2", t));

        t += 0.5f;

        SimpleFadeIn("Factory@2", t, SimpleFadeInParams.Create().WithFlashHoldTime(0.2f).WithFadeInTime(1.2f).WithColor(new Color(1f, 0.7f, 1f)));
        // The two @99 glow sprites come in 0.1 s after the new backdrop begins. The later steps
        // flash them out with a backdrop and fade them back in with the next one.
        SimpleFadeIn("MainGlow@99", t + 0.1f, SimpleFadeInParams.Create().WithFlashHoldTime(0.5f));
        SimpleFadeIn("purple_glow@99", t + 0.1f, SimpleFadeInParams.Create());

        t += 2.5f;
        UpBounceFadeIn("Worker@2", t, "smooth_rollover10");
        UpBounceFadeIn("Glace@2", t + 0.4f, "smooth_rollover02");
        t += 0.5f;
        UpBounceFadeIn("GreenTrainee@2", t + 0.8f, "smooth_rollover10");
        UpBounceFadeIn("Annie@2", t + 0.9f, "smooth_rollover10");
        UpBounceFadeIn("Jewel@2", t + 1f, "smooth_rollover07");
        UpBounceFadeIn("YellowTrainee@2", t + 1.1f, "smooth_rollover07");

        t += 2f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Timeline: the step-2 cast and Factory flash out between 0 and 1.7 s, Bridge@1 is swapped for
    /// Bridge@3 at 1.7 s, the crystal-ball flash and Snow arrive at 3.1 s, Nothingness@4 is
    /// switched with false at 4.3 s, and Callback fires at 8.1 s.
    /// </summary>
    void DoTwoToThree(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("Glace@2", t);
        RapidFlashOut("Worker@2", t, false, "smoke_whoosh_12");

        t += 0.5f;
        RapidFlashOut("Factory@2", t, false, "smoke_whoosh_14");
        RapidFlashOut("purple_glow@99", t);
        RapidFlashOut("MainGlow@99", t);
        // Nothingness@4 is switched with true just after the backdrop starts flashing out, and
        // later switched with false once the next backdrop has faded in.
        JustShow("Nothingness@4", t + 0.1f, true);

        t += 0.6f;
        RapidFlashOut("Annie@2", t, false, "smoke_whoosh_13");
        RapidFlashOut("Jewel@2", t);
        RapidFlashOut("GreenTrainee@2", t);
        RapidFlashOut("YellowTrainee@2", t);

        t += 0.6f;
        RapidFlashOut("Bridge@1", t);
        UpBounceFadeIn("Bridge@3", t, "hammer1");

        UpBounceFadeIn("GreenTrainee@3", t + 0.4f, "smooth_rollover07");
        UpBounceFadeIn("YellowTrainee@3", t + 0.5f, "smooth_rollover10");

        t += 1.4f;
        StartCoroutine(CrystalBallBounce("CrystalBall@2", t));

        SimpleFadeIn("Snow@3", t, SimpleFadeInParams.Create().WithFlashHoldTime(0.2f).WithFadeInTime(1.2f).WithColor(new Color(1f, 0.7f, 1f)));

        // This is 1.2 s after Snow starts, which matches Snow's 1.2 s fade-in time.
        JustShow("Nothingness@4", t + 1.2f, false);
        SimpleFadeIn("MainGlow@99", t + 0.1f, SimpleFadeInParams.Create().WithFlashHoldTime(0.5f));
        SimpleFadeIn("purple_glow@99", t + 0.1f, SimpleFadeInParams.Create());

        t += 2.5f;
        UpBounceFadeIn("Glace@3", t + 0.4f, "smooth_rollover02");
        t += 0.5f;

        UpBounceFadeIn("Annie@3", t + 0.3f, "smooth_rollover10");
        UpBounceFadeIn("Jewel@3", t + 0.5f, "smooth_rollover07");


        t += 2f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Timeline: the step-3 cast and furniture flash out from 0 to 1 s, Snow and the glows at 2 s,
    /// Bridge@4 at 3 s, FirstFloor clip-in at 3.5 s with touchdown at 4.35 s, hatch and stairs at
    /// 5.5 s, Sofa at 6.3 s, and Callback at 8.8 s.
    /// </summary>
    void DoThreeToFour(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("GreenTrainee@3", t, false, "smoke_whoosh_12");
        RapidFlashOut("YellowTrainee@3", t);

        t += 0.5f;
        RapidFlashOut("Blackboard@1", t, false, "smoke_whoosh_13");
        RapidFlashOut("ChairsLeft@1", t);
        RapidFlashOut("ChairsRight@2", t);

        t += 0.5f;
        RapidFlashOut("Glace@3", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@3", t);
        RapidFlashOut("Jewel@3", t);

        t += 1f;
        RapidFlashOut("Snow@3", t, false, "smoke_whoosh_14");
        RapidFlashOut("purple_glow@99", t);
        RapidFlashOut("MainGlow@99", t);
        JustShow("Nothingness@4", t + 0.1f, true);

        t += 1f;
        RapidFlashOut("Bridge@3", t);
        UpBounceFadeIn("Bridge@4", t, "hammer1");

        t += 0.5f;
        SpriteRenderer floor = LowerClipIn("FirstFloor@4", t, LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f).WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f));
        // Same touchdown block as in DoZeroToOne, here tied to FirstFloor@4 and also skipped while
        // InitialSetupFlag is set.
        if (!InitialSetupFlag)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Vector3 spawnPos = new Vector3(floor.bounds.center.x + 0.3f, floor.bounds.min.y, 0);
                ParticleSystem ps = GameObject.Instantiate<ParticleSystem>(BossMan.Get().TouchdownParticles);
                ps.transform.position = spawnPos;
                var main = ps.main;
                main.startColor = new Color(0.5f, 0.5f, 1f);
                Jukebox.Get().Play("JustThud");
            }, t + 0.85f));
        }

        t += 2f;
        UpBounceFadeIn("RemovedHatch@4", t, "smooth_rollover07");
        UpBounceFadeIn("Stairs@4", t + 0.3f, "smooth_rollover10");

        t += 0.8f;
        UpBounceFadeIn("Sofa@4", t, "smooth_rollover07");

        t += 0.5f;

        UpBounceFadeIn("JewelAndAnnie@4", t, "smooth_rollover07");
        UpBounceFadeIn("Glace@4", t, "smooth_rollover07");

        t += 2f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));

    }

    void DoFourToFive(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("Glace@4", t, false, "smoke_whoosh_14");
        RapidFlashOut("JewelAndAnnie@4", t);

        t++;

        RapidFlashOut("CrystalBall@2", t);
        UpBounceFadeIn("CrystalBall@5", t, "smooth_rollover02");

        t++;
        // The flash is started on the new CrystalBall@5 sprite, which begins its bounce-in at the
        // same time one second earlier.
        StartCoroutine(CrystalBallBounce("CrystalBall@5", t));

        SimpleFadeIn("River@5", t, SimpleFadeInParams.Create().WithFlashHoldTime(0.2f).WithFadeInTime(1.2f).WithColor(new Color(1f, 0.7f, 1f)));

        // Later steps also use the Nothingness@4 sprite, which is why its name keeps the @4
        // suffix.
        JustShow("Nothingness@4", t + 1.2f, false);
        SimpleFadeIn("MainGlow@99", t + 0.1f, SimpleFadeInParams.Create().WithFlashHoldTime(0.5f));
        SimpleFadeIn("purple_glow@99", t + 0.1f, SimpleFadeInParams.Create());

        t += 2.5f;
        UpBounceFadeIn("Jewel@5", t, "smooth_rollover07");

        t++;
        RapidFlashOut("Sofa@4", t);
        UpBounceFadeIn("Sofa@5", t, "smooth_rollover07");
        UpBounceFadeIn("Bed@5", t + 0.15f, "smooth_rollover07");
        UpBounceFadeIn("Curtain1@5", t + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("Curtain2@5", t + 0.45f, "smooth_rollover07");
        UpBounceFadeIn("Tv@5", t + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("Telephone@5", t + 0.8f, "smooth_rollover07");

        t += 0.2f;

        UpBounceFadeIn("Lamp@5", t + 1f, "smooth_rollover07");
        UpBounceFadeIn("Decor@5", t + 1.15f, "smooth_rollover07");
        UpBounceFadeIn("Balcony@5", t + 1.3f, "smooth_rollover07");

        t += 2.5f;
        UpBounceFadeIn("Chest@5", t + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("Kitchen@5", t + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("Annie@5", t + 0.9f, "smooth_rollover07");
        t += 1.5f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));

    }

    /// <summary>
    /// Timeline: Jewel and Annie flash out at 0 s, River and glows at 1 s, the crystal-ball room at
    /// 2 s, SecondFloor clip-in at 3 s with touchdown at 3.85 s, paint, door and Annie from 5.15 s,
    /// Kitchen at 6 s, and Callback at 7.5 s.
    /// </summary>
    void DoFiveToSix(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("Jewel@5", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@5", t);

        t++;
        RapidFlashOut("River@5", t, false, "smoke_whoosh_14");
        RapidFlashOut("purple_glow@99", t);
        RapidFlashOut("MainGlow@99", t);
        JustShow("Nothingness@4", t + 0.1f, true);

        t++;
        UpBounceFadeIn("CrystalBallRoom@6", t, "smooth_rollover07");
        UpBounceFadeIn("CrystalBall@6", t + 0.5f, "smooth_rollover07");
        // JustShow for CrystalBall@5 runs at 2.1 s, 0.4 s before CrystalBall@6 starts its
        // bounce-in.
        JustShow("CrystalBall@5", t + 0.1f);

        t++;
        SpriteRenderer floor = LowerClipIn("SecondFloor@6", t, LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f).WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f));
        if (!InitialSetupFlag)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Vector3 spawnPos = new Vector3(floor.bounds.center.x + 0.3f, floor.bounds.min.y, 0);
                ParticleSystem ps = GameObject.Instantiate<ParticleSystem>(BossMan.Get().TouchdownParticles);
                ps.transform.position = spawnPos;
                var main = ps.main;
                main.startColor = new Color(0.5f, 0.5f, 1f);
                Jukebox.Get().Play("JustThud");
            }, t + 0.85f));
        }

        t += 2f;
        UpBounceFadeIn("FreshPaint@6", t + 0.15f, "smooth_rollover07");
        UpBounceFadeIn("SecondFloorDoor@6", t + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("Annie@6", t + 0.45f, "smooth_rollover07");

        t += 1f;
        UpBounceFadeIn("Kitchen@6", t, "smooth_rollover07");
        JustShow("Kitchen@5", t + 0.1f);

        UpBounceFadeIn("Jewel@6", t + 0.4f, "smooth_rollover07");

        t += 1.5f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));

    }

    /// <summary>
    /// No floor clip-in or crystal-ball flash here, only bounce-ins. The last one (Annie) starts at
    /// 7.5 s and Callback fires at 8.7 s.
    /// </summary>
    void DoSixToSeven(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("Jewel@6", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@6", t);

        t++;

        UpBounceFadeIn("SecondFloor@7", t, "smooth_rollover07");
        UpBounceFadeIn("Cradle@7", t + 0.3f, "smooth_rollover07");

        t += 1.2f;
        UpBounceFadeIn("Walkway@7", t + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("Parapet@7", t + 0.6f, "smooth_rollover07");

        t++;
        UpBounceFadeIn("Bookshelves@7", t, "smooth_rollover07");
        UpBounceFadeIn("Jewel@7", t + 0.5f, "smooth_rollover07");

        t += 2.5f;
        UpBounceFadeIn("Bridge@7", t, "hammer1");
        // Bridge@4 gets JustShow 0.1 s after Bridge@7 starts its bounce-in, instead of a
        // flash-out.
        JustShow("Bridge@4", t + 0.1f);


        t += 1.5f;
        UpBounceFadeIn("SafetyGate@7", t, "smooth_rollover10");
        UpBounceFadeIn("Annie@7", t + 0.3f, "smooth_rollover07");

        t += 1.5f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Timeline: Basement fades in at 1 s, MagicStuff1 to 12 arrive 0.15 s apart from 2.65 to 4.3
    /// s, Decor@8 replaces Decor@5 at 6 s, Annie and Jewel at 7 and 7.3 s, and Callback at 8 s.
    /// </summary>
    void DoSevenToEight(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("Jewel@7", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@7", t);

        t++;

        SimpleFadeIn("Basement@8", t, SimpleFadeInParams.Create().WithFlashHoldTime(0.4f).WithFadeInTime(0.5f), "DirtShovelMod");

        t += 1.5f;
        UpBounceFadeIn("MagicStuff1@8", t + 0.15f, "smooth_rollover07");
        UpBounceFadeIn("MagicStuff2@8", t + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("MagicStuff3@8", t + 0.45f, "smooth_rollover07");
        UpBounceFadeIn("MagicStuff4@8", t + 0.6f, "smooth_rollover10");
        UpBounceFadeIn("MagicStuff5@8", t + 0.75f, "smooth_rollover01");
        UpBounceFadeIn("MagicStuff6@8", t + 0.9f, "smooth_rollover02");
        UpBounceFadeIn("MagicStuff7@8", t + 1.05f, "smooth_rollover07");
        UpBounceFadeIn("MagicStuff8@8", t + 1.2f, "smooth_rollover02");
        UpBounceFadeIn("MagicStuff9@8", t + 1.35f, "smooth_rollover02");
        UpBounceFadeIn("MagicStuff10@8", t + 1.5f, "smooth_rollover02");
        UpBounceFadeIn("MagicStuff11@8", t + 1.65f, "smooth_rollover07");
        UpBounceFadeIn("MagicStuff12@8", t + 1.8f, "smooth_rollover07");

        // MagicStuff13 is placed out of sequence at t + 1.2, the same moment as MagicStuff8.
        UpBounceFadeIn("MagicStuff13@8", t + 1.2f, "smooth_rollover10");

        t += 3.5f;
        UpBounceFadeIn("Decor@8", t, "smooth_rollover10");
        RapidFlashOut("Decor@5", t);

        t++;
        UpBounceFadeIn("Annie@8", t, "smooth_rollover10");
        UpBounceFadeIn("Jewel@8", t+0.3f, "smooth_rollover07");


        t++;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));

    }

    /// <summary>
    /// Timeline: Van and investigators from 1 to 1.8 s, crystal-ball flash and BurntHouse at 3 s,
    /// Nothingness@4 switched with false at 4.2 s, Glace at 5.5 s, Annie and Jewel at 7.5 and 7.8
    /// s, and Callback at 8.5 s. The flash reuses CrystalBall@5, which is why that key keeps its
    /// step-5 suffix.
    /// </summary>
    void DoEightToNine(System.Action Callback)
    {
        float t = 0;
		RapidFlashOut("Jewel@8", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@8", t);

        t++;

        UpBounceFadeIn("Van@9", t, "smooth_rollover07");
        UpBounceFadeIn("Investigator2@9", t + 0.4f, "smooth_rollover10");
        UpBounceFadeIn("Investigator1@9", t + 0.8f, "smooth_rollover02");

        t += 2f;
        StartCoroutine(CrystalBallBounce("CrystalBall@5", t));

        SimpleFadeIn("BurntHouse@9", t, SimpleFadeInParams.Create().WithFlashHoldTime(0.2f).WithFadeInTime(1.2f).WithColor(new Color(1f, 0.7f, 1f)));

        JustShow("Nothingness@4", t + 1.2f, false);
        SimpleFadeIn("MainGlow@99", t + 0.1f, SimpleFadeInParams.Create().WithFlashHoldTime(0.5f));
        SimpleFadeIn("purple_glow@99", t + 0.1f, SimpleFadeInParams.Create());

        t += 2.5f;
        UpBounceFadeIn("Glace@9", t, "smooth_rollover07");
        UpBounceFadeIn("Investigator@9", t + 0.4f, "smooth_rollover10");

        t += 2f;
        UpBounceFadeIn("Annie@9", t, "smooth_rollover10");
        UpBounceFadeIn("Jewel@9", t + 0.3f, "smooth_rollover07");

        t++;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));

    }

    void DoNineToTen(System.Action Callback)
    {
        float t = 0;
		RapidFlashOut("Jewel@9", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@9", t);
        RapidFlashOut("Glace@9", t);
        RapidFlashOut("Van@9", t);
        RapidFlashOut("Investigator@9", t);
        RapidFlashOut("Investigator1@9", t);
        RapidFlashOut("Investigator2@9", t);

        t++;

        RapidFlashOut("BurntHouse@9", t, false, "smoke_whoosh_12");
        RapidFlashOut("purple_glow@99", t);
        RapidFlashOut("MainGlow@99", t);
        JustShow("Nothingness@4", t + 0.1f, true);

        t++;

        // Only the first sound argument is given to the first call elsewhere, but here each of the
        // five staggered flash-outs carries its own sound because they no longer start together.
        RapidFlashOut("MagicStuff1@8", t, false, "smoke_whoosh_13");
        RapidFlashOut("MagicStuff2@8", t + 0.2f, false, "smoke_whoosh_12");
        RapidFlashOut("MagicStuff3@8", t + 0.4f, false, "smoke_whoosh_12");
        RapidFlashOut("MagicStuff4@8", t + 0.6f, false, "smoke_whoosh_13");
        RapidFlashOut("MagicStuff5@8", t + 0.8f, false, "smoke_whoosh_14");

        t += 1.4f;
        UpBounceFadeIn("MagicStuff1@10", t, "smooth_rollover07");
        UpBounceFadeIn("MagicStuff2@10", t + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("MagicStuff3@10", t + 0.4f, "smooth_rollover07");
        UpBounceFadeIn("MagicStuff4@10", t + 0.6f, "smooth_rollover10");
        UpBounceFadeIn("MagicStuff5@10", t + 0.8f, "smooth_rollover10");

        t += 1.5f;
        UpBounceFadeIn("StorageDoor@10", t, "smooth_rollover10");
        UpBounceFadeIn("StorageRoomDarkener@10", t);

        t += 1.6f;
        // BasementWallpaper@10 gets its sortingOrder 75 and z -0.75 from Init; the
        // GroundFloorWallpaper@10 entry two lines later gets 20 and -0.2.
        UpBounceFadeIn("BasementWallpaper@10", t, "smooth_rollover02");
        UpBounceFadeIn("Play@10", t + 0.2f, "smooth_rollover10");
        UpBounceFadeIn("TeddyBear@10", t + 0.4f, "smooth_rollover10");
        UpBounceFadeIn("Balls@10", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("BasementSafetyGate@10", t + 0.6f, "smooth_rollover02");

        t += 0.4f;
        UpBounceFadeIn("Baby@10", t + 0.8f, "smooth_rollover02");
        UpBounceFadeIn("Annie@10", t + 1f, "smooth_rollover10");

        t += 2.5f;
        UpBounceFadeIn("FirstFloorWallpaper@10", t, "smooth_rollover02");
        UpBounceFadeIn("GroundFloorWallpaper@10", t, "smooth_rollover02");

        t += 0.5f;
        UpBounceFadeIn("GroundFloorDoor@10", t, "smooth_rollover10");
        UpBounceFadeIn("Kitchen@10", t + 0.4f, "smooth_rollover10");
        UpBounceFadeIn("Jewel@10", t + 0.8f, "smooth_rollover10");

        t += 1.5f;
        UpBounceFadeIn("Spiderwebs@10", t, "smooth_rollover10");

        t += 0.6f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Callback is scheduled at t + 2.5 (3.3 s) without moving t, one second after the last starts
    /// at t + 1.5.
    /// </summary>
    void DoTenToEleven(System.Action Callback)
    {
        float t = 0;
		RapidFlashOut("Jewel@10", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@10", t);
        RapidFlashOut("Baby@10", t);

        t += 0.8f;

        UpBounceFadeIn("Baby@11", t, "smooth_rollover02");
        UpBounceFadeIn("Annie@11", t + 0.5f, "smooth_rollover10");
        UpBounceFadeIn("Jewel@11", t + 1.5f, "smooth_rollover10");

        UpBounceFadeIn("ToyStorage@11", t + 1.5f);
        RapidFlashOut("Balls@10", t + 1.5f);
        RapidFlashOut("TeddyBear@10", t + 1.5f);
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t + 2.5f));

    }

    /// <summary>
    /// Registered in slot 16 and also public, so it can be called directly. The t += 6 gap leaves
    /// six seconds with Door and Van as the only new sprites before the stage props appear.
    /// </summary>
    public void DoElevenToTwelveSpecial(System.Action Callback)
    {
        float t = 0;
        RapidFlashOut("Jewel@11", t, false, "smoke_whoosh_14");
        RapidFlashOut("Annie@11", t);
        RapidFlashOut("Baby@11", t);

        t += 0.8f;

        RapidFlashOut("GroundFloorDoor@10", t);
        UpBounceFadeIn("Door@12", t, "smooth_rollover02");

        UpBounceFadeIn("Van@12", t);

        t += 6;

        UpBounceFadeIn("Courtains@12", t + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("Bulbs@12", t + 0.2f, "smooth_rollover10");
        // Bulbs@1 gets JustShow 0.05 s after Bulbs@12 starts its bounce-in. Init gave Bulbs@1
        // sortingOrder 120 and z -1.2.
        JustShow("Bulbs@1", t + 0.25f);
        UpBounceFadeIn("Podium@12", t + 0.3f, "smooth_rollover10");

        t += 1f;

        UpBounceFadeIn("Jewel@12", t + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("Glace@12", t + 0.2f, "smooth_rollover07");
        UpBounceFadeIn("Annie@12", t + 0.3f, "smooth_rollover10");
        UpBounceFadeIn("Investigators@12", t + 0.4f, "smooth_rollover07");

        t += 2.5f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }


    public void DoTwelveToTwelveBSpecial(System.Action Callback)
    {
        float t = 0;

        RapidFlashOut("Jewel@12", t, false);
        RapidFlashOut("Annie@12", t);
        RapidFlashOut("Glace@12", t);
        RapidFlashOut("Investigators@12", t);

        UpBounceFadeIn("Jewel@12b", t, "smooth_rollover02");
        UpBounceFadeIn("Glace@12b", t);
        UpBounceFadeIn("Annie@12b", t);
        UpBounceFadeIn("Investigators@12b", t);
        t += 2.5f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    public void DoTwelveBToTwelveCSpecial(System.Action Callback)
    {
        float t = 0;

        RapidFlashOut("Jewel@12b", t, false);
        RapidFlashOut("Annie@12b", t);
        RapidFlashOut("Glace@12b", t);
        RapidFlashOut("Investigators@12b", t);

        UpBounceFadeIn("Jewel@12c", t, "smooth_rollover02");
        UpBounceFadeIn("Annie@12c", t);
        UpBounceFadeIn("Investigators@12c", t);
        t += 2.5f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    public void DoTwelveCToTwelveDSpecial(System.Action Callback)
    {
        float t = 0;

        RapidFlashOut("Jewel@12c", t, false);
        RapidFlashOut("Annie@12c", t);
        RapidFlashOut("Investigators@12c", t);

        UpBounceFadeIn("Jewel@12d", t, "smooth_rollover02");
        UpBounceFadeIn("Annie@12d", t);
        UpBounceFadeIn("Investigators@12d", t);
        t += 2.5f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }


    /// <summary>
    /// Lazy lookup. While no PreventerTransitionController exists in the scene, this returns null
    /// and searches again on every call; once one is found it is cached in instance.
    /// </summary>
    public static PreventerTransitionController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreventerTransitionController>();
        }
        return instance;
    }

    /// <summary>
    /// Flashes a white copy of a sprite and releases particles over it. The copy fades in over 0.1
    /// s, holds for 0.15 s, fades out over 0.5 s (0.75 s in total), and grows to three times its
    /// size over 0.4 s.
    /// </summary>
    public IEnumerator CrystalBallBounce(string theName, float delay, string audioClip = null, float volumeScale = 1f)
    {
        // The flag is checked once, before the wait. A coroutine started while the flag is clear
        // still flashes even if the flag changes during the delay.
        if (InitialSetupFlag) yield break;

        yield return new WaitForSeconds(delay);

        Jukebox.Get().Play("MagicAppear");

        // The lookup happens after the delay, so a missing key throws KeyNotFoundException only
        // when the flash is due.
        SpriteRenderer cbSprite = SpriteLookup[theName];
        SpriteRenderer FlashSprite = GameObject.Instantiate<SpriteRenderer>(BossMan.Get().BasicWhiteoutSprite);
        FlashSprite.gameObject.transform.parent = transform;
        FlashSprite.sprite = cbSprite.sprite;
        FlashSprite.transform.localPosition = Vector3.zero;
        FlashSprite.transform.localScale = new Vector3(1, 1, 1);
        FlashSprite.enabled = true;
        // Starts fully transparent so the first tween fades it in. Its sortingOrder is one above
        // the source so the flash draws over it on the same layer.
        FlashSprite.SetA(0);
        FlashSprite.sortingLayerName = cbSprite.sortingLayerName;
        FlashSprite.sortingOrder = cbSprite.sortingOrder + 1;

        // Destroyed after 5 s, which is well past the 0.75 s of fading, so the tweens finish
        // before the object goes.
        GameObject.Destroy(FlashSprite.gameObject, 5f);

        // Re-parented under the sprite with an identity local position and scale, so the flash
        // sits exactly on it and the 3x scale grows from there.
        FlashSprite.transform.parent = cbSprite.transform;
        FlashSprite.transform.localScale = Vector3.one;
        FlashSprite.transform.localPosition = Vector3.zero;

        float flashHold = 0.15f;

        Sequence flashSeq = DOTween.Sequence();
        flashSeq.Append(FlashSprite.DOFade(1f, 0.1f).SetEase(Ease.OutSine));
        flashSeq.AppendInterval(flashHold);
        flashSeq.Append(FlashSprite.DOFade(0f, 0.5f).SetEase(Ease.OutSine));

        Sequence scaleSeq = DOTween.Sequence();
        scaleSeq.Append(FlashSprite.transform.DOScale(Vector3.one * 3f, 0.4f).SetEase(Ease.OutSine));

        // The particles take their prefab from NewPreventerBossMan, not BossMan. They sit 0.2
        // above the sprite and 10 toward the camera on z, and are destroyed after 5 s.
        ParticleSystem particles = GameObject.Instantiate<ParticleSystem>(NewPreventerBossMan.Get().CrystalBallParticles);
        particles.transform.position = cbSprite.transform.position + new Vector3(0, 0.2f, -10f);
        GameObject.Destroy(particles.gameObject, 5f);

    }

    /// <summary>
    /// Moves every sprite in SpriteLookup onto the "Overlay" sorting layer, then hides the five
    /// step-0 background pieces. Any of those five keys missing throws KeyNotFoundException.
    /// </summary>
    public void SetToEnderFifty()
    {
        foreach (SpriteRenderer sr in SpriteLookup.Values)
        {
            sr.sortingLayerID = SortingLayer.NameToID("Overlay");
        }

        SpriteLookup["Background@0"].enabled = false;
        SpriteLookup["Background@0-LEFT"].enabled = false;
        SpriteLookup["Background@0-RIGHT"].enabled = false;
        SpriteLookup["Background@0-TOP"].enabled = false;
        SpriteLookup["Background@0-BOTTOM"].enabled = false;
    }

    /// <summary>
    /// Each yield return 0 ends one step. The code between two yields runs in a single pass, and
    /// with every delay at 0 each step's effects start together. Steps rely on the sprites left by
    /// the ones before, so they only work in order.
    /// </summary>
    public IEnumerator ProgressCreditAnim()
    {
        Debug.Log("initial pre");

        yield return 0;

        Debug.Log("Initial psot");

        // @50
        var firstZeroFader = UpBounceFadeIn("GroundBG@50", 0, "smooth_rollover02");
        // The first background of each scene gets SortingOrderOverride 300 on the object
        // UpBounceFadeIn returns. The cell, outdoor, street and café scenes repeat this.
        firstZeroFader.SortingOrderOverride = 300;
        UpBounceFadeIn("Telephone@50", 0);
        UpBounceFadeIn("Jewel@50", 0);

        yield return 0;

        UpBounceFadeIn("Jewel@51", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@50", 0);
        UpBounceFadeIn("Investigator@51", 0);
        UpBounceFadeIn("Annie@51", 0);
        var teleSprite = SpriteLookup["Telephone@5"];
        // This adds 100 to whatever the order is now, so running this step more than once keeps
        // raising Telephone@5.
        teleSprite.sortingOrder = teleSprite.sortingOrder + 100;
        UpBounceFadeIn("Telephone@5", 0);
        RapidFlashOut("Telephone@50", 0);

        yield return 0;

        UpBounceFadeIn("Jewel@52", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@51", 0);
        UpBounceFadeIn("Investigator@52", 0);
        RapidFlashOut("Investigator@51", 0);


        yield return 0;
        // A plain 0.2 s DOFade to zero with no flash, clearing the whole @50 to @52 scene at once
        // before the cell scene.
        SpriteLookup["Investigator@52"].DOFade(0f, 0.2f);
        SpriteLookup["Jewel@52"].DOFade(0f, 0.2f);
        SpriteLookup["Annie@51"].DOFade(0f, 0.2f);
        SpriteLookup["Telephone@5"].DOFade(0f, 0.2f);
        SpriteLookup["GroundBG@50"].DOFade(0f, 0.2f);


        yield return 0;
        // @53
        var firstOneFader = UpBounceFadeIn("CellBG@53", 0, "smooth_rollover02");
        firstOneFader.SortingOrderOverride = 300;
        UpBounceFadeIn("SeasonWindow@53", 0);
        UpBounceFadeIn("Rat@53", 0);

        UpBounceFadeIn("Jewel@53", 0);


        yield return 0;
        // @54
        UpBounceFadeIn("SeasonWindow@54", 0, "smooth_rollover02");
        RapidFlashOut("SeasonWindow@53", 0);
        UpBounceFadeIn("Jewel@54", 0);
        RapidFlashOut("Jewel@53", 0);
        UpBounceFadeIn("Rat@54", 0);
        RapidFlashOut("Rat@53", 0);
        UpBounceFadeIn("AgeEffects@54", 0);

        yield return 0;
        // @55
        UpBounceFadeIn("SeasonWindow@55", 0, "smooth_rollover02");
        RapidFlashOut("SeasonWindow@54", 0);
        UpBounceFadeIn("Jewel@55", 0);
        RapidFlashOut("Jewel@54", 0);
        UpBounceFadeIn("Rat@55", 0);
        RapidFlashOut("Rat@54", 0);
        UpBounceFadeIn("AgeEffects@55", 0);
        RapidFlashOut("AgeEffects@54", 0);
        UpBounceFadeIn("Guard@55", 0);


        yield return 0;
        // @56
        UpBounceFadeIn("Guard@56", 0, "smooth_rollover02");
        RapidFlashOut("Guard@55", 0);
        UpBounceFadeIn("Jewel@56", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@55", 0);

        yield return 0;
        // @57
        RapidFlashOut("Guard@56", 0);
        UpBounceFadeIn("Jewel@57", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@56", 0);

        yield return 0;
        // off @57
        SpriteLookup["Jewel@57"].DOFade(0f, 0.2f);
        SpriteLookup["AgeEffects@55"].DOFade(0f, 0.2f);
        SpriteLookup["SeasonWindow@55"].DOFade(0f, 0.2f);
        SpriteLookup["Rat@55"].DOFade(0f, 0.2f);
        SpriteLookup["CellBG@53"].DOFade(0f, 0.2f);

        yield return 0;
        // @58

        SpriteLookup["Jewel@57"].SetA(1);
        // Restores the full alpha that the 0.2 s fades one step earlier drove to zero, before the
        // same five sprites are faded in again.
        SpriteLookup["AgeEffects@55"].SetA(1);
        SpriteLookup["SeasonWindow@55"].SetA(1);
        SpriteLookup["Rat@55"].SetA(1);
        SpriteLookup["CellBG@53"].SetA(1);
        UpBounceFadeIn("CellBG@53", 0, "smooth_rollover02");
        UpBounceFadeIn("Jewel@57", 0);
        UpBounceFadeIn("AgeEffects@55", 0);
        UpBounceFadeIn("SeasonWindow@55", 0);
        UpBounceFadeIn("Rat@55", 0);

        yield return 0;
        // @59
        UpBounceFadeIn("TimeTracker@59", 0, "smooth_rollover02");
        UpBounceFadeIn("WallPhotos@59", 0);
        UpBounceFadeIn("Jewel@59", 0);
        RapidFlashOut("Jewel@57", 0);

        UpBounceFadeIn("SeasonWindow@59", 0);
        RapidFlashOut("SeasonWindow@55", 0);

        UpBounceFadeIn("AgeEffects@59", 0);
        RapidFlashOut("AgeEffects@55", 0);

        yield return 0;
        // @60
        UpBounceFadeIn("TimeTracker@60", 0, "smooth_rollover02");
        RapidFlashOut("TimeTracker@59", 0);

        UpBounceFadeIn("Jewel@60", 0);
        RapidFlashOut("Jewel@59", 0);

        UpBounceFadeIn("SeasonWindow@60", 0);
        RapidFlashOut("SeasonWindow@59", 0);

        yield return 0;
        // @61
        UpBounceFadeIn("TimeTracker@61", 0, "smooth_rollover02");
        RapidFlashOut("TimeTracker@60", 0);

        UpBounceFadeIn("Jewel@61", 0);
        RapidFlashOut("Jewel@60", 0);

        UpBounceFadeIn("SeasonWindow@61", 0);
        RapidFlashOut("SeasonWindow@60", 0);

        yield return 0;
        // @62

        UpBounceFadeIn("Jewel@62", 0);
        RapidFlashOut("Jewel@61", 0);


        UpBounceFadeIn("TimeTracker@62", 0, "smooth_rollover02");
        RapidFlashOut("TimeTracker@61", 0);

        yield return 0;
        // @63

        UpBounceFadeIn("Guard@63", 0, "OutroCellDoorOpen");
        UpBounceFadeIn("OpenDoor@63", 0);
        UpBounceFadeIn("Jewel@63", 0);
        RapidFlashOut("Jewel@62", 0);

        yield return 0;

        // Clears the cell scene together. WallPhotos@59 is listed twice in this group.
        SpriteLookup["WallPhotos@59"].DOFade(0f, 0.2f);
        SpriteLookup["TimeTracker@62"].DOFade(0f, 0.2f);
        SpriteLookup["Guard@63"].DOFade(0f, 0.2f);
        SpriteLookup["OpenDoor@63"].DOFade(0f, 0.2f);
        SpriteLookup["Jewel@63"].DOFade(0f, 0.2f);
        SpriteLookup["SeasonWindow@61"].DOFade(0f, 0.2f);
        SpriteLookup["CellBG@53"].DOFade(0f, 0.2f);
        SpriteLookup["AgeEffects@59"].DOFade(0f, 0.2f);
        SpriteLookup["Rat@55"].DOFade(0f, 0.2f);
        SpriteLookup["WallPhotos@59"].DOFade(0f, 0.2f);

        yield return 0;
        // @64
        var outdoorFader = UpBounceFadeIn("OutsidePrisonBG@64", 0, "smooth_rollover02");
        outdoorFader.SortingOrderOverride = 300;
        UpBounceFadeIn("Guard@64", 0);
        UpBounceFadeIn("Jewel@64", 0);

        yield return 0;
        RapidFlashOut("OutsidePrisonBG@64", 0);
        RapidFlashOut("Guard@64", 0);
        RapidFlashOut("Jewel@64", 0);

        yield return 0;
        // @65
        var streetFader = UpBounceFadeIn("HighStreet@65", 0, "smooth_rollover02");
        streetFader.SortingOrderOverride = 300;
        // Jewel@65 and the pram use JustShow with a 0.05 s delay instead of a bounce, so they
        // appear as soon as the street background starts.
        JustShow("Jewel@65", 0.05f, true);
        JustShow("Pram@65", 0.05f, true);

        yield return 0;
        // @66
        UpBounceFadeIn("Jewel@66", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@65", 0);

        yield return 0;
        // @67
        UpBounceFadeIn("Jewel@67", 0, "OutroCondensationClear");
        RapidFlashOut("Jewel@66", 0);

        yield return 0;
        // off @67
        SpriteLookup["Jewel@67"].DOFade(0f, 0.2f);
        SpriteLookup["Pram@65"].DOFade(0f, 0.2f);
        SpriteLookup["HighStreet@65"].DOFade(0f, 0.2f);

        yield return 0;
        // @68
        var cafeFader = UpBounceFadeIn("CafeBackground@68", 0, "smooth_rollover02");
        cafeFader.SortingOrderOverride = 300;
        UpBounceFadeIn("CafeChairs@68", 0);
        UpBounceFadeIn("Kid1@68", 0);
        UpBounceFadeIn("Kid2@68", 0);
        UpBounceFadeIn("NewMum@68", 0);
        UpBounceFadeIn("BathroomDoor@68", 0);
        UpBounceFadeIn("Jewel@68", 0);

        yield return 0;
        // @69
        UpBounceFadeIn("Annie@69", 0, "smooth_rollover02");
        UpBounceFadeIn("BathroomDoor@69", 0);
        RapidFlashOut("BathroomDoor@68", 0);

        UpBounceFadeIn("Gabriel@69", 0, "smooth_rollover02");

        yield return 0;
        // @70
        UpBounceFadeIn("Jewel@70", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@68", 0);

        UpBounceFadeIn("Gabriel@70", 0);
        RapidFlashOut("Gabriel@69", 0);

        yield return 0;
        // @71
        RapidFlashOut("Annie@69", 0);
        RapidFlashOut("Gabriel@70", 0);
        RapidFlashOut("Kid1@68", 0);
        RapidFlashOut("Kid2@68", 0);
        RapidFlashOut("NewMum@68", 0);
        UpBounceFadeIn("Jewel@71", 0, "smooth_rollover02");
        UpBounceFadeIn("HappyFamily@71", 0);
        RapidFlashOut("Jewel@70", 0);

        yield return 0;
        // @72
        UpBounceFadeIn("Jewel@72", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@71", 0);

        yield return 0;
        // @73
        UpBounceFadeIn("Jewel@73", 0, "smooth_rollover02");
        RapidFlashOut("Jewel@72", 0);

        // A final empty step, so the sequence ends one yield after Jewel@73 appears.
        yield return 0;

    }
}
