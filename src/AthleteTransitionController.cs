/*
 * Animates a layered diorama of sprites, looked up by keys of the form "Name@N", through a fixed
 * sequence of numbered scenes. Init registers one transition method per state slot, adjusts sort
 * order and depth for overlapping sprites, then jumps straight to the current state. Each
 * transition schedules fade-ins and flash-outs at offsets that build up in a local luxTime
 * counter, then invokes its callback once that total delay has passed. The shared SpriteLookup
 * dictionary and the InitialSetupFlag tie the transitions together; the flag controls whether
 * landing particles and the thud sound are spawned. Extra entry points cover a rapid intermediate
 * swap, a switch of every sprite onto an overlay layer, and a step-by-step end-credits coroutine
 * with an elimination scoreboard.
 */
using DG.Tweening;
using Assets.Scripts;
using static Assets.Scripts.Helpers;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class AthleteTransitionController : TransitionController
{
    /// <summary>
    /// Cached scene instance, filled lazily by Get().
    /// </summary>
    public static AthleteTransitionController instance = null;

    public override void Init()
    {
        // Slot indices do not match the scene numbers in the method names. Up to slot 5 they
        // agree, but slot 7 holds DoFiveToSix and slot 12 holds DoEightToNine, so a maintainer
        // must use the slot index, not the name, when wiring a state.
        StateSetters[0] = DoZero;
        StateSetters[1] = DoZeroToOne;
        StateSetters[2] = DoOneToTwo;
        StateSetters[3] = DoTwoToThree;
        StateSetters[4] = DoThreeToFour;
        StateSetters[5] = DoFourToFive;
        // Slots 6, 10, 11 and 15 are deliberately left null, so those states have no transition
        // method here.
        StateSetters[6] = null;
        StateSetters[7] = DoFiveToSix;
        StateSetters[8] = DoSixToSeven;
        StateSetters[9] = DoSevenToEight;
        StateSetters[10] = null;
        StateSetters[11] = null;
        StateSetters[12] = DoEightToNine;
        StateSetters[13] = DoNineToTen;
        StateSetters[14] = DoTenToEleven;
        StateSetters[15] = null;
        StateSetters[16] = DoElevenToTwelve;
        StateSetters[17] = DoTwelveToThirteen;

        // The slots are filled before base.Init() is called, and every SpriteLookup adjustment
        // below runs after it.
        base.Init();

        //set a special layering for some particular cases that need added depth
        //this should only be used to differentiate two sprites on the same level,
        //so you can still use existin levels to control a lot
        if ( SpriteLookup.ContainsKey("Podium@2") )
        {
            // Only Podium@2 and SmallSeats@5 are guarded by ContainsKey. Every other key below is
            // indexed directly, so those sprites must be present in SpriteLookup.
            SpriteRenderer tmp = SpriteLookup["Podium@2"];
            // These two are shifted relative to their current values: sort order minus 5 and a
            // local z push of 0.05. The sprites further down are set to absolute values instead.
            tmp.sortingOrder -= 5;
            SpriteLookup["Podium@2"].transform.Translate(0, 0, 0.05f);
        }
        if ( SpriteLookup.ContainsKey("SmallSeats@5") ) 
        {
            SpriteRenderer tmp = SpriteLookup["SmallSeats@5"];
            tmp.sortingOrder -= 10;
            SpriteLookup["SmallSeats@5"].transform.Translate(0, 0, 0.1f);
        }

        // Each absolute pair keeps z equal to the negated sort order divided by 100. For example,
        // order -5 goes with z 0.05, and order -100 goes with z 1. Lower order and larger z both
        // place a sprite further back.
        SpriteLookup["LEDBoard@6"].sortingOrder = -5;
        SpriteLookup["LEDBoard@6"].transform.SetLocalZ(0.05f);

        // The base background gets the lowest order (-100) and the deepest z (1), so it sits
        // behind every other adjusted sprite.
        SpriteLookup["BaseBackground@0"].sortingOrder = -100;
        SpriteLookup["BaseBackground@0"].transform.SetLocalZ(1f);

        SpriteLookup["LowerStadium@6"].sortingOrder = -10;
        SpriteLookup["LowerStadium@6"].transform.SetLocalZ(0.1f);

        // Spec1..Spec4@6 form a ladder from -9 to -6 in front of LowerStadium@6 at -10. Each later
        // spectator row therefore draws over the one before it.
        SpriteLookup["Spec1@6"].sortingOrder = -9;
        SpriteLookup["Spec1@6"].transform.SetLocalZ(0.09f);

        SpriteLookup["Spec2@6"].sortingOrder = -8;
        SpriteLookup["Spec2@6"].transform.SetLocalZ(0.08f);

        SpriteLookup["Spec3@6"].sortingOrder = -7;
        SpriteLookup["Spec3@6"].transform.SetLocalZ(0.07f);

        SpriteLookup["Spec4@6"].sortingOrder = -6;
        SpriteLookup["Spec4@6"].transform.SetLocalZ(0.06f);

        // UpperStadium@10 at -20 / 0.2 sits behind LowerStadium@6 at -10 / 0.1, because both are
        // on screen together from scene 10.
        SpriteLookup["UpperStadium@10"].sortingOrder = -20;
        SpriteLookup["UpperStadium@10"].transform.SetLocalZ(0.2f);

        // All three Spec@10 sprites share -8 / 0.08, so their order relative to each other is not
        // set here.
        SpriteLookup["Spec1@10"].sortingOrder = -8;
        SpriteLookup["Spec1@10"].transform.SetLocalZ(0.08f);

        SpriteLookup["Spec2@10"].sortingOrder = -8;
        SpriteLookup["Spec2@10"].transform.SetLocalZ(0.08f);

        SpriteLookup["Spec3@10"].sortingOrder = -8;
        SpriteLookup["Spec3@10"].transform.SetLocalZ(0.08f);

        // The layering is applied before jumping to CurrentState, so the first state shown already
        // uses these orders and depths.
        SkipToStateAndRemoveSetupFlag(CurrentState);
    }

    
    void DoZero(Action Callback)
    {
        foreach (var kvp in SpriteLookup)
        {
            // This is a plain substring test. "BaseBackground@0-LEFT" keeps its renderer, while
            // "Jane@10" is disabled because "@10" does not contain "@0".
            if (!kvp.Key.Contains("@0"))
            {
                kvp.Value.enabled = false;
            }
        }
    }
    /// <summary>
    /// Opens scene 1. Three props fade in at 0, 0.3 and 0.6, then three characters follow at 1.0,
    /// 1.2 and 1.4.
    /// </summary>
    void DoZeroToOne(Action Callback)
    {
        float luxTime = 0;
        UpBounceFadeIn("TODO_ChangingBooth1@1", luxTime, "smooth_rollover02");
        UpBounceFadeIn("TODO_ChangingBooth2@1", luxTime+0.3f, "smooth_rollover02");
        UpBounceFadeIn("DivingBoard@1", luxTime+0.6f, "smooth_rollover02");
        UpBounceFadeIn("Cynthia@1", luxTime+1, "smooth_rollover02");
        UpBounceFadeIn("Jane@1", luxTime+1.2f, "smooth_rollover02");
        UpBounceFadeIn("Claire@1", luxTime+1.4f, "smooth_rollover02");
        luxTime += 1.4f;

        // luxTime ends at 1.4, so the callback fires at the start offset of the last fade-in
        // (Claire@1), not after it.
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));

    }
    /// <summary>
    /// Clears scene 1 and drops in the Board@2 floor. It then fades in the scene 2 room and
    /// characters. Trace: booths flash out at 0 and 0.3, characters at 0.8, the board clips in at
    /// 1.5, the diving board leaves at 2.5, the rooms arrive at 4.1–4.7, and the characters arrive
    /// at 7.8–8.0.
    /// </summary>
    void DoOneToTwo(Action Callback)
    {
        float luxTime = 0;
        // The trailing string is a cue name. In each batch of simultaneous flash-outs, only the
        // first call passes one.
        RapidFlashOut("TODO_ChangingBooth1@1", luxTime,false,"smoke_whoosh_12");
        RapidFlashOut("TODO_ChangingBooth2@1", luxTime + 0.3f, false, "smoke_whoosh_13");

        RapidFlashOut("Jane@1", luxTime + 0.8f, false, "smoke_whoosh_14");
        RapidFlashOut("Claire@1", luxTime + 0.8f);
        RapidFlashOut("Cynthia@1", luxTime + 0.8f);
        luxTime += 1.5f;
        // LowerClipIn returns the renderer it animates, which the delayed lambda below uses to
        // place the landing effect.
        var floor = LowerClipIn("Board@2", luxTime,
            LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f)
                .WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f));

        // Landing particles and the thud are spawned only when InitialSetupFlag is false.
        if (!InitialSetupFlag)
        {
            // The delay here is a fixed 2.25 rather than a luxTime offset. With the clip-in
            // starting at 1.5, the effect lands 0.75 s after it, the same lag used in the stadium
            // transitions. floor.bounds is read when the lambda runs, not when it is scheduled.
            StartCoroutine(CallThisMethodInSeconds(() =>
            {
                // Particles are placed at the horizontal centre and bottom edge of the board's
                // bounds, with z fixed at 0.
                var pos = new Vector3(floor.bounds.center.x, floor.bounds.min.y, 0);
                var part = GameObject.Instantiate(BossMan.Get().TouchdownParticles);
                part.transform.position = pos;
                Jukebox.Get().Play("JustThud");
            },2.25f));
        }
        luxTime +=1;

        // luxTime is 2.5 here, so the diving board leaves after the floor's clip-in has started.
        RapidFlashOut("DivingBoard@1", luxTime,false);
        luxTime += 1.6f;

        
        // The three background pieces start at 4.1, 4.4 and 4.7.
        SimpleFadeIn("ChangingRoom@2", luxTime, SimpleFadeInParams.Create(), "smooth_rollover07");
        SimpleFadeIn("Staircase1@2", luxTime + 0.3f, SimpleFadeInParams.Create(), "smooth_rollover02");
        SimpleFadeIn("TODO_TechRoom@2", luxTime + 0.6f, SimpleFadeInParams.Create(), "smooth_rollover02");
        luxTime += 1.5f;
        UpBounceFadeIn("LockersAndBench@2", luxTime + 0.5f, "smooth_rollover07");
        UpBounceFadeIn("Scoreboard@2", luxTime + 1.0f, "smooth_rollover07");
        UpBounceFadeIn("Scores@2", luxTime + 1.2f, "smooth_rollover02");
        UpBounceFadeIn("Jane@2", luxTime + 2.2f, "smooth_rollover02");
        UpBounceFadeIn("Cynthia@2", luxTime + 2.3f, "smooth_rollover02");
        UpBounceFadeIn("Claire@2", luxTime + 2.4f, "smooth_rollover02");
        luxTime += 2.5f;
        // Total delay is 8.1. That is the last offset added (2.5) on top of 5.6, and it lands 0.1
        // after Claire@2's fade starts at 8.0.
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Moves from scene 2 to the cafeteria of scene 3. Characters and the old scores leave first.
    /// The scoreboard is replaced in place, then the cafeteria builds up from 2.0 and its
    /// characters return at 6.3–6.6.
    /// </summary>
    void DoTwoToThree(Action Callback)
    {
        float luxTime = 0;

        RapidFlashOut("Jane@2", luxTime, false, "smoke_whoosh_14");
        RapidFlashOut("Claire@2", luxTime);
        RapidFlashOut("Cynthia@2", luxTime);
        // Scores@2 and Scoreboard@2 flash out at 0.6, the same offset at which Scoreboard@3 fades
        // in, so the board is swapped rather than left empty.
        RapidFlashOut("Scores@2", luxTime + 0.6f, false, "smoke_whoosh_12");
        RapidFlashOut("Scoreboard@2", luxTime + 0.6f);
        UpBounceFadeIn("Scoreboard@3", luxTime + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("Scores@3", luxTime + 1.0f, "smooth_rollover02");
        luxTime += 2;
        // The background and staircase share offset 2.0. The cafeteria itself follows at 3.5,
        // using shorter fade times.
        SimpleFadeIn("CafeteriaBackground@3", luxTime, 
            SimpleFadeInParams.Create().WithFlashHoldTime(0.5f));
        SimpleFadeIn("Staircase2@3", luxTime, 
            SimpleFadeInParams.Create().WithFlashHoldTime(0.5f), "smooth_rollover10");
        SimpleFadeIn("Cafeteria@3", luxTime + 1.5f, 
            SimpleFadeInParams.Create().WithFadeInTime(0.1f).WithFadeOutTime(0.1f), "smooth_rollover02");
        luxTime += 1.8f;
        UpBounceFadeIn("CafeteriaTable@3", luxTime, "smooth_rollover02");
        UpBounceFadeIn("CafeteriaLights@3", luxTime + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("FoodStall@3", luxTime + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("Cynthia@3", luxTime + 2.5f, "smooth_rollover02");
        UpBounceFadeIn("Claire@3", luxTime + 2.6f, "smooth_rollover02");
        UpBounceFadeIn("Jane@3", luxTime + 2.7f, "smooth_rollover02");
        UpBounceFadeIn("Chef@3", luxTime + 2.8f, "smooth_rollover02");
        luxTime += 2.8f;
        // luxTime reaches 6.6, which is Chef@3's start offset.
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Clears scene 3's characters, swaps the scoreboard again, and adds the scene 4 podium area.
    /// The cafeteria props from scene 3 stay on screen.
    /// </summary>
    void DoThreeToFour(Action Callback)
    {
        float luxTime = 0;
        RapidFlashOut("Cynthia@3", luxTime, false, "smoke_whoosh_12");
        RapidFlashOut("Jane@3", luxTime);
        RapidFlashOut("Claire@3", luxTime);
        RapidFlashOut("Scores@3", luxTime + 0.6f, false, "smoke_whoosh_14");
        RapidFlashOut("Scoreboard@3", luxTime + 0.6f);
        UpBounceFadeIn("Scoreboard@4", luxTime + 0.6f, "smooth_rollover10");
        UpBounceFadeIn("Scores@4", luxTime + 1.0f, "smooth_rollover02");
        luxTime += 2;

        UpBounceFadeIn("Podium@4", luxTime, "smooth_rollover02");
        UpBounceFadeIn("TODO_PumpTech@4", luxTime + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("StorageArea@4", luxTime + 0.8f, "smooth_rollover02");

        // Girls@4 starts at 4.0, and the callback follows at 5.0.
        UpBounceFadeIn("Girls@4", luxTime + 2f, "smooth_rollover02");

        luxTime += 3;
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));

    }
    /// <summary>
    /// Builds scene 5. It removes Girls@4 along with the Chef@3 and FoodStall@3 that survived scene
    /// 4, swaps scores and the cafeteria table, then fades in photos, characters, seats and four
    /// spectators.
    /// </summary>
    void DoFourToFive(Action Callback)
    {
        float luxTime = 0;
        RapidFlashOut("Girls@4", luxTime, false, "smoke_whoosh_12");
        RapidFlashOut("Chef@3", luxTime);
        RapidFlashOut("FoodStall@3", luxTime);
        luxTime +=0.5f;
        // JustShow with false on Scores@4 and UpBounceFadeIn on Scores@5 both use offset 1.0 (0.5
        // + 0.5), so the old scores are replaced in the same instant.
        JustShow("Scores@4", luxTime + 0.5f, false);

        UpBounceFadeIn("Scores@5", luxTime + 0.5f, "smooth_rollover02");
        luxTime +=1.4f;
        UpBounceFadeIn("CafeteriaPhoto1@5", luxTime, "smooth_rollover02");

        // The table swap also shares one offset, 2.0. CafeteriaTable@3 flashes out as
        // CafeteriaTable@5 fades in.
        RapidFlashOut("CafeteriaTable@3", luxTime + 0.1f, false, "smoke_whoosh_14");

        UpBounceFadeIn("CafeteriaTable@5", luxTime + 0.1f, "smooth_rollover02");

        UpBounceFadeIn("CafeteriaDivider@5", luxTime + 0.2f, "smooth_rollover02");

        UpBounceFadeIn("CafeteriaPhoto2@5", luxTime + 0.3f, "smooth_rollover02");

        UpBounceFadeIn("CafeteriaPhoto3@5", luxTime + 0.4f, "smooth_rollover02");

        UpBounceFadeIn("KitchenWindow@5", luxTime + 0.5f, "smooth_rollover02");

        UpBounceFadeIn("TODO_CafeteriaVendingMachine@5", luxTime + 0.6f, "smooth_rollover10");

        UpBounceFadeIn("TODO_PumpTech@5", luxTime + 0.7f, "smooth_rollover07");


        UpBounceFadeIn("Claire@5", luxTime + 2.3f, "smooth_rollover02");

        UpBounceFadeIn("Jane@5", luxTime + 2.4f, "smooth_rollover02");

        UpBounceFadeIn("Cynthia@5", luxTime + 2.5f, "smooth_rollover02");

        UpBounceFadeIn("SmallSeats@5", luxTime + 3.5f, "smooth_rollover02");

        UpBounceFadeIn("Spectator1@5", luxTime + 4.0f, "smooth_rollover02");

        UpBounceFadeIn("Spectator2@5", luxTime + 4.1f, "smooth_rollover02");

        UpBounceFadeIn("Spectator3@5", luxTime + 4.2f, "smooth_rollover02");

        UpBounceFadeIn("Spectator4@5", luxTime + 4.3f, "smooth_rollover02");
        // The last spectator starts at 6.2 (1.9 + 4.3), which is also the callback delay.
        luxTime += 4.3f;
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Clears scene 5 instantly through MidnightBargain, then drops in the lower stadium, LED board
    /// and first crowd. It finishes with the podium swap, a second board, seventeen crowd sprites
    /// and the chef.
    /// </summary>
    void DoFiveToSix(Action Callback)
    {
        float luxTime = 0;
        // Passing true runs the removals with InitialSetupFlag set for their duration only. See
        // MidnightBargain.
        MidnightBargain(true);
        RapidFlashOut("SmallSeats@5", luxTime + 0.5f, false, "smoke_whoosh_12");
        luxTime ++;
        // This uses the same timings as the Board@2 drop, but with local sorting enabled and extra
        // arguments.
        var floor = LowerClipIn("LowerStadium@6", luxTime, 
            LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f)
                .WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f)
                .WithLocalSort(true), null, 1);
        // The thud and particles fire at luxTime + 0.75 = 1.75, 0.75 s after the stadium starts
        // dropping.
        if (!InitialSetupFlag)
        {
            StartCoroutine(CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().Play("JustThud");
                // The particles sit 0.1 below the stadium's lower bound.
                var pos = new Vector3(floor.bounds.center.x, floor.bounds.min.y-0.1f, 0);
                var part = GameObject.Instantiate(BossMan.Get().TouchdownParticles);
                part.transform.position = pos;
            }, luxTime + 0.75f));
        }
        SpriteRenderer board = LowerClipIn("LEDBoard@6", luxTime + 0.5f, 
            LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f)
                .WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f));
        SimpleFadeIn("LEDText@6", luxTime + 2, SimpleFadeInParams.Create(), "smooth_rollover02");

        luxTime += 3.5f;
        // Only Spec1@6 passes a cue (CrowdCheer). The other three rows pass null, so one cue
        // covers the whole crowd.
        UpBounceFadeIn("Spec1@6", luxTime,"CrowdCheer");

        UpBounceFadeIn("Spec2@6", luxTime + 0.2f, null);

        UpBounceFadeIn("Spec3@6", luxTime + 0.4f, null);

        UpBounceFadeIn("Spec4@6", luxTime + 0.6f, null);

        luxTime += 2.5f;
        UpBounceFadeIn("Podium@6", luxTime, "smooth_rollover02");
        JustShow("Podium@4", luxTime + 0.1f, false);
        // This uses a literal 0, so it is timed from the start of the transition. The surrounding
        // steps here run at luxTime 7.
        RapidFlashOut("KitchenBlind@8", 0, false, "ShutterOpen");
        luxTime += 0.5f;
        UpBounceFadeIn("SecondBoard@6", luxTime, "smooth_rollover02");
        luxTime += 1;
        // The crowd starts at 8.55 and is staggered 0.05 apart. DoSevenToEight removes the crowd
        // in this same order.
        UpBounceFadeIn("Mustardy3@6", luxTime + 0.05f, "smooth_rollover02");

        UpBounceFadeIn("Jane@6", luxTime + 0.1f, "smooth_rollover02");

        UpBounceFadeIn("Greeny2@6", luxTime + 0.15f, "smooth_rollover02");

        UpBounceFadeIn("Reddy1@6", luxTime + 0.2f, "smooth_rollover02");

        UpBounceFadeIn("Pinky3@6", luxTime + 0.25f, "smooth_rollover02");

        UpBounceFadeIn("Mustardy1@6", luxTime + 0.3f, "smooth_rollover02");

        UpBounceFadeIn("Pinky2@6", luxTime + 0.35f, "smooth_rollover02");

        UpBounceFadeIn("Greeny3@6", luxTime + 0.4f, "smooth_rollover02");

        UpBounceFadeIn("Pinky1@6", luxTime + 0.45f, "smooth_rollover02");

        UpBounceFadeIn("Mustardy2@6", luxTime + 0.5f, "smooth_rollover02");

        UpBounceFadeIn("Reddy4@6", luxTime + 0.55f, "smooth_rollover02");

        UpBounceFadeIn("Reddy2@6", luxTime + 0.6f, "smooth_rollover02");

        UpBounceFadeIn("Cyany1@6", luxTime + 0.65f, "smooth_rollover02");

        UpBounceFadeIn("Pinky5@6", luxTime + 0.7f, "smooth_rollover02");

        UpBounceFadeIn("Pinky4@6", luxTime + 0.75f, "smooth_rollover02");

        UpBounceFadeIn("Reddy3@6", luxTime + 0.8f, "smooth_rollover02");

        UpBounceFadeIn("Greeny1@6", luxTime + 0.85f, "smooth_rollover02");

        UpBounceFadeIn("Chef@6", luxTime + 2f, "smooth_rollover02");
        luxTime += 2f;
        // Chef@6 starts at 10.5, which is also the callback delay.
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));

    }
    void DoSixToSeven(Action Callback)
    {
        Debug.Log("sixtiseven");
        float luxTime = 0;
        RapidFlashOut("Jane@6", luxTime + 0.5f, false, "smoke_whoosh_12");
        luxTime += 0.2f;

        //Jane stuff for the score enhancement
        UpBounceFadeIn("TODO_HappyJane@7", luxTime + 1.5f, "smooth_rollover02");
        luxTime += 2f;

        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Swaps the scores, clears the scene 6 spectators and crowd, swaps the LED text, then brings
    /// in the janitor scene with the kitchen blind closing and the three main characters.
    /// </summary>
    void DoSevenToEight(Action Callback)
    {
        Debug.Log("seventoeight");
        float luxTime = 0;


        // Scores@8 arrives at 0.5 and Scores@5 is hidden at 0.6, so for 0.1 s both are on screen.
        UpBounceFadeIn("Scores@8", luxTime + 0.5f, "smooth_rollover02");
        JustShow("Scores@5", luxTime + 0.6f, false);
        luxTime += 1f;

        RapidFlashOut("Spec1@6", luxTime, false, "smoke_whoosh_12");
        RapidFlashOut("Spec2@6", luxTime);
        RapidFlashOut("Spec3@6", luxTime);
        RapidFlashOut("Spec4@6", luxTime);

        luxTime += 1f;
        RapidFlashOut("Mustardy3@6", luxTime + 0.05f, false, "smooth_rollover07");

        RapidFlashOut("TODO_HappyJane@7", luxTime + 0.1f, false, "smooth_rollover07");

        RapidFlashOut("Greeny2@6", luxTime + 0.15f, false, "smooth_rollover07");

        RapidFlashOut("Reddy1@6", luxTime + 0.2f, false, "smooth_rollover07");

        RapidFlashOut("Pinky3@6", luxTime + 0.25f, false, "smooth_rollover07");

        RapidFlashOut("Mustardy1@6", luxTime + 0.3f, false, "smooth_rollover07");

        RapidFlashOut("Pinky2@6", luxTime + 0.35f, false, "smooth_rollover07");

        RapidFlashOut("Greeny3@6", luxTime + 0.4f, false, "smooth_rollover07");

        RapidFlashOut("Pinky1@6", luxTime + 0.45f, false, "smooth_rollover07");

        RapidFlashOut("Mustardy2@6", luxTime + 0.5f, false, "smooth_rollover07");

        RapidFlashOut("Reddy4@6", luxTime + 0.55f, false, "smooth_rollover07");

        RapidFlashOut("Reddy2@6", luxTime + 0.6f, false, "smooth_rollover07");

        RapidFlashOut("Cyany1@6", luxTime + 0.65f, false, "smooth_rollover07");

        RapidFlashOut("Pinky5@6", luxTime + 0.7f, false, "smooth_rollover07");

        RapidFlashOut("Pinky4@6", luxTime + 0.75f, false, "smooth_rollover07");

        RapidFlashOut("Reddy3@6", luxTime + 0.8f, false, "smooth_rollover07");

        RapidFlashOut("Greeny1@6", luxTime + 0.85f, false, "smooth_rollover07");

        RapidFlashOut("Chef@6", luxTime + 1f);
        luxTime += 2.5f;

        // At 4.5, LEDText@6 is hidden and LEDText@8 fades in at the same offset.
        JustShow("LEDText@6",luxTime, false);
        UpBounceFadeIn("LEDText@8", luxTime, "smooth_rollover02");

        luxTime +=1;
        UpBounceFadeIn("Trash@8", luxTime, "smooth_rollover02");
        UpBounceFadeIn("Janitor@8", luxTime);
        // The blind closes at 5.5, together with the trash and janitor. The characters follow at
        // 6.5–6.7.
        UpBounceFadeIn("KitchenBlind@8",luxTime, "ShutterClose");
        luxTime +=1;
        UpBounceFadeIn("Jane@8", luxTime, "smooth_rollover02");
        UpBounceFadeIn("Cynthia@8", luxTime + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("Claire@8", luxTime + 0.2f, "smooth_rollover02");

        luxTime += 0.2f;
        // The callback fires at 6.7, the start of Claire@8's fade.
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Replaces Cynthia and Jane one at a time, each with a flash-out and fade-in at the same
    /// offset (0 and 2.0). The callback follows at 4.4.
    /// </summary>
    void DoEightToNine(Action Callback)
    {
        float luxTime = 0;
        RapidFlashOut("Cynthia@8", luxTime);
        UpBounceFadeIn("Cynthia@9", luxTime, "smooth_rollover02");
        luxTime += 2;

        RapidFlashOut("Jane@8", luxTime);
        UpBounceFadeIn("Jane@9", luxTime, "smooth_rollover02");
        luxTime += 2;
        luxTime += 0.4f;
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Clears scene 9 and drops in the upper stadium. It then swaps the LED board, fills both
    /// stadium tiers with spectators, swaps the podium and scoreboard, reopens the kitchen and
    /// brings in a larger crowd.
    /// </summary>
    void DoNineToTen(Action Callback)
    {
        float luxTime = 0;

        RapidFlashOut("Cynthia@9", luxTime, false, "smoke_whoosh_12");
        RapidFlashOut("Jane@9", luxTime);
        RapidFlashOut("Claire@8", luxTime);
        RapidFlashOut("Janitor@8", luxTime);
        RapidFlashOut("Trash@8", luxTime);
        luxTime ++;
        // Same drop parameters as LowerStadium@6, starting at luxTime 1.
        var floor = LowerClipIn("UpperStadium@10", luxTime,
            LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f)
                .WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f)
                .WithLocalSort(true), null, 1);
        if (!InitialSetupFlag)
        {
            StartCoroutine(CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().Play("JustThud");
                // Unlike the other drops, the particles are raised 2.2 above this sprite's lower
                // bound.
                var pos = new Vector3(floor.bounds.center.x, floor.bounds.min.y + 2.2f, 0);
                var part = GameObject.Instantiate(BossMan.Get().TouchdownParticles);
                part.transform.position = pos;
            }, luxTime + 0.75f));
        }
        // The scene 6 LED board and the scene 8 text leave at 1.3, while the upper stadium is
        // still dropping.
        RapidFlashOut("LEDBoard@6", luxTime + 0.3f);
        RapidFlashOut("LEDText@8", luxTime + 0.3f);

        luxTime += 1.5f;
        UpBounceFadeIn("LEDText@10", luxTime, "smooth_rollover02");
        luxTime += 0.8f;
        UpBounceFadeIn("ThirdBoard@10", luxTime, "smooth_rollover02");
        luxTime += 0.8f;
        UpBounceFadeIn("Spec1@10", luxTime, "CrowdCheer");

        UpBounceFadeIn("Spec2@10", luxTime + 0.1f, null);

        UpBounceFadeIn("Spec3@10", luxTime + 0.2f, null);

        // The Spec@6 rows cleared in DoSevenToEight fade back in at 4.4–4.7, after the three
        // Spec@10 rows at 4.1–4.3.
        UpBounceFadeIn("Spec1@6", luxTime + 0.3f, null);

        UpBounceFadeIn("Spec2@6", luxTime + 0.4f, null);

        UpBounceFadeIn("Spec3@6", luxTime + 0.5f, null);

        UpBounceFadeIn("Spec4@6", luxTime + 0.6f, null);
        luxTime += 1.5f;
        UpBounceFadeIn("Podium@10", luxTime + 0.5f, "smooth_rollover02");
        // Podium@10 is faded in and then, 0.1 s later, Podium@6 is hidden by JustShow with false.
        JustShow("Podium@6", luxTime + 0.6f, false);

        // Scoreboard@10 arrives at 6.6 and Scoreboard@4, on screen since scene 4, is hidden at
        // 6.7.
        UpBounceFadeIn("Scoreboard@10", luxTime + 1f, "smooth_rollover02");
        JustShow("Scoreboard@4", luxTime + 1.1f, false);

        luxTime += 1.6f;
        RapidFlashOut("KitchenBlind@8", luxTime, false, "ShutterOpen");
        // The blind opens at 7.2 and Chef@10 is shown at 7.3 with JustShow's default third
        // argument.
        JustShow("Chef@10", luxTime + 0.1f);
        luxTime += 1.5f;

        UpBounceFadeIn("Jane@10", luxTime + 0.05f, "smooth_rollover02");

        UpBounceFadeIn("Cynthia@10", luxTime + 0.1f, "smooth_rollover02");

        UpBounceFadeIn("Claire@10", luxTime + 0.15f, "smooth_rollover02");

        UpBounceFadeIn("Magenta1@10", luxTime + 0.2f, "smooth_rollover02");
        // Each Magenta/Pinky pair shares one offset, and only the Magenta call passes a cue.
        UpBounceFadeIn("Pinky1@10", luxTime + 0.2f);

        UpBounceFadeIn("Magenta2@10", luxTime + 0.25f, "smooth_rollover02");
        UpBounceFadeIn("Pinky2@10", luxTime + 0.25f);

        UpBounceFadeIn("Magenta3@10", luxTime + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("Pinky3@10", luxTime + 0.3f);

        UpBounceFadeIn("Cyan1@10", luxTime + 0.35f, "smooth_rollover02");

        UpBounceFadeIn("Cyan2@10", luxTime + 0.4f, "smooth_rollover02");

        UpBounceFadeIn("Cyan3@10", luxTime + 0.45f, "smooth_rollover02");

        UpBounceFadeIn("Green1@10", luxTime + 0.5f, "smooth_rollover02");

        UpBounceFadeIn("Green2@10", luxTime + 0.55f, "smooth_rollover02");

        UpBounceFadeIn("Green3@10", luxTime + 0.6f, "smooth_rollover02");

        UpBounceFadeIn("Reddy1@10", luxTime + 0.65f, "smooth_rollover02");

        UpBounceFadeIn("Reddy2@10", luxTime + 0.7f, "smooth_rollover02");

        UpBounceFadeIn("Reddy3@10", luxTime + 0.75f, "smooth_rollover02");

        UpBounceFadeIn("Maroon1@10", luxTime + 0.8f, "smooth_rollover02");
        luxTime += 0.8f;

        // Maroon1@10 starts at 9.5, which is also the callback delay.
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Clears scene 10's text, spectators and crowd, closes the kitchen again, and brings in the
    /// blue board, trophies, scores and six kids.
    /// </summary>
    void DoTenToEleven(Action Callback)
    {
        float luxTime = 0;

        RapidFlashOut("LEDText@10", luxTime, false, "smoke_whoosh_12");
        // These three calls pass no time, so they use RapidFlashOut's default offset rather than
        // luxTime.
        RapidFlashOut("Spec1@10");
        RapidFlashOut("Spec2@10");
        RapidFlashOut("Spec3@10");
        // The lower-tier spectators leave 0.4 after the upper tier.
        RapidFlashOut("Spec1@6",luxTime + 0.4f, false, "smoke_whoosh_13");
        RapidFlashOut("Spec2@6", luxTime + 0.4f);
        RapidFlashOut("Spec3@6", luxTime + 0.4f);
        RapidFlashOut("Spec4@6", luxTime + 0.4f);

        luxTime += 1.4f;
        // The crowd flash-outs run from 1.4 to 2.3, 0.05 apart, and each one passes a cue.
        RapidFlashOut("Cyan1@10", luxTime, false, "smooth_rollover07");

        RapidFlashOut("Magenta1@10", luxTime + 0.05f, false, "smooth_rollover07");

        RapidFlashOut("Reddy1@10", luxTime + 0.1f, false, "smooth_rollover07");

        RapidFlashOut("Magenta3@10", luxTime + 0.15f, false, "smooth_rollover07");

        RapidFlashOut("Pinky3@10", luxTime + 0.2f, false, "smooth_rollover07");

        RapidFlashOut("Green2@10", luxTime + 0.25f, false, "smooth_rollover07");

        RapidFlashOut("Pinky1@10", luxTime + 0.3f, false, "smooth_rollover07");

        RapidFlashOut("Jane@10", luxTime + 0.35f, false, "smooth_rollover07");

        RapidFlashOut("Green3@10", luxTime + 0.4f, false, "smooth_rollover07");

        RapidFlashOut("Cyan2@10", luxTime + 0.45f, false, "smooth_rollover07");

        RapidFlashOut("Reddy2@10", luxTime + 0.5f, false, "smooth_rollover07");

        RapidFlashOut("Pinky2@10", luxTime + 0.55f, false, "smooth_rollover07");

        RapidFlashOut("Magenta2@10", luxTime + 0.6f, false, "smooth_rollover07");

        RapidFlashOut("Green1@10", luxTime + 0.65f, false, "smooth_rollover07");

        RapidFlashOut("Reddy3@10", luxTime + 0.7f, false, "smooth_rollover07");

        RapidFlashOut("Maroon1@10", luxTime + 0.75f, false, "smooth_rollover07");

        RapidFlashOut("Cyan3@10", luxTime + 0.8f, false, "smooth_rollover07");
        RapidFlashOut("Cynthia@10", luxTime + 0.85f, false, "smooth_rollover07");

        RapidFlashOut("Claire@10", luxTime + 0.9f, false, "smooth_rollover07");

        luxTime += 2f;
        // At 3.4 the blind closes and the trash and janitor arrive. Chef@10 is hidden 0.1 later.
        UpBounceFadeIn("KitchenBlind@11", luxTime, "ShutterClose");
        JustShow("Chef@10", luxTime + 0.1f, false);
        UpBounceFadeIn("Trash@11", luxTime, "smooth_rollover02");
        UpBounceFadeIn("Janitor@11", luxTime);
        luxTime += 0.5f;
        UpBounceFadeIn("BoardBlue@11", luxTime, "smooth_rollover02");
        UpBounceFadeIn("LEDText@11", luxTime);

        luxTime += 2.5f;
        UpBounceFadeIn("Jane@11", luxTime, "smooth_rollover02");

        UpBounceFadeIn("Trophies@11", luxTime + 0.2f, "smooth_rollover02");

        UpBounceFadeIn("Scores@11", luxTime + 0.4f, "smooth_rollover02");
        luxTime += 1.2f;

        // The kids arrive in reverse numeric order, Kid6 at 7.6 through Kid1 at 8.6. The callback
        // fires at Kid1's start offset.
        UpBounceFadeIn("Kid6@11", luxTime, "smooth_rollover02");

        UpBounceFadeIn("Kid5@11", luxTime + 0.2f, "smooth_rollover02");

        UpBounceFadeIn("Kid4@11", luxTime + 0.4f, "smooth_rollover02");

        UpBounceFadeIn("Kid3@11", luxTime + 0.6f, "smooth_rollover02");

        UpBounceFadeIn("Kid2@11", luxTime + 0.8f, "smooth_rollover02");

        UpBounceFadeIn("Kid1@11", luxTime + 1f, "smooth_rollover02");
        luxTime ++;


        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Clears scene 11 in three waves (0, 1, 2), then brings in the filming scene. The LED text and
    /// scores are swapped by fading in the scene 12 version 0.1 before the scene 11 version flashes
    /// out.
    /// </summary>
    void DoElevenToTwelve(Action Callback)
    {
        float luxTime = 0;

        RapidFlashOut("Jane@11", luxTime, false, "smoke_whoosh_13");
        RapidFlashOut("Kid1@11", luxTime);
        RapidFlashOut("Kid2@11", luxTime);
        RapidFlashOut("Kid3@11", luxTime);
        RapidFlashOut("Kid4@11", luxTime);
        RapidFlashOut("Kid5@11", luxTime);
        RapidFlashOut("Kid6@11", luxTime);
        luxTime ++;
        RapidFlashOut("Trophies@11", luxTime, false, "smoke_whoosh_12");
        luxTime ++;
        RapidFlashOut("Trash@11", luxTime, false, "smoke_whoosh_14");
        RapidFlashOut("Janitor@11", luxTime);

        // FilmingScreen@12 passes no cue.
        UpBounceFadeIn("FilmingScreen@12", luxTime + 0.4f);

        UpBounceFadeIn("FilmCrew@12", luxTime + 0.8f, "smooth_rollover02");

        UpBounceFadeIn("Cynthia@12", luxTime + 1.2f, "smooth_rollover02");

        UpBounceFadeIn("Claire@12", luxTime + 1.4f, "smooth_rollover02");

        luxTime += 1.5f;
        // The new text arrives at 3.5 and the old one leaves at 3.6. The scores follow the same
        // pattern at 5.5 and 5.6.
        UpBounceFadeIn("LEDText@12", luxTime, "smooth_rollover02");
        RapidFlashOut("LEDText@11", luxTime + 0.1f);

        luxTime += 2f;
        UpBounceFadeIn("Scores@12", luxTime, "smooth_rollover02");
        RapidFlashOut("Scores@11", luxTime + 0.1f);
        luxTime ++;
        // The callback fires at 6.5, one second after the score swap.
        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }
    /// <summary>
    /// Clears the filming scene at 0, then fades in Cynthia and Claire at 1.0 and 1.4 and Newgirl
    /// at 2.8. The callback fires at Newgirl's start.
    /// </summary>
    void DoTwelveToThirteen(Action Callback)
    {
        float luxTime = 0;
        RapidFlashOut("FilmingScreen@12", luxTime, false, "smoke_whoosh_12");
        RapidFlashOut("FilmCrew@12", luxTime);
        RapidFlashOut("Cynthia@12", luxTime);
        RapidFlashOut("Claire@12", luxTime);

        luxTime ++;
        UpBounceFadeIn("Cynthia@13", luxTime, "smooth_rollover02");

        UpBounceFadeIn("Claire@13", luxTime + 0.4f, "smooth_rollover02");

        UpBounceFadeIn("Newgirl@13", luxTime + 1.8f, "smooth_rollover02");
        luxTime += 1.8f;

        StartCoroutine(CallThisMethodInSeconds(Callback, luxTime));
    }

    #region FS50 Transition
    /// <summary>
    /// Returns the cached instance, searching the scene when the cache is null. Unity's null
    /// comparison also treats a destroyed object as null, which triggers a fresh search. When no
    /// instance exists, it returns null and searches again on the next call.
    /// </summary>
    public static AthleteTransitionController Get()
    {
        if (instance == null)
            instance = FindObjectOfType<AthleteTransitionController>();
        return instance;
    }

    /// <summary>
    /// Removes scene 5's characters, spectators and scores and starts the kitchen blind closing.
    /// All of these are scheduled at offset 0 or the method's default.
    /// </summary>
    public void MidnightBargain(bool rapid = false)
    {
        var oldFlash = InitialSetupFlag;
        // InitialSetupFlag is overridden with rapid only while these calls are made, then the
        // caller's value is restored. Any delayed work that reads the flag later sees the restored
        // value.
        InitialSetupFlag = rapid;
        Debug.Log("Doing the Midnight Bargain");
        RapidFlashOut("Claire@5", 0, false, "smoke_whoosh_12");
        RapidFlashOut("Jane@5");
        RapidFlashOut("Cynthia@5");
        RapidFlashOut("Spectator1@5");
        RapidFlashOut("Spectator2@5");
        RapidFlashOut("Spectator3@5");
        RapidFlashOut("Spectator4@5");
        RapidFlashOut("Scores@5");

        // The blind is faded in at offset 0. DoFiveToSix separately schedules a KitchenBlind@8
        // flash-out at offset 0 right after this call.
        UpBounceFadeIn("KitchenBlind@8", 0, "ShutterClose");
        InitialSetupFlag = oldFlash;

    }

    /// <summary>
    /// Moves every sprite in SpriteLookup onto the sorting layer named "Overlay", then hides the
    /// base background and its four edge pieces. Those five keys must exist.
    /// </summary>
    public void SetToEnderFifty()
    {
        foreach (var sr in SpriteLookup.Values)
        {
            // The layer name is resolved once for each sprite. SortingLayer.NameToID is a lookup
            // by name.
            sr.sortingLayerID = SortingLayer.NameToID("Overlay");

        }
        // Only the background renderers are disabled. Their sorting layer was already changed by
        // the loop above.
        SpriteLookup["BaseBackground@0"].enabled = false;
        SpriteLookup["BaseBackground@0-LEFT"].enabled = false;
        SpriteLookup["BaseBackground@0-RIGHT"].enabled = false;
        SpriteLookup["BaseBackground@0-TOP"].enabled = false;
        SpriteLookup["BaseBackground@0-BOTTOM"].enabled = false;

    }

    #endregion

    #region End Credits
    /// <summary>
    /// Runs the end-credits scenes as a series of steps, each ending at a yield return 0. Under
    /// StartCoroutine each step lasts one frame, while a caller driving MoveNext itself advances
    /// one step per call. All animations inside a step use offset 0 or a short fixed delay.
    /// </summary>
    public IEnumerator ProgressCreditAnim()
    {

        Debug.Log("initial pre");
        // The first step only logs. Nothing is shown until the second advance.
        yield return 0;
        Debug.Log("Initial psot");
        JustShow("Jane@50", 0.05f);
        JustShow("Claire@50", 0.05f);
        JustShow("Cynthia@50", 0.05f);
        JustShow("LockersAndBench@2", 0.05f);
        JustShow("ChangingRoom@2", 0.05f);
        // Board@2 is forced above the scene 50 sprites by a sorting override of 200.
        var ubfi50 = UpBounceFadeIn("Board@2", 0f, "smooth_rollover02");
        ubfi50.SortingOrderOverride = 200;

        yield return 0;
        // Each character is swapped by fading in the next-numbered sprite and flashing out the
        // previous one in the same step.
        UpBounceFadeIn("Jane@51", 0, "smooth_rollover02");
        RapidFlashOut("Jane@50");
        UpBounceFadeIn("Claire@51", 0);
        RapidFlashOut("Claire@50");
        UpBounceFadeIn("Cynthia@51", 0);
        RapidFlashOut("Cynthia@50");
        yield return 0;
        UpBounceFadeIn("Jane@52", 0, "smooth_rollover02");
        RapidFlashOut("Jane@51");
        yield return 0;
        UpBounceFadeIn("Jane@53", 0, "smooth_rollover02");
        RapidFlashOut("Jane@52");
        yield return 0;
        RapidFlashOut("Jane@53");
        RapidFlashOut("Claire@51");
        RapidFlashOut("Cynthia@51");
        RapidFlashOut("LockersAndBench@2");
        RapidFlashOut("ChangingRoom@2");
        RapidFlashOut("Board@2");
        yield return 0;
        yield return 0;
        UpBounceFadeIn("CafeBG@55", 0, "smooth_rollover02");
        UpBounceFadeIn("CafeDoor@55", 0);
        UpBounceFadeIn("Jane@55", 0);
        UpBounceFadeIn("Coworker@55", 0);
        UpBounceFadeIn("TV@55", 0);
        UpBounceFadeIn("Regulars@55", 0);
        yield return 0;
        UpBounceFadeIn("Claire@56", 0, "smooth_rollover02");
        UpBounceFadeIn("Cynthia@56", 0);
        yield return 0;
        // These flash-outs pass true for the third argument, while most other calls in this file
        // pass false or omit it.
        RapidFlashOut("Jane@55", 0, true);
        RapidFlashOut("Regulars@55", 0, true);
        RapidFlashOut("Claire@56");
        RapidFlashOut("Cynthia@56");
        UpBounceFadeIn("Claire@57", 0, "smooth_rollover02");
        UpBounceFadeIn("Cynthia@57", 0);
        UpBounceFadeIn("Regulars@57", 0);
        UpBounceFadeIn("Jane@57", 0);
        UpBounceFadeIn("Coworker@57", 0);
        yield return 0;
        RapidFlashOut("Claire@57", 0, true);
        RapidFlashOut("Cynthia@57", 0, true);
        RapidFlashOut("Regulars@57", 0, true);
        RapidFlashOut("Coworker@57", 0, true);
        RapidFlashOut("Jane@57", 0, true);
        RapidFlashOut("Coworker@55", 0, true);
        UpBounceFadeIn("Jane@58", 0, "smooth_rollover02");
        UpBounceFadeIn("CoworkerGettingAutograph@58", 0);
        UpBounceFadeIn("Claire@58", 0);
        UpBounceFadeIn("Cynthia@58", 0);
        yield return 0;
        RapidFlashOut("CoworkerGettingAutograph@58", 0, false);
        RapidFlashOut("Jane@58", 0, true);
        RapidFlashOut("Claire@58", 0, true);
        RapidFlashOut("Cynthia@58", 0, true);
        UpBounceFadeIn("Jane@59", 0, "smooth_rollover02");
        UpBounceFadeIn("Claire@59", 0);
        UpBounceFadeIn("Cynthia@59", 0);
        yield return 0;
        RapidFlashOut("Claire@59", 0, true);
        RapidFlashOut("Cynthia@59", 0, true);
        RapidFlashOut("Jane@59", 0, true);
        UpBounceFadeIn("Officials@60", 0, "smooth_rollover02");
        UpBounceFadeIn("Jane@60", 0);
        UpBounceFadeIn("TV@60", 0);
        yield return 0;
        // DOFade is DOTween's tween of the renderer's alpha to 0 over 0.2 s. It leaves these
        // sprites at alpha 0, which is why some of them are reset with SetA(1) before they are
        // reused.
        SpriteLookup["CafeBG@55"].DOFade(0, 0.2f);
        SpriteLookup["CafeDoor@55"].DOFade(0, 0.2f);
        SpriteLookup["TV@55"].DOFade(0, 0.2f);
        SpriteLookup["Officials@60"].DOFade(0, 0.2f);
        SpriteLookup["Jane@60"].DOFade(0, 0.2f);
        SpriteLookup["TV@60"].DOFade(0, 0.2f);
        yield return 0;
        UpBounceFadeIn("Scoreboard@61", 0, "smooth_rollover02");
        UpBounceFadeIn("Clinic@61", 0);
        UpBounceFadeIn("Doctor@61", 0);
        UpBounceFadeIn("Official@61", 0);
        UpBounceFadeIn("GreenDiver@61", 0);
        UpBounceFadeIn("MagentaDiver@61", 0);
        UpBounceFadeIn("PinkDiver@61", 0);
        UpBounceFadeIn("RedDiver@61", 0);
        UpBounceFadeIn("Claire@61", 0);
        UpBounceFadeIn("Cynthia@61", 0);
        UpBounceFadeIn("Jane@61", 0);
        // Fades in all seven score sprites in the same step as the clinic scene.
        UBFAllScores();
        yield return 0;

        float moveWait = 0.05f;
        float nextPhaseWait = 0.3f;
        // The doctor's step is scaled by the diorama's x scale, so a PuzzleDiorama must exist in
        // the scene. With scale 2, each step moves the doctor 0.24 to the left.
        float moveMod = FindObjectOfType<PuzzleDiorama>().transform.localScale.x;

        RapidFlashOut("GreenDiver@61");
        // This runs once in each of the six elimination rounds, for a total shift of 0.72 times
        // moveMod.
        SpriteLookup["Doctor@61"].transform.Translate(-0.12f * moveMod, 0, 0);
        // Each round re-bounces the scoreboard one step before the scores are reordered.
        PopScoreboard();
        
        yield return 0;
        // In each round the newly eliminated diver's score takes slot 7 and every earlier score
        // moves up one slot. Scores not yet placed keep their scene positions. After round 1,
        // Green is 7, Red is 6 and Jane is 5. After round 6, Jane reaches slot 1.
        SetScoreboardPosition("JaneScore@61", 5);
        SetScoreboardPosition("RedScore@61", 6);
        SetScoreboardPosition("GreenScore@61", 7);
        // The fail markers count down with the rounds, from Fail6@62 in round 1 to Fail1@62 in
        // round 6.
        JustShow("Fail6@62", 0);

        yield return 0;
        SpriteLookup["Doctor@61"].transform.Translate(-0.12f * moveMod, 0, 0);
        
        RapidFlashOut("MagentaDiver@61",0);
        PopScoreboard();
        yield return 0;
        
        
        SetScoreboardPosition("RedScore@61", 4);
        SetScoreboardPosition("JaneScore@61", 5);
        SetScoreboardPosition("GreenScore@61", 6);
        SetScoreboardPosition("MagentaScore@61", 7);
        JustShow("Fail5@62", 0);

        yield return 0;
        SpriteLookup["Doctor@61"].transform.Translate(-0.12f * moveMod, 0, 0);
        
        RapidFlashOut("PinkDiver@61",0);
        PopScoreboard();
        yield return 0;
        
        
        SetScoreboardPosition("RedScore@61", 3);
        SetScoreboardPosition("JaneScore@61", 4);
        SetScoreboardPosition("GreenScore@61", 5);
        SetScoreboardPosition("MagentaScore@61", 6);
        SetScoreboardPosition("PinkScore@61", 7);
        JustShow("Fail4@62", 0);


        yield return 0;
        SpriteLookup["Doctor@61"].transform.Translate(-0.12f * moveMod, 0, 0);
        
        RapidFlashOut("RedDiver@61",0);
        PopScoreboard();
        yield return 0;
        
        
        SetScoreboardPosition("JaneScore@61", 3);
        SetScoreboardPosition("GreenScore@61", 4);
        SetScoreboardPosition("MagentaScore@61", 5);
        SetScoreboardPosition("PinkScore@61", 6);
        SetScoreboardPosition("RedScore@61", 7);
        JustShow("Fail3@62", 0);

        yield return 0;
        SpriteLookup["Doctor@61"].transform.Translate(-0.12f * moveMod, 0, 0);
        
        RapidFlashOut("Cynthia@61",0);
        PopScoreboard();
        yield return 0;
        
        
        SetScoreboardPosition("JaneScore@61", 2);
        SetScoreboardPosition("GreenScore@61", 3);
        SetScoreboardPosition("MagentaScore@61", 4);
        SetScoreboardPosition("PinkScore@61", 5);
        SetScoreboardPosition("RedScore@61", 6);
        SetScoreboardPosition("CynthiaScore@61", 7);
        JustShow("Fail2@62", 0);

        yield return 0;
        SpriteLookup["Doctor@61"].transform.Translate(-0.12f * moveMod, 0, 0);
        
        RapidFlashOut("Claire@61");
        PopScoreboard();
        yield return 0;
        
        
        SetScoreboardPosition("JaneScore@61", 1);
        SetScoreboardPosition("GreenScore@61", 2);
        SetScoreboardPosition("MagentaScore@61", 3);
        SetScoreboardPosition("PinkScore@61", 4);
        SetScoreboardPosition("RedScore@61", 5);
        SetScoreboardPosition("CynthiaScore@61", 6);
        SetScoreboardPosition("ClaireScore@61", 7);
        JustShow("Fail1@62", 0);
        yield return 0;
        RapidFlashOut("Jane@61");
        RapidFlashOut("Official@61");
        RapidFlashOut("Doctor@61");
        UpBounceFadeIn("Official@62", 0, "smooth_rollover02");
        UpBounceFadeIn("Jane@62", 0);
        yield return 0;
        SpriteLookup["Clinic@61"].DOFade(0, 0.2f);
        SpriteLookup["Official@62"].DOFade(0, 0.2f);
        SpriteLookup["Jane@62"].DOFade(0, 0.2f);
        SpriteLookup["Scoreboard@61"].DOFade(0, 0.2f);
        SpriteLookup["ClaireScore@61"].DOFade(0, 0.2f);
        SpriteLookup["CynthiaScore@61"].DOFade(0, 0.2f);
        SpriteLookup["PinkScore@61"].DOFade(0, 0.2f);
        SpriteLookup["MagentaScore@61"].DOFade(0, 0.2f);
        SpriteLookup["GreenScore@61"].DOFade(0, 0.2f);
        SpriteLookup["RedScore@61"].DOFade(0, 0.2f);
        SpriteLookup["JaneScore@61"].DOFade(0, 0.2f);
        SpriteLookup["Fail1@62"].DOFade(0, 0.2f);
        SpriteLookup["Fail2@62"].DOFade(0, 0.2f);
        SpriteLookup["Fail3@62"].DOFade(0, 0.2f);
        SpriteLookup["Fail4@62"].DOFade(0, 0.2f);
        SpriteLookup["Fail5@62"].DOFade(0, 0.2f);
        SpriteLookup["Fail6@62"].DOFade(0, 0.2f);

        yield return 0;
        // CafeBG@55 was faded to alpha 0 earlier, and Coworker@55 was flashed out. Both are set
        // back to full alpha before fading in again, and CafeDoor@55 gets the same treatment in
        // the next step.
        SpriteLookup["CafeBG@55"].SetA(1);
        SpriteLookup["Coworker@55"].SetA(1);
        UpBounceFadeIn("CafeBG@55", 0, "smooth_rollover02");
        UpBounceFadeIn("Regulars@55", 0);
        UpBounceFadeIn("Coworker@55", 0);
        UpBounceFadeIn("Jane@63", 0);
        UpBounceFadeIn("ChasingJournalists@63", 0);
        yield return 0;
        SpriteLookup["CafeDoor@55"].SetA(1);
        UpBounceFadeIn("CafeDoor@55", 0);
        UpBounceFadeIn("ConfusedJournalists@64", 0);
        RapidFlashOut("ChasingJournalists@63");
        UpBounceFadeIn("Jane@64", 0, "smooth_rollover02");
        RapidFlashOut("Jane@63");
        UpBounceFadeIn("Coworker@64", 0);
        RapidFlashOut("Coworker@55");
        UpBounceFadeIn("Regulars@64", 0);
        RapidFlashOut("Regulars@55");
        yield return 0;
        RapidFlashOut("Jane@64");
        RapidFlashOut("Coworker@64");
        RapidFlashOut("Regulars@64");
        RapidFlashOut("ConfusedJournalists@64");
        UpBounceFadeIn("Regulars@55", 0, "smooth_rollover02");
        UpBounceFadeIn("Coworker@55", 0);
        UpBounceFadeIn("Jane@55", 0);
        UpBounceFadeIn("MedalOnWall@65", 0);
        yield return 0;
    }

    /// <summary>
    /// Places a score sprite in a vertical list of slots, where slot 1 is at local y 0.505 and each
    /// further slot is 0.14 lower.
    /// </summary>
    void SetScoreboardPosition(string scorename, int pos)
    {
        var scoreBase = new Vector3(0.86f, 0.505f, 0);
        var distAmt = -0.14f;
        var posMod = pos - 1;

        // For slot 7, posMod is 6 and y is 0.505 − 0.84 = −0.335. Slot 0 or a negative slot lands
        // above the list, because there is no clamping.
        var scorePos = scoreBase + (Vector3.up * (distAmt * posMod));

        // The whole local position is replaced, so x becomes 0.86 and z becomes 0 whatever they
        // were before.
        SpriteLookup[scorename].transform.localPosition = scorePos;
    }

    /// <summary>
    /// Bounces the credits scoreboard in again with sorting override 200, then enables its renderer
    /// directly.
    /// </summary>
    void PopScoreboard()
    {
        var ubf = UpBounceFadeIn("Scoreboard@61", 0, "smooth_rollover02");
        ubf.SortingOrderOverride = 200;
        SpriteLookup["Scoreboard@61"].enabled = true;
    }

    /// <summary>
    /// Fades in all seven credit score sprites at offset 0, with a cue on the first call only.
    /// </summary>
    void UBFAllScores()
    {
        UpBounceFadeIn("GreenScore@61", 0, "smooth_rollover02");
        UpBounceFadeIn("MagentaScore@61", 0);
        UpBounceFadeIn("PinkScore@61", 0);
        UpBounceFadeIn("RedScore@61", 0);
        UpBounceFadeIn("ClaireScore@61", 0);
        UpBounceFadeIn("CynthiaScore@61", 0);
        UpBounceFadeIn("JaneScore@61", 0);
    }

    /// <summary>
    /// Flashes out the same seven score sprites at offset 0, in the same order UBFAllScores fades
    /// them in.
    /// </summary>
    void FlashoutAllScore()
    {
        RapidFlashOut("GreenScore@61", 0);
        RapidFlashOut("MagentaScore@61", 0);
        RapidFlashOut("PinkScore@61", 0);
        RapidFlashOut("RedScore@61", 0);
        RapidFlashOut("ClaireScore@61", 0);
        RapidFlashOut("CynthiaScore@61", 0);
        RapidFlashOut("JaneScore@61", 0);
    }
    #endregion
}
