/*
 * Animates a staged scene through successive stages by showing and hiding sprites found by string
 * key in the inherited SpriteLookup, where each key carries its stage after an "@". Each
 * transition method keeps a local float timeLine, in seconds, that it advances step by step and
 * passes as the start offset of each effect, so later entries begin later. Init fills the
 * inherited StateSetters table with these methods before base.Init runs, then jumps straight to
 * CurrentState. InitialSetupFlag is shared state: while it is set, thud sounds and particles are
 * skipped and FinishTransition calls its callback at once. Later stages are driven by public
 * methods outside the table, by the ProgressCreditAnim enumerator and by SetToEnderFifty.
 */
using Assets.Scripts;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlchemistTransitionController : TransitionController
{
    /// <summary>
    /// Cached by Get; no other shown code assigns it.
    /// </summary>
    public static AlchemistTransitionController instance = null;

    /// <summary>
    /// The table index is not the stage number in a setter's name. For example, index 6 holds
    /// DoFourToFive and index 10 holds DoSixToSeven. Indices 5, 8 and 9 get null, and 13 and 14
    /// share NullSetter.
    /// </summary>
    public override void Init()
    {
        StateSetters[0] = DoZero;
        StateSetters[1] = DoZeroToOne;
        StateSetters[2] = DoOneToTwo;
        StateSetters[3] = DoTwoToThree;
        StateSetters[4] = DoThreeToFour;
        StateSetters[5] = null;
        StateSetters[6] = DoFourToFive;
        StateSetters[7] = DoFiveToSix;
        StateSetters[8] = null;
        StateSetters[9] = null;
        StateSetters[10] = DoSixToSeven;
        StateSetters[11] = DoSevenToEight;
        StateSetters[12] = DoEightToNine;
        StateSetters[13] = NullSetter;
        StateSetters[14] = NullSetter;

        // The table is fully populated before the base Init runs.
        base.Init();

        //Edit the study portrait so it appears above the circle
        if(SpriteLookup.ContainsKey("StudyPortrait@9"))
        {
            var spriteRenderer = SpriteLookup["StudyPortrait@9"];
            // Relative change: it lowers the sprite's existing order by 10 rather than setting a
            // fixed value.
            spriteRenderer.sortingOrder -= 10;
        }

        // Runs last, after the setters and the portrait's sorting order are in place.
        SkipToStateAndRemoveSetupFlag(CurrentState);
    }

    /// <summary>
    /// Resets the scene to stage 0 in a single pass over SpriteLookup. Each entry runs through
    /// three independent checks. Unlike the other setters, it never invokes Callback.
    /// </summary>
    void DoZero(System.Action Callback)
    {
        foreach(var data in SpriteLookup)
        {
            // A substring test, not a suffix test. Any key containing "@0", including
            // "forest@0-LEFT", stays enabled, and every other renderer is turned off.
            if(!data.Key.Contains("@0"))
            {
                data.Value.enabled = false;
            }

            // The SpecialSign@1 renderer is hidden by the check above, but it still gets +200
            // sortingOrder and a 2-unit move toward -z. Because these are += and Translate, both
            // add up again each time DoZero runs.
            if(data.Key.Contains("SpecialSign@1"))
            {
                var spriteRenderer = data.Value;
                spriteRenderer.sortingOrder += 200;
                data.Value.transform.Translate(0, 0, -2);
            }

            // Absolute assignments, so repeating this is harmless. The z value mirrors the order:
            // 96 maps to -0.96.
            if(data.Key.Contains("Cat@8"))
            {
                data.Value.sortingOrder = 96;
                data.Value.transform.SetLocalZ(-0.96f);
            }
        }
    }

    /// <summary>
    /// Timeline trace: PathToShop at 0, ShopFloor at 0.6, potions from 2.6 to 3.3 in 0.1 s steps,
    /// CleoPlusTent and Cat at 3.8, Alchemist at 4.2, SpecialSign at 5.2. The callback is then
    /// scheduled for 5.2.
    /// </summary>
    void DoZeroToOne(System.Action Callback)
    {
        float timeLine = 0;
        AlphaRampClipIn("PathToShop@1", timeLine, 0.6f, "DirtShovelMod", 1f);

        timeLine += 0.6f;

        // The returned renderer is captured so the delayed lambda below can read its bounds when
        // it fires.
        var floor = LowerClipIn("ShopFloor@1", timeLine, LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f).WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f), null);

        //Play thud sound effect after a delay
        if(!InitialSetupFlag)
        {
            // The 1.45 s delay counts from this call, not from timeLine. The floor starts at 0.6,
            // so the thud lands 0.85 s into its clip-in.
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                //Play the little spray of stuff
                var pos = new Vector3(floor.bounds.center.x + 0.3f, floor.bounds.min.y - 0.1f, 0f);
                var particles = GameObject.Instantiate(BossMan.Get().TouchdownParticles);
                particles.transform.position = pos;


                Jukebox.Get().Play("JustThud");
            }, 1.45f));

        }

        timeLine += 2f;

        // Only the first potion passes a sound name and the trailing 0.6 argument; the other seven
        // use the method's defaults.
        UpBounceFadeIn("ShelfPotion1@1", timeLine, "PotionArrival", 0.6f);
        UpBounceFadeIn("ShelfPotion2@1", timeLine + 0.1f);
        UpBounceFadeIn("ShelfPotion3@1", timeLine + 0.2f);
        UpBounceFadeIn("ShelfPotion4@1", timeLine + 0.3f);
        UpBounceFadeIn("ShelfPotion5@1", timeLine + 0.4f);
        UpBounceFadeIn("ShelfPotion6@1", timeLine + 0.5f);
        UpBounceFadeIn("ShelfPotion7@1", timeLine + 0.6f);
        UpBounceFadeIn("ShelfPotion8@1", timeLine + 0.7f);

        timeLine += 1.2f;

        UpBounceFadeIn("CleoPlusTent@1", timeLine, "smooth_rollover02");
        UpBounceFadeIn("Cat@1", timeLine);
        UpBounceFadeIn("Alchemist@1", timeLine + 0.4f, "smooth_rollover10");

        timeLine += 1.4f;

        this.JustShow("SpecialSign@1", timeLine, true);

        FinishTransition(timeLine, Callback);
    }

    /// <summary>
    /// Common exit for setters that respect setup mode. During initial setup, the callback runs
    /// synchronously so a skip-to-state chain does not wait out each animation. Otherwise it is
    /// delayed by the full timeLine. Several setters below schedule their callback directly
    /// instead, so they wait even during setup.
    /// </summary>
    void FinishTransition(float timeLine, System.Action Callback)
    {
        if(InitialSetupFlag)
        {
            Callback();
        }
        else
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, timeLine));
        }
    }

    /// <summary>
    /// Starts at 0.2 s. The three flash-outs land at 0.2, 0.6 and 1.0, plants at 1.8, and stairs
    /// and kitchen at 2.4 with the thud at 3.0. Door comes at 3.4, then Tent, Cleo and Bush at 3.6,
    /// 3.8 and 4.0, Table and Cat at 4.6, and Alchemist and HappyCustomers at 5.2. The callback is
    /// also scheduled for 5.2, the moment those last two start.
    /// </summary>
    void DoOneToTwo(System.Action Callback)
    {
        float timeLine = 0.2f;
        RapidFlashOut("Alchemist@1", timeLine, false, "smoke_whoosh_12");
        RapidFlashOut("CleoPlusTent@1", timeLine + 0.4f, false, "smoke_whoosh_13");
        RapidFlashOut("Cat@1", timeLine + 0.8f, false, "smoke_whoosh_14");
        timeLine += 1.6f;

        //Plants come out of the ground
        UpBounceFadeIn("Plants@2", timeLine, "Grow1", 0.6f);
        timeLine += 0.6f;

        //Kitchen pops up
        SimpleFadeIn("ShopStairs@2", timeLine, SimpleFadeInParams.Create().WithFadeInTime(0.6f).WithFlashHoldTime(0.6f).WithFadeOutTime(0.5f));
        // The returned value is stored but not read in this method.
        var kitchenInfo = LowerClipIn("Kitchen@2", timeLine, LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f).WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f), null);

        //Play thud sound effect after a delay
        if(!InitialSetupFlag)
        {
            // Unlike DoZeroToOne, this delay is timeLine + 0.6, so it tracks the Kitchen clip-in
            // start of 2.4 and fires at 3.0.
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().Play("JustThud");

            }, timeLine + 0.6f));
        }

        timeLine += 1f;

        UpBounceFadeIn("KitchenDoor@2", timeLine, "smooth_rollover07");
        timeLine += 0.2f;
        UpBounceFadeIn("Tent@2", timeLine, "smooth_rollover07");
        UpBounceFadeIn("Cleo@2", timeLine + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Bush@2", timeLine + 0.4f, "smooth_rollover07");
        timeLine += 0.8f;
        UpBounceFadeIn("Table@2", timeLine + 0.2f, "smooth_rollover10");
        UpBounceFadeIn("Cat@2", timeLine + 0.2f);
        timeLine += 0.8f;
        UpBounceFadeIn("Alchemist@2", timeLine, "smooth_rollover02");
        UpBounceFadeIn("HappyCustomers@2", timeLine);

        FinishTransition(timeLine, Callback);
    }

    /// <summary>
    /// Timeline: flash-outs at 0, Study clip-in at 0.6 with the thud at 1.2, then Tent swap at 2.2
    /// and Bush@3 at 2.6. Study furniture follows at 3.0 to 3.2, Oven at 4.0, Plants and Spade at
    /// 5.2 and 5.4, and Cleo at 6.4. The callback fires at 7.0.
    /// </summary>
    void DoTwoToThree(System.Action Callback)
    {
        float timeLine = 0;
        RapidFlashOut("Cleo@2", timeLine, false, "smoke_whoosh_14");
        RapidFlashOut("Alchemist@2", timeLine);
        RapidFlashOut("HappyCustomers@2", timeLine);

        timeLine += 0.6f;

        //Study pops up
        var studyInfo = LowerClipIn("Study@3", timeLine, LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.7f).WithJumpTime(0.6f).WithFlashHoldTime(0.8f).WithJumpHeight(0.11f), null);

        //Play thud sound effect after a delay
        if(!InitialSetupFlag)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().Play("JustThud");

            }, timeLine + 0.6f));
        }

        // Both followers run for 1.6 s from 0.6. The timeLine += 1.6 below makes the Tent swap
        // happen at 2.2, exactly when following ends.
        AddClipFollower("Tent@2", "Study@3", timeLine, 1.6f);
        AddClipFollower("Bush@2", "Study@3", timeLine, 1.6f);

        timeLine += 1.6f;

        // Tent@2 is turned off and Tent@3 on at the same offset, so the stage-3 tent replaces the
        // one that followed the study clip-in. The extra 10 applies only to Tent@3.
        JustShow("Tent@2", timeLine, false);
        JustShow("Tent@3", timeLine, true, 10);

        timeLine += 0.4f;

        UpBounceFadeIn("Bush@3", timeLine, "smooth_rollover02");

        timeLine += 0.4f;

        UpBounceFadeIn("StudyTable@3", timeLine, "smooth_rollover02");
        UpBounceFadeIn("StudyChair@3", timeLine + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("StudyBookcase@3", timeLine + 0.2f, "smooth_rollover02");

        timeLine += 1f;

        UpBounceFadeIn("Oven@3", timeLine, "smooth_rollover02");

        timeLine += 1f;

        UpBounceFadeIn("Plants@3", timeLine + 0.2f, "Grow2");
        UpBounceFadeIn("Spade@3", timeLine + 0.4f, "smooth_rollover02");

        timeLine += 1f;

        UpBounceFadeIn("Alchemist@3", timeLine + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Cleo@3", timeLine + 0.4f, "smooth_rollover02");

        timeLine += 1f;

        FinishTransition(timeLine, Callback);
    }

    /// <summary>
    /// Timeline: five flash-outs at 0, CleoRoom clip-in at 1.0 with the thud at 1.6, and CleoBed at
    /// 2.4. Bush and Vines come at 3.4 and 3.8, furniture and plants at 4.4 to 4.6, and Alchemist,
    /// Cleo and Cat at 6.4, 6.6 and 6.8. The callback fires at 7.4.
    /// </summary>
    void DoThreeToFour(System.Action Callback)
    {
        float timeLine = 0;
        RapidFlashOut("Cleo@3", timeLine, false, "smoke_whoosh_12");
        RapidFlashOut("Alchemist@3", timeLine);
        RapidFlashOut("Cat@2", timeLine);
        RapidFlashOut("Tent@3", timeLine);
        RapidFlashOut("Bush@3", timeLine);
        timeLine += 1f;

        // Uses shorter fade-out, jump and hold times and a lower jump height (0.08) than the other
        // clip-ins in this class.
        var backOfKitchen = LowerClipIn("CleoRoom@4", timeLine, LowerClipInParams.Create().WithClipInTime(0.3f).WithFadeInTime(0.4f).WithFadeOutTime(0.6f).WithJumpTime(0.4f).WithFlashHoldTime(0.3f).WithJumpHeight(0.08f), null);

        //Play thud sound effect after a delay
        if(!InitialSetupFlag)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().Play("JustThud");
            }, timeLine + 0.6f));
        }        

        timeLine += 1.4f;

        UpBounceFadeIn("CleoBed@4", timeLine, "smooth_rollover02");

        timeLine += 1f;

        UpBounceFadeIn("Bush@4", timeLine, "smooth_rollover02");
        UpBounceFadeIn("Vines@4", timeLine + 0.4f, "smooth_rollover02");

        timeLine += 1f;

        UpBounceFadeIn("Oven@4", timeLine, "smooth_rollover02");
        UpBounceFadeIn("Pinboard@4", timeLine + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("Plants@4", timeLine + 0.2f, "Grow3");

        timeLine += 1.8f;

        UpBounceFadeIn("Alchemist@4", timeLine + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Cleo@4", timeLine + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("Cat@4", timeLine + 0.6f, "smooth_rollover02");

        timeLine += 1.2f;
        FinishTransition(timeLine, Callback);
    }

    /// <summary>
    /// Timeline: flash-outs at 0, ClosedSign at 1.0, study items at 2.5, 2.7, 2.9 and 3.1, and
    /// Alchemist and Cat at 4.9. The plant swap comes at 6.0, Telescope at 7.5 and Cleo at 7.7. The
    /// callback fires at 10.0.
    /// </summary>
    void DoFourToFive(System.Action Callback)
    {
        float timeLine = 0;
        RapidFlashOut("Cleo@4", timeLine);
        RapidFlashOut("Alchemist@4", timeLine, false, "smoke_whoosh_12");
        RapidFlashOut("Cat@4", timeLine);
        timeLine += 1f;

        UpBounceFadeIn("ClosedSign@5", timeLine, "click_organic_nav_01");
        timeLine += 1.5f;

        //Update the studyroom
        SimpleFadeIn("StudyBookcase@5", timeLine, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.5f).WithFadeOutTime(0.4f), "smooth_rollover02");
        SimpleFadeIn("StudyCabinet@5", timeLine + 0.2f, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.5f).WithFadeOutTime(0.4f), "smooth_rollover02");
        SimpleFadeIn("StudyPaperStack@5", timeLine + 0.4f, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.5f).WithFadeOutTime(0.4f), "smooth_rollover02");
        SimpleFadeIn("StudyLamp@5", timeLine + 0.6f, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.5f).WithFadeOutTime(0.4f), "smooth_rollover02");

        UpBounceFadeIn("Alchemist@5", timeLine + 2.4f, "smooth_rollover02");
        UpBounceFadeIn("Cat@5", timeLine + 2.4f);
        timeLine += 3.5f;

        // Plants@5 fades in at the same offset that Plants@4 flashes out, so one replaces the
        // other with no gap.
        UpBounceFadeIn("Plants@5", timeLine, "Grow2");

        RapidFlashOut("Plants@4", timeLine);

        timeLine += 1.5f;

        UpBounceFadeIn("Telescope@5", timeLine, "smooth_rollover02");
        UpBounceFadeIn("Cleo@5", timeLine + 0.2f, "smooth_rollover02");

        // The two increments add 2.5 s after Cleo's start before the callback.
        timeLine += 1.5f;
        timeLine += 1f;

        //standard out
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, timeLine));
    }

    /// <summary>
    /// Timeline: darkener and cobwebs at 0, flash-outs at 1.0, and furniture at 2.0, 2.2, 2.4 and
    /// 2.6. Alchemist and Cat come at 3.6 and 3.7, the plant swap at 4.6 and Cleo at 5.6. The
    /// callback fires at 6.6.
    /// </summary>
    void DoFiveToSix(System.Action Callback)
    {
        float timeLine = 0;
        // Both use the default SimpleFadeInParams, unlike the tuned params used elsewhere.
        SimpleFadeIn("ShopDarkener@6", timeLine, SimpleFadeInParams.Create(), "smoke_whoosh_14");
        SimpleFadeIn("ShopCobwebs@6", timeLine, SimpleFadeInParams.Create());
        timeLine += 1f;

        RapidFlashOut("Cleo@5", timeLine);
        RapidFlashOut("Alchemist@5", timeLine, false, "smoke_whoosh_12");
        RapidFlashOut("Cat@5", timeLine);
        timeLine += 1f;

        UpBounceFadeIn("FirstFloorBookcase@6", timeLine, "smooth_rollover02");
        timeLine += 0.2f;

        UpBounceFadeIn("StudyPaperStack@6", timeLine, "smooth_rollover02");
        timeLine += 0.2f;

        UpBounceFadeIn("StudyCabinet@6", timeLine, "smooth_rollover02");
        timeLine += 0.2f;

        UpBounceFadeIn("StudyBookcase@6", timeLine, "smooth_rollover02");

        timeLine += 1f;

        UpBounceFadeIn("Alchemist@6", timeLine, "smooth_rollover02");
        UpBounceFadeIn("Cat@6", timeLine + 0.1f, "smooth_rollover02");

        timeLine += 1f;

        RapidFlashOut("Plants@5", timeLine);
        UpBounceFadeIn("Plants@6", timeLine, "fireball_flame_01");
        timeLine += 1f;

        UpBounceFadeIn("Cleo@6", timeLine, "smooth_rollover02");
        timeLine += 1f;
        FinishTransition(timeLine, Callback);
    }

    /// <summary>
    /// Timeline: characters out at 0, then ClosedSign, darkener and cobwebs out at 1.0.
    /// ShopCupboard comes at 2.0 and its plant at 2.6, PlateStorage at 2.6, CleoCabinet at 2.9,
    /// lights at 3.2, and characters at 3.8, 4.0 and 4.2. The callback fires at 5.8 without the
    /// setup-mode shortcut.
    /// </summary>
    void DoSixToSeven(System.Action Callback)
    {
        //Clear room of stuff
        float timeLine = 0;
        RapidFlashOut("Cleo@6", timeLine);
        RapidFlashOut("Cat@6", timeLine, false, "smoke_whoosh_13");
        RapidFlashOut("Alchemist@6", timeLine);
        timeLine += 1f;

        //Shut the door & reveal cupboard
        RapidFlashOut("ClosedSign@5", timeLine, false, "click_organic_nav_02");
        RapidFlashOut("ShopDarkener@6", timeLine);
        RapidFlashOut("ShopCobwebs@6", timeLine);
        timeLine += 1f;

        UpBounceFadeIn("ShopCupboard@7", timeLine, "smooth_rollover02");
        UpBounceFadeIn("ShopCupboardPlant@7", timeLine + 0.6f, "smooth_rollover02");
        timeLine += 0.6f;

        UpBounceFadeIn("PlateStorage@7", timeLine, "smooth_rollover02");
        timeLine += 0.3f;

        // This step uses the @8 key of this sprite while it runs in the 6-to-7 transition.
        UpBounceFadeIn("CleoCabinet@8", timeLine, "smooth_rollover02");
        timeLine += 0.3f;

        UpBounceFadeIn("CleoLights@7", timeLine, "smooth_rollover02");
        timeLine += 0.6f;

        UpBounceFadeIn("Alchemist@7", timeLine, "smooth_rollover02");
        UpBounceFadeIn("Cleo@7", timeLine + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Cat@7", timeLine + 0.4f, "smooth_rollover02");
        timeLine += 1f;

        timeLine += 1f;

        //standard out
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, timeLine));
    }

    /// <summary>
    /// Timeline: characters out at 0, then Cat, StudyBookcase, StudyPapers and Bookcase fade in at
    /// 1.0, 1.4, 1.8 and 2.2. Alchemist comes at 2.5, the painting at 4.0, Cleo at 4.2 and
    /// ClosedSign at 5.2. The callback fires at 6.0.
    /// </summary>
    void DoSevenToEight(System.Action Callback)
    {
        //Clear room of stuff
        float timeLine = 0;
        RapidFlashOut("Cleo@7", timeLine);
        RapidFlashOut("Cat@7", timeLine);
        RapidFlashOut("Alchemist@7", timeLine, false, "smoke_whoosh_14");

        timeLine += 1f;

        SimpleFadeIn("Cat@8", timeLine, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.6f).WithFadeOutTime(0.4f), "smooth_rollover02");
        SimpleFadeIn("StudyBookcase@8", timeLine + 0.4f, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.6f).WithFadeOutTime(0.4f), "smooth_rollover02");
        SimpleFadeIn("StudyPapers@8", timeLine + 0.8f, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.6f).WithFadeOutTime(0.4f), "smooth_rollover02");
        // This entry holds its flash 0.65 s, where the other three hold 0.6 s.
        SimpleFadeIn("Bookcase@8", timeLine + 1.2f, SimpleFadeInParams.Create().WithFadeInTime(0.2f).WithFlashHoldTime(0.65f).WithFadeOutTime(0.4f), "smooth_rollover02");
        timeLine += 1.5f;

        UpBounceFadeIn("Alchemist@8", timeLine, "smooth_rollover02");
        timeLine += 1.5f;

        UpBounceFadeIn("PaintingAboveBed@8", timeLine, "smooth_rollover02");
        UpBounceFadeIn("Cleo@8", timeLine + 0.2f, "smooth_rollover02");
        timeLine += 1f;

        //Back to closed
        UpBounceFadeIn("ClosedSign@5", timeLine + 0.2f, "click_organic_nav_01");
        timeLine += 1f;

        //standard out
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, timeLine));
    }

    /// <summary>
    /// Timeline: characters out at 0, Telescope@5 out at 0.6 and Telescope@9 in at 0.8. Cleo@9 and
    /// CleoDoor@6 come at 1.2, Alchemist at 2.8, the portrait at 4.6 and the photos at 5.6. The
    /// callback fires at 7.6.
    /// </summary>
    void DoEightToNine(System.Action Callback)
    {
        //Clear room
        float timeLine = 0;
        RapidFlashOut("Cleo@8", timeLine, false, "smoke_whoosh_13");
        RapidFlashOut("Alchemist@8", timeLine);
        timeLine += 0.6f;

        //Cleo opens telescope
        RapidFlashOut("Telescope@5", timeLine);
        UpBounceFadeIn("Telescope@9", timeLine + 0.2f, "click_organic_nav_02");
        UpBounceFadeIn("Cleo@9", timeLine + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("CleoDoor@6", timeLine + 0.6f);
        timeLine += 2f;

        UpBounceFadeIn("Alchemist@9", timeLine + 0.2f, "smooth_rollover02");
        timeLine += 2f;

        // This is the sprite whose sortingOrder Init lowers by 10.
        UpBounceFadeIn("StudyPortrait@9", timeLine, "smooth_rollover02");
        UpBounceFadeIn("KitchenPhotos@9", timeLine + 1f, "smooth_rollover02");
        timeLine += 2f;

        timeLine += 1f;

        //standard out
        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, timeLine));
    }

    /// <summary>
    /// This method and the four after it are public, take no callback and are not placed in
    /// StateSetters. Each one flashes out the previous Cleo/Alchemist pair at 0 and fades in the
    /// next stage's pair at 0.6.
    /// </summary>
    public void DoNineToTenSpecial()
    {
        //Clear room
        float timeLine = 0;
        RapidFlashOut("Cleo@9", timeLine, false, "smoke_whoosh_12");
        RapidFlashOut("Alchemist@9", timeLine);
        timeLine += 0.6f;

        SimpleFadeIn("Cleo@10", timeLine, SimpleFadeInParams.Create(), "smooth_rollover02");
        SimpleFadeIn("Alchemist@10", timeLine, SimpleFadeInParams.Create());
        timeLine += 0.6f;
    }

    public void DoTenToElevenSpecial()
    {
        //Clear room
        float timeLine = 0;
        RapidFlashOut("Cleo@10", timeLine);
        RapidFlashOut("Alchemist@10", timeLine);
        timeLine += 0.6f;

        SimpleFadeIn("Cleo@11", timeLine, SimpleFadeInParams.Create(), "smooth_rollover02");
        SimpleFadeIn("Alchemist@11", timeLine, SimpleFadeInParams.Create());
        timeLine += 0.6f;
    }

    public void DoElevenToTwelveSpecial()
    {
        //Clear room
        float timeLine = 0;
        RapidFlashOut("Cleo@11", timeLine);
        RapidFlashOut("Alchemist@11", timeLine);
        timeLine += 0.6f;

        // Cleo's entry plays a different sound here than the smooth_rollover02 used by the
        // neighbouring steps.
        SimpleFadeIn("Cleo@12", timeLine, SimpleFadeInParams.Create(), "CleoScreamEcho");
        SimpleFadeIn("Alchemist@12", timeLine, SimpleFadeInParams.Create(), "smooth_rollover02");
        timeLine += 0.6f;
    }

    public void DoTwelveToThirteenSpecial()
    {
        //Clear room
        float timeLine = 0;
        RapidFlashOut("Cleo@12", timeLine);
        RapidFlashOut("Alchemist@12", timeLine);
        timeLine += 0.6f;

        SimpleFadeIn("Cleo@13", timeLine, SimpleFadeInParams.Create());
        SimpleFadeIn("Alchemist@13", timeLine, SimpleFadeInParams.Create(), "smooth_rollover02");
        timeLine += 0.6f;
    }

    public void DoThirteenToFourteenSpecial()
    {
        //Clear room
        float timeLine = 0;
        RapidFlashOut("Alchemist@13", timeLine);
        RapidFlashOut("Cleo@13", timeLine);
        timeLine += 0.6f;

        SimpleFadeIn("Alchemist@14", timeLine, SimpleFadeInParams.Create(), "smooth_rollover02");
        SimpleFadeIn("Cleo@14", timeLine, SimpleFadeInParams.Create());
        timeLine += 0.6f;
    }

    /// <summary>
    /// Filed under indices 13 and 14. Despite its name, it animates: StudyBookcase@5 fades in at 0
    /// and StudyBookcase@3 flashes out 0.15 s later. The callback follows 1.15 s after the call,
    /// with no setup-mode shortcut.
    /// </summary>
    void NullSetter(System.Action Callback)
    {
        float timeLine = 0;

        UpBounceFadeIn("StudyBookcase@5", timeLine);
        RapidFlashOut("StudyBookcase@3", timeLine + 0.15f);
        timeLine += 1.15f;

        StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, timeLine));
    }

    /// <summary>
    /// Lazy singleton lookup. If FindObjectOfType finds no instance, the field stays null and the
    /// next call searches the scene again.
    /// </summary>
    public static AlchemistTransitionController Get()
    {
        if(instance == null)
        {
            instance = FindObjectOfType<AlchemistTransitionController>();
        }
        return instance;
    }

    private void Update()
    {
    }


    /// <summary>
    /// Moves every sprite in SpriteLookup onto the "Overlay" sorting layer, then hides the five
    /// forest@0 renderers. Those five keys are read with the indexer and no ContainsKey check, so
    /// each must exist.
    /// </summary>
    public void SetToEnderFifty()
    {
        foreach(var keyPair in SpriteLookup)
        {
            keyPair.Value.sortingLayerID = SortingLayer.NameToID("Overlay");
        }

        SpriteLookup["forest@0"].enabled = false;
        SpriteLookup["forest@0-LEFT"].enabled = false;
        SpriteLookup["forest@0-RIGHT"].enabled = false;
        SpriteLookup["forest@0-TOP"].enabled = false;
        SpriteLookup["forest@0-BOTTOM"].enabled = false;
    }

    /// <summary>
    /// A stepwise ending sequence. Each yield return 0 marks one step: under StartCoroutine each
    /// step waits one frame, while a caller advancing the enumerator itself gets one step per
    /// MoveNext. Effects within a step start at offset 0, or 0.05 for JustShow.
    /// </summary>
    public IEnumerator ProgressCreditAnim()
    {
        Debug.Log("initial pre");
        yield return 0;
        Debug.Log("Initial psot");
        JustShow("StudyBookcase@6", 0.05f, true);
        JustShow("StudyPaperStack@5", 0.05f, true);
        JustShow("StudyLamp@5", 0.05f, true);
        JustShow("StudyCabinet@5", 0.05f, true);
        JustShow("StudyChair@3", 0.05f, true);
        JustShow("Alchemist@5", 0.05f, true);
        JustShow("StudyTable@3", 0.05f, true);

        // SortingOrderOverride is set on the object UpBounceFadeIn returns, giving this Study@3
        // entry order 200. The same is done again for the second study scene below.
        var study3 = UpBounceFadeIn("Study@3", 0, "smooth_rollover02");
        study3.SortingOrderOverride = 200;

        yield return 0;
        UpBounceFadeIn("Alchemist@51", 0, "Lightswitch");

        JustShow("Alchemist@5", 0.05f, false);
        UpBounceFadeIn("StudyChair@51", 0);
        JustShow("StudyChair@3", 0.05f, false);
        UpBounceFadeIn("DiscardedBook@51", 0);
        UpBounceFadeIn("TurnedOffLamp@51", 0);
        yield return 0;
        UpBounceFadeIn("Alchemist@52", 0, "smooth_rollover02");
        JustShow("Alchemist@51", 0.05f, false);

        yield return 0;
        // DOTween fades each renderer's alpha to 0 over 0.2 s. Sprites reused later need their
        // alpha restored first, which the SetA(1) calls below do.
        SpriteLookup["StudyBookcase@6"].DOFade(0, 0.2f);
        SpriteLookup["StudyPaperStack@5"].DOFade(0, 0.2f);
        SpriteLookup["StudyLamp@5"].DOFade(0, 0.2f);
        SpriteLookup["StudyCabinet@5"].DOFade(0, 0.2f);
        SpriteLookup["StudyChair@51"].DOFade(0, 0.2f);
        SpriteLookup["Alchemist@52"].DOFade(0, 0.2f);
        SpriteLookup["StudyTable@3"].DOFade(0, 0.2f);
        SpriteLookup["Study@3"].DOFade(0, 0.2f);
        SpriteLookup["TurnedOffLamp@51"].DOFade(0, 0.2f);
        SpriteLookup["DiscardedBook@51"].DOFade(0, 0.2f);
        yield return 0;

        UpBounceFadeIn("Alchemist@53", 0, "smooth_rollover02");
        UpBounceFadeIn("Spade@53", 0);
        UpBounceFadeIn("Floor@53", 0);
        UpBounceFadeIn("Grave@53", 0);

        yield return 0;
        UpBounceFadeIn("Alchemist@54", 0, "smooth_rollover02");
        JustShow("Alchemist@53", 0.05f, false);

        UpBounceFadeIn("CleoGrave@54", 0);
        RapidFlashOut("Grave@53", 0);
        UpBounceFadeIn("Flower@54", 0);

        yield return 0;
        SpriteLookup["Spade@53"].DOFade(0, 0.2f);
        SpriteLookup["Alchemist@54"].DOFade(0, 0.2f);
        SpriteLookup["CleoGrave@54"].DOFade(0, 0.2f);
        SpriteLookup["Flower@54"].DOFade(0, 0.2f);
        SpriteLookup["Floor@53"].DOFade(0, 0.2f);

        yield return 0;
        yield return 0;

        JustShow("Alchemist@56", 0.05f, true);

        // Restores alpha on sprites faded out at 583 so the second study scene can show them
        // again. StudyChair@3 is not in this list because the earlier fade hit StudyChair@51
        // instead.
        SpriteLookup["StudyBookcase@6"].SetA(1);
        SpriteLookup["StudyPaperStack@5"].SetA(1);
        SpriteLookup["StudyLamp@5"].SetA(1);
        SpriteLookup["StudyCabinet@5"].SetA(1);
        SpriteLookup["StudyTable@3"].SetA(1);
        SpriteLookup["Study@3"].SetA(1);
        SpriteLookup["TurnedOffLamp@51"].SetA(1);


        JustShow("StudyBookcase@6", 0.05f, true);
        JustShow("StudyPaperStack@5", 0.05f, true);
        JustShow("StudyLamp@5", 0.05f, true);
        JustShow("StudyCabinet@5", 0.05f, true);
        JustShow("StudyChair@3", 0.05f, true);
        JustShow("StudyTable@3", 0.05f, true);
        JustShow("TurnedOffLamp@51", 0.05f, true);


        var study3B = UpBounceFadeIn("Study@3", 0, "smooth_rollover02");
        study3B.SortingOrderOverride = 200;

        yield return 0;
        UpBounceFadeIn("StudyPaperStack@6", 0, "smooth_rollover02");
        UpBounceFadeIn("FamilyPhoto@57", 0);
        UpBounceFadeIn("Alchemist@8", 0);
        // This RapidFlashOut is the only one in the class that passes true as its third argument.
        RapidFlashOut("TurnedOffLamp@51", 0, true);

        JustShow("Alchemist@56", 0.05f, false);

        yield return 0;
        UpBounceFadeIn("StudyBookcase@8", 0, "smooth_rollover02");
        UpBounceFadeIn("StudyPapers@8", 0);

        yield return 0;

        UpBounceFadeIn("CrumpledPapers@59", 0, "smooth_rollover02");
        UpBounceFadeIn("MoreBooks@59", 0);
        UpBounceFadeIn("Web@59", 0);

        yield return 0;

        UpBounceFadeIn("AgedAlchemist@60", 0, "smooth_rollover02");
        JustShow("Alchemist@8", 0.05f, false);
        UpBounceFadeIn("MoreBooks@60", 0);
        UpBounceFadeIn("PaperStack@60", 0);

        yield return 0;

        UpBounceFadeIn("AgedAlchemist@61", 0, "smooth_rollover02");
        JustShow("AgedAlchemist@60", 0.05f, false);
        UpBounceFadeIn("CrumpledPapers@61", 0);

        yield return 0;
        UpBounceFadeIn("AlchemistWithCure@62", 0, "smooth_rollover02");
        JustShow("AgedAlchemist@61", 0.05f, false);

        yield return 0;
        // Second fade batch. It covers both the restored study sprites and every study item added
        // since 638.
        SpriteLookup["StudyBookcase@6"].DOFade(0, 0.2f);
        SpriteLookup["StudyPaperStack@5"].DOFade(0, 0.2f);
        SpriteLookup["StudyLamp@5"].DOFade(0, 0.2f);
        SpriteLookup["StudyCabinet@5"].DOFade(0, 0.2f);
        SpriteLookup["StudyChair@3"].DOFade(0, 0.2f);
        SpriteLookup["StudyTable@3"].DOFade(0, 0.2f);
        SpriteLookup["Study@3"].DOFade(0, 0.2f);
        SpriteLookup["FamilyPhoto@57"].DOFade(0, 0.2f);
        SpriteLookup["AlchemistWithCure@62"].DOFade(0, 0.2f);
        SpriteLookup["CrumpledPapers@61"].DOFade(0, 0.2f);
        SpriteLookup["CrumpledPapers@59"].DOFade(0, 0.2f);
        SpriteLookup["MoreBooks@59"].DOFade(0, 0.2f);
        SpriteLookup["MoreBooks@60"].DOFade(0, 0.2f);
        SpriteLookup["Web@59"].DOFade(0, 0.2f);
        SpriteLookup["StudyBookcase@8"].DOFade(0, 0.2f);
        SpriteLookup["StudyPapers@8"].DOFade(0, 0.2f);
        SpriteLookup["PaperStack@60"].DOFade(0, 0.2f);
        SpriteLookup["StudyPaperStack@6"].DOFade(0, 0.2f);

        yield return 0;

        UpBounceFadeIn("AgedAlchemist@63", 0, "smooth_rollover02");
        // Floor@53, CleoGrave@54 and Flower@54 were faded to 0 at 609 to 613. Their alpha is reset
        // before they bounce in again.
        SpriteLookup["Floor@53"].SetA(1);
        SpriteLookup["CleoGrave@54"].SetA(1);
        SpriteLookup["Flower@54"].SetA(1);

        UpBounceFadeIn("Floor@53", 0);
        UpBounceFadeIn("CleoGrave@54", 0);
        UpBounceFadeIn("Flower@54", 0);
        UpBounceFadeIn("Cure@63", 0);
        UpBounceFadeIn("Pedestal@63", 0);


        yield return 0;
        UpBounceFadeIn("AlchemistGrave@64", 0, "smooth_rollover02");
        JustShow("AgedAlchemist@63", 0.05f, false);

        yield return 0;

        UpBounceFadeIn("Flower@65", 0, "smooth_rollover02");
        JustShow("Flower@54", 0.05f, false);

        yield return 0;

        UpBounceFadeIn("Flower@66", 0, "smooth_rollover02");
        JustShow("Flower@65", 0.05f, false);

        yield return 0;
        UpBounceFadeIn("ParentAndInfectedChild@67", 0, "smooth_rollover02");

        yield return 0;
        UpBounceFadeIn("ParentAndInfectedChild@68", 0, "smooth_rollover02");

        RapidFlashOut("ParentAndInfectedChild@67", 0);

        yield return 0;
        UpBounceFadeIn("ParentAndInfectedChild@69", 0, "smooth_rollover02");
        UpBounceFadeIn("Flower@69", 0);
        JustShow("Flower@66", 0.05f, false);

        RapidFlashOut("ParentAndInfectedChild@68", 0);
        // Cure@63 is switched on with JustShow here, after the grave steps.
        JustShow("Cure@63", 0.05f, true);

        yield return 0;

        // The last step swaps ParentAndInfectedChild@69 for the stage-70 pair. A final yield then
        // ends the enumerator one step later.
        RapidFlashOut("ParentAndInfectedChild@69", 0);
        UpBounceFadeIn("NextFamily@70", 0, "smooth_rollover02");
        UpBounceFadeIn("ParentAndInfectedChild@70", 0);


        yield return 0;
    }
}
