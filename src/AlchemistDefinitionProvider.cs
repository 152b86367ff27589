/*
 * Builds the data for each Alchemist puzzle level. Init registers one loader per 0-based key in
 * DefinitionLookup, and each loader creates a fresh AlchemistPuzzleDefinition and fills it in:
 * narration lines with matching audio clip names, photo and riddle data, a 5x5 tile grid, walls,
 * gates and start cells. Tile grids are written as 25-character strings that ReadLevelString maps
 * into GridTiles through CharacterToPuzzleSquareType. Nothing is built until a loader is called,
 * and every call returns a new object. A static Get finds one provider in the scene and caches it
 * for callers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Provider for the Alchemist levels; DefinitionLookup and the overridable Init come from
/// DefinitionProviderBase, since neither is declared here.
/// </summary>
public class AlchemistDefinitionProvider : DefinitionProviderBase {
    public AlchemistDefinitionProvider() {
    }

    /// <summary>
    /// Register the level definitions.
    /// </summary>
    public override void Init() {
        // Lookup keys are 0-based while the PuzzleIndex each loader sets is 1-based: key 0 gives
        // LoadOne with PuzzleIndex 1, and key 15 gives LoadSixteenEnder3 with PuzzleIndex 16. The
        // table holds method delegates, so no level is built here; this provider fills the table
        // only in Init, so Init must run before any lookup.
        DefinitionLookup[0] = LoadOne;
        DefinitionLookup[1] = LoadTwo;
        DefinitionLookup[2] = LoadThree;
        DefinitionLookup[3] = LoadFour;
        DefinitionLookup[4] = LoadFive;
        DefinitionLookup[5] = LoadSix;
        DefinitionLookup[6] = LoadSeven;
        DefinitionLookup[7] = LoadEight;
        DefinitionLookup[8] = LoadNine;
        DefinitionLookup[9] = LoadTen;
        DefinitionLookup[10] = LoadEleven;
        DefinitionLookup[11] = LoadTwelve;
        DefinitionLookup[12] = LoadThirteen;
        DefinitionLookup[13] = LoadFourteenEnder1;
        DefinitionLookup[14] = LoadFifteenEnder2;
        DefinitionLookup[15] = LoadSixteenEnder3;
    }

    /// <summary>
    /// Level One - Movement Intro
    /// </summary>
    public AlchemistPuzzleDefinition LoadOne() {
        // Each loader starts from a new definition, so changes a caller makes to one returned
        // level never carry over to the next call of the same loader.
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 1
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("I make my living as an alchemist, making cures for folk.");
        // Texts and clip names go into two separate lists, and the i-th text pairs with the i-th
        // clip by position; each of the thirteen main levels adds the same number of each, in the
        // same order.
        thisDefinition.NarrationClips.Add("IMakeMyLiving_01");

        thisDefinition.NarrationTexts.Add("It's a fulfilling life.");
        thisDefinition.NarrationClips.Add("IMakeMyLiving_02");

        // Final photo.
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto1";
        thisDefinition.RiddleText          = "A Life Left Behind";
        // Riddle location is the zero vector here, while every other level that sets one gives an
        // offset; z is 0 in all of them.
        thisDefinition.RiddleLocation      = new Vector3(0.0f, 0f, 0f);

        // Tile layout.
        string tileString = "NNNNN" +
                            "ANNNN" +
                            "BBBBB" +
                            "NNNNN" +
                            "NNCNN";
        // Rows are read top first: the second string row "ANNNN" becomes y=3, putting AlchExit at
        // GridTiles[0,3], and the last row "NNCNN" puts CleoExit at [2,0]; the "BBBBB" row becomes
        // a Block row at y=2.
        ReadLevelString(tileString, thisDefinition);

        // Wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(0, 4, 0, 3),
            new(1, 4, 1, 3),
            new(2, 4, 2, 3),
            new(3, 4, 3, 3),
            new(0, 1, 0, 0),
            new(1, 1, 1, 0),
            new(2, 1, 2, 0),
            new(3, 1, 3, 0)
        };
        // The eight entries pair cells (x,4)-(x,3) and (x,1)-(x,0) for x from 0 to 3, so column 4
        // has no entry in either band.
        thisDefinition.Walls = tempWalls;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        // Start cells use the same x,y as GridTiles, so (0,4) is the first character of the tile
        // string's top row.
        thisDefinition.AlchemistStartY = 4;

        // Cleo starts at (0,1), the same cell as the alchemist's exit 'A' in this grid.
        thisDefinition.CleoStartX = 0;
        thisDefinition.CleoStartY = 1;

        return thisDefinition;
    }

    /// <summary>
    /// Level Two - Introduction to Cleo.
    /// </summary>
    public AlchemistPuzzleDefinition LoadTwo() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 2
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("That's our family.");
        thisDefinition.NarrationClips.Add("ThatsOurFamily_01");

        thisDefinition.NarrationTexts.Add("Never could stand crowds, so we moved out here.");
        thisDefinition.NarrationClips.Add("ThatsOurFamily_02");

        thisDefinition.NarrationTexts.Add("It's peaceful.");
        thisDefinition.NarrationClips.Add("ThatsOurFamily_03");

        // Final photo.
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto2";
        thisDefinition.RiddleText = "Cleo and Tiggy";
        // A nonzero riddle position, unlike level one's zero vector.
        thisDefinition.RiddleLocation = new Vector3(-1.505f, -4.7f, 0.0f);


        // Tile layout.
        string tileString = "NNNNA" +
                            "NNNNN" +
                            "NNNNN" +
                            "CNNNN" +
                            "NNNNN";
        // Top row "NNNNA" puts AlchExit at (4,4); fourth row "CNNNN" puts CleoExit at (0,1).
        ReadLevelString(tileString, thisDefinition);

        // Wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(0, 2, 0, 1),
            new(1, 2, 1, 1),
            new(1, 1, 1, 0),
            new(0, 1, 0, 0),
        };
        // Four entries, pairing (0,2)-(0,1), (1,2)-(1,1), (1,1)-(1,0) and (0,1)-(0,0) in the
        // lower-left corner.
        thisDefinition.Walls = tempWalls;

        // Positioning.
        thisDefinition.AlchemistStartX = 4;
        thisDefinition.AlchemistStartY = 0;

        thisDefinition.CleoStartX = 0;
        // Cleo starts at (0,4) and the alchemist at (4,0), diagonally opposite the exit each is
        // given.
        thisDefinition.CleoStartY = 4;

        return thisDefinition;
    }

    /// <summary>
    /// Level Three - Learning Cleo's movement.
    /// </summary>
    public AlchemistPuzzleDefinition LoadThree() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 3
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("We had a lot of free time, and we made the most of it.");
        thisDefinition.NarrationClips.Add("TruthBeTold");

        // Final photo.
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto3";
        // The bool picks the fade time: true gives a 0.01 second crossfade for an instant switch,
        // false a 5 second one; every LutAction here passes 0.5f as the middle argument.
        thisDefinition.LutAction = (instant) => {
            float duration = instant ? 0.01f : 5f;
            LutController.Get().CrossFadeLut("LUTAC_Deus", 0.5f, duration);
        };
        thisDefinition.RiddleText = "Happy Customers";
        thisDefinition.RiddleLocation = new Vector3(2.1f, -4.6f, 0.0f);

        // Tile layout.
        string tileString = "NNNNN" + 
                            "NNNNN" +
                            "NNNNN" +
                            "NNCNN" +
                            "NNANN";
        // Bottom row "NNANN" puts AlchExit at (2,0) and the row above puts CleoExit at (2,1), with
        // the alchemist starting at (3,0) and Cleo at (1,0).
        ReadLevelString(tileString, thisDefinition);

        // Wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(0,4,1,4),
            new(3,4,4,4),
        };
        // Both entries lie along the top row, pairing (0,4)-(1,4) and (3,4)-(4,4).
        thisDefinition.Walls = tempWalls;

        // Positioning.
        thisDefinition.AlchemistStartX = 3;
        thisDefinition.AlchemistStartY = 0;

        thisDefinition.CleoStartX = 1;
        thisDefinition.CleoStartY = 0;

        return thisDefinition;
    }

    /// <summary>
    /// Level Four - Open Gate.
    /// </summary>
    public AlchemistPuzzleDefinition LoadFour() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 4
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("We were gathering herbs in the woods.");
        // The clip name is added after the photo and riddle fields; only its position within
        // NarrationClips matters, and it still pairs with the single text.
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto4";
        thisDefinition.RiddleText = "Potions for sale";
        thisDefinition.RiddleLocation = new Vector3(-0.5f, -2.94f, 0.0f);
        thisDefinition.NarrationClips.Add("WeWereGatheringHerbs");

        // Tile layout.
        string tileString = "NNNNN" + 
                            "NNNNN" +
                            "NNNNN" +
                            "NNNNN" +
                            "NNNCA";
        // Bottom row "NNNCA" puts CleoExit at (3,0) and AlchExit at (4,0).
        ReadLevelString(tileString, thisDefinition);

        // Wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(0,3,0,2),
            new(1,3,1,2),
            new(3,3,3,2),
            new(4,3,4,2),
        };
        // Walls sit between y=3 and y=2 in columns 0, 1, 3 and 4, leaving column 2 without an
        // entry.
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {
            new(1,4,2,4),
            new(1,3,2,3),
        };
        // Gates use the same PuzzleWallDefinition type as walls but go into their own list; here
        // both sit between columns 1 and 2 on rows 4 and 3.
        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        thisDefinition.AlchemistStartY = 4;

        thisDefinition.CleoStartX = 0;
        // Cleo starts one cell below the alchemist, at (0,3).
        thisDefinition.CleoStartY = 3;

        return thisDefinition;
    }

    /// <summary>
    /// Level Five - Finding the herb garden.
    /// Setup for Level Six.
    /// </summary>
    public AlchemistPuzzleDefinition LoadFive() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 5
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("Heartstop.");
        // All four texts are added before any clip name; pairing still works because each list
        // keeps its own order, so "Heartstop." at index 0 pairs with "Heartstop_01".
        thisDefinition.NarrationTexts.Add("Once you were infected, nothing for days, weeks, sometimes months...");
        thisDefinition.NarrationTexts.Add("...but the Red Death always comes.");
        thisDefinition.NarrationTexts.Add("There is no cure.");

        thisDefinition.NarrationClips.Add("Heartstop_01");
        thisDefinition.NarrationClips.Add("Heartstop_02");
        thisDefinition.NarrationClips.Add("Heartstop_03");
        thisDefinition.NarrationClips.Add("Heartstop_04");

        // Final photo.
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto5";
        thisDefinition.RiddleText = "Our Herb Garden";
        thisDefinition.RiddleLocation = new Vector3(-2.35f, -4.62f, 0f);
        // Multiplies whatever search box size the new definition starts with, so a starting size
        // of 2 would become 3.5 on each axis.
        thisDefinition.SearchBoxX *= 1.75f;
        thisDefinition.SearchBoxY *= 1.75f;

        // Tile layout.
        string tileString = "NNNNN" +
                            "ANNNN" +
                            "NNNNN" +
                            "NNCNN" +
                            "NNNNN";
        // Second row puts AlchExit at (0,3); fourth row puts CleoExit at (2,1).
        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(1,2,2,2),
            new(2,2,3,2),
        };

        // Two walls on row 2, pairing (1,2)-(2,2) and (2,2)-(3,2).
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {
            new(0,3,0,2),
            new(1,1,1,2),
            new(2,3,2,2),
            new(3,1,3,2),
            new(4,3,4,2),
        };
        // Five gates sit one per column, alternating between y=2-3 (columns 0, 2, 4) and y=1-2
        // (columns 1 and 3).
        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        thisDefinition.AlchemistStartY = 4;

        thisDefinition.CleoStartX = 1;
        // Both characters start on the top row, side by side at (0,4) and (1,4).
        thisDefinition.CleoStartY = 4;

        // The numbers match the PuzzleIndex values of LoadFive and LoadSix, not their 0-based
        // lookup keys 4 and 5; both of those levels set this same list.
        thisDefinition.LinkedPuzzles = new List<int>() { 5, 6 };
        return thisDefinition;
    }

    /// <summary>
    /// Level Six - Eventual exit to the new location.
    /// </summary>
    public AlchemistPuzzleDefinition LoadSix() {
        // Among these loaders only LoadSix sets BonusSearchRadius, set in the initializer
        // alongside PuzzleIndex.
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 6,
            BonusSearchRadius = 1.8f
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("No cure yet.");

        thisDefinition.LutAction = (instant) => {
            float duration = instant ? 0.01f : 5f;
            LutController.Get().CrossFadeLut("LUTAC_Day_bluehour", 0.5f, duration);
        };

        // Only LoadSix sets NarrationBonusTime.
        thisDefinition.NarrationBonusTime = 2f;
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto6";

        thisDefinition.NarrationClips.Add("NoCureYet");

        // Top row "NNANN" puts AlchExit at (2,4); second row "NCNNN" puts CleoExit at (1,3).
        string tileString = "NNANN" +
                             "NCNNN" +
                             "NNNNN" +
                             "NNNNN" +
                             "NNNNN";


        ReadLevelString(tileString, thisDefinition);

        thisDefinition.RiddleText = "A Place for Research";
        thisDefinition.RiddleLocation = new Vector3(-1.27f, 0.28f, 0.0f);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new (0,1,0,0),
            new (1,2,1,1),
            new (1,1,1,0),
            new (2,2,2,1),
            new (2,1,2,0),
            new (3,1,3,0),
            new (3,1,4,1),
            new (2,2,3,2),
            new (3,2,4,2),
            new (2,3,3,3),
            new (3,3,4,3),
            new (2,4,3,4),
        };

        // Twelve walls, mostly vertical splits between y=1 and y=0 or y=2 and y=1, plus horizontal
        // splits along columns 2-3 and 3-4.
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {
            new (0,0,1,0),
            new (1,0,2,0),
            new (2,0,3,0),
            new (3,0,4,0),
            new (4,0,4,1),
            new (4,1,4,2),
            new (4,2,4,3),
            new (4,3,4,4),
            new (4,4,3,4),
            new (3,4,3,3),
            new (3,3,3,2),
            new (3,2,3,1),
            new (3,1,2,1),
            new (2,1,1,1),
            new (1,1,0,1),
            new (0,1,0,2),
        };

        // The sixteen gates chain through neighbouring cells: along the bottom row from (0,0) to
        // (4,0), up column 4 to (4,4), back to (3,4), down column 3 to (3,1), left along y=1 to
        // (0,1) and up to (0,2). The chain's ends are the two start cells set below.
        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        thisDefinition.AlchemistStartY = 0;

        thisDefinition.CleoStartX = 0;
        // Alchemist at (0,0) and Cleo at (0,2) sit at the two ends of the gate chain.
        thisDefinition.CleoStartY = 2;

        // Same linked list as LoadFive.
        thisDefinition.LinkedPuzzles = new List<int>() { 5, 6 };
        return thisDefinition;
    }

    /// <summary>
    /// Level Seven - Testing the cure on plants
    /// </summary>
    public AlchemistPuzzleDefinition LoadSeven() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 7
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("Many days and nights I was shuttered away.");
        thisDefinition.NarrationClips.Add("ManyDaysAndNights_01");

        thisDefinition.NarrationTexts.Add("I told her nothing.");
        thisDefinition.NarrationClips.Add("ManyDaysAndNights_02");

        thisDefinition.NarrationTexts.Add("She did not need that burden.");
        thisDefinition.NarrationClips.Add("ManyDaysAndNights_03");

        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto7";
        thisDefinition.RiddleText = "Hanging Vines";
        thisDefinition.RiddleLocation = new Vector3(0.33f, 4.1f, 0.0f);

        // 'O' maps to OnetimeBlock; this grid holds nine of them in a checker pattern, with
        // CleoExit at (3,4) and AlchExit at (4,4) on the top row.
        string tileString = "NNOCA" +
                             "NONON" +
                             "ONONO" +
                             "NONON" +
                             "NNONN";

        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {

        };

        // Empty Walls and Gates lists are still assigned, so this level holds an empty list in
        // each rather than whatever the definition starts with.
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {

        };

        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 1;
        // Both start on the top row, at (1,4) and (0,4), next to the 'O' at (2,4) that stands
        // between them and the exits.
        thisDefinition.AlchemistStartY = 4;

        thisDefinition.CleoStartX = 0;
        thisDefinition.CleoStartY = 4;

        return thisDefinition;
    }

    /// <summary>
    /// Level Eight - 
    /// </summary>
    public AlchemistPuzzleDefinition LoadEight() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 8
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("I made a discovery.");

        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto8";
        thisDefinition.RiddleText = "A View to the stars";
        thisDefinition.RiddleLocation = new Vector3(-0.8f, 1.95f, 0.0f);
        thisDefinition.NarrationClips.Add("IMadeADiscovery");

        // Bottom row "CONOA" puts CleoExit at (0,0) and AlchExit at (4,0); the start cells below
        // swap them, so each character begins on the other's exit.
        string tileString = "NNONN" +
                             "NNNNN" +
                             "NNNNN" +
                             "OONOO" +
                             "CONOA";

        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {

        };

        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {
            new(0,2,1,2),
            new(1,2,2,2),
            new(2,2,3,2),
            new(3,2,4,2)
        };

        // Four gates pair neighbouring cells across the whole of row 2, from (0,2)-(1,2) to
        // (3,2)-(4,2).
        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        thisDefinition.AlchemistStartY = 0;

        thisDefinition.CleoStartX = 4;
        thisDefinition.CleoStartY = 0;

        // The numbers match the PuzzleIndex values of LoadEight, LoadNine and LoadTen (lookup keys
        // 7 to 9); each of the three sets this same list.
        thisDefinition.LinkedPuzzles = new List<int>() { 8, 9, 10 };
        return thisDefinition;
    }

    /// <summary>
    /// Level Nine - 
    /// </summary>
    public AlchemistPuzzleDefinition LoadNine() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 9
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("and my tests...");
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto9";
        thisDefinition.RiddleText = "A deadly harvest";
        thisDefinition.RiddleLocation = new Vector3(-2.53f, -4.46f, 0.0f);
        thisDefinition.NarrationClips.Add("AndMyTests");

        // 'D' maps to DeathTile, placed at (1,4) and (3,2); CleoExit is at (2,2) and AlchExit at
        // (4,1).
        string tileString = "NDNNN" +
                             "NNNNN" +
                             "NNCDN" +
                             "NNNNA" +
                             "NNNNN";

        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(2,4,3,4),
            new(0,3,0,2),
            new(3,3,4,3),
            new(2,2,2,1),
            new(0,1,1,1),
            new(4,1,4,0),
        };

        // Six walls scattered over the grid, one of them, (3,3)-(4,3), right above the alchemist's
        // exit.
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {

        };

        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        thisDefinition.AlchemistStartY = 4;

        thisDefinition.CleoStartX = 0;
        thisDefinition.CleoStartY = 3;

        thisDefinition.LinkedPuzzles = new List<int>() { 8, 9, 10 };
        return thisDefinition;
    }

    /// <summary>
    /// Level Ten - 
    /// </summary>
    public AlchemistPuzzleDefinition LoadTen() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 10
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("Successful.");
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto10";

        thisDefinition.LutAction = (instant) => {
            float duration = instant ? 0.01f : 5f;
            // Same timing as the other LUT actions; the name passed is the literal text "null",
            // not a null reference.
            LutController.Get().CrossFadeLut("null", 0.5f, duration);
        };

        thisDefinition.RiddleText = "Shelves of knowledge";
        thisDefinition.RiddleLocation = new Vector3(0.38f, 0.55f, 0.0f);
        thisDefinition.NarrationClips.Add("Successful");

        // Row y=2 is all DeathTile, and columns 3 and 4 are DeathTile for y=1 and y=0; AlchExit is
        // at (1,4) and CleoExit at (1,3).
        string tileString = "NANNN" +
                             "NCNNN" +
                             "DDDDD" +
                             "NNNDD" +
                             "NNNDD";

        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(0,2,0,1),
            new(1,2,1,1),
            new(2,2,2,1),
            new(2,0,3,0),
        };

        // Three walls split y=2 from y=1 in columns 0 to 2, and one splits (2,0) from (3,0).
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {

        };

        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        thisDefinition.AlchemistStartY = 4;

        thisDefinition.CleoStartX = 0;
        // Cleo starts at (0,1), below the death row; the alchemist starts at (0,4), above it.
        thisDefinition.CleoStartY = 1;

        thisDefinition.LinkedPuzzles = new List<int>() { 8, 9, 10 };
        return thisDefinition;
    }

    /// <summary>
    /// Level Eleven - 
    /// </summary>
    public AlchemistPuzzleDefinition LoadEleven() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 11
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("For a while.");

        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto11";
        thisDefinition.RiddleText = "Cooking Dinner";
        thisDefinition.RiddleLocation = new Vector3(1.6f, -1.5f, 0.0f);
        thisDefinition.NarrationClips.Add("ForAWhile");

        // 'M' maps to MudTile, here at x=0, 2 and 4 on row y=3; AlchExit is at (2,1) and CleoExit
        // at (2,0).
        string tileString = "NNNNN" +
                             "MNMNM" +
                             "NNNNN" +
                             "NNANN" +
                             "NNCNN";

        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new(1,2,1,1),
            new(1,1,2,1),
            new(1,0,2,0),
            new(2,0,3,0),
            new(2,1,3,1),
            new(3,2,3,1),
        };

        // Six walls box in the middle of the lower rows, around cells (2,0) and (2,1), which hold
        // both exits.
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {

        };

        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 1;
        thisDefinition.AlchemistStartY = 0;

        thisDefinition.CleoStartX = 3;
        // Alchemist at (1,0) and Cleo at (3,0) flank CleoExit on the bottom row.
        thisDefinition.CleoStartY = 0;

        return thisDefinition;
    }


    /// <summary>
    /// Level twelve - 
    /// </summary>
    public AlchemistPuzzleDefinition LoadTwelve() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 12
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("The cure fixed the body, but it took the mind.");
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto12";

        thisDefinition.RiddleText = "Our favourite game";
        thisDefinition.RiddleLocation = new Vector3(0.1f, -1.3f, 0.0f);
        thisDefinition.NarrationClips.Add("FixedTheBody");

        // MudTile at (2,4), AlchExit at (1,2), CleoExit at (3,2), and OnetimeBlock at (1,0) and
        // (3,0).
        string tileString = "NNMNN" +
                             "NNNNN" +
                             "NANCN" +
                             "NNNNN" +
                             "NONON";

        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new (0,3,0,2),
            new (1,3,1,2),
            new (3,3,3,2),
        };

        // Three walls split y=3 from y=2 in columns 0, 1 and 3.
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {
            
        };

        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 0;
        thisDefinition.AlchemistStartY = 4;

        thisDefinition.CleoStartX = 0;
        // Cleo starts directly below the alchemist, at (0,3) under (0,4).
        thisDefinition.CleoStartY = 3;

        return thisDefinition;
    }

    /// <summary>
    /// Level Thirteen - 
    /// </summary>
    public AlchemistPuzzleDefinition LoadThirteen() {
        AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
            PuzzleIndex = 13
        };

        // Narration text.
        thisDefinition.NarrationTexts.Add("Soon, she didn’t even recognise me.");
        // Photo sprite names follow the level number, here 13.
        thisDefinition.RealPhotoSpriteName = "AlchemistFinalPhoto13";

        thisDefinition.RiddleText = "Happier memories";
        thisDefinition.RiddleLocation = new Vector3(0.261f, -0.817f, 0.0f);

        // Only LoadThirteen sets IsFinal among these loaders.
        thisDefinition.IsFinal = true;

        thisDefinition.NarrationClips.Add("SoonSheDidnt");

        // CleoExit at (1,4), AlchExit at (3,4), DeathTile at (2,2) and MudTile at (2,1).
        string tileString = "NCNAN" +
                             "NNNNN" +
                             "NNDNN" +
                             "NNMNN" +
                             "NNNNN";

        ReadLevelString(tileString, thisDefinition);

        // Main wall definitons.
        List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
            new (0,2,1,2),
            new (3,2,4,2),
        };

        // Two walls cut row 2 at the edges, between x=0 and 1 and between x=3 and 4.
        thisDefinition.Walls = tempWalls;

        // Extra gates.
        List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {
            new (0,2,0,3),
            new (0,2,0,1),
            new (4,2,4,3),
            new (4,2,4,1),

            new (0,0,1,0),
            new (1,1,1,0),
            new (2,0,1,0),
            new (2,0,3,0),
            new (3,1,3,0),
            new (4,0,3,0),

        };

        // Ten gates: four around (0,2) and (4,2), the two start cells, and six across the bottom
        // two rows around cells (1,0) to (3,0).
        thisDefinition.Gates = tempGates;

        // Positioning.
        thisDefinition.AlchemistStartX = 4;
        thisDefinition.AlchemistStartY = 2;

        thisDefinition.CleoStartX = 0;
        // Alchemist at (4,2) and Cleo at (0,2) each start inside one of the gated edge cells.
        thisDefinition.CleoStartY = 2;

        // Set after the grid and start cells; the three Ender loaders set it in their initializers
        // instead.
        thisDefinition.HasReversedCleo = true;

        return thisDefinition;
    }

// ---------------
// --- BONUS ---
// ---------------

public AlchemistPuzzleDefinition GoodButNoUse() {
    // Builds a definition with PuzzleIndex 14 and, unlike the main levels, no narration, photo or
    // riddle fields.
    AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
        PuzzleIndex = 14
    };

    string tileString = "NNNAN" +
                        "NNNNC" +
                        "NNNNN" +
                        "NNNNX" +
                        "NNNNX";

    ReadLevelString(tileString, thisDefinition);

    // Main wall definitons.
    List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
        new (1,2,2,2),
        new (3,0,3,1),
        new (4,1,4,2),

        new (3,4,4,4),
        new (4,3,4,4),
    };

    // The last two entries both touch the corner cell (4,4), one from the left and one from below.
    thisDefinition.Walls = tempWalls;

    // Positioning.
    thisDefinition.AlchemistStartX = 1;
    thisDefinition.AlchemistStartY = 0;

    thisDefinition.CleoStartX = 0;
    thisDefinition.CleoStartY = 1;

    // Returns with no Gates assigned, so Gates keeps the definition's initial value.
    return thisDefinition;
}

// -------------------
// --- BONUS 14, 15 ---
// -------------------

public AlchemistPuzzleDefinition LoadFourteenEnder1() {
    // HasReversedCleo is set here in the initializer together with PuzzleIndex.
    AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
        PuzzleIndex = 14,
        HasReversedCleo = true
    };

    // CleoExit at (1,3) and AlchExit at (2,2); the other cells are Normal.
    string tileString = "NNNNN" +
                        "NCNNN" +
                        "NNANN" +
                        "NNNNN" +
                        "NNNNN";

    ReadLevelString(tileString, thisDefinition);

    // Main wall definitons.
    List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
        new (3,0,3,1),
        new (4,1,4,2),
        new (2,2,2,3),

        new (0,0,0,1),
        new (2,1,2,2),
    };

    // Five walls; (2,1)-(2,2) and (2,2)-(2,3) sit directly below and above the alchemist's exit.
    thisDefinition.Walls = tempWalls;

    // Extra gates.
    List<PuzzleWallDefinition> tempGates = new List<PuzzleWallDefinition> {
        new (3,4,4,4),
        new (2,2,1,2),
    };

    // Gates pair (3,4)-(4,4) and (2,2)-(1,2), the second one beside the alchemist's exit.
    thisDefinition.Gates = tempGates;

    // Positioning.
    thisDefinition.AlchemistStartX = 3;
    thisDefinition.AlchemistStartY = 0;

    thisDefinition.CleoStartX = 2;
    // Cleo starts at (2,1), just below the wall under the alchemist's exit.
    thisDefinition.CleoStartY = 1;

    return thisDefinition;
}

// -------------------
// --- BONUS 15 ---
// -------------------

public AlchemistPuzzleDefinition LoadFifteenEnder2() {
    // Sets neither Walls nor Gates, so both keep whatever the new definition starts with.
    AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
        PuzzleIndex = 15,
        HasReversedCleo = true
    };

    // OnetimeBlock at (4,4), (1,3), (3,1) and (0,0); AlchExit at (2,3) and CleoExit at (2,1).
    string tileString = "NNNNO" +
                        "NOANN" +
                        "NNNNN" +
                        "NNCON" +
                        "ONNNN";

    ReadLevelString(tileString, thisDefinition);

    // Positioning.
    thisDefinition.AlchemistStartX = 1;
    thisDefinition.AlchemistStartY = 0;

    thisDefinition.CleoStartX = 3;
    thisDefinition.CleoStartY = 4;

    return thisDefinition;
}


// -------------------
// --- BONUS 16 ---
// -------------------

public AlchemistPuzzleDefinition LoadSixteenEnder3() {
    // Only LoadSixteenEnder3 sets ExtendedFlash, set in the initializer beside PuzzleIndex.
    AlchemistPuzzleDefinition thisDefinition = new AlchemistPuzzleDefinition {
        PuzzleIndex = 16,
        ExtendedFlash = true,
    };

    // AlchExit at (0,3), CleoExit at (2,2), MudTile at (1,1) and (3,1), and OnetimeBlock at (2,0).
    string tileString = "NNNNN" +
                        "ANNNN" +
                        "NNCNN" +
                        "NMNMN" +
                        "NNONN";

    ReadLevelString(tileString, thisDefinition);


    // Main wall definitons.
    List<PuzzleWallDefinition> tempWalls = new List<PuzzleWallDefinition> {
        
    };

    // An empty Walls list is assigned, but Gates is left at the definition's initial value.
    thisDefinition.Walls = tempWalls;

    // Positioning.
    thisDefinition.AlchemistStartX = 3;
    thisDefinition.AlchemistStartY = 0;

    thisDefinition.CleoStartX = 1;
    // Cleo starts at (1,0) and the alchemist at (3,0), on either side of the OnetimeBlock at
    // (2,0).
    thisDefinition.CleoStartY = 0;

    return thisDefinition;
}

    /// <summary>
    /// Reads strings into enums for simpler gridtile map creation.
    /// </summary>
    /// <param name="levelString"></param>
    /// <param name="thisDefinition"></param>
    private void ReadLevelString(string levelString, AlchemistPuzzleDefinition thisDefinition) {

        // Runs y from 4 down to 0 so the string's rows read top to bottom while GridTiles keeps
        // y=0 as the bottom row. The string must hold at least 25 characters or indexing throws;
        // characters past 25 are never read.
        for (int y = 4; y >= 0; y--) {
            for (int x = 0; x < 5; x++) {

                // For y in 0..4, Mathf.Abs(y - 4) equals 4 - y, the string row. Example: x=3, y=1
                // gives (3 * 5) + 3 = 18, the fourth character of the fourth row.
                int currentIndex = (Mathf.Abs(y - 4) * 5) + x;
                char myChar = levelString[currentIndex];

                // Jump out and parse the character
                PuzzleSquareType myType = CharacterToPuzzleSquareType(myChar);
                // Writes all 25 cells for x and y in 0..4, so any earlier grid contents are
                // overwritten; GridTiles must accept both indices up to 4.
                thisDefinition.GridTiles[x, y] = myType;
            }
        }

    }

    /// <summary>
    /// Turns the string characters into enums
    /// </summary>
    /// <param name="thisChar"></param>
    private PuzzleSquareType CharacterToPuzzleSquareType(char thisChar) {

        // Matching is exact and case-sensitive: only the seven uppercase letters below are
        // recognised, so 'n' falls through to the error path.
        if ( thisChar == 'N') {
            return PuzzleSquareType.Normal;
        }
        if (thisChar == 'B') {
            return PuzzleSquareType.Block;
        }
        if (thisChar == 'O') {
            return PuzzleSquareType.OnetimeBlock;
        }
        if (thisChar == 'A') {
            return PuzzleSquareType.AlchExit;
        }
        if (thisChar == 'C') {
            return PuzzleSquareType.CleoExit;
        }
        if (thisChar == 'D') {
            return PuzzleSquareType.DeathTile;
        }
        if (thisChar == 'M') {
            return PuzzleSquareType.MudTile;
        }

        // For any other character it logs an error, pauses the Unity editor with Debug.Break, and
        // still returns Normal so the rest of the grid fills.
        Debug.LogError("What the What is a " + thisChar);
        Debug.Break();
        return PuzzleSquareType.Normal;
    }


    // ========================================
    // ~ ~ ~ Singleton & Static Cleanout ~ ~ ~
    // ========================================

    public static AlchemistDefinitionProvider Get() {
        // Searched lazily on first use among loaded scene objects; if none is found, instance
        // stays null, null is returned, and the next call searches again.
        if (instance == null) {
            instance = GameObject.FindObjectOfType<AlchemistDefinitionProvider>();
        }
        return instance;
    }

    /// <summary>
    /// Public and static, so other code may set it directly; Get only searches while it is null.
    /// </summary>
    public static AlchemistDefinitionProvider instance = null;
}
