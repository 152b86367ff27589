/*
 * Plays a staged diorama of sprites through a numbered series of scenes, where each step is a
 * timed script of sprite entrances and exits. Sprites are found by "Name@N" keys in the inherited
 * SpriteLookup. Init fills the inherited StateSetters table with one method per step, fixes the
 * depth of the backdrop layers, then jumps to CurrentState. Each step method builds a local
 * timeline T in seconds and gives every sprite effect its start offset on that timeline, then
 * passes the total T and Callback to Helpers.CallThisMethodInSeconds. ProgressCreditAnim is a
 * separate coroutine that swaps sprites keyed 50 and above one resume at a time, SetToEnderFifty
 * moves every sprite to the Overlay layer and hides the scene 0 backdrop, and the static Get finds
 * and caches the scene's instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Dialogue;
using Assets.Scripts.GameState;
using DG.Tweening;
using UnityEngine;

public class JournalistTransitionController : TransitionController
{

    void Start()
    {
    }

    /// <summary>
    /// The order of steps matters. The step table is filled first and base.Init() runs next. Only
    /// after that does this method read SpriteLookup to adjust depths and jump to CurrentState, so
    /// the jump finds both the filled table and the adjusted depths.
    /// </summary>
    public override void Init()
    {
        // The index is the step number. Index 0 resets the scene without animation, and each later
        // entry animates the move into that step. Indexes 6, 11 and 12 hold null, so from index 7
        // on, the numbers in the method names trail the index: index 7 runs DoFiveToSix and index
        // 13 runs DoNineToTen.
        StateSetters[0] = DoZero;
        StateSetters[1] = DoZeroToOne;
        StateSetters[2] = DoOneToTwo;
        StateSetters[3] = DoTwoToThree;
        StateSetters[4] = DoThreeToFour;
        StateSetters[5] = DoFourToFive;
        StateSetters[6] = null;
        StateSetters[7] = DoFiveToSix;
        StateSetters[8] = DoSixToSeven;
        StateSetters[9] = DoSevenToEight;
        StateSetters[10] = DoEightToNine;
        StateSetters[11] = null;
        StateSetters[12] = null;
        StateSetters[13] = DoNineToTen;
        StateSetters[14] = DoTenToEleven;
        StateSetters[15] = DoElevenToTwelve;
        StateSetters[16] = DoTwelveToThirteen;
        StateSetters[17] = DoThirteenToFourteen;
        // The last three entries are the public Special methods. Their Callback defaults to null,
        // so callers can also invoke them directly.
        StateSetters[18] = DoFourteenToFifteenASpecial;
        StateSetters[19] = DoFifteenAToFifteenBSpecial;
        StateSetters[20] = DoFifteenBToFifteenCSpecial;
        
        base.Init();

        // Each backdrop layer gets a negative sortingOrder and a small positive local Z equal to
        // sortingOrder times -0.01, so both depth schemes agree. For example, -5 gives about 0.05
        // and -1 gives 0.01. Only the base key is tested here. The four edge keys are then read
        // with the indexer, which throws KeyNotFoundException if one is absent.
        if (SpriteLookup.ContainsKey("Background@0"))
        {
            SpriteLookup["Background@0"].sortingOrder = -5;
            SpriteLookup["Background@0-LEFT"].sortingOrder = -5;
            SpriteLookup["Background@0-RIGHT"].sortingOrder = -5;
            SpriteLookup["Background@0-TOP"].sortingOrder = -5;
            SpriteLookup["Background@0-BOTTOM"].sortingOrder = -5;

            SpriteLookup["Background@0"].transform.SetLocalZ(0.049999997f);
            SpriteLookup["Background@0-LEFT"].transform.SetLocalZ(0.049999997f);
            SpriteLookup["Background@0-RIGHT"].transform.SetLocalZ(0.049999997f);
            SpriteLookup["Background@0-TOP"].transform.SetLocalZ(0.049999997f);
            SpriteLookup["Background@0-BOTTOM"].transform.SetLocalZ(0.049999997f);
        }
        // Buildings@2, @3, @5 and @9 get orders -4 to -1 and Z 0.04 to 0.01. Each later building
        // set therefore sits in front of the earlier ones, and all of them sit in front of the -5
        // background.
        if (SpriteLookup.ContainsKey("Buildings@2"))
        {
            SpriteLookup["Buildings@2"].sortingOrder = -4;
            SpriteLookup["Buildings@2"].transform.SetLocalZ(0.04f);
        }
        if (SpriteLookup.ContainsKey("Buildings@3"))
        {
            SpriteLookup["Buildings@3"].sortingOrder = -3;
            SpriteLookup["Buildings@3"].transform.SetLocalZ(0.03f);
        }
        if (SpriteLookup.ContainsKey("Buildings@5"))
        {
            SpriteLookup["Buildings@5"].sortingOrder = -2;
            SpriteLookup["Buildings@5"].transform.SetLocalZ(0.02f);
        }
        if (SpriteLookup.ContainsKey("Buildings@9"))
        {
            SpriteLookup["Buildings@9"].sortingOrder = -1;
            SpriteLookup["Buildings@9"].transform.SetLocalZ(0.01f);

        }

        // WallChart@7 follows the same rule in the other direction: order 61 gives Z -0.61, which
        // places it in front of every layer set above.
        if (SpriteLookup.ContainsKey("WallChart@7"))
        {
            SpriteLookup["WallChart@7"].sortingOrder = 61;
            SpriteLookup["WallChart@7"].transform.SetLocalZ(-0.61f);

        }

        // Called last, so the step it jumps to already finds the filled table and the adjusted
        // depths.
        SkipToStateAndRemoveSetupFlag(CurrentState);
    }

    public void DoZero(Action Callback)
    {
        foreach (var Item in SpriteLookup)
        {
            if (!Item.Key.Contains("@0"))
            {
                Item.Value.enabled = false;
            }
            else
            {
                Item.Value.enabled = true;
            }
        }
    }

    /// <summary>
    /// Every step below follows the same pattern. T is a running offset in seconds from the start
    /// of the step, and each effect call gets T plus a small stagger as its start offset. No call
    /// waits, so the final T passed to Helpers.CallThisMethodInSeconds must cover the last offset
    /// used. Here the truck starts at 0, four items at 1.0 to 1.6 in 0.2 s steps, the floor at 2,
    /// the chair group at 4.2 to 4.6, and the callback is scheduled at 5.
    /// </summary>
    void DoZeroToOne(Action Callback)
    {
        float T = 0;
        
        UpBounceFadeIn("Truck@1", T, "CarArrive");
        
        T += 1;

        UpBounceFadeIn("Boxes1@1", T, "smooth_rollover02");
        UpBounceFadeIn("Lionel@1", T + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Terrence@1", T + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("OpenDoor@1", T + 0.6f, "smooth_rollover02");

        T++;
        // The builder chain overrides flash hold (0.3) and fade-in (0.6) on the default
        // parameters. FirstFloor@4 in DoThreeToFour uses the defaults through a bare Create().
        SimpleFadeIn("FirstFloor@1", T, SimpleFadeInParams.Create().WithFlashHoldTime(0.3f).WithFadeInTime(0.6f), "smooth_rollover10");
        T += 2;

        UpBounceFadeIn("Chair1@1", T + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Boxes2@1", T + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("Light@1", T + 0.6f, "smooth_rollover02");

        T++;

        // The delay of 5 s falls 0.4 s after the last chair-group start at 4.6.
        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));

    }

    /// <summary>
    /// Clears scene 1 in a 0.2 s cascade from 0 to 1.2, with the sound names rotating between three
    /// whooshes. Desks and pictures come in from 2.5, ending with Terrence@2 at 4.1. Street items
    /// follow from 5.0 to 5.6, and Callback is scheduled at 6.0. Light@1 and FirstFloor@1 are left
    /// in place.
    /// </summary>
    void DoOneToTwo(Action Callback)
    {
        float T = 0;

        RapidFlashOut("Truck@1", T, false, "smoke_whoosh_13");
        RapidFlashOut("Boxes1@1", T + 0.2f, false, "smoke_whoosh_13");
        RapidFlashOut("Lionel@1", T + 0.4f, false, "smoke_whoosh_12");
        RapidFlashOut("Terrence@1", T + 0.6f, false, "smoke_whoosh_14");
        RapidFlashOut("OpenDoor@1", T + 0.8f, false, "smoke_whoosh_12");
        RapidFlashOut("Boxes2@1", T + 1.0f, false, "smoke_whoosh_13");
        RapidFlashOut("Chair1@1", T + 1.2f, false, "smoke_whoosh_14");

        T += 2.5f;

        UpBounceFadeIn("FirstDesk@2", T, "smooth_rollover02");
        UpBounceFadeIn("SecondDesk@2", T + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("Picture1@2", T + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("Picture2@2", T + 0.7f, "smooth_rollover02");
        UpBounceFadeIn("Picture3@2", T + 0.8f, "smooth_rollover02");
        UpBounceFadeIn("Terrence@2", T + 1.6f, "smooth_rollover02");


        T += 2.5f;

        UpBounceFadeIn("Buildings@2", T, "smooth_rollover02");
        UpBounceFadeIn("LampPost@2", T + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("Car@2", T + 0.6f, "smooth_rollover02");

        T++;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }


    /// <summary>
    /// Terrence@2 leaves at 0 and Terrence@3 enters 0.6 s later; later steps repeat this
    /// out-then-in gap for character swaps. The rest of the timeline: Buildings@3 at 1.5,
    /// FirstDesk@2 out at 2.5 with Lionel and his desk at 2.9, lights at 4.0, sign and birds at 4.2
    /// and 4.4, balloon swap at 4.8 and 5.1, and Callback at 5.3.
    /// </summary>
    void DoTwoToThree(Action Callback)
    {
        float T = 0;

        RapidFlashOut("Terrence@2", T, false, "smoke_whoosh_13");

        UpBounceFadeIn("Terrence@3", T + 0.6f, "smooth_rollover02");

        T += 1.5f;
        UpBounceFadeIn("Buildings@3", T, "smooth_rollover07");

        T++;

        RapidFlashOut("FirstDesk@2", T, false, "smoke_whoosh_13");

        UpBounceFadeIn("Lionel@3", T + 0.4f, "smooth_rollover10");
        UpBounceFadeIn("LionelDesk@3", T + 0.4f, "smooth_rollover02");

        T += 1.5f;
        UpBounceFadeIn("LeftLight@3", T, "smooth_rollover02");
        UpBounceFadeIn("RightLight@3", T, "smooth_rollover02");

        UpBounceFadeIn("Sign@3", T + 0.2f, "smooth_rollover10");
        UpBounceFadeIn("Birds@3", T + 0.4f, "smooth_rollover02");

        T += 0.8f;

        RapidFlashOut("HotAirBalloons@0", T, false, "smoke_whoosh_13");
        UpBounceFadeIn("HotAirBalloons@4", T + 0.3f, "smooth_rollover07");


        T += 0.5f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));

    }

    /// <summary>
    /// Timeline: Terrence swap at 0 and 0.6. At 1.5 Lionel leaves and FirstFloor@4 fades in. Desk
    /// and occupant pairs start together at 2.7, 2.9 and 3.1, then Lionel@4 at 3.3 and WallArt@4 at
    /// 3.5. The crow swap is at 4.5 and 4.7, WallChart@4 at 5.5, and Callback at 6.0.
    /// </summary>
    void DoThreeToFour(Action Callback)
    {
        float T = 0;

        RapidFlashOut("Terrence@3", T, false, "smoke_whoosh_13");
        // When several sprites start at the same offset, only the first call names a sound. Here
        // SecondDesk@2 leaves silently alongside Terrence's whoosh, and the desk and occupant
        // pairs below follow the same rule.
        RapidFlashOut("SecondDesk@2", T, false);


        UpBounceFadeIn("Terrence@4", T + 0.6f, "smooth_rollover02");

        T += 1.5f;

        RapidFlashOut("Lionel@3", T, false, "smoke_whoosh_13");
        RapidFlashOut("LionelDesk@3", T, false, "smoke_whoosh_13");
        SimpleFadeIn("FirstFloor@4", T, SimpleFadeInParams.Create(), "smooth_rollover10");

        T++;

        UpBounceFadeIn("Desk1@4", T + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("Jones@4", T + 0.2f);
        UpBounceFadeIn("Desk2@4", T + 0.4f, "smooth_rollover07");
        UpBounceFadeIn("EmployeeM@4", T + 0.4f);
        UpBounceFadeIn("Desk3@4", T + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("EmployeeF@4", T + 0.6f);
        UpBounceFadeIn("Lionel@4", T + 0.8f, "smooth_rollover10");
        UpBounceFadeIn("WallArt@4", T + 1.0f, "smooth_rollover10");

        T += 2;

        RapidFlashOut("Birds@3", T, false, "smoke_whoosh_13");
        UpBounceFadeIn("SecondCrow@4", T + 0.2f, "smooth_rollover02");

        T++;

        UpBounceFadeIn("WallChart@4", T, "smooth_rollover07");
        T += 0.5f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));

    }

    /// <summary>
    /// Timeline: balloon swap at 0 and 0.3, Buildings@5 at 0.5, Terrence and Lionel leave at 1.0.
    /// MachineRoom@5 fades in at 2.6, with a longer named sound and a trailing 0.5 argument that no
    /// other SimpleFadeIn here passes. The Jones desk swap is at 4.5 (out) and 4.8 (in).
    /// </summary>
    void DoFourToFive(Action Callback)
    {
        float T = 0;

        RapidFlashOut("HotAirBalloons@4", T, false, "smooth_rollover07");
        UpBounceFadeIn("HotAirBalloons@5", T + 0.3f, "smooth_rollover02");
        T += 0.5f;

        UpBounceFadeIn("Buildings@5", T, "smooth_rollover02");

        T += 0.5f;

        RapidFlashOut("Terrence@4", T, false, "smoke_whoosh_13");
        RapidFlashOut("Lionel@4", T, false);

        T++;

        SimpleFadeIn("MachineRoom@5", T + 0.6f, SimpleFadeInParams.Create().WithFlashHoldTime(0.3f).WithFadeInTime(0.6f), "3sPrintingRoom", 0.5f);

        T += 2.5f;

        RapidFlashOut("Jones@4", T, false, "smoke_whoosh_13");
        RapidFlashOut("Desk1@4", T, false);

        UpBounceFadeIn("Jones@5", T + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("Desk1@5", T + 0.3f);
        
        // T advances by 1.2, but the next group still adds 0.3. The EmployeeM swap therefore lands
        // at 6.0 and the EmployeeF swap at 6.3. Here each sprite leaves and its replacement enters
        // at the same offset, unlike the 0.3 s gap used for Jones.
        T += 1.2f;
        RapidFlashOut("EmployeeM@4", T + 0.3f, false);
        RapidFlashOut("Desk2@4", T + 0.3f, false);

        UpBounceFadeIn("Desk2@5", T + 0.3f);
        UpBounceFadeIn("EmployeeM@5", T + 0.3f, "smooth_rollover10");
        RapidFlashOut("Desk3@4", T + 0.6f, false);
        RapidFlashOut("EmployeeF@4", T + 0.6f, false);

        UpBounceFadeIn("Desk3@5", T + 0.6f);
        UpBounceFadeIn("EmployeeF@5", T + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("BlakeDesk@5", T + 0.9f, "smooth_rollover10");
        UpBounceFadeIn("Blake@5", T + 0.9f);
        UpBounceFadeIn("WindowShutter@5", T + 0.9f);

        // The coffee stall starts at 8.2, the sign swap runs at 8.7 and 9.2, and the crow starts
        // at 9.7. After the next jump, WallChart@5 starts at 10.7 and Callback fires at 11.2.
        T += 2.5f;


        UpBounceFadeIn("CoffeeStall@5", T, "coffee_mug_fill_02");

        RapidFlashOut("Sign@3", T + 0.5f, false, "smoke_whoosh_13");
        RapidFlashOut("SecondCrow@4", T + 0.5f, false);

        UpBounceFadeIn("Sign@5", T + 1f, "smooth_rollover02");
        UpBounceFadeIn("ThirdCrow@5", T + 1.5f, "smooth_rollover07");

        T += 2.5f;

        UpBounceFadeIn("WallChart@5", T, "smooth_rollover02");
        T += 0.5f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }

    /// <summary>
    /// Three employees leave at 0 and the coffee stall swaps at 0.8. Graphs start at 1.8,
    /// WallChart@6 at 2.1 and Blake@6 at 2.7. Callback is scheduled at 3.0, 0.3 s after Blake
    /// starts.
    /// </summary>
    void DoFiveToSix(Action Callback)
    {
        float T = 0;

        RapidFlashOut("EmployeeM@5", T, false, "smoke_whoosh_13");
        RapidFlashOut("EmployeeF@5", T, false);
        RapidFlashOut("Blake@5", T, false);
        RapidFlashOut("CoffeeStall@5", T + 0.8f, false);

        UpBounceFadeIn("CoffeeStall@6", T + 0.8f, "smooth_rollover10");
        T += 1.5f;

        UpBounceFadeIn("Graphs@6", T + 0.3f, "smooth_rollover10");
        UpBounceFadeIn("WallChart@6", T + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("Blake@6", T + 1.2f, "smooth_rollover02");

        T += 1.5f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));

    }

    void DoSixToSeven(Action Callback)
    {
        float T = 0;

        RapidFlashOut("Blake@6", T, false, "smoke_whoosh_13");
        UpBounceFadeIn("Blake@7", T + 0.6f, "smooth_rollover10");
        UpBounceFadeIn("EmployeeM@7", T + 0.6f);
        UpBounceFadeIn("EmployeeF@7", T + 0.6f);

        T += 2;

        // At T=2 the new floor is clipped in with the listed phase times. Its JumpTime of 0.6
        // equals the 0.6 s delay of the thud scheduled just below.
        LowerClipIn("SecondFloor@7", T, LowerClipInParams.Create()
            .WithClipInTime(0.3f)
            .WithFadeInTime(0.4f)
            .WithFadeOutTime(0.7f)
            .WithJumpTime(0.6f)
            .WithFlashHoldTime(0.8f)
            .WithJumpHeight(0.11f));

        // Only the sound depends on InitialSetupFlag; the visual calls before and after run
        // whether or not it is set.
        if (!InitialSetupFlag)
        {
            this.StartCoroutine(Helpers.CallThisMethodInSeconds(() => Jukebox.Get().Play("JustThud"), T + 0.6f));
        }

        // From 2.0, for 1.6 s, Sign@5 is tied to SecondFloor@7 through AddClipFollower. At 3.6,
        // when that period ends, Sign@5 is hidden and Sign@7 shown at the same offset. The
        // outgoing sign gets false and -1, and the incoming one gets true and 10.
        AddClipFollower("Sign@5", "SecondFloor@7", T, 1.6f);
        T += 1.6f;

        JustShow("Sign@5", T, false, -1);
        JustShow("Sign@7", T, true, 10);

        // Props follow in 0.3 s steps from 3.9 to 4.5. WallChart@7 starts at 5.1, and Callback at
        // 5.9.
        UpBounceFadeIn("ForSaleSign@7", T + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("PotentialBuyer@7", T + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("RealEstateAgent@7", T + 0.9f, "smooth_rollover10");

        UpBounceFadeIn("WallChart@7", T + 1.5f, "smooth_rollover02");

        T += 2.3f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }

    void DoSevenToEight(Action Callback)
    {
        float T = 0;

        RapidFlashOut("Blake@7", T, false, "smoke_whoosh_14");
        RapidFlashOut("Graphs@6", T, false);
        RapidFlashOut("EmployeeM@7", T, false);
        RapidFlashOut("EmployeeF@7", T, false);
        UpBounceFadeIn("EmployeeM@8", T + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("EmployeeF@8", T + 0.6f);

        T += 2;

        RapidFlashOut("CoffeeStall@6", T, false, "smoke_whoosh_13");
        RapidFlashOut("HotAirBalloons@5", T + 0.5f, false, "smoke_whoosh_12");

        T += 1.0f;

        UpBounceFadeIn("BrokenWindow@8", T, "smooth_rollover10");
        UpBounceFadeIn("MachineRoom@8", T + 0.5f, "smooth_rollover10");
        UpBounceFadeIn("MachineRoomSpiderwebs@8", T + 0.5f, "smooth_rollover10");
        UpBounceFadeIn("FirstFloorSpiderwebs@8", T + 1f, "smooth_rollover07");
        UpBounceFadeIn("CrookedPicture@8", T + 1f);

        RapidFlashOut("Sign@7", T + 1.5f, false);
        UpBounceFadeIn("Sign@8", T + 1.5f, "smooth_rollover07");

        T += 2.5f;

        RapidFlashOut("ForSaleSign@7", T, false, "smoke_whoosh_13");
        RapidFlashOut("PotentialBuyer@7", T, false);
        RapidFlashOut("RealEstateAgent@7", T, false);

        T += 0.5f;

        UpBounceFadeIn("Bar@8", T, "smooth_rollover02");
        UpBounceFadeIn("Barstools@8", T + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("BigDave@8", T + 0.2f, "smooth_rollover07");
        UpBounceFadeIn("BarPatron@8", T + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("DartBoard@8", T + 0.4f, "smooth_rollover02");

        T += 1.0f;

        UpBounceFadeIn("TattooAreaCurtain@8", T, "smooth_rollover02");
        UpBounceFadeIn("TattooAreaBackground@8", T + 0.1f, "smooth_rollover02");
        UpBounceFadeIn("TattooistStool@8", T + 0.2f, "smooth_rollover10");
        UpBounceFadeIn("EquipmentShelf@8", T + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("CustomerChair@8", T + 0.4f, "smooth_rollover02");

        T += 1.0f;

        UpBounceFadeIn("BigDaveSign@8", T, "NeonSign");

        UpBounceFadeIn("BlackedOutWindows@8", T);

        T += 1;

        UpBounceFadeIn("Blake@8", T, "smooth_rollover07");
        UpBounceFadeIn("Jones@8", T);

        UpBounceFadeIn("WallChart@8", T + 0.5f, "smooth_rollover02");

        T += 1.5f;
        
        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }
    void DoEightToNine(Action Callback)
    {
        float T = 0;

        RapidFlashOut("EmployeeM@8", T, false, "smoke_whoosh_13");
        RapidFlashOut("EmployeeF@8", T, false);
        RapidFlashOut("Blake@8", T, false);
        RapidFlashOut("Jones@8", T, false);

        T += 1;

        UpBounceFadeIn("Blake@9", T, "smooth_rollover07");
        UpBounceFadeIn("Jones@9", T);

        T += 1.5f;

        UpBounceFadeIn("Buildings@9", T, "smooth_rollover02");

        T += 0.5f;

        RapidFlashOut("BigDave@8", T, false, "smoke_whoosh_13");

        UpBounceFadeIn("BigDave@9", T + 0.3f, "smooth_rollover02");
        UpBounceFadeIn("TattooCustomer@9", T + 0.6f, "smooth_rollover10");
        UpBounceFadeIn("SleepingPatron@9", T + 0.9f, "smooth_rollover10");

        T += 1.5f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }
    /// <summary>
    /// Blake and Jones leave at 0 and 0.1, after which T moves to 0.2 for the cascade below.
    /// </summary>
    void DoNineToTen(Action Callback)
    {
        float T = 0;

        RapidFlashOut("Blake@9", T, false, "smoke_whoosh_13");
        RapidFlashOut("Jones@9", T + 0.1f, false, "smoke_whoosh_13");

        T += 0.2f;

        // The bar and tattoo props leave in a 0.1 s cascade: BigDave@9 at 0.2 through DartBoard@8
        // at 0.8, then a 0.2 s gap, the tattoo area from 1.0 to 1.4, and the windows and neon sign
        // at 1.5 and 1.6. Each call names its own whoosh.
        RapidFlashOut("BigDave@9", T, false, "smoke_whoosh_12");
        RapidFlashOut("TattooCustomer@9", T + 0.1f, false, "smoke_whoosh_14");
        RapidFlashOut("SleepingPatron@9", T + 0.2f, false, "smoke_whoosh_13");
        RapidFlashOut("Bar@8", T + 0.3f, false, "smoke_whoosh_13");
        RapidFlashOut("Barstools@8", T + 0.4f, false, "smoke_whoosh_12");
        RapidFlashOut("BarPatron@8", T + 0.5f, false, "smoke_whoosh_12");
        RapidFlashOut("DartBoard@8", T + 0.6f, false, "smoke_whoosh_13");

        RapidFlashOut("TattooAreaCurtain@8", T + 0.8f, false, "smoke_whoosh_14");
        RapidFlashOut("TattooAreaBackground@8", T + 0.9f, false, "smoke_whoosh_13");
        RapidFlashOut("TattooistStool@8", T + 1.0f, false, "smoke_whoosh_14");
        RapidFlashOut("EquipmentShelf@8", T + 1.1f, false, "smoke_whoosh_14");
        RapidFlashOut("CustomerChair@8", T + 1.2f, false, "smoke_whoosh_12");

        RapidFlashOut("BlackedOutWindows@8", T + 1.3f, false, "smoke_whoosh_13");
        RapidFlashOut("BigDaveSign@8", T + 1.4f, false, "smoke_whoosh_13");

        T += 2.5f;
        // At T=2.7 the derelict overlays from DoSevenToEight leave in 0.4 s steps, ending with
        // Sign@8 at 4.3. Sign@10 enters at 5.7, MachineRoom@10 at 6.7, and its two workers at 7.0
        // and 7.2.
        RapidFlashOut("BrokenWindow@8", T, false, "smoke_whoosh_12");
        RapidFlashOut("MachineRoomSpiderwebs@8", T + 0.4f, false, "smoke_whoosh_13");
        RapidFlashOut("CrookedPicture@8", T + 0.8f, false, "smoke_whoosh_14");
        RapidFlashOut("FirstFloorSpiderwebs@8", T + 1.2f, false, "smoke_whoosh_12");
        RapidFlashOut("Sign@8", T + 1.6f, false, "smoke_whoosh_13");

        T += 3f;

        UpBounceFadeIn("Sign@10", T, "fireball_flame_01");

        UpBounceFadeIn("MachineRoom@10", T + 1f, "3sPrintingRoom");

        T += 1.3f;

        UpBounceFadeIn("MachineRoomEmployee1@10", T, "smooth_rollover02");
        UpBounceFadeIn("MachineRoomEmployee2@10", T + 0.2f, "smooth_rollover02");

        T += 1.0f;

        // Each new floor-one desk enters at the same offset its @5 counterpart flashes out (8.0,
        // 8.2, 8.4 and 8.6), so there is no gap between the two. Employees 1 to 3 follow at 9.0,
        // 9.3 and 9.6, and Blake@10 at 9.9.
        UpBounceFadeIn("FirstFloorDesk1@10", T, "smooth_rollover07");
        RapidFlashOut("Desk1@5", T, false);

        UpBounceFadeIn("FirstFloorDesk2@10", T + 0.2f, "smooth_rollover02");
        RapidFlashOut("Desk2@5", T + 0.2f, false);

        UpBounceFadeIn("FirstFloorDesk3@10", T + 0.4f, "smooth_rollover10");
        RapidFlashOut("Desk3@5", T + 0.4f, false);

        UpBounceFadeIn("BlakeDesk@10", T + 0.6f, "smooth_rollover07");
        RapidFlashOut("BlakeDesk@5", T + 0.6f, false);

        UpBounceFadeIn("Employee1@10", T + 1, "smooth_rollover10");
        UpBounceFadeIn("Employee2@10", T + 1.3f, "smooth_rollover10");
        UpBounceFadeIn("Employee3@10", T + 1.6f, "smooth_rollover02");

        UpBounceFadeIn("Blake@10", T + 1.9f, "smooth_rollover10");

        // Second-floor furnishing starts at 10.5. Desks come in 0.3 s steps from 10.8 and
        // employees from 11.7, ending with Employee6@10 at 12.3, and Callback fires at 13.0.
        T += 2.5f;

        UpBounceFadeIn("Plant@10", T, "smooth_rollover07");
        UpBounceFadeIn("Watercooler@10", T);
        UpBounceFadeIn("Windows@10", T);

        UpBounceFadeIn("SecondFloorDesk1@10", T + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("SecondFloorDesk2@10", T + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("SecondFloorDesk3@10", T + 0.9f, "smooth_rollover02");


        UpBounceFadeIn("Employee4@10", T + 1.2f, "smooth_rollover10");
        UpBounceFadeIn("Employee5@10", T + 1.5f, "smooth_rollover07");
        UpBounceFadeIn("Employee6@10", T + 1.8f, "smooth_rollover02");

        T += 2.5f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }

    /// <summary>
    /// Has the same shape as DoSixToSeven: ThirdFloor@11 is clipped in at 0 and the thud, when
    /// allowed, plays at 0.6. Here Sign@10 follows the floor for 1.6 s but T advances by 2.0, so
    /// the sign swap at 2.0 comes 0.4 s after the follow period ends.
    /// </summary>
    void DoTenToEleven(Action Callback)
    {
        float T = 0;


        LowerClipIn("ThirdFloor@11", T, LowerClipInParams.Create()
            .WithClipInTime(0.3f)
                .WithFadeInTime(0.4f)
                .WithFadeOutTime(0.7f)
                .WithJumpTime(0.6f)
                .WithFlashHoldTime(0.8f)
            .WithJumpHeight(0.11f));

        if (!InitialSetupFlag)
        {
            this.StartCoroutine(Helpers.CallThisMethodInSeconds(() => Jukebox.Get().Play("JustThud"), T + 0.6f));
        }


        AddClipFollower("Sign@10", "ThirdFloor@11", T, 1.6f);
        T += 2f;

        JustShow("Sign@11", T, true, -1);
        JustShow("Sign@10", T, false, -1);


        // Six desk and employee pairs enter in 0.2 s steps from 2.0 to 3.0, with the sound only on
        // the first sprite of each pair. PlanningEasel starts at 3.2. The WallArt swap, chart,
        // award and camera crew follow from 4.0 to 4.9, and the three floor dividers come at 6.5.
        UpBounceFadeIn("WindowEmployee1@11", T, "smooth_rollover02");
        UpBounceFadeIn("WindowEmployee1Desk@11", T);

        UpBounceFadeIn("WindowEmployee2Desk@11", T + 0.2f, "smooth_rollover02");
        UpBounceFadeIn("WindowEmployee2@11", T + 0.2f);

        UpBounceFadeIn("ThirdFloorDesk1@11", T + 0.4f, "smooth_rollover02");
        UpBounceFadeIn("Employee7@11", T + 0.4f);

        UpBounceFadeIn("ThirdFloorDesk2@11", T + 0.6f, "smooth_rollover02");
        UpBounceFadeIn("Employee8@11", T + 0.6f);

        UpBounceFadeIn("ThirdFloorDesk3@11", T + 0.8f, "smooth_rollover10");
        UpBounceFadeIn("Employee9@11", T + 0.8f);

        UpBounceFadeIn("ThirdFloorDesk4@11", T + 1f, "smooth_rollover02");
        UpBounceFadeIn("Employee10@11", T + 1f);


        UpBounceFadeIn("PlanningEasel@11", T + 1.2f, "smooth_rollover02");

        T += 2;

        RapidFlashOut("WallArt@4", T, false);
        UpBounceFadeIn("WallArt@11", T, "smooth_rollover07");
        UpBounceFadeIn("WallChart@11", T + 0.3f, "smooth_rollover07");
        UpBounceFadeIn("BlakeAward@11", T + 0.6f, "smooth_rollover07");
        UpBounceFadeIn("CameraCrew@11", T + 0.9f, "smooth_rollover02");

        T += 2.5f;

        UpBounceFadeIn("FirstFloorDividers@11", T, "smooth_rollover10");
        UpBounceFadeIn("SecondFloorDividers@11", T);
        UpBounceFadeIn("ThirdFloorDividers@11", T);

        T += 0.5f;

        // UpBounceBlink is the fixed stagger for the one-for-one swaps that follow. Each @10
        // worker is replaced by its @11 version at the same offset, starting at 7.0 and moving 0.2
        // per pair. Eight pairs bring T to 8.6, and the extra 0.5 puts Callback at 9.1.
        float UpBounceBlink = 0.2f;

        UpBounceFadeIn("MachineRoomEmployee1@11", T, "smooth_rollover02");
        RapidFlashOut("MachineRoomEmployee1@10", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("MachineRoomEmployee2@11", T, "smooth_rollover02");
        RapidFlashOut("MachineRoomEmployee2@10", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee1@11", T, "smooth_rollover10");
        RapidFlashOut("Employee1@10", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee2@11", T, "smooth_rollover02");
        RapidFlashOut("Employee2@10", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee3@11", T, "smooth_rollover07");
        RapidFlashOut("Employee3@10", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee4@11", T, "smooth_rollover07");
        RapidFlashOut("Employee4@10", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee5@11", T, "smooth_rollover10");
        RapidFlashOut("Employee5@10", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee6@11", T, "smooth_rollover02");
        RapidFlashOut("Employee6@10", T, false);

        T += UpBounceBlink;

        T += 0.5f;
        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }

    /// <summary>
    /// The award and camera crew leave at 0, and T then moves to 0.7 before the worker swaps.
    /// </summary>
    void DoElevenToTwelve(Action Callback)
    {
        float T = 0;

        RapidFlashOut("BlakeAward@11", T, false, "smoke_whoosh_14");
        RapidFlashOut("CameraCrew@11", T, false);

        T += 0.7f;


        // Uses the same 0.2 stagger. Machine-room swaps come at 0.7 and 0.9, then, after a 0.7 s
        // pause, Employee1 to 3 swap at 1.8, 2.0 and 2.2.
        float UpBounceBlink = 0.2f;


        UpBounceFadeIn("MachineRoomEmployee1@12", T, "smooth_rollover02");
        RapidFlashOut("MachineRoomEmployee1@11", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("MachineRoomEmployee2@12", T, "smooth_rollover10");
        RapidFlashOut("MachineRoomEmployee2@11", T, false);

        T += UpBounceBlink;

        T += 0.7f;

        UpBounceFadeIn("Employee1@12", T, "smooth_rollover07");
        RapidFlashOut("Employee1@11", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee2@12", T, "smooth_rollover07");
        RapidFlashOut("Employee2@11", T, false);

        T += UpBounceBlink;

        UpBounceFadeIn("Employee3@12", T, "smooth_rollover07");
        RapidFlashOut("Employee3@11", T, false);

        T += UpBounceBlink;

        T += 0.7f;

        // Employees 4 to 6 leave together at 3.1. After T reaches 3.5, only Employee5 and
        // Employee4 return, at 3.7 and 3.9 (one and two UpBounceBlinks later), and Plant@12 enters
        // at three blinks, 4.1.
        RapidFlashOut("Employee4@11", T, false, "smoke_whoosh_12");
        RapidFlashOut("Employee5@11", T, false);
        RapidFlashOut("Employee6@11", T, false);

        T += 0.4f;

        UpBounceFadeIn("Employee5@12", T + UpBounceBlink, "smooth_rollover07");
        UpBounceFadeIn("Employee4@12", T + UpBounceBlink * 2, "smooth_rollover02");
        UpBounceFadeIn("Plant@12", T + UpBounceBlink * 3, "smooth_rollover10");

        T += 1.4f;

        // At 4.9 the window employee and Employee7 to 10 leave together, and FightingEmployees@12
        // enters at 5.4. The office and Blake follow at 6.4 and 6.9, the car swap comes at 7.4,
        // and Callback at 7.9.
        RapidFlashOut("WindowEmployee2@11", T, false, "smoke_whoosh_14");
        RapidFlashOut("Employee7@11", T, false);
        RapidFlashOut("Employee8@11", T, false);
        RapidFlashOut("Employee9@11", T, false);
        RapidFlashOut("Employee10@11", T, false);
        UpBounceFadeIn("FightingEmployees@12", T + 0.5f, "smooth_rollover10");


        T += 1.5f;

        UpBounceFadeIn("BlakeOffice@12", T, "smooth_rollover02");
        UpBounceFadeIn("Blake@12", T + 0.5f, "smooth_rollover02");

        T += 1;

        RapidFlashOut("Car@2", T, false);
        UpBounceFadeIn("SportsCar@12", T, "dragster_rev_01");

        T += 0.5f;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));

    }

    /// <summary>
    /// Staff leave in groups at 0, 0.4, 0.8 and 1.2, with each group's sound on its first sprite.
    /// Blake leaves at 2.5 and Blake@13 enters at 3.3. T then moves to 3.3 and 3.8, so Callback
    /// fires 0.5 s after Blake@13 starts.
    /// </summary>
    void DoTwelveToThirteen(Action Callback)
    {
        float T = 0;

        RapidFlashOut("FightingEmployees@12", T, false, "smoke_whoosh_14");

        RapidFlashOut("Employee5@12", T + 0.4f, false, "smoke_whoosh_14");
        RapidFlashOut("Employee4@12", T + 0.4f, false);

        RapidFlashOut("Employee1@12", T + 0.8f, false, "smoke_whoosh_12");
        RapidFlashOut("Employee2@12", T + 0.8f, false);
        RapidFlashOut("Employee3@12", T + 0.8f, false);

        RapidFlashOut("MachineRoomEmployee1@12", T + 1.2f, false, "smoke_whoosh_13");
        RapidFlashOut("MachineRoomEmployee2@12", T + 1.2f, false);

        T += 2.5f;

        RapidFlashOut("Blake@12", T, false, "smoke_whoosh_12");
        UpBounceFadeIn("Blake@13", T + 0.8f, "smooth_rollover02");

        T += 0.8f;

        T += 0.5f;
        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }

    /// <summary>
    /// Blake swaps at 0 and 0.5, Jones@14 enters at 2.0, and Callback is scheduled at 2.5.
    /// </summary>
    void DoThirteenToFourteen(Action Callback)
    {
        float T = 0;

        RapidFlashOut("Blake@13", T, false, "smoke_whoosh_12");
        UpBounceFadeIn("Blake@14", T + 0.5f, "smooth_rollover02");

        T += 1.5f;

        UpBounceFadeIn("Jones@14", T + 0.5f, "smooth_rollover02");

        T++;

        this.StartCoroutine(Helpers.CallThisMethodInSeconds(Callback, T));
    }

    /// <summary>
    /// Blake and Jones leave at 0, then return as their 15a sprites at 2.0, together with
    /// OpenDoor@1, which DoOneToTwo flashed out. Only the door names a sound.
    /// </summary>
    public void DoFourteenToFifteenASpecial(Action Callback = null)
    {
        float T = 0;
        RapidFlashOut("Blake@14", T, false, "smoke_whoosh_12");
        RapidFlashOut("Jones@14", T, false);

        T += 1.5f;

        UpBounceFadeIn("OpenDoor@1", T + 0.5f, "detonator_activate_01");
        UpBounceFadeIn("Blake@15a", T + 0.5f);
        UpBounceFadeIn("Jones@15a", T + 0.5f);

        T++;
    }

    /// <summary>
    /// Has the same shape as the 15a step: the 15a pair leaves at 0, and the 15b pair plus
    /// FirstBomb@15b enter at 2.0, with the sound only on Blake@15b.
    /// </summary>
    public void DoFifteenAToFifteenBSpecial(Action Callback = null)
    {
        float T = 0;
        RapidFlashOut("Blake@15a", T, false, "smoke_whoosh_12");
        RapidFlashOut("Jones@15a", T, false);

        T += 1.5f;

        UpBounceFadeIn("Blake@15b", T + 0.5f, "detonator_activate_01");
        UpBounceFadeIn("Jones@15b", T + 0.5f);
        UpBounceFadeIn("FirstBomb@15b", T + 0.5f);

        T++;
    }
    /// <summary>
    /// Ends the chain. The 15b pair leaves at 0 and the 15c pair and Bombs@15c enter at 2.0. None
    /// of these entrances names a sound.
    /// </summary>
    public void DoFifteenBToFifteenCSpecial(Action Callback = null)
    {
        float T = 0;
        RapidFlashOut("Blake@15b", T, false, "smoke_whoosh_12");
        RapidFlashOut("Jones@15b", T, false);

        T += 1.5f;

        UpBounceFadeIn("Blake@15c", T + 0.5f);
        UpBounceFadeIn("Jones@15c", T + 0.5f);
        UpBounceFadeIn("Bombs@15c", T + 0.5f);

        T++;
    }

    /// <summary>
    /// Coroutine for the sequence on sprites keyed 50 and above. Every effect starts at offset 0,
    /// so timing comes only from the yields. Each yield return 0 ends a step, and the next step
    /// runs when the enumerator is resumed, which is one frame later under StartCoroutine. Most
    /// steps swap a sprite for its next-numbered version, starting UpBounceFadeIn on the new key
    /// and RapidFlashOut on the old one in the same step.
    /// </summary>
    public IEnumerator ProgressCreditAnim()
    {
        Debug.Log("initial pre");

        // The first step only logs; the room is built on the first resume.
        yield return 0;

        Debug.Log("Initial psot");

        // Here JustShow takes only a key and 0.05, unlike the four-argument form used in the step
        // methods.
        JustShow("WallArt@50", 0.05f);
        JustShow("WallChart@50", 0.05f);
        JustShow("EmployeeF@50", 0.05f);
        JustShow("EmployeeM@50", 0.05f);
        JustShow("Jones@50", 0.05f);
        JustShow("BlakeDesk@50", 0.05f);
        JustShow("BlakeComputer@50", 0.05f);
        JustShow("Blake@50", 0.05f);

        // UpBounceFadeIn returns an object whose SortingOrderOverride is set straight after the
        // call. The value 300 is far above every sortingOrder assigned in Init, the highest of
        // which is 61.
        var ubfi = UpBounceFadeIn("RoomBack@50", 0, "smooth_rollover02");
        ubfi.SortingOrderOverride = 300;


        yield return 0;

        UpBounceFadeIn("Blake@51", 0, "smooth_rollover02");
        RapidFlashOut("Blake@50", 0, false);
        RapidFlashOut("Jones@50", 0, false);

        yield return 0;

        UpBounceFadeIn("WallChart@52", 0, "smooth_rollover02");
        RapidFlashOut("EmployeeM@50", 0, false);


        yield return 0;

        UpBounceFadeIn("WallChart@53", 0, "smooth_rollover02");
        RapidFlashOut("EmployeeF@50", 0, false);


        yield return 0;

        UpBounceFadeIn("Blake@54", 0, "smooth_rollover02");
        RapidFlashOut("Blake@51", 0, false);

        UpBounceFadeIn("ManTakingComputer@54", 0, "smooth_rollover02");
        RapidFlashOut("BlakeComputer@50", 0, false);


        yield return 0;

        UpBounceFadeIn("Typewriter@55", 0, "smooth_rollover02");
        UpBounceFadeIn("Blake@51", 0);
        RapidFlashOut("Blake@54", 0, false);
        RapidFlashOut("ManTakingComputer@54", 0, false);




        yield return 0;

        // DOTween's DOFade tweens each sprite's colour alpha to 0 over 0.2 s. The next step
        // restores the sprites before showing them again.
        SpriteLookup["WallArt@50"].DOFade(0, 0.2f);
        SpriteLookup["WallChart@50"].DOFade(0, 0.2f);
        SpriteLookup["WallChart@52"].DOFade(0, 0.2f);
        SpriteLookup["WallChart@53"].DOFade(0, 0.2f);
        SpriteLookup["BlakeDesk@50"].DOFade(0, 0.2f);
        SpriteLookup["Blake@51"].DOFade(0, 0.2f);
        SpriteLookup["Typewriter@55"].DOFade(0, 0.2f);

        SpriteLookup["RoomBack@50"].DOFade(0, 0.2f);

        yield return 0;

        // Each sprite faded in the last step gets SetA(1) before JustShow shows it again.
        // RoomBack@50 is restarted with the same override of 300. WallChart@52 and WallChart@53
        // were faded but are not restored here.
        SpriteLookup["WallArt@50"].SetA(1);
        JustShow("WallArt@50", 0.05f);
        SpriteLookup["WallChart@50"].SetA(1);
        JustShow("WallChart@50", 0.05f);
        SpriteLookup["BlakeDesk@50"].SetA(1);
        JustShow("BlakeDesk@50", 0.05f);
        SpriteLookup["Typewriter@55"].SetA(1);
        JustShow("Typewriter@55", 0.05f);
        SpriteLookup["Blake@51"].SetA(1);
        JustShow("Blake@51", 0.05f);

        SpriteLookup["RoomBack@50"].SetA(1);
        var ubfi2 = UpBounceFadeIn("RoomBack@50", 0, "smooth_rollover02");
        ubfi2.SortingOrderOverride = 300;


        yield return 0;

        // Blake@51 gives way to the Dave set, which enters alongside him in a single step.
        RapidFlashOut("Blake@51", 0, false);
        UpBounceFadeIn("Blake@57", 0, "smooth_rollover02");
        UpBounceFadeIn("BigDave@57", 0);
        UpBounceFadeIn("DaveBackground@57", 0);

        yield return 0;

        // The second fade-out of the room also covers the Dave sprites before the street sequence
        // begins.
        SpriteLookup["WallArt@50"].DOFade(0, 0.2f);
        SpriteLookup["WallChart@50"].DOFade(0, 0.2f);
        SpriteLookup["WallChart@52"].DOFade(0, 0.2f);
        SpriteLookup["WallChart@53"].DOFade(0, 0.2f);
        SpriteLookup["BlakeDesk@50"].DOFade(0, 0.2f);
        SpriteLookup["Blake@57"].DOFade(0, 0.2f);
        SpriteLookup["RoomBack@50"].DOFade(0, 0.2f);
        SpriteLookup["Typewriter@55"].DOFade(0, 0.2f);
        SpriteLookup["BigDave@57"].DOFade(0, 0.2f);
        SpriteLookup["DaveBackground@57"].DOFade(0, 0.2f);


        yield return 0;

        // Street scenes 58 to 67 follow. Each step moves Street, Blake and the supporting figures
        // up one number, entering the new key and flashing out the old in the same step, while new
        // figures such as Man, Money and JailerMemorial join and leave.
        UpBounceFadeIn("Street@58", 0, "smooth_rollover02");
        UpBounceFadeIn("Blake@58", 0);
        UpBounceFadeIn("Uplift@58", 0);

        yield return 0;

        UpBounceFadeIn("Street@59", 0, "smooth_rollover02");
        RapidFlashOut("Street@58", 0, false);
        UpBounceFadeIn("Blake@59", 0);
        RapidFlashOut("Blake@58", 0, false);

        UpBounceFadeIn("Uplift@59", 0);
        RapidFlashOut("Uplift@58", 0, false);

        yield return 0;

        UpBounceFadeIn("Street@60", 0, "smooth_rollover02");
        RapidFlashOut("Street@59", 0, false);
        UpBounceFadeIn("Blake@60", 0);
        RapidFlashOut("Blake@59", 0, false);

        UpBounceFadeIn("Uplift@60", 0);
        RapidFlashOut("Uplift@59", 0, false);

        yield return 0;

        UpBounceFadeIn("Street@61", 0, "smooth_rollover02");
        RapidFlashOut("Street@60", 0, false);
        UpBounceFadeIn("Blake@61", 0);
        RapidFlashOut("Blake@60", 0, false);

        UpBounceFadeIn("Uplift@61", 0);
        RapidFlashOut("Uplift@60", 0, false);

        UpBounceFadeIn("Man@61", 0);
        UpBounceFadeIn("Money@61", 0);

        yield return 0;

        UpBounceFadeIn("Money@62", 0);
        RapidFlashOut("Money@61", 0, false);

        UpBounceFadeIn("Uplift@62", 0);
        RapidFlashOut("Uplift@61", 0, false);

        UpBounceFadeIn("Street@62", 0, "smooth_rollover02");
        RapidFlashOut("Street@61", 0, false);
        RapidFlashOut("Blake@61", 0, false);
        UpBounceFadeIn("Man@62", 0);
        RapidFlashOut("Man@61", 0, false);
        RapidFlashOut("Money@61", 0, false);


        yield return 0;

        UpBounceFadeIn("Street@63", 0);
        RapidFlashOut("Street@62", 0, false);
        RapidFlashOut("Money@62", 0, false);

        UpBounceFadeIn("Uplift@63", 0);
        RapidFlashOut("Uplift@62", 0, false);

        UpBounceFadeIn("Blake@63", 0, "smooth_rollover02");
        UpBounceFadeIn("Man@63", 0);
        RapidFlashOut("Man@62", 0, false);

        yield return 0;

        UpBounceFadeIn("Street@64", 0);
        RapidFlashOut("Street@63", 0, false);

        UpBounceFadeIn("Blake@64", 0);
        RapidFlashOut("Blake@63", 0, false);

        RapidFlashOut("Uplift@63", 0, false);
        RapidFlashOut("Man@63", 0, false);

        UpBounceFadeIn("JailerMemorial@64", 0, "smooth_rollover02");

        yield return 0;

        UpBounceFadeIn("Street@65", 0);
        RapidFlashOut("Street@64", 0, false);

        UpBounceFadeIn("Blake@65", 0);
        RapidFlashOut("Blake@64", 0, false);

        UpBounceFadeIn("JailerMemorial@65", 0, "smooth_rollover02");
        RapidFlashOut("JailerMemorial@64", 0, false);
        UpBounceFadeIn("Athlete@65", 0);

        yield return 0;

        UpBounceFadeIn("Street@66", 0);
        RapidFlashOut("Street@65", 0, false);

        UpBounceFadeIn("Blake@66", 0, "smooth_rollover02");
        RapidFlashOut("Blake@65", 0, false);

        RapidFlashOut("JailerMemorial@65", 0, false);
        UpBounceFadeIn("Athlete@66", 0);

        RapidFlashOut("Athlete@65", 0, false);
        UpBounceFadeIn("Prison@66", 0);

        yield return 0;
        UpBounceFadeIn("Street@67", 0);
        RapidFlashOut("Street@66", 0, false);

        UpBounceFadeIn("Blake@67", 0, "smooth_rollover02");
        RapidFlashOut("Blake@66", 0, false);

        RapidFlashOut("Athlete@66", 0, false);
        UpBounceFadeIn("Prison@67", 0);
        RapidFlashOut("Prison@66", 0, false);
        UpBounceFadeIn("School@67", 0);
        UpBounceFadeIn("Alchemist@67", 0);
        UpBounceFadeIn("SchoolChildren@67", 0);

        yield return 0;
        // Fades the whole street set to alpha 0 over 0.2 s, the same way the room was faded
        // earlier.
        SpriteLookup["Street@67"].DOFade(0, 0.2f);
        SpriteLookup["Blake@67"].DOFade(0, 0.2f);
        SpriteLookup["Prison@67"].DOFade(0, 0.2f);
        SpriteLookup["School@67"].DOFade(0, 0.2f);
        SpriteLookup["Alchemist@67"].DOFade(0, 0.2f);
        SpriteLookup["SchoolChildren@67"].DOFade(0, 0.2f);

        yield return 0;

        // Rebuilds the room with SetA(1) then JustShow for each sprite. WallChart@53 comes back
        // here but WallChart@50 and @52 do not. DaveBackground@57 and the Bar@68 group are added,
        // and RoomBack@50 is restarted with override 300.
        SpriteLookup["WallArt@50"].SetA(1);
        JustShow("WallArt@50", 0.05f);
        SpriteLookup["WallChart@53"].SetA(1);
        JustShow("WallChart@53", 0.05f);
        SpriteLookup["BlakeDesk@50"].SetA(1);
        JustShow("BlakeDesk@50", 0.05f);
        SpriteLookup["Typewriter@55"].SetA(1);
        JustShow("Typewriter@55", 0.05f);
        SpriteLookup["Blake@50"].SetA(1);
        JustShow("Blake@50", 0.05f);
        SpriteLookup["DaveBackground@57"].SetA(1);
        JustShow("DaveBackground@57", 0.05f);

        SpriteLookup["Bar@68"].SetA(1);
        JustShow("Bar@68", 0.05f);
        SpriteLookup["Barstools@68"].SetA(1);
        JustShow("Barstools@68", 0.05f);
        SpriteLookup["DartBoard@68"].SetA(1);
        JustShow("DartBoard@68", 0.05f);
        SpriteLookup["PeopleDrinking@68"].SetA(1);
        JustShow("PeopleDrinking@68", 0.05f);



        SpriteLookup["RoomBack@50"].SetA(1);
        var ubfi3 = UpBounceFadeIn("RoomBack@50", 0, "smooth_rollover02");
        ubfi3.SortingOrderOverride = 300;


        yield return 0;
        Debug.Log("Entering69");
        // The last two steps swap PeopleDrinking and Blake, then add WallChart@70. The coroutine
        // ends after that without fading anything out.
        UpBounceFadeIn("PeopleDrinking@69", 0, "smooth_rollover02");
        RapidFlashOut("PeopleDrinking@68", 0, false);
        UpBounceFadeIn("Blake@51", 0);
        RapidFlashOut("Blake@50", 0, false);

        yield return 0;

        Debug.Log("Entering70");

        UpBounceFadeIn("WallChart@70", 0, "smooth_rollover02");
    }


    /// <summary>
    /// Moves every sprite in SpriteLookup to the sorting layer named Overlay, looking up its ID
    /// with SortingLayer.NameToID once per sprite. It then disables the base building, the balloons
    /// and the five backdrop pieces of scene 0. The indexer throws KeyNotFoundException if any of
    /// those seven keys is absent.
    /// </summary>
    public void SetToEnderFifty()
    {
        foreach (var SR in SpriteLookup.Values)
        {
            SR.sortingLayerID = SortingLayer.NameToID("Overlay");
        }

        SpriteLookup["BaseBuilding@0"].enabled = false;
       
        SpriteLookup["HotAirBalloons@0"].enabled = false;

        SpriteLookup["Background@0"].enabled = false;
        SpriteLookup["Background@0-LEFT"].enabled = false;
        SpriteLookup["Background@0-RIGHT"].enabled = false;
        SpriteLookup["Background@0-TOP"].enabled = false;
        SpriteLookup["Background@0-BOTTOM"].enabled = false;

    }

    /// <summary>
    /// Cache filled by Get. Because it is public and static, other code can also set it.
    /// </summary>
    public static JournalistTransitionController instance = null;

    /// <summary>
    /// On first use, finds an active JournalistTransitionController in the scene with
    /// FindObjectOfType and caches it. If none is found, instance stays null and each later call
    /// searches again. Unity's overloaded == also treats a destroyed instance as null, which
    /// triggers a fresh search.
    /// </summary>
    public static JournalistTransitionController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<JournalistTransitionController>();
        }

        return instance;
    }
}
