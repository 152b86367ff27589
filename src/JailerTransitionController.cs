/*
 * Builds a staged picture up through numbered states. Sprites are keyed in SpriteLookup as a name,
 * an @ and a state tag, and each transition method schedules timed fade-ins and flash-outs of
 * those keys. Init fills the inherited StateSetters table with the transition methods, lets the
 * base class initialise, adjusts draw order for some sprites, then jumps to CurrentState. From
 * DoZeroToOne on, each transition adds up a running time offset t, passes offsets to
 * UpBounceFadeIn, RapidFlashOut and JustShow, and schedules its Callback once the last group has
 * had time to play. The DoSpecial methods and the ProgressCreditAnim coroutine step through final
 * and closing frames one call or one resumption at a time, and Get hands other code a cached
 * instance.
 */
using Assets.Scripts;
using static Assets.Scripts.Helpers;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// Inherits the state table, SpriteLookup and the timed animation helpers from
/// TransitionController. Everything here is keyed by sprite name strings, so keys must match the
/// names SpriteLookup holds exactly.
/// </summary>
public class JailerTransitionController : TransitionController
{
    /// <summary>
    /// Cached by Get on first use. It is public and static, so it holds whatever was last assigned
    /// or found.
    /// </summary>
    public static JailerTransitionController instance = null;

    /// <summary>
    /// Explosion prefab handed to DoExplosiveFadeIn for both PrisonBack@8 and BedroomBack@10.
    /// Nothing in this class assigns it.
    /// </summary>
    public GameObject LowerBedroomExplodePrefab;
    public JailerTransitionController()
    {
    }

    public override void Init()
    {
        // Index 0 is DoZero, which sets the starting picture instead of animating. The indices
        // drift from the method names after slot 7: slot 10 holds DoSevenToEight, slot 13
        // DoNineToTen and slot 15 DoElevenToTwelve. Slots 8, 9, 12, 16 and 17 are set to null.
        StateSetters[0] = DoZero;
        StateSetters[1] = DoZeroToOne;
        StateSetters[2] = DoOneToTwo;
        StateSetters[3] = DoTwoToThree;
        StateSetters[4] = DoThreeToFour;
        StateSetters[5] = DoFourToFive;
        StateSetters[6] = DoFiveToSix;
        StateSetters[7] = DoSixToSeven;
        StateSetters[8] = null;
        StateSetters[9] = null;
        StateSetters[10] = DoSevenToEight;
        StateSetters[11] = DoEightToNine;
        StateSetters[12] = null;
        StateSetters[13] = DoNineToTen;
        StateSetters[14] = DoTenToEleven;
        StateSetters[15] = DoElevenToTwelve;
        StateSetters[16] = null;
        StateSetters[17] = null;
        // base.Init is called only after the table is filled, and before the sprite changes below,
        // which read SpriteLookup.
        base.Init();

        // Each change below checks ContainsKey first, so a missing sprite is skipped. Most set a
        // sortingOrder and a local Z of minus one hundredth of that order, so depth and sort order
        // agree. For example, Tent@4 gets order 50 and Z -0.5, and Cabin5_Back@7 gets 120 and
        // -1.2.
        if (SpriteLookup.ContainsKey("Tent@4"))
        {
            SpriteLookup["Tent@4"].sortingOrder = 50;
            SpriteLookup["Tent@4"].transform.SetLocalZ(-0.5f);
        }

        if (SpriteLookup.ContainsKey("Ropes@5"))
        {
            // Ropes@5 is the exception: it is shifted relative to its current values, five sort
            // steps down and 0.05 toward negative Z in its own space, instead of being set to
            // fixed numbers.
            SpriteLookup["Ropes@5"].sortingOrder -= 5;
            SpriteLookup["Ropes@5"].transform.Translate(0.0f, 0.0f, -0.05f);
        }

        if (SpriteLookup.ContainsKey("DirtRoad@7"))
        {
            SpriteLookup["DirtRoad@7"].sortingOrder = 5;
            SpriteLookup["DirtRoad@7"].transform.SetLocalZ(-0.05f);
        }

        if (SpriteLookup.ContainsKey("Cabin4_Back@7"))
        {
            SpriteLookup["Cabin4_Back@7"].sortingOrder = 30;
            SpriteLookup["Cabin4_Back@7"].transform.SetLocalZ(-0.3f);
        }

        if (SpriteLookup.ContainsKey("Cabin5_Back@7"))
        {
            SpriteLookup["Cabin5_Back@7"].sortingOrder = 120;
            SpriteLookup["Cabin5_Back@7"].transform.SetLocalZ(-1.2f);
        }

        // The three river sprites get orders 10, 11 and 12 with Z -0.10, -0.11 and -0.12, so a
        // later river state sorts over an earlier one.
        if (SpriteLookup.ContainsKey("River@10"))
        {
            SpriteLookup["River@10"].sortingOrder = 10;
            SpriteLookup["River@10"].transform.SetLocalZ(-0.1f);
        }

        if (SpriteLookup.ContainsKey("River@11"))
        {
            SpriteLookup["River@11"].sortingOrder = 11;
            SpriteLookup["River@11"].transform.SetLocalZ(-0.11f);
        }
        
        if (SpriteLookup.ContainsKey("River@12"))
        {
            SpriteLookup["River@12"].sortingOrder = 12;
            SpriteLookup["River@12"].transform.SetLocalZ(-0.12f);
        }

        // Fence@3 sits just above the rivers, at order 13 and Z -0.13.
        if (SpriteLookup.ContainsKey("Fence@3"))
        {
            SpriteLookup["Fence@3"].sortingOrder = 13;
            SpriteLookup["Fence@3"].transform.SetLocalZ(-0.13f);
        }


        // Runs last, so the jump to CurrentState sees both the filled table and the adjusted
        // sprites.
        SkipToStateAndRemoveSetupFlag(CurrentState);
    }

    public void DoZero(Action Callback)
    {
        Debug.Log("doing zero");
        foreach (var kvp in SpriteLookup)
        {
            if (!kvp.Key.Contains("@0"))
                kvp.Value.enabled = false;
            else
                kvp.Value.enabled = true;
        }
    }

    void DoZeroToOne(Action Callback)
    {
        float t = 0;
        // The trailing string names a clip. The same kind of name, such as GunLoad, is passed
        // straight to Jukebox.Play in DoSpecialTwo. Some calls omit it.
        UpBounceFadeIn("FarTents@1", t, "smooth_rollover02");
        t += 1;

        // Each plant's new state fades in, and 0.15 s later JustShow is called on that plant's
        // previous state key. The plant groups are staggered by 0.2 s.
        UpBounceFadeIn("Plants1@1", t, "smooth_rollover02");
        JustShow("Plants1@0", t + 0.15f);
        UpBounceFadeIn("Plants2@1", t + 0.2f, "smooth_rollover02");
        JustShow("Plants2@0", t + 0.35f);
        UpBounceFadeIn("Plants3@1", t + 0.4f, "smooth_rollover07");
        JustShow("Plants3@0", t + 0.55f);
        UpBounceFadeIn("Plants4@1", t + 0.6f, "smooth_rollover02");
        JustShow("Plants4@0", t + 0.75f);

        t += 1.6f;
        UpBounceFadeIn("Native1@1", t + 0.4f, "smooth_rollover10");
        UpBounceFadeIn("Atami@1", t + 0.8f, "smooth_rollover02");
        UpBounceFadeIn("Melaine@1", t + 1.2f, "smooth_rollover02");

        t += 1.4f;
        UpBounceFadeIn("BirdNest@1", t, "smooth_rollover02");
        UpBounceFadeIn("WallPainting@1", t, "smooth_rollover02");
        t += 1.0f;
        // t has gone 0, 1, 2.6, 4.0, 5.0, so Melaine@1 appears at 3.8 s, BirdNest@1 at 4.0 s, and
        // Callback fires after 5.0 s. Changing offsets without adjusting t shifts when the next
        // state is reached.
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Clears the three state-one characters at time 0, with only the first carrying a sound, then
    /// repeats the plant pattern one state on. t reaches 1, 2.6, 4.6 and 5.4, so Callback fires
    /// after 5.4 s.
    /// </summary>
    void DoOneToTwo(Action Callback)
    {
        float t = 0;
        RapidFlashOut("Native1@1", t, false, "smoke_whoosh_12");
        RapidFlashOut("Melaine@1", t);
        RapidFlashOut("Atami@1", t);
        t += 1f;
        UpBounceFadeIn("Plants1@2", t, "smooth_rollover07");
        JustShow("Plants1@1", t + 0.15f);
        UpBounceFadeIn("Plants2@2", t + 0.2f, "smooth_rollover07");
        JustShow("Plants2@1", t + 0.35f);
        UpBounceFadeIn("Plants3@2", t + 0.4f, "smooth_rollover02");
        JustShow("Plants3@1", t + 0.55f);
        UpBounceFadeIn("Plants4@2", t + 0.6f, "smooth_rollover02");
        JustShow("Plants4@1", t + 0.75f);

        t += 1.6f;
        UpBounceFadeIn("Atami@2", t + 0.4f, "smooth_rollover10");
        // Amiane@2 shares the 3.0 s slot with Atami@2 and passes no sound.
        UpBounceFadeIn("Amiane@2", t + 0.4f);
        UpBounceFadeIn("Melaine@2", t + 0.8f, "smooth_rollover02");
        UpBounceFadeIn("Native1@2", t + 1.2f, "smooth_rollover02");

        t += 2f;
        UpBounceFadeIn("BirdNest@2", t, "chick04");
        // BirdNest@1 is passed to JustShow 0.15 s after BirdNest@2 starts, following the same
        // pairing as the plants.
        JustShow("BirdNest@1", t + 0.15f);
        UpBounceFadeIn("WallPainting@2", t + 0.5f, "smooth_rollover02");

        t += 0.8f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// t steps through 1, 3, 3.5, 5.5 and 7.1, so Callback fires after 7.1 s. FarTents@1, up since
    /// state one, is flashed out at 3.0 s.
    /// </summary>
    void DoTwoToThree(Action Callback)
    {
        float t = 0;
        RapidFlashOut("Native1@2", t, false, "smoke_whoosh_13");
        RapidFlashOut("Melaine@2", t);
        RapidFlashOut("Atami@2", t);
        RapidFlashOut("Amiane@2", t);

        t += 1;
        UpBounceFadeIn("Fence@3", t, "smooth_rollover02");
        UpBounceFadeIn("Tents@3", t + 0.5f, "smooth_rollover07");
        // Plants2 has no @3 key. Its @2 sprite is only passed to JustShow at 1.65 s, and no later
        // transition touches Plants2.
        JustShow("Plants2@2", t + 0.65f);

        UpBounceFadeIn("BaldSettler@3", t + 0.75f, "smooth_rollover10");
        UpBounceFadeIn("FreshSettler@3", t + 1f, "smooth_rollover10");

        t += 2;
        RapidFlashOut("FarTents@1", t, false, "smoke_whoosh_14");

        t += 0.5f;
        // The calls are not in time order: Amiane@3 at 3.8 s falls between Atami@3 at 3.5 s and
        // Melaine@3 at 4.1 s.
        UpBounceFadeIn("Atami@3", t, "smooth_rollover02");
        UpBounceFadeIn("Melaine@3", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("Amiane@3", t + 0.3f, "smooth_rollover10");
        UpBounceFadeIn("BeardSettler@3", t + 0.9f, "smooth_rollover02");

        t += 2f;
        UpBounceFadeIn("Plants1@3", t, "smooth_rollover07");
        JustShow("Plants1@2", t + 0.15f);
        UpBounceFadeIn("Plants3@3", t + 0.4f, "smooth_rollover07");
        JustShow("Plants3@2", t + 0.55f);
        UpBounceFadeIn("Plants4@3", t + 0.6f, "smooth_rollover07");
        JustShow("Plants4@2", t + 0.75f);

        t += 1.6f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    void DoThreeToFour(Action Callback)
    {
        float t = 0;
        // The four state-three characters leave 0.3 s apart, each with its own sound. The two
        // remaining settlers follow at 1.75 s.
        RapidFlashOut("Atami@3", t, false, "smoke_whoosh_12");
        RapidFlashOut("Amiane@3", t + 0.3f, false, "smoke_whoosh_13");
        RapidFlashOut("Melaine@3", t + 0.6f, false, "smoke_whoosh_12");
        RapidFlashOut("BeardSettler@3", t + 0.9f, false, "smoke_whoosh_14");

        t += 1.75f;
        RapidFlashOut("BaldSettler@3", t, false, "smoke_whoosh_12");
        RapidFlashOut("FreshSettler@3", t);

        t += .75f;
        // The only JustShow call in the transitions that passes true. Init gave Tent@4 order 50
        // and Z -0.5.
        JustShow("Tent@4", t, true);
        UpBounceFadeIn("Cabin@4", t, "hammer1");
        JustShow("Tents@3", t + 0.15f);

        t += 1;
        UpBounceFadeIn("Plants1@4", t, "smooth_rollover02");
        JustShow("Plants1@3", t + 0.15f);
        UpBounceFadeIn("Plants3@4", t + 0.4f, "smooth_rollover02");
        JustShow("Plants3@3", t + 0.55f);
        UpBounceFadeIn("Plants4@4", t + 0.6f, "smooth_rollover02");
        JustShow("Plants4@3", t + 0.75f);
        // Plants5 starts here, with no earlier state to pair with JustShow.
        UpBounceFadeIn("Plants5@4", t + 1f, "smooth_rollover02");

        t += 1.75f;
        UpBounceFadeIn("MoustacheSettler@4", t, "smooth_rollover07");
        UpBounceFadeIn("BeardSettler@4", t + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("Melaine@4", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("WallPainting@4", t + 0.8f, "smooth_rollover02");

        t += 1.2f;
        // t has reached 6.45, so Callback fires after 6.45 s.
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// t steps through 0.75, 1.75, 2.25, 4.25, 5.25 and 7.25. WallPainting@5 at 6.45 s is the
    /// latest staged step, and Callback follows at 7.25 s.
    /// </summary>
    void DoFourToFive(Action Callback)
    {
        float t = 0;

        RapidFlashOut("Melaine@4", t, false, "smoke_whoosh_12");

        t += 0.75f;
        UpBounceFadeIn("FarTents@5", t, "smooth_rollover02");


        t += 1f;
        RapidFlashOut("MoustacheSettler@4", t, false, "smoke_whoosh_13");
        RapidFlashOut("BeardSettler@4", t);

        t += 0.5f;
        UpBounceFadeIn("Cabin2@5", t, "hammer2");
        // Tent@4, which DoThreeToFour brought in, is passed to JustShow again 0.15 s after
        // Cabin2@5 starts.
        JustShow("Tent@4", t + 0.15f);
        UpBounceFadeIn("Cave@5", t + 0.3f, "smooth_rollover10");
        UpBounceFadeIn("Barrels@5", t + 0.6f, "smooth_rollover10");
        UpBounceFadeIn("FreshSettler@5", t + 0.9f, "smooth_rollover10");

        t += 2f;
        UpBounceFadeIn("Plants1@5", t, "smooth_rollover02");
        JustShow("Plants1@4", t + 0.15f);
        UpBounceFadeIn("Plants4@5", t + 0.5f, "smooth_rollover02");
        JustShow("Plants4@4", t + 0.65f);
        UpBounceFadeIn("Plants5@5", t + 0.75f, "smooth_rollover02");
        JustShow("Plants5@4", t + 0.9f);

        t += 1f;
        UpBounceFadeIn("BirdNest@5", t + 0.1f, "smooth_rollover07");
        // BirdNest@2 is the pair here, since there is no @3 or @4 bird nest key.
        JustShow("BirdNest@2", t + 0.25f);

        UpBounceFadeIn("WallPainting@5", t + 1.2f, "smooth_rollover10");



        t += 2f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Plants swap differently from earlier steps: each new state fades in while RapidFlashOut
    /// removes the old one at the same moment. Plants3@6 replaces Plants3@4, because Plants3 has no
    /// state-five sprite. t steps through 3, 4, 7, 8.5 and 9.5.
    /// </summary>
    void DoFiveToSix(Action Callback)
    {
        float t = 0;
        UpBounceFadeIn("Plants1@6", t, "smooth_rollover02");
        RapidFlashOut("Plants1@5", t);
        UpBounceFadeIn("Plants5@6", t + 0.4f, "smooth_rollover02");
        RapidFlashOut("Plants5@5", t + 0.4f);
        UpBounceFadeIn("Plants4@6", t + 0.8f, "smooth_rollover02");
        RapidFlashOut("Plants4@5", t + 0.8f);
        // Ropes@5 first appears here, at 1.6 s. Init has already shifted its order and depth.
        UpBounceFadeIn("Ropes@5", t + 1.6f, "smooth_rollover10");
        UpBounceFadeIn("Plants3@6", t + 2f, "smooth_rollover02");
        RapidFlashOut("Plants3@4", t + 2f);

        t += 3f;
        RapidFlashOut("Barrels@5", t, false, "smoke_whoosh_14");
        RapidFlashOut("FreshSettler@5", t);


        t += 1f;
        UpBounceFadeIn("Cabin1@6", t, "hand_saw_01");
        // Cabin1@6, Cabin2@6 and Windmill@6 all start at 4.0 s. JustShow on Cabin@4 and Cabin2@5
        // follows 0.15 s later.
        JustShow("Cabin@4", t + 0.15f);
        UpBounceFadeIn("Cabin2@6", t);
        UpBounceFadeIn("Windmill@6", t);
        JustShow("Cabin2@5", t + 0.15f);
        UpBounceFadeIn("Blacksmith@6", t + 0.4f, "smooth_rollover07");
        UpBounceFadeIn("Cave@6", t + 0.8f, "smooth_rollover10");
        UpBounceFadeIn("Barrels@6", t + 1.2f, "smooth_rollover02");

        t += 3f;
        UpBounceFadeIn("Melaine@6", t, "smooth_rollover02");
        UpBounceFadeIn("Atami@6", t + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("Amiane@6", t + 0.2f, "smooth_rollover02");

        t += 1.5f;
        UpBounceFadeIn("BaldSettler@6", t, "smooth_rollover07");
        UpBounceFadeIn("HosePipe@6", t);
        UpBounceFadeIn("GreySettler@6", t + 0.3f, "smooth_rollover07");
        // Plants4@6, faded in at 0.8 s, is flashed out at 9.0 s.
        RapidFlashOut("Plants4@6", t + 0.5f, false, "smoke_whoosh_12");
        // When InitialSetupFlag is false, Plants4@6 is also disabled immediately at call time,
        // before any timed step. When the flag is true, only the RapidFlashOut call applies. This
        // lookup has no ContainsKey guard, so the key must exist.
        if (!InitialSetupFlag)
            SpriteLookup["Plants4@6"].enabled = false;
        UpBounceFadeIn("Crops@6", t + 0.7f, "smooth_rollover02");

        t += 1f;
        // Callback fires after 9.5 s.
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Blacksmith@6 gives way to BlacksmithTools@7 at 0.7 s. DirtRoad@7, Cabin4_Back@7 and
    /// Cabin5_Back@7 draw with the orders and depths set in Init. t reaches 1.5, 4.0 and 5.2, so
    /// Callback fires after 5.2 s.
    /// </summary>
    void DoSixToSeven(Action Callback)
    {
        float t = 0;

        RapidFlashOut("BaldSettler@6", t, false, "smoke_whoosh_12");
        RapidFlashOut("GreySettler@6", t);
        RapidFlashOut("Amiane@6", t + 0.4f, false, "smoke_whoosh_12");
        RapidFlashOut("Atami@6", t + 0.4f);
        RapidFlashOut("Melaine@6", t + 0.4f);
        RapidFlashOut("Blacksmith@6", t + 0.7f);
        UpBounceFadeIn("BlacksmithTools@7", t + 0.7f, "smoke_whoosh_12");

        t += 1.5f;
        UpBounceFadeIn("Cabin3@7", t, "hammer2");
        UpBounceFadeIn("DirtRoad@7", t + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("Cabin4_Back@7", t + 0.6f, "hammer1");
        UpBounceFadeIn("Cabin5_Back@7", t + 0.9f, "hammer2");

        t += 2.5f;
        UpBounceFadeIn("BaldSettler@7", t, "smooth_rollover02");
        UpBounceFadeIn("BeardSettler@7", t + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Native1@7", t + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("WallPainting@7", t + 0.9f, "smooth_rollover02");
        t += 1.2f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    void DoSevenToEight(Action Callback)
    {
        float t = 0;
        RapidFlashOut("BaldSettler@7", t, false, "smoke_whoosh_12");
        RapidFlashOut("BeardSettler@7", t + 0.1f, false, "smoke_whoosh_12");
        RapidFlashOut("Native1@7", t + 0.2f, false, "smoke_whoosh_12");

        t += 2f;
        // DoExplosiveFadeIn gets the shared prefab, a position offset, a clip name and two
        // numbers. DoNineToTen uses the same offset height of 0.465 but x of -0.475 instead of
        // -0.625, and a last number of 1 instead of 1.2.
        DoExplosiveFadeIn("PrisonBack@8", t, LowerBedroomExplodePrefab, new Vector3(-0.625f, 0.465f), "Splode", 1f, 1.2f);

        t += 1.6f;
        UpBounceFadeIn("Cell1@8", t + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Cell2@8", t + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("Cell3@8", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("PrisonWindow@8", t + 0.8f, "smooth_rollover02");

        t += 2.5f;
        UpBounceFadeIn("Atami@8", t, "smooth_rollover02");
        UpBounceFadeIn("Amiane@8", t);
        UpBounceFadeIn("Taskmaster@8", t + 1.5f, "smooth_rollover07");
        UpBounceFadeIn("Melaine@8", t + 1.8f, "smooth_rollover02");
        UpBounceFadeIn("Native1@8", t + 2.1f, "smooth_rollover02");
        // WiredFence@8 comes in at 8.9 s and stays until DoTenToEleven flashes it out. Callback
        // fires at 9.6 s.
        UpBounceFadeIn("WiredFence@8", t + 2.8f, "smooth_rollover02");

        t += 3.5f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// t steps through 1.4, 3.4, 6.4 and 7.4. No time is added after the last group: Callback is
    /// scheduled at 7.4 s, the same moment HosePipe@9 starts, and Candles@9 is set 0.3 s after
    /// that.
    /// </summary>
    void DoEightToNine(Action Callback)
    {
        float t = 0;
        RapidFlashOut("Melaine@8", t, false, "smoke_whoosh_12");
        RapidFlashOut("Native1@8", t);
        // Melaine and Native1 swap from @8 to @9, with the new sprites appearing 0.3 s after the
        // old ones flash out.
        UpBounceFadeIn("Melaine@9", t + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("Native1@9", t + 0.3f);

        t += 1.4f;
        RapidFlashOut("Taskmaster@8", t, false, "smoke_whoosh_12");
        UpBounceFadeIn("Tower@9", t + 0.5f, "smooth_rollover02");
        UpBounceFadeIn("Guard@9", t + 0.8f, "smooth_rollover02");

        t += 2f;
        UpBounceFadeIn("Plants3@9", t, "smooth_rollover02");
        // Each plant swap flashes out the @6 sprite 0.1 s after its @9 replacement starts.
        RapidFlashOut("Plants3@6", t + 0.1f);
        UpBounceFadeIn("Plants5@9", t + 0.4f, "smooth_rollover02");
        RapidFlashOut("Plants5@6", t + 0.5f);
        UpBounceFadeIn("Plants1@9", t + 0.8f, "smooth_rollover02");
        RapidFlashOut("Plants1@6", t + 0.9f);

        t += 3f;
        RapidFlashOut("Amiane@8", t, false, "smoke_whoosh_14");
        RapidFlashOut("Atami@8", t);
        UpBounceFadeIn("Atami@9", t + 0.6f, "smooth_rollover02");

        t += 1;
        UpBounceFadeIn("HosePipe@9", t, "smooth_rollover02");
        UpBounceFadeIn("Candles@9", t + 0.3f, "smooth_rollover02");
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// t steps through 1, 6, 7.2, 10.2 and 11.2. Atami@10 arrives at 4.0 s, two seconds after the
    /// guards.
    /// </summary>
    void DoNineToTen(Action Callback)
    {
        float t = 0;
        RapidFlashOut("Melaine@9", t, false, "smoke_whoosh_12");
        RapidFlashOut("Native1@9", t);
        RapidFlashOut("Guard@9", t);
        RapidFlashOut("Atami@9", t);
        t += 1;
        UpBounceFadeIn("Tower@10", t, "smooth_rollover07");
        JustShow("Tower@9", t + 0.1f);
        UpBounceFadeIn("Guard1@10", t + 0.5f, "smooth_rollover07");
        UpBounceFadeIn("Guard2@10", t + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("Melaine@10", t + 1f, "smooth_rollover02");
        UpBounceFadeIn("Native1@10", t + 1.4f, "smooth_rollover02");
        UpBounceFadeIn("Atami@10", t + 3f, "smooth_rollover02");

        t += 5f;
        // A second explosive fade-in, at 6.0 s, brings in BedroomBack@10 with the same prefab.
        DoExplosiveFadeIn("BedroomBack@10", t, LowerBedroomExplodePrefab, new Vector3(-0.475f, 0.465f), "Splode", 1f, 1f);

        t += 1.2f;
        UpBounceFadeIn("BedroomBed@10", t + 0.5f, "smooth_rollover02");
        UpBounceFadeIn("BedroomWindow@10", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("BedroomLight@10", t + 0.7f, "smooth_rollover02");
        UpBounceFadeIn("Amiane@10", t + 1.5f, "smooth_rollover02");
        t += 3f;
        // River@10 fades in at 10.2 s with order 10 from Init, and Callback fires at 11.2 s.
        UpBounceFadeIn("River@10", t, "smooth_rollover02");
        t += 1f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));

    }

    void DoTenToEleven(Action Callback)
    {
        float t = 0;
        RapidFlashOut("Guard1@10", t, false, "smoke_whoosh_13");
        RapidFlashOut("Guard2@10", t);
        // WiredFence@8, from two transitions back, is cleared here together with the state-ten
        // guards.
        RapidFlashOut("WiredFence@8", t);

        // t++ adds one second, the same as t += 1 elsewhere.
        t++;
        RapidFlashOut("Melaine@10", t);
        RapidFlashOut("Native1@10", t, false, "smoke_whoosh_12");
        RapidFlashOut("Atami@10", t);
        RapidFlashOut("Amiane@10", t);

        t += 1.2f;
        UpBounceFadeIn("Melaine@11", t, "smooth_rollover02");
        UpBounceFadeIn("Atami@11", t + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("Crops@11", t + 0.7f, "smooth_rollover02");
        // JustShow on Crops@10 comes 0.1 s after Crops@11 starts at 2.9 s.
        JustShow("Crops@10", t + 0.8f);

        t += 3f;
        UpBounceFadeIn("Native1@11", t, "smooth_rollover02");
        UpBounceFadeIn("Amiane@11", t + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("CabinFence@11", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("BaldSettler@11", t + 0.9f, "smooth_rollover02");
        UpBounceFadeIn("HatSettler@11", t + 1.2f, "smooth_rollover02");

        t += 2f;
        UpBounceFadeIn("BedroomDrinks@11", t, "smooth_rollover02");
        UpBounceFadeIn("BedroomSink@11", t + 0.3f, "smooth_rollover02");

        t += 2f;
        // River@11, with order 11, starts at 9.2 s, and Callback fires at 10.2 s.
        UpBounceFadeIn("River@11", t, "smooth_rollover02");
        t += 1f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    void DoElevenToTwelve(Action Callback)
    {
        float t = 0;
        // All six state-eleven characters leave together, with only the first carrying a sound.
        RapidFlashOut("Melaine@11", t, false, "smoke_whoosh_12");
        RapidFlashOut("Atami@11", t);
        RapidFlashOut("Native1@11", t);
        RapidFlashOut("Amiane@11", t);
        RapidFlashOut("BaldSettler@11", t);
        RapidFlashOut("HatSettler@11", t);

        t += 1.4f;
        UpBounceFadeIn("Crops@12", t, "smooth_rollover02");
        JustShow("Crops@11", t + 0.15f);

        t += 1.4f;
        UpBounceFadeIn("DryPatches@12", t, "smooth_rollover02");
        t += 1.4f;
        UpBounceFadeIn("OpenBedroomDoor@12", t, "smooth_rollover02");
        UpBounceFadeIn("Ariame@12", t + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("Atami@12", t + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("FoodSettler@12", t + 0.8f, "smooth_rollover02");
        t += 3f;
        // River@12 uses the clip name Drain. t reaches 8.2, so Callback fires after 8.2 s.
        UpBounceFadeIn("River@12", t, "Drain");
        t += 1f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, t));
    }

    /// <summary>
    /// Declared with new, so a call made through a TransitionController-typed reference reaches the
    /// base member, not this one.
    /// </summary>
    public new void DoPreSceneSpecial()
    {
        // Clears the three characters that DoElevenToTwelve brought in between 4.6 and 5.0 s.
        RapidFlashOut("Ariame@12", 0, false, "smoke_whoosh_12");
        RapidFlashOut("Atami@12", 0);
        RapidFlashOut("FoodSettler@12", 0);
    }

    /// <summary>
    /// Starts the FinalScene@13 run. Each later DoSpecial fades in the next frame and passes the
    /// previous frame's key to JustShow, so the frames pair up only when the methods are called in
    /// order One to Nine.
    /// </summary>
    public void DoSpecialOne()
    {
        UpBounceFadeIn("FinalScene1@13", 0, "smooth_rollover02");
    }

    public void DoSpecialTwo()
    {
        UpBounceFadeIn("FinalScene2@13", 0, "smooth_rollover02");
        // Here the sound plays directly through Jukebox, while the fade-in itself uses
        // smooth_rollover02.
        Jukebox.Get().Play("GunLoad");
        JustShow("FinalScene1@13", 0.05f);
    }

    public void DoSpecialThree()
    {
        UpBounceFadeIn("FinalScene3@13", 0, "GunBlast");
        // Requests white at 40 percent alpha. DoSpecialThree, Four, Five and Nine request this
        // flash alongside GunBlast, while DoSpecialEight uses GunBlast without it.
        Flasher.Get().RequestFlash(new Color(1, 1, 1, 0.4f));
        // Uses 0.1 s where the other DoSpecial steps use 0.05 s.
        JustShow("FinalScene2@13", 0.1f);
    }

    public void DoSpecialFour()
    {
        UpBounceFadeIn("FinalScene4@13", 0, "GunBlast");
        Flasher.Get().RequestFlash(new Color(1, 1, 1, 0.4f));
        JustShow("FinalScene3@13", 0.05f);
    }

    public void DoSpecialFive()
    {
        UpBounceFadeIn("FinalScene5@13", 0, "GunBlast");
        Flasher.Get().RequestFlash(new Color(1, 1, 1, 0.4f));
        JustShow("FinalScene4@13", 0.05f);
    }

    public void DoSpecialSix()
    {
        UpBounceFadeIn("FinalScene6@13", 0, "smooth_rollover02");
        JustShow("FinalScene5@13", 0.05f);
    }

    public void DoSpecialSeven()
    {
        UpBounceFadeIn("FinalScene7@13", 0, "GunLoad");
        JustShow("FinalScene6@13", 0.05f);
    }

    public void DoSpecialEight()
    {
        UpBounceFadeIn("FinalScene8@13", 0, "GunBlast");
        JustShow("FinalScene7@13", 0.05f);
    }

    public void DoSpecialNine()
    {
        UpBounceFadeIn("FinalScene9@13", 0, "GunBlast");
        Flasher.Get().RequestFlash(new Color(1, 1, 1, 0.4f));
        JustShow("FinalScene8@13", 0.05f);
    }

   public IEnumerator ProgressCreditAnim()
    {
        Debug.Log("initial pre");
        yield return 0;

        Debug.Log("Initial psot");
        JustShow("BaldSettler@50", 0.05f, true);
        JustShow("Atami@50", 0.05f, true);
        JustShow("BeardSettler@50", 0.05f, true);
        // The backdrop fades in while its companions use JustShow with true. SortingOrderOverride
        // is set on the object that UpBounceFadeIn returns: 300 here, and 500 for most later
        // backdrops.
        var b = UpBounceFadeIn("OutroBackground@50", 0, "smooth_rollover02");
        b.SortingOrderOverride = 300;
        yield return 0;

        UpBounceFadeIn("Atami@51", 0,"smooth_rollover02");
        RapidFlashOut("Atami@50", 0);
        UpBounceFadeIn("BaldSettler@51", 0);
        RapidFlashOut("BaldSettler@50", 0);
        yield return 0;

        UpBounceFadeIn("Atami@52", 0, "smooth_rollover02");
        RapidFlashOut("Atami@51", 0);
        RapidFlashOut("BaldSettler@51", 0);
        RapidFlashOut("BeardSettler@50", 0);
        UpBounceFadeIn("Melaine@52", 0);
        UpBounceFadeIn("Native1@52", 0);
        UpBounceFadeIn("Crops@52", 0);
        yield return 0;

        RapidFlashOut("Atami@52", 0);
        RapidFlashOut("Melaine@52", 0);
        RapidFlashOut("Native1@52", 0);
        RapidFlashOut("Crops@52", 0);
        // OutroBackground@50 is flashed out here and faded in again at the @54 and @56 steps, each
        // time with override 500.
        RapidFlashOut("OutroBackground@50", 0);
        yield return 0;

        // EscapeDoor@53 and BombRoom@53 are reused in the @55 step.
        JustShow("EscapeDoor@53", 0.05f, true);
        JustShow("Atami@53", 0.05f, true);
        var c = UpBounceFadeIn("BombRoom@53", 0, "smooth_rollover02");
        c.SortingOrderOverride = 500;
        yield return 0;

        RapidFlashOut("EscapeDoor@53", 0f);
        RapidFlashOut("Atami@53", 0f);
        RapidFlashOut("BombRoom@53", 0f);
        yield return 0;

        JustShow("Melaine@54", 0.05f, true);
        JustShow("Atami@54", 0.05f, true);
        JustShow("Native1@54", 0.05f, true);
        // Crops@52, flashed out two steps earlier, is brought back with JustShow for this step.
        JustShow("Crops@52", 0.05f, true);
        var d = UpBounceFadeIn("OutroBackground@50", 0, "smooth_rollover02");
        d.SortingOrderOverride = 500;
        yield return 0;

        RapidFlashOut("Melaine@54", 0);
        RapidFlashOut("Atami@54", 0);
        RapidFlashOut("Native1@54", 0);
        RapidFlashOut("Crops@52", 0);
        RapidFlashOut("OutroBackground@50", 0);
        yield return 0;
        
        JustShow("EscapeDoor@53", 0.05f, true);
        JustShow("Atami@55", 0.05f, true);
        JustShow("Powder@55", 0.05f, true);
        var e = UpBounceFadeIn("BombRoom@53", 0, "smooth_rollover02");
        e.SortingOrderOverride = 500;
        yield return 0;

        RapidFlashOut("EscapeDoor@53", 0f);
        RapidFlashOut("Atami@55", 0f);
        RapidFlashOut("Powder@55", 0f);
        RapidFlashOut("BombRoom@53", 0f);
        yield return 0;

        JustShow("BaldSettler@56", 0.05f, true);
        JustShow("Atami@56", 0.05f, true);
        JustShow("BeardSettler@56", 0.05f, true);
        JustShow("Native1@56", 0.05f, true);
        JustShow("Melaine@56", 0.05f, true);
        JustShow("Crops@56", 0.05f, true);
        var f = UpBounceFadeIn("OutroBackground@50", 0, "smooth_rollover02");
        f.SortingOrderOverride = 500;
        yield return 0;

        // This step hides the @56 set with JustShow and false in the same resumption that shows
        // the @57 set, instead of spending a separate step on RapidFlashOut.
        JustShow("BaldSettler@56", 0.05f, false);
        JustShow("Atami@56", 0.05f, false);
        JustShow("BeardSettler@56", 0.05f, false);
        JustShow("Native1@56", 0.05f, false);
        JustShow("Melaine@56", 0.05f, false);
        JustShow("Crops@56", 0.05f, false);
        JustShow("OutroBackground@50", 0.05f, false);

        JustShow("Settlers@57", 0.05f, true);
        JustShow("EmptyBottles@57", 0.05f, true);
        JustShow("Atami@57", 0.05f, true);
        var g = UpBounceFadeIn("NightBackground@57", 0, "smooth_rollover02");
        g.SortingOrderOverride = 500;
        yield return 0;

        RapidFlashOut("Settlers@57", 0.0f);
        RapidFlashOut("EmptyBottles@57", 0.0f);
        RapidFlashOut("Atami@57", 0.0f);
        RapidFlashOut("NightBackground@57", 0.0f);
        yield return 0;

        JustShow("Atami@58", 0.05f, true);
        JustShow("Melaine@58", 0.05f, true);
        JustShow("Native1@58", 0.05f, true);
        JustShow("Cell1@58", 0.05f, true);
        JustShow("Cell2@58", 0.05f, true);
        var h = UpBounceFadeIn("PrisonBackground@58", 0, "smooth_rollover02");
        h.SortingOrderOverride = 300;
        yield return 0;

        UpBounceFadeIn("Atami@59", 0, "smooth_rollover02");
        RapidFlashOut("Atami@58", 0);
        UpBounceFadeIn("Native1@59", 0);
        RapidFlashOut("Native1@58", 0);
        UpBounceFadeIn("Melaine@59", 0);
        RapidFlashOut("Melaine@58", 0);
        UpBounceFadeIn("Cell2@59", 0);
        RapidFlashOut("Cell2@58", 0);
        RapidFlashOut("PrisonBackground@58", 0);
        // PrisonBackground@59 replaces @58 in the same step, with override 500 instead of 300.
        var i = UpBounceFadeIn("PrisonBackground@59", 0, "smooth_rollover02");
        i.SortingOrderOverride = 500;
        yield return 0;

        RapidFlashOut("Atami@59", 0);
        RapidFlashOut("Native1@59", 0);
        RapidFlashOut("Melaine@59", 0);
        RapidFlashOut("Cell2@59", 0);
        // Cell1@58 has stayed up since the @58 step, so it is cleared here along with the @59
        // sprites.
        RapidFlashOut("Cell1@58", 0);
        RapidFlashOut("PrisonBackground@59", 0);
        RapidFlashOut("Melaine@58", 0);
        yield return 0;

        JustShow("Atami@60", 0.05f, true);
        JustShow("Melaine@60", 0.05f, true);
        JustShow("Native1@60", 0.05f, true);
        JustShow("EscapeDoor@60", 0.05f, true);
        JustShow("CoveringCloth@60", 0.05f, true);
        JustShow("Explosives@60", 0.05f, true);
        var j = UpBounceFadeIn("BombRoom@60", 0, "smooth_rollover02");
        j.SortingOrderOverride = 500;
        yield return 0;

        UpBounceFadeIn("Native1@61", 0, "smooth_rollover02");
        RapidFlashOut("Native1@60", 0);
        UpBounceFadeIn("Melaine@61", 0);
        RapidFlashOut("Melaine@60", 0);
        UpBounceFadeIn("EscapeDoor@61", 0);
        RapidFlashOut("EscapeDoor@60", 0);
        UpBounceFadeIn("Atami@61", 0);
        RapidFlashOut("Atami@60", 0);
        yield return 0;

        RapidFlashOut("Melaine@61", 0);
        RapidFlashOut("Native1@61", 0);
        UpBounceFadeIn("Atami@62", 0);
        RapidFlashOut("Atami@61", 0);
        yield return 0;

        UpBounceFadeIn("Settlers@63", 0, "smooth_rollover02");
        UpBounceFadeIn("Atami@63", 0);
        RapidFlashOut("Atami@62", 0);
        yield return 0;

        UpBounceFadeIn("Atami@64", 0, "smooth_rollover02");
        RapidFlashOut("Atami@63", 0);
        yield return 0;

        UpBounceFadeIn("Settlers@65", 0, "smooth_rollover02");
        RapidFlashOut("Settlers@63", 0);
        UpBounceFadeIn("Atami@65", 0);
        RapidFlashOut("Atami@64", 0);
        yield return 0;

        UpBounceFadeIn("Settlers@66", 0, "smooth_rollover02");
        RapidFlashOut("Settlers@65", 0);
        UpBounceFadeIn("Atami@66", 0);
        RapidFlashOut("Atami@65", 0);
        yield return 0;

        UpBounceFadeIn("Settlers@67", 0, "smooth_rollover02");
        RapidFlashOut("Settlers@66", 0);
        UpBounceFadeIn("Atami@67", 0);
        RapidFlashOut("Atami@66", 0);

        // CoveringCloth and Explosives go straight from @60 to @67. The @60 sprites stay up
        // through the steps in between.
        UpBounceFadeIn("CoveringCloth@67", 0);
        RapidFlashOut("CoveringCloth@60", 0);

        UpBounceFadeIn("Explosives@67", 0);
        RapidFlashOut("Explosives@60", 0);
        yield return 0;

        UpBounceFadeIn("Atami@68", 0, "smooth_rollover02");
        RapidFlashOut("Atami@67", 0);
        UpBounceFadeIn("Explosives@68", 0);
        RapidFlashOut("Explosives@67", 0);
        // EscapeDoor goes from @61 to @68, and BombRoom from @60 to @68.
        UpBounceFadeIn("EscapeDoor@68", 0);
        RapidFlashOut("EscapeDoor@61", 0);
        UpBounceFadeIn("BombRoom@68", 0);
        RapidFlashOut("BombRoom@60", 0);
        UpBounceFadeIn("CoveringCloth@68", 0);
        RapidFlashOut("CoveringCloth@67", 0);
        UpBounceFadeIn("Settlers@68", 0);
        RapidFlashOut("Settlers@67", 0);
        // The final step leaves the @68 sprites up; nothing here flashes them out.
        yield return 0;

    }

    public void SetToEnderFifty()
    {
        // Moves every sprite to the Overlay sorting layer, looking the layer up by name on each
        // pass.
        foreach(var ele in SpriteLookup.Values)
        {
            ele.sortingLayerID = SortingLayer.NameToID("Overlay");
        }

        // These lookups have no ContainsKey guard, unlike Init, so each key must be present in
        // SpriteLookup.
        SpriteLookup["River@0"].enabled = false;
        SpriteLookup["Plants1@0"].enabled = false;
        SpriteLookup["Plants2@0"].enabled = false;
        SpriteLookup["Plants3@0"].enabled = false;
        SpriteLookup["Plants4@0"].enabled = false;

        // Switches off the state-zero background and its four edge pieces, which DoZero enables
        // through the @0 substring match.
        SpriteLookup["Background@0"].enabled = false;
        SpriteLookup["Background@0-LEFT"].enabled = false;
        SpriteLookup["Background@0-RIGHT"].enabled = false;
        SpriteLookup["Background@0-TOP"].enabled = false;
        SpriteLookup["Background@0-BOTTOM"].enabled = false;
    }

    /// <summary>
    /// Returns the cached instance, and searches the loaded scene with FindObjectOfType only while
    /// instance is null. If no object of this type exists, null is returned and the search runs
    /// again on the next call.
    /// </summary>
    public static JailerTransitionController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<JailerTransitionController>();
        }
        return instance;
    }
}
