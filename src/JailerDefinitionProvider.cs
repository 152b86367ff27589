/*
 * Builds the level data for a run of twenty 4 by 4 grid puzzles. Each Load method creates a fresh
 * JailerPuzzleDefinition, fills in the fields that puzzle uses, and returns it. Those fields are
 * its photo and riddle, paired narration text and clip names, an optional LutAction, the tile
 * grid, the pieces, any FakePentominos and its water points. Init stores the Load methods as
 * delegates in the base class's DefinitionLookup, so no definition is built until a slot is
 * invoked, and slot n holds the puzzle whose PuzzleIndex is n + 1. Every Load method passes a
 * 16-character grid string through ReadLevelString, which turns each character into a tile type
 * via CharacterToPuzzleSquareType. Get hands out one shared provider found in the scene and cached
 * in a static field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no puzzle state of its own beyond the static instance. Every Load method builds its result
/// from literals, so two calls to the same method give two separate definition objects with
/// separate lists. A caller may change one of them without affecting later loads.
/// </summary>
public class JailerDefinitionProvider : DefinitionProviderBase
{
    /// <summary>
    /// Cached result of Get. It starts null and only Get assigns it here, not Init. Code that reads
    /// this field directly before any Get call sees null even when a provider exists in the scene.
    /// </summary>
    public static JailerDefinitionProvider instance = null;

    /// <summary>
    /// Only registers the twenty Load methods as delegates; none of them runs here. Slots are
    /// zero-based while PuzzleIndex is one-based, so slot k yields the puzzle with PuzzleIndex k +
    /// 1; for example, slot 0 gives LoadOne with PuzzleIndex 1. Calling Init again just writes the
    /// same methods into the same slots.
    /// </summary>
    public override void Init()
    {
        // Slots 0 to 16 hold the main sequence in order. Inserting a puzzle here means shifting
        // every later slot and its PuzzleIndex together to keep slot k matched with PuzzleIndex k
        // + 1.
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
        DefinitionLookup[13] = LoadFourteen;
        DefinitionLookup[14] = LoadFifteen;
        DefinitionLookup[15] = LoadSixteen;
        DefinitionLookup[16] = LoadSeventeen;

        // The last three slots map to methods declared in reverse order further down. Slot 17 goes
        // to LoadEighteenEnder1 (PuzzleIndex 18), slot 18 to LoadNineteenEnder2 (19) and slot 19
        // to LoadTwentyEnder3 (20). The slot, not the declaration order, decides which definition
        // a lookup returns.
        DefinitionLookup[17] = LoadEighteenEnder1;
        DefinitionLookup[18] = LoadNineteenEnder2;
        DefinitionLookup[19] = LoadTwentyEnder3;
    }

    /// <summary>
    /// Builds puzzle 1, with no riddle, no LutAction, a single piece and one source and one
    /// non-source water point. The grid leaves free only a block two columns wide and three rows
    /// tall, which is the whole play area given to its one piece.
    /// </summary>
    public JailerPuzzleDefinition LoadOne()
    {
        // NarrationTexts, NarrationClips and GridTiles are used without being assigned in any Load
        // method. Each new JailerPuzzleDefinition must therefore already hold these collections
        // when constructed, since the Add calls and ReadLevelString use them straight away.
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.PuzzleIndex = 1;
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto1";
        // Texts and clip names are added in strict pairs in every Load method, so index i of
        // NarrationTexts goes with index i of NarrationClips. Adding a line to one list without
        // the other shifts every later pairing.
        defToLoad.NarrationTexts.Add("When I was 16, I took the name Atami.");
        defToLoad.NarrationClips.Add("JailerNarration1");
        defToLoad.NarrationTexts.Add("It means I do not use violence.");
        defToLoad.NarrationClips.Add("JailerNarration2");

        // F = Full Avaialble
        // X = Full Blocked
        // 1 = Top Right Blocked
        // 2 = Bottom Right Blocked
        // 3 = Bottom Left Blocked
        // 4 = Top Left Blocked

        var levelString = "XXXXXFFXXFFXXFFX";
        // Rows are read from y = 3 down to y = 0. Characters 0 to 3 ("XXXX") block the whole y = 3
        // row, and each later row "XFFX" leaves only x = 1 and x = 2 open. That gives six free
        // cells: (1,2), (2,2), (1,1), (2,1), (1,0) and (2,0).
        ReadLevelString(levelString, defToLoad);

        // PentominoDefinitions is replaced with a new list rather than appended to, so anything
        // the constructor put there is discarded. This piece sets no FoodLocs, unlike the pieces
        // of later puzzles, so it keeps the constructor's value for that field.
        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "2x3",
                character = "Atami",
                StartHalfHearts = 4,
                EndHalfHearts = 5
            }
        });

        // Water points come in source and non-source entries. In every WaterPoints list among
        // these definitions the two kinds appear in equal numbers; here there is one of each. Both
        // sit on row y = 0 facing South, and the cells (1,0) and (2,0) are both free in the grid
        // above.
        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // gridX and gridY use the same axes as GridTiles[x, y] filled by ReadLevelString.
                // In every definition here, a point whose loc is North sits on y = 3, South on y =
                // 0, West on x = 0 and East on x = 3, so the direction names the grid edge the
                // point lies on.
                gridX = 1,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = false
            }
        });

        // Returns a new object on each call; nothing is cached, so repeated lookups of the same
        // slot rebuild the whole definition.
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 2, the first with a riddle and a LutAction. Two pieces share a grid whose
    /// whole bottom row is blocked. The source point is on the west edge of row y = 3 and the other
    /// point on the east edge of row y = 1.
    /// </summary>
    public JailerPuzzleDefinition LoadTwo()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto2";
        defToLoad.PuzzleIndex = 2;
        defToLoad.RiddleText = "Home";
        // A Vector3 built from two floats has z = 0, so the riddle position is (1.2, -0.27, 0).
        // The three Ender definitions reuse this photo name, riddle text, position and narration
        // clip.
        defToLoad.RiddleLocation = new Vector3(1.2f, -0.27f);
        defToLoad.NarrationTexts.Add("These were good times, I had everything a man could need.");
        defToLoad.NarrationClips.Add("JailerNarration3");
        // LutAction is stored here, not run. The lambda captures nothing from this method and
        // looks up LutController.Get() each time it is invoked, so it can be called at any later
        // point. Its bool argument only chooses the fade time.
        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 5f;
            // An instant call still cross-fades: the time argument becomes 0.01 instead of 5.
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            // Puzzles 2, 3 and 4 use the same LUT name, with the second argument rising 0.2, 0.4,
            // 0.6 and the third being the fade time chosen above. Puzzle 5 then passes null as the
            // name with 1 as the second argument.
            LutController.Get().CrossFadeLut("LUTAC_horror2", 0.2f, colorCorrectionFadeTime);
        };

        // F = Full Avaialble
        // X = Full Blocked
        // 1 = Top Right Blocked
        // 2 = Bottom Right Blocked
        // 3 = Bottom Left Blocked
        // 4 = Top Left Blocked

        var levelString = "FFFFFFFFFFFFXXXX";
        // Row y = 0 comes from the last four characters (indices 12 to 15), all X, so only the
        // twelve cells of rows y = 1 to 3 are free.
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition 
            {
                // Each piece gets its own FoodLocs list, so pieces never share a list instance.
                // This holds even where coordinates repeat, as (-0.06, 0.4, 0) does across many
                // later puzzles.
                BlockType = "L2Left",
                character = "Atami",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(-0.6F, -0.35f, 0f) }
            },
            new JailerPentominoDefinition 
            {
                BlockType = "L2Right",
                character = "Amiane",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(0f, 0.45f, 0f) }
            }
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // The source at (0,3) faces West and the other point at (3,1) faces East. Both
                // cells are in the free rows, since only y = 0 is blocked.
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 1,
                loc = WaterLocation.East,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 3 with three pieces on a grid whose middle columns are blocked in the top two
    /// rows. Its LutAction differs from puzzle 2 only in the second argument, 0.4 instead of 0.2.
    /// </summary>
    public JailerPuzzleDefinition LoadThree()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto3";
        defToLoad.PuzzleIndex = 3;
        defToLoad.RiddleText = "Local Produce";
        defToLoad.RiddleLocation = new Vector3(-.76f, 3.0f);
        defToLoad.NarrationTexts.Add("We greeted the settlers with open arms.");
        defToLoad.NarrationClips.Add("JailerNarration5");
        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 5f;
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            LutController.Get().CrossFadeLut("LUTAC_horror2", 0.4f, colorCorrectionFadeTime);
        };

        // F = Full Avaialble
        // X = Full Blocked
        // 1 = Top Right Blocked
        // 2 = Bottom Right Blocked
        // 3 = Bottom Left Blocked
        // 4 = Top Left Blocked

        var levelString = "FXXFFXXFFFFFXFFX";
        // Traced row by row: y = 3 "FXXF", y = 2 "FXXF", y = 1 "FFFF", y = 0 "XFFX". That leaves
        // ten free cells: the two outer columns of the top two rows, the whole of row 1, and x = 1
        // and x = 2 of row 0.
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition 
            {
                // All three pieces share StartHalfHearts 5 and EndHalfHearts 6 and carry one
                // FoodLocs point each.
                BlockType = "3x1-3a",
                character = "Melaine",
                StartHalfHearts = 5,
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition 
            {
                BlockType = "2By2-3",
                character = "Atami",
                StartHalfHearts = 5,
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition 
            {
                BlockType = "3x1-3b",
                character = "Amiane",
                StartHalfHearts = 5,
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // Both water points face North on row y = 3, at x = 0 and x = 3, the only two
                // cells of that row left free by "FXXF".
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 4, the first with two source points. Two pieces keep the same heart value from
    /// start to end, while the third rises by one and carries two FoodLocs points.
    /// </summary>
    public JailerPuzzleDefinition LoadFour()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto4";
        defToLoad.PuzzleIndex = 4;
        defToLoad.RiddleText = "New Life";
        defToLoad.RiddleLocation = new Vector3(2.4f, 0);
        defToLoad.NarrationTexts.Add("We taught them how best to survive in this land.");
        defToLoad.NarrationClips.Add("JailerNarration6");
        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 5f;
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            // Same LUT and fade logic as puzzles 2 and 3, with the second argument stepped to 0.6.
            LutController.Get().CrossFadeLut("LUTAC_horror2", 0.6f, colorCorrectionFadeTime);
        };

        // F = Full Avaialble
        // X = Full Blocked
        // 1 = Top Right Blocked
        // 2 = Bottom Right Blocked
        // 3 = Bottom Left Blocked
        // 4 = Top Left Blocked

        var levelString = "XFFXFFFFFXFFXFFF";  
        // Rows: y = 3 "XFFX", y = 2 "FFFF", y = 1 "FXFF", y = 0 "XFFF". The four blocked cells are
        // (0,3), (3,3), (1,1) and (0,0); the other twelve are free.
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // StartHalfHearts and EndHalfHearts are equal here (6 and 6); nothing in these
                // definitions requires the two to differ.
                BlockType = "Zig",
                character = "Melaine",
                StartHalfHearts = 6,
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "TeePiece",
                character = "GreySettler",
                StartHalfHearts = 3,
                EndHalfHearts = 4,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f), new Vector3(-0.15f, -0.27f, 0) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Zag",
                character = "Atami",
                StartHalfHearts = 6,
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            }
        });

        // Two sources and two non-sources, one on each edge: (0,1) West, (2,3) North, (3,2) East
        // and (1,0) South. Each of these cells is free in the grid above; for example, (1,0) is
        // the second character of "XFFF".
        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 1,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 2,
                loc = WaterLocation.East,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 1,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 5 on a fully open grid. Two pieces rise by one half heart, while "1x1-5a" and
    /// "1x1-5b" drop from 6 to 4 and set DamageTaken 2. All four pieces set CropGrowthEndTime 0.5.
    /// </summary>
    public JailerPuzzleDefinition LoadFive()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto5";
        defToLoad.PuzzleIndex = 5;
        defToLoad.RiddleText = "A Lesson";
        defToLoad.RiddleLocation = new Vector3(-1.5f, -1.5f);
        defToLoad.NarrationTexts.Add("But they grew too fast, and took too much!");
        defToLoad.NarrationClips.Add("JailerNarration6-2");
        defToLoad.NarrationTexts.Add("Times became difficult.");
        defToLoad.NarrationClips.Add("JailerNarration7");

        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 5f;
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            // Passes null as the LUT name with 1 as the second argument, unlike the named LUT of
            // puzzles 2 to 4. The fade time still follows the instant flag.
            LutController.Get().CrossFadeLut(null, 1f, colorCorrectionFadeTime);
        };

        // F = Full Avaialble
        // X = Full Blocked
        // 1 = Top Right Blocked
        // 2 = Bottom Right Blocked
        // 3 = Bottom Left Blocked
        // 4 = Top Left Blocked

        var levelString = "FFFFFFFFFFFFFFFF";  
        // All sixteen characters are F, so every cell becomes FullAvailable. The same string is
        // used in puzzles 6, 7, 8, 9, 12 and 20.
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // CropGrowthEndTime is set on every piece of this puzzle, including the two whose
                // FoodLocs lists are given explicitly as empty rather than left unset.
                BlockType = "FiveBlockLeft",
                character = "HatSettler",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f), new Vector3(-0.15f, -0.27f, 0) },
                CropGrowthEndTime = 0.5f
            },
            new JailerPentominoDefinition
            {
                BlockType = "FiveBlockRight",
                character = "BeardSettler",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f), new Vector3(-0.15f, -0.27f, 0) },
                CropGrowthEndTime = 0.5f
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1-5a",
                character = "Melaine",
                StartHalfHearts = 6,
                EndHalfHearts = 4,
                DamageTaken = 2,
                CropGrowthEndTime = 0.5f,
                FoodLocs = new List<Vector3> { }
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1-5b",
                character = "Atami",
                StartHalfHearts = 6,
                EndHalfHearts = 4,
                DamageTaken = 2,
                CropGrowthEndTime = 0.5f,
                FoodLocs = new List<Vector3> { }
            }
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // Sources are at (0,0) South and (1,3) North; non-sources are at (2,0) South and
                // (3,1) East.
                gridX = 0,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 1,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 1,
                loc = WaterLocation.East,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 6 with five pieces on an open grid and six water points. No LutAction is
    /// assigned, so that field keeps the constructor's value, unlike puzzles 2 to 5.
    /// </summary>
    public JailerPuzzleDefinition LoadSix()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto6";
        defToLoad.PuzzleIndex = 6;
        defToLoad.RiddleText = "Last Fruit";
        defToLoad.RiddleLocation = new Vector3(2.2f, 1.24f);
        defToLoad.NarrationTexts.Add("They found ways to grow their own food.");
        defToLoad.NarrationClips.Add("JailerNarration8");
        defToLoad.NarrationTexts.Add("When we tried to share they cast us out!");
        defToLoad.NarrationClips.Add("JailerNarration9");

        var levelString = "FFFFFFFFFFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // Every piece here shares CropGrowthEndTime 0.35 and CropGrowthColor (1, 0.5,
                // 0.3); the three-argument Color constructor sets alpha to 1. Two entries both use
                // BlockType "1x1", with different characters and heart values, so one list may
                // repeat a BlockType.
                BlockType = "Heel",
                character = "BeardSettler",
                StartHalfHearts = 5,
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(1, 0.5f, 0.3f),
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Telephone",
                character = "HatSettler",
                StartHalfHearts = 5,
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(1, 0.5f, 0.3f),
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f)  }
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "Native",
                StartHalfHearts =5,
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(1, 0.5f, 0.3f),                
                EndHalfHearts = 4,
                FoodLocs = new List<Vector3> {}
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "Melaine",
                StartHalfHearts = 4,
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(1, 0.5f, 0.3f),
                EndHalfHearts = 3,
                FoodLocs = new List<Vector3> {}
            },
            new JailerPentominoDefinition
            {
                BlockType = "Leaf",
                character = "GreySettler",
                StartHalfHearts = 5,
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(1, 0.5f, 0.3f),
                EndHalfHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f), new Vector3(-0.15f, -0.27f, 0) }
            },
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // Three sources and three non-sources. The west edge alone carries three of them,
                // at (0,0), (0,1) and (0,2); the rest are (3,0) East and (2,3), (3,3) North.
                gridX = 0,
                gridY = 0,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 0,
                loc = WaterLocation.East,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 1,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 2,
                loc = WaterLocation.West,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 7 with six pieces, two of them starting at StartRotations 1, and a search box
    /// set only on its X axis.
    /// </summary>
    public JailerPuzzleDefinition LoadSeven()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto7a";
        defToLoad.PuzzleIndex = 7;
        defToLoad.RiddleText = "Modern Techniques";
        defToLoad.RiddleLocation = new Vector3(-1f, 2.9f);
        // Only SearchBoxX is set here (5.5), so SearchBoxY keeps its default. Puzzles 10 and 17
        // set both axes to 4.
        defToLoad.SearchBoxX = 5.5f;
        defToLoad.NarrationTexts.Add("Trading was... unsuccessful.");
        defToLoad.NarrationClips.Add("JailerNarration10");
        defToLoad.NarrationTexts.Add("We had already taught them all of our techniques.");
        defToLoad.NarrationClips.Add("JailerNarration11");

        var levelString = "FFFFFFFFFFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // Four of the six pieces go from 6 to 7. "1x1Horizontal" and "1x1D" each drop by
                // one, yet only the first sets DamageTaken 1, so the heart change is not tied to
                // DamageTaken in this data.
                BlockType = "Lockpick7",
                character = "BeardSettler",
                StartHalfHearts = 6,
                EndHalfHearts = 7,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Duck",
                character = "HatSettler",
                StartHalfHearts = 6,
                EndHalfHearts = 7,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1Horizontal",
                character = "Atami",
                StartHalfHearts = 4,
                EndHalfHearts = 3,
                DamageTaken = 1,
                FoodLocs = new List<Vector3> {  }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Gun",
                character = "MoustacheSettler",
                StartHalfHearts = 6,
                EndHalfHearts = 7,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1D",
                character = "Melaine",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                FoodLocs = new List<Vector3> {  }
            },
            new JailerPentominoDefinition
            {
                BlockType = "LeftBottomArrow",
                character = "GreySettler",
                StartHalfHearts = 6,
                EndHalfHearts = 7,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // Sources are at (1,3) North and (3,0) East; non-sources are at (3,3) East and
                // (0,1) West. The corner cell (3,3) uses East rather than North.
                gridX = 1,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 3,
                loc = WaterLocation.East,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 1,
                loc = WaterLocation.West,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 0,
                loc = WaterLocation.East,
                isSource = true
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 8, the first of the linked set 8, 9 and 10. It is also the first to use
    /// FakePentominos with fixed start cells.
    /// </summary>
    public JailerPuzzleDefinition LoadEight()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto8a";
        defToLoad.PuzzleIndex = 8;
        defToLoad.RiddleText = "Long Term Storage";
        defToLoad.RiddleLocation = new Vector3(-1.8f, -3.9f);
        // Each member of a linked set lists all members, including itself. Each method builds its
        // own List<int>, so LoadNine and LoadTen hold equal but separate lists.
        defToLoad.LinkedPuzzles = new List<int> { 8, 9, 10 };
        defToLoad.NarrationTexts.Add("Diplomacy had failed, and people were hungry.");
        defToLoad.NarrationClips.Add("JailerNarration12");
        defToLoad.NarrationTexts.Add("Leader Melaine led a raid on their farm, and we ate once again.");
        defToLoad.NarrationClips.Add("JailerNarration13");

        var levelString = "FFFFFFFFFFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "LeftSnake-8",
                character = "Native3",
                StartHalfHearts = 3,
                EndHalfHearts = 5,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "TwoTowers",
                character = "Melaine",
                StartHalfHearts = 2,
                EndHalfHearts = 5,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Slug",
                character = "Native",
                StartHalfHearts = 3,
                EndHalfHearts = 5,
                StartRotations = 3,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Lockpick-b",
                character = "Native2",
                StartHalfHearts = 3,
                EndHalfHearts = 5,
                StartRotations = 0,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }
        });

        // Four FakePentominos start at (0,0), (0,2), (2,0) and (2,2), stepping by two on both axes
        // of the 4 by 4 grid. Their heart values fall from 7 to 4, while every real piece above
        // rises to 5.
        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // Among these definitions, only FakePentominos entries set StartGridLoc; real
                // pieces set StartRotations but never a start cell.
                BlockType = "2By2",
                character = "BeardSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 4,
                StartGridLoc = new Tuple<int, int>(0, 0),
                FoodLocs = new List<Vector3> { }
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                character = "MoustacheSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 4,
                StartGridLoc = new Tuple<int, int>(0, 2),
                FoodLocs = new List<Vector3> { }
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                character = "GreySettler",
                StartHalfHearts = 7,
                EndHalfHearts = 4,
                StartGridLoc = new Tuple<int, int>(2, 0),
                FoodLocs = new List<Vector3> { }
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                character = "HatSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 4,
                StartGridLoc = new Tuple<int, int>(2, 2),
                FoodLocs = new List<Vector3> { }
            }
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // Sources are at (0,2) West and (3,1) East; non-sources are at (0,3) West and
                // (1,0) South.
                gridX = 0,
                gridY = 2,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.West,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 1,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 1,
                loc = WaterLocation.East,
                isSource = true
            },
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 9 in the 8, 9, 10 set. Its FakePentominos reuse the characters and
    /// StartRotations of puzzle 8's real pieces. Their BlockType names drop puzzle 8's suffixes,
    /// for example "LeftSnake" for "LeftSnake-8" and "Lockpick" for "Lockpick-b".
    /// </summary>
    public JailerPuzzleDefinition LoadNine()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto8b";
        defToLoad.PuzzleIndex = 9;
        defToLoad.RiddleText = "The Forge";
        defToLoad.RiddleLocation = new Vector3(1.16f, -4.72f);
        defToLoad.LinkedPuzzles = new List<int> { 8, 9, 10 };
        defToLoad.NarrationTexts.Add("I tried to get her to stop.");
        defToLoad.NarrationClips.Add("JailerNarration14");
        defToLoad.NarrationTexts.Add("Violence only creates more violence.");
        defToLoad.NarrationClips.Add("JailerNarration15");
        defToLoad.NarrationTexts.Add("Next time, they were ready.");
        defToLoad.NarrationClips.Add("JailerNarration16");

        var levelString = "FFFFFFFFFFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "TeePiece-9",
                character = "MoustacheSettler",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "LPieceMirror",
                character = "GreySettler",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                StartRotations = 2,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "ThreePieceMirror",
                character = "BeardSettler",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                StartRotations = 0,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "SquareSnake",
                character = "HatSettler",
                StartHalfHearts = 4,
                EndHalfHearts = 5,
                StartRotations = 0,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }
        });

        // Unlike puzzle 8's fakes, these carry FoodLocs and fall by one or two half hearts: 5 to
        // 4, or 5 to 3 for "Melaine". Their start cells are (0,0), (0,2), (2,1) and (1,0).
        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "LeftSnake",
                character = "Native3",
                StartHalfHearts = 5,
                EndHalfHearts = 4,
                StartRotations = 1,
                StartGridLoc = new Tuple<int, int>(0, 0),
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "TwoTowers",
                character = "Melaine",
                StartHalfHearts = 5,
                EndHalfHearts = 3,
                StartRotations = 1,
                StartGridLoc = new Tuple<int, int>(0,2),
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Slug",
                character = "Native",
                StartHalfHearts = 5,
                EndHalfHearts = 4,
                StartRotations = 3,
                StartGridLoc = new Tuple<int, int>(2, 1),
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Lockpick",
                character = "Native2",
                StartGridLoc = new Tuple<int, int>(1, 0),
                StartHalfHearts = 5,
                EndHalfHearts = 4,
                StartRotations = 0,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }                                                            
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {
            new JailerWaterPoint
            {
                // All four points sit on row y = 3 facing North, alternating source and non-source
                // from x = 0 to x = 3.
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 1,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 10, the last of the 8, 9, 10 set. It has a mostly blocked grid and two pieces
    /// of the same BlockType, and it assigns neither FakePentominos nor water points.
    /// </summary>
    public JailerPuzzleDefinition LoadTen()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.PuzzleIndex = 10;
        defToLoad.RiddleText = "Water Source";
        defToLoad.RiddleLocation = new Vector3(2.2f, -0.70f);        
        // Both search-box axes are set to 4, as in puzzle 17.
        defToLoad.SearchBoxX = 4f;
        defToLoad.SearchBoxY = 4f;
        defToLoad.LinkedPuzzles = new List<int> { 8, 9, 10 };
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto8c";
        defToLoad.NarrationTexts.Add("They imprisoned my friends and fed them nothing.");
        defToLoad.NarrationClips.Add("JailerNarration17");
        // The "..." text pairs with the clip name "ZoomIn", which does not follow the numbered
        // narration names. The pairing is still by index: this is entry 1 of both lists.
        defToLoad.NarrationTexts.Add("...");
        defToLoad.NarrationClips.Add("ZoomIn");
        defToLoad.NarrationTexts.Add("Until they realised they could make them work for the scraps they needed to survive.");
        defToLoad.NarrationClips.Add("JailerNarration18");

        // Rows: y = 3 "FXXX", y = 2 "FXXF", y = 1 "FXXF", y = 0 "XXXF". Six cells are free, in two
        // runs of three: x = 0 for y = 1 to 3, and x = 3 for y = 0 to 2. Both pieces below use
        // StartRotations 1.
        var levelString = "FXXXFXXFFXXFXXXF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // DamageTaken is set to 0 explicitly even though both pieces drop one half heart
                // (3 to 2 and 4 to 3); FoodLocs is an empty list.
                BlockType = "3x1",
                character = "Melaine",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 1,
                DamageTaken = 0,
                FoodLocs = new List<Vector3> { }
            },
            new JailerPentominoDefinition
            {
                BlockType = "3x1",
                character = "Native",
                StartHalfHearts = 4,
                EndHalfHearts = 3,
                StartRotations = 1,
                DamageTaken = 0,
                FoodLocs = new List<Vector3> { }
            }
        });       
        
        // WaterPoints and FakePentominos are never assigned here, so both keep the constructor's
        // values.
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 11, with four pieces that each name a StolenByCharacter and four matching 1x1
    /// FakePentominos. Its eight water points include the first Central one.
    /// </summary>
    public JailerPuzzleDefinition LoadEleven()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto9";
        defToLoad.PuzzleIndex = 11;
        defToLoad.RiddleText = "Wind Power";
        defToLoad.RiddleLocation = new Vector3(0.5f, -1.6f);
        defToLoad.NarrationTexts.Add("I swore against violence.");
        defToLoad.NarrationClips.Add("JailerNarration19");
        defToLoad.NarrationTexts.Add("but there was no more food and Amiane was suffering.");
        defToLoad.NarrationClips.Add("JailerNarration20");
        defToLoad.NarrationTexts.Add("Regretfully, I decided I too must go on a raid.");
        defToLoad.NarrationClips.Add("JailerNarration21");

        // Only the first character differs from the open grid. Index 0 is row y = 3, x = 0, so '4'
        // makes (0,3) a TopLeftBlock tile and the other fifteen stay FullAvailable.
        var levelString = "4FFFFFFFFFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // Each real piece names a StolenByCharacter with StolenByStartHearts 5. The four
                // names used here are exactly the characters of the FakePentominos list below. One
                // 1x1 fake per distinct StolenByCharacter also holds in puzzles 13, 15, 16, 17, 18
                // and 19.
                BlockType = "SkylightLeft",
                character = "Melaine",
                StartHalfHearts = 2,
                EndHalfHearts = 1,
                StartRotations = 1,
                DamageTaken = 1,
                StolenByCharacter = "MoustacheSettler",
                StolenByStartHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "LeftRect",
                character = "Native",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 0,
                DamageTaken = 1,
                StolenByCharacter = "HatSettler",
                StolenByStartHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Pointy-11",
                character = "Native2",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 1,
                DamageTaken = 1,
                StolenByCharacter = "BeardSettler",
                StolenByStartHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "PointyMirror",
                character = "Native3",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 2,
                DamageTaken = 1,
                StolenByCharacter = "GreySettler",
                StolenByStartHearts = 5,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }                                                
        });

        // These fakes set no StartGridLoc, StartRotations or FoodLocs. Each goes from 5 to 7 half
        // hearts, while every real piece above loses one.
        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "MoustacheSettler",
                StartHalfHearts = 5,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "HatSettler",
                StartHalfHearts = 5,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "BeardSettler",
                StartHalfHearts = 5,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "GreySettler",
                StartHalfHearts = 5,
                EndHalfHearts = 7,
            }
        });

        // One source and one non-source per row, from y = 0 to y = 3. The source at (0,3) uses
        // Central instead of West, and that cell is the TopLeftBlock tile made by the '4' above.
        // In every definition here, Central points sit on such corner-blocked tiles.
        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {        
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 0,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 0,
                loc = WaterLocation.East,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 1,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 1,
                loc = WaterLocation.East,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 2,
                loc = WaterLocation.West,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 2,
                loc = WaterLocation.East,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.Central,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 3,
                loc = WaterLocation.East,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 12, the first of the 12 and 13 pair. It has one real piece and four
    /// FakePentominos fixed at (0,0), (2,0), (2,2) and (0,2) on an open grid, and no water points.
    /// </summary>
    public JailerPuzzleDefinition LoadTwelve()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto10a";
        defToLoad.PuzzleIndex = 12;
        defToLoad.RiddleText = "Guard Tower";
        defToLoad.RiddleLocation = new Vector3(-2.1f, 4);
        // Pairs with puzzle 13; as in puzzles 8 to 10, each member lists both indices, including
        // its own.
        defToLoad.LinkedPuzzles = new List<int> { 12, 13 };
        defToLoad.NarrationTexts.Add("But when I arrived... instead they offered food, shelter...");
        defToLoad.NarrationClips.Add("JailerNarration22");
        defToLoad.NarrationTexts.Add("...and a job.");
        defToLoad.NarrationClips.Add("JailerNarration23");

        var levelString = "FFFFFFFFFFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "Atami",
                StartHalfHearts = 3,
                EndHalfHearts = 3,
                StartRotations = 0,
                DamageTaken = 0,
                FoodLocs = new List<Vector3> { }
            }
        });
        
        // These fakes set only BlockType, StartGridLoc, character and StartHalfHearts, so
        // EndHalfHearts and FoodLocs stay at their defaults. LoadTwentyEnder3 repeats this list
        // and the single real piece entry for entry.
        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(0, 0),
                character = "Melaine",
                StartHalfHearts = 1
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(2, 0),
                character = "HatSettler",
                StartHalfHearts = 6
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(2, 2),
                character = "Native",
                StartHalfHearts = 2
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(0, 2),
                character = "GreySettler",
                StartHalfHearts = 6
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 13, the second of the 12 and 13 pair. It has five narration pairs, two
    /// corner-blocked tiles, and the stolen-piece setup of puzzle 11 with StolenByStartHearts 6.
    /// </summary>
    public JailerPuzzleDefinition LoadThirteen()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto10b";
        defToLoad.PuzzleIndex = 13;
        defToLoad.RiddleText = "Prisoners";
        defToLoad.RiddleLocation = new Vector3(-1.95f, 1.1f);
        defToLoad.LinkedPuzzles = new List<int> { 12, 13 };
        defToLoad.NarrationTexts.Add("Guard the captives. A grim task.");
        defToLoad.NarrationClips.Add("JailerNarration24");
        defToLoad.NarrationTexts.Add("But I KNEW I could be kinder to them.");
        defToLoad.NarrationClips.Add("JailerNarration25");
        defToLoad.NarrationTexts.Add("Improve their life.");
        defToLoad.NarrationClips.Add("JailerNarration26");
        defToLoad.NarrationTexts.Add("Reduce their pain.");
        defToLoad.NarrationClips.Add("JailerNarration27");
        defToLoad.NarrationTexts.Add("So I agreed.");
        defToLoad.NarrationClips.Add("JailerNarration28");

        // Index 0 ('4') makes (0,3) a TopLeftBlock. Index 15 ('2') makes (3,0) a BottomRightBlock,
        // because 15 = 3 * 4 + 3 lands on row y = 0, x = 3.
        var levelString = "4FFFFFFFFFFFFFF2";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // This piece goes from 1 to 0 half hearts. Nothing in these methods bounds the
                // values, and puzzles 16 and 17 go on to use -1 and -2.
                BlockType = "TwoTriangle",
                character = "Melaine",
                StartHalfHearts = 1,
                EndHalfHearts = 0,
                StartRotations = 0,
                DamageTaken = 1,
                StolenByCharacter = "MoustacheSettler",
                StolenByStartHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "TwoTriangle-b",
                character = "Native",
                StartHalfHearts = 2,
                EndHalfHearts = 1,
                StartRotations = 0,
                DamageTaken = 1,
                StolenByCharacter = "HatSettler",
                StolenByStartHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "ChoppedRect",
                character = "Native2",
                StartHalfHearts = 2,
                EndHalfHearts = 1,
                StartRotations = 1,
                DamageTaken = 1,
                StolenByCharacter = "BeardSettler",
                StolenByStartHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "ChoppedRect-b",
                character = "Native3",
                StartHalfHearts = 2,
                EndHalfHearts = 1,
                StartRotations = 3,
                DamageTaken = 1,
                StolenByCharacter = "GreySettler",
                StolenByStartHearts = 6,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }                                                
        });

        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // Four 1x1 fakes, named after the four StolenByCharacter values above, held at 7
                // from start to end.
                BlockType = "1x1",
                character = "MoustacheSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "HatSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "BeardSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "GreySettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            }
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {        
            new JailerWaterPoint
            {
                // Both Central points, (3,0) non-source and (0,3) source, sit on the two
                // corner-blocked tiles. The other pair uses North at (1,3) and South at (2,0).
                gridX = 3,
                gridY = 0,
                loc = WaterLocation.Central,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.Central,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 1,
                gridY = 3,
                loc = WaterLocation.North,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 14 with no stolen pieces and no FakePentominos; its four water points all lie
    /// on row y = 0.
    /// </summary>
    public JailerPuzzleDefinition LoadFourteen()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto11";
        defToLoad.PuzzleIndex = 14;
        defToLoad.RiddleText = "Special Privileges";
        defToLoad.RiddleLocation = new Vector3(-1.78f, -0.86f);
        defToLoad.NarrationTexts.Add("They hated me for it. I knew they would.");
        defToLoad.NarrationClips.Add("JailerNarration29");
        defToLoad.NarrationTexts.Add("but I didn't care.");
        defToLoad.NarrationClips.Add("JailerNarration30");
        defToLoad.NarrationTexts.Add("With my steady hand, things did get better.");
        defToLoad.NarrationClips.Add("JailerNarration31");

        // Indices 13 and 14 fall on row y = 0 at x = 1 and x = 2 (3 * 4 + 1 and 3 * 4 + 2). This
        // places a BottomRightBlock next to a BottomLeftBlock.
        var levelString = "FFFFFFFFFFFFF23F";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // A StartHalfHearts of 0 appears here; this piece goes from 0 to 1, while the
                // other three go from 1 to 3.
                BlockType = "Church",
                character = "Melaine",
                StartHalfHearts = 0,
                EndHalfHearts = 1,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "ChurchMirror",
                character = "Native",
                StartHalfHearts = 1,
                EndHalfHearts = 3,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "BigHeadSlug",
                character = "Native2",
                StartHalfHearts = 1,
                EndHalfHearts = 3,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "BigHeadSlugMirror",
                character = "Native3",
                StartHalfHearts = 1,
                EndHalfHearts = 3,
                StartRotations = 3,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }                                                
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {        
            new JailerWaterPoint
            {
                // The two South points sit on the outer cells (0,0) and (3,0). The two Central
                // ones sit on the corner-blocked cells (1,0) and (2,0) made by the '2' and '3'.
                gridX = 0,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 1,
                gridY = 0,
                loc = WaterLocation.Central,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 0,
                loc = WaterLocation.Central,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 15. Two pieces gain a half heart, two name a StolenByCharacter and lose one,
    /// and two 1x1 fakes carry those two thieves' names.
    /// </summary>
    public JailerPuzzleDefinition LoadFifteen()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto12";
        defToLoad.PuzzleIndex = 15;
        defToLoad.RiddleText = "Respite";
        defToLoad.RiddleLocation = new Vector3(-1.8f, 2.9f);
        defToLoad.NarrationTexts.Add("When the drought hit, food became scarce.");
        defToLoad.NarrationClips.Add("JailerNarration32");
        defToLoad.NarrationTexts.Add("The captives had their meagre rations halved.");
        defToLoad.NarrationClips.Add("JailerNarration33");
        // Switches to a different LUT name with a fade time of 1 instead of 5, still 0.01 when
        // instant. Puzzle 16 keeps the 1 and raises the second argument from 0.4 to 0.6.
        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 1f;
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            LutController.Get().CrossFadeLut("CustomLutac_Jailer1", 0.4f, colorCorrectionFadeTime);
        };

        // Three corner tiles: '4' at index 0 is (0,3), '1' at index 3 is (3,3), and '2' at index
        // 15 is (3,0).
        var levelString = "4FF1FFFFFFFFFFF2";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // The first two pieces set no StolenByCharacter and rise by one. Only the last two
                // name thieves, GreySettler and BeardSettler, matching the two fakes below.
                BlockType = "WonkyHatLeft",
                character = "Native3",
                StartHalfHearts = 3,
                EndHalfHearts = 4,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Pointy",
                character = "Native2",
                StartHalfHearts = 3,
                EndHalfHearts = 4,
                StartRotations = 1,
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "ThreePieceAngleMirror",
                character = "Melaine",
                StartHalfHearts = 1,
                EndHalfHearts = 0,
                StartRotations = 0,
                StolenByStartHearts = 6,
                StolenByCharacter = "GreySettler",
                DamageTaken = 1,
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "LittleHouse",
                character = "Native",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 3,
                StolenByStartHearts = 6,
                DamageTaken = 1,
                StolenByCharacter = "BeardSettler",
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }                                                
        });

        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "BeardSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "GreySettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            }
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {        
            new JailerWaterPoint
            {
                // Three Central points sit at (0,3), (3,3) and (3,0), one on each corner tile made
                // above. The rest are (0,0) South and (3,2), (3,1) East.
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.Central,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 3,
                loc = WaterLocation.Central,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 2,
                loc = WaterLocation.East,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 1,
                loc = WaterLocation.East,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 0,
                loc = WaterLocation.Central,
                isSource = false
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 16, the first of the 16 and 17 pair, with four stolen pieces, four fakes and
    /// no water points.
    /// </summary>
    public JailerPuzzleDefinition LoadSixteen()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto13a";
        defToLoad.PuzzleIndex = 16;
        defToLoad.RiddleText = "Nightlight";
        defToLoad.RiddleLocation = new Vector3(0.44f, 0.84f);
        defToLoad.LinkedPuzzles = new List<int> { 16, 17 };
        defToLoad.NarrationTexts.Add("The number one rule is you must not steal food.");
        defToLoad.NarrationClips.Add("JailerNarration34");
        defToLoad.NarrationTexts.Add("She was so hungry.");
        defToLoad.NarrationClips.Add("JailerNarration35");
        defToLoad.NarrationTexts.Add("I pretended not to notice.");
        defToLoad.NarrationClips.Add("JailerNarration36");
        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 1f;
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            LutController.Get().CrossFadeLut("CustomLutac_Jailer2", 0.6f, colorCorrectionFadeTime);
        };

        // Rows: y = 3 "F3FF", y = 2 "FFF3", y = 1 "F4FF", y = 0 "FF23". The corner tiles are
        // BottomLeftBlock at (1,3), (3,2) and (3,0), TopLeftBlock at (1,1), and BottomRightBlock
        // at (2,0); the rest are free.
        var levelString = "F3FFFFF3F4FFFF23";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // Each piece names a StolenByCharacter, but none sets StolenByStartHearts, so that
                // field keeps its default here, unlike puzzles 11, 13, 15 and 17. "Whale" goes
                // from 0 to -1.
                BlockType = "AngryDuck",
                character = "Native3",
                StartHalfHearts = 4,
                EndHalfHearts = 3,
                StartRotations = 1,
                DamageTaken = 1,
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                StolenByCharacter = "MoustacheSettler",
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "StarBottomLeft",
                character = "Native2",
                StartHalfHearts = 4,
                EndHalfHearts = 3,
                StartRotations = 1,
                DamageTaken = 1,
                StolenByCharacter = "HatSettler",
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Whale",
                character = "Melaine",
                StartHalfHearts = 0,
                EndHalfHearts = -1,
                StartRotations = 2,
                DamageTaken = 1,
                StolenByCharacter = "GreySettler",
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "SubmarineRight",
                character = "Native",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 3,
                DamageTaken = 1,
                StolenByCharacter = "BeardSettler",
                CropGrowthEndTime = 0.35f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }                                                
        });

        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // Four 1x1 fakes, one for each distinct StolenByCharacter named above.
                BlockType = "1x1",
                character = "MoustacheSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "HatSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "BeardSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "GreySettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds puzzle 17, the second of the 16 and 17 pair, with five pieces, three fakes and no
    /// water points.
    /// </summary>
    public JailerPuzzleDefinition LoadSeventeen()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto13b";
        defToLoad.PuzzleIndex = 17;
        defToLoad.RiddleText = "Personal Amenities";
        defToLoad.RiddleLocation = new Vector3(-1.14f, -1.04f);
        defToLoad.SearchBoxX = 4f;
        defToLoad.SearchBoxY = 4f;
        defToLoad.LinkedPuzzles = new List<int> { 16, 17 };
        // IsFinal is set only here. The three Ender definitions that follow it in the lookup leave
        // it unset.
        defToLoad.IsFinal = true;
        defToLoad.NarrationTexts.Add("But they did notice.");
        defToLoad.NarrationClips.Add("JailerNarration37");
        defToLoad.NarrationTexts.Add("The punishment was brutal.");
        defToLoad.NarrationClips.Add("JailerNarration38");
        defToLoad.NarrationTexts.Add("Then they called for me.");
        defToLoad.NarrationClips.Add("JailerNarration39");

        // Rows: y = 3 "4FF4", y = 2 "F1FF", y = 1 "4F1F", y = 0 "2FF2". That gives seven corner
        // tiles and nine free cells, the most corner tiles of any grid here.
        var levelString = "4FF4F1FF4F1F2FF2";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // This first piece names no thief and stays at 7; "RocketShip" below starts at -1
                // and ends at -2. HatSettler is named twice, so there are three distinct thieves,
                // matching the three fakes below.
                BlockType = "Fish",
                character = "BeardSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
                StartRotations = 0,
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "WonkyFactory",
                character = "Native3",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 1,
                DamageTaken = 1,
                StolenByStartHearts = 6,
                StolenByCharacter = "HatSettler",
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(0.04f, 0.16f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "RocketShip",
                character = "Melaine",
                StartHalfHearts = -1,
                EndHalfHearts = -2,
                StartRotations = 2,
                StolenByStartHearts = 6,
                DamageTaken = 1,
                StolenByCharacter = "GreySettler",
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(-0.06f, 0.4f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "Walker",
                character = "Native2",
                StartHalfHearts = 3,
                EndHalfHearts = 2,
                StartRotations = 3,
                StolenByStartHearts = 6,
                DamageTaken = 1,
                StolenByCharacter = "HatSettler",
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            },
            new JailerPentominoDefinition
            {
                BlockType = "SharkFin",
                character = "Native",
                StartHalfHearts = 2,
                EndHalfHearts = 1,
                StartRotations = 2,
                StolenByStartHearts = 6,
                DamageTaken = 1,
                StolenByCharacter = "MoustacheSettler",
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                FoodLocs = new List<Vector3> { new Vector3(0.07f, -0.5f, 0f) }
            }                                                
        });

        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "MoustacheSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "HatSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "GreySettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds PuzzleIndex 20 in slot 19. It takes puzzle 2's photo, riddle and narration clip, and
    /// puzzle 12's open grid, single piece and four fixed fakes. It has no LutAction and no water
    /// points.
    /// </summary>
    public JailerPuzzleDefinition LoadTwentyEnder3()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto2";
        defToLoad.PuzzleIndex = 20;
        defToLoad.RiddleText = "Home";
        defToLoad.RiddleLocation = new Vector3(1.2f, -0.27f);
        defToLoad.NarrationTexts.Add("These were good times, I had everything a man could need");
        defToLoad.NarrationClips.Add("JailerNarration3");

        var levelString = "FFFFFFFFFFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "Atami",
                StartHalfHearts = 3,
                EndHalfHearts = 3,
                StartRotations = 0,
                DamageTaken = 0,
                FoodLocs = new List<Vector3> { }
            }
        });
        
        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(0, 0),
                character = "Melaine",
                StartHalfHearts = 1
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(2, 0),
                character = "HatSettler",
                StartHalfHearts = 6
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(2, 2),
                character = "Native",
                StartHalfHearts = 2
            },
            new JailerPentominoDefinition
            {
                BlockType = "2By2",
                StartGridLoc = new Tuple<int, int>(0, 2),
                character = "GreySettler",
                StartHalfHearts = 6
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds PuzzleIndex 19 in slot 18, with puzzle 2's photo, riddle, narration clip and
    /// LutAction. It has five stolen pieces, "E2-1" to "E2-5", all going from 2 to 3, plus three
    /// fakes and six water points.
    /// </summary>
    public JailerPuzzleDefinition LoadNineteenEnder2()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto2";
        defToLoad.PuzzleIndex = 19;
        defToLoad.RiddleText = "Home";
        defToLoad.RiddleLocation = new Vector3(1.2f, -0.27f);
        defToLoad.NarrationTexts.Add("These were good times, I had everything a man could need");
        defToLoad.NarrationClips.Add("JailerNarration3");
        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 5f;
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            LutController.Get().CrossFadeLut("LUTAC_horror2", 0.2f, colorCorrectionFadeTime);
        };

        // '4' at index 0 is (0,3), and '1' at index 7 is row y = 2, x = 3, since 7 = 1 * 4 + 3.
        var levelString = "4FFFFFF1FFFFFFFF";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // None of these pieces sets FoodLocs, DamageTaken or StolenByStartHearts, and
                // "E2-4" also leaves StartRotations unset. Three distinct thieves are named,
                // matching the three fakes.
                BlockType = "E2-1",
                character = "Native",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 2,
                StolenByCharacter = "MoustacheSettler"
            },
            new JailerPentominoDefinition
            {
                BlockType = "E2-2",
                character = "Native2",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 3,
                StolenByCharacter = "HatSettler"
            },
            new JailerPentominoDefinition
            {
                BlockType = "E2-3",
                character = "Native3",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 1,
                StolenByCharacter = "GreySettler"
            },
            new JailerPentominoDefinition
            {
                BlockType = "E2-4",
                character = "Melaine",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StolenByCharacter = "HatSettler"
            },
            new JailerPentominoDefinition
            {
                BlockType = "E2-5",
                character = "Native2",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 2,
                StolenByCharacter = "MoustacheSettler"
            },
        });

        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "MoustacheSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "HatSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "GreySettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            }
        });

        defToLoad.WaterPoints = (new List<JailerWaterPoint>
        {        
            new JailerWaterPoint
            {
                // The Central points sit on (0,3) and (3,2), the two corner tiles. The others are
                // (0,0) West, (3,3) and (3,0) East, and (2,0) South.
                gridX = 0,
                gridY = 3,
                loc = WaterLocation.Central,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 0,
                gridY = 0,
                loc = WaterLocation.West,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 3,
                loc = WaterLocation.East,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 2,
                loc = WaterLocation.Central,
                isSource = false
            },
            new JailerWaterPoint
            {
                gridX = 3,
                gridY = 0,
                loc = WaterLocation.East,
                isSource = true
            },
            new JailerWaterPoint
            {
                gridX = 2,
                gridY = 0,
                loc = WaterLocation.South,
                isSource = false
            },
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Builds PuzzleIndex 18 in slot 17, with the same photo, riddle, narration clip and LutAction
    /// as LoadNineteenEnder2. It has six "E1" pieces with crop growth settings, three fakes and no
    /// water points.
    /// </summary>
    public JailerPuzzleDefinition LoadEighteenEnder1()
    {
        var defToLoad = new JailerPuzzleDefinition();
        defToLoad.RealPhotoSpriteName = "JailerFinalPhoto2";
        defToLoad.PuzzleIndex = 18;
        defToLoad.RiddleText = "Home";
        defToLoad.RiddleLocation = new Vector3(1.2f, -0.27f);
        defToLoad.NarrationTexts.Add("These were good times, I had everything a man could need");
        defToLoad.NarrationClips.Add("JailerNarration3");
        defToLoad.LutAction = (bool instant) =>
        {
            var colorCorrectionFadeTime = 5f;
            if (instant)
                colorCorrectionFadeTime = 0.01f;
            LutController.Get().CrossFadeLut("LUTAC_horror2", 0.2f, colorCorrectionFadeTime);
        };

        // Rows: y = 3 "14FF", y = 2 "FFF2", y = 1 "FFFF", y = 0 "F23F". The corner tiles are
        // (0,3), (1,3), (3,2), (1,0) and (2,0).
        var levelString = "14FFFFF2FFFFF23F";  
        ReadLevelString(levelString, defToLoad);

        defToLoad.PentominoDefinitions = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                // All six pieces share CropGrowthEndTime 0.25 and colour (0.7, 0.55, 0.55), the
                // values puzzle 17 uses. The thieves MoustacheSettler, HatSettler and GreySettler
                // are each named twice.
                BlockType = "E1-1",
                character = "Native",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 2,
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                StolenByCharacter = "MoustacheSettler"
            },
            new JailerPentominoDefinition
            {
                BlockType = "E1-2",
                character = "Native2",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 3,
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                StolenByCharacter = "HatSettler"
            },
            new JailerPentominoDefinition
            {
                BlockType = "E1-3",
                character = "Native3",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 1,
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f),
                StolenByCharacter = "GreySettler"
            },
            new JailerPentominoDefinition
            {
                BlockType = "E1-4",
                character = "Melaine",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StolenByCharacter = "HatSettler",
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f)
            },
            new JailerPentominoDefinition
            {
                BlockType = "E1-5",
                character = "Native2",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StartRotations = 2,
                StolenByCharacter = "MoustacheSettler",
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f)
            },
            new JailerPentominoDefinition
            {
                BlockType = "E1-6",
                character = "Native3",
                StartHalfHearts = 2,
                EndHalfHearts = 3,
                StolenByCharacter = "GreySettler",
                StartRotations = 2,
                CropGrowthEndTime = 0.25f,
                CropGrowthColor = new Color(0.7f, 0.55f, 0.55f)
            }
        });
        
        defToLoad.FakePentominos = (new List<JailerPentominoDefinition>
        {
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "MoustacheSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "HatSettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            },
            new JailerPentominoDefinition
            {
                BlockType = "1x1",
                character = "GreySettler",
                StartHalfHearts = 7,
                EndHalfHearts = 7,
            }
        });
        
        return defToLoad;
    }

    /// <summary>
    /// Fills thisDefinition.GridTiles from a row-major string. The first four characters describe
    /// row y = 3, the next four y = 2, and so on down to y = 0, with x running left to right inside
    /// each row. A string shorter than 16 characters throws IndexOutOfRangeException before the
    /// grid is complete, and characters after index 15 are never read.
    /// </summary>
    private void ReadLevelString(string levelString, JailerPuzzleDefinition thisDefinition)
    {    
        // Walking y downward makes the outer loop visit rows in the order the string lists them,
        // so actualIndex climbs from 0 to 15 in step with the loops.
        for (var y = 3; y >= 0; y--)
        {
            for (var x = 0; x < 4; x++)
            {
                // Mathf.Abs(y - 3) equals 3 - y for y from 0 to 3. For example, x = 2, y = 0 gives
                // 3 * 4 + 2 = 14, the third character of the last group of four.
                var actualIndex = Mathf.Abs(y - 3) * 4 + x;
                var currentChar = levelString[actualIndex];
                var squareType = CharacterToPuzzleSquareType(currentChar);
                // GridTiles is indexed [x, y], column first, while the string is laid out row by
                // row.
                thisDefinition.GridTiles[x, y] = squareType;
            }
        }
    }

    /// <summary>
    /// Maps one grid character to a tile type. The comparison is case-sensitive, so 'f' or 'x'
    /// counts as unknown.
    /// </summary>
    private JailerBaseTileType CharacterToPuzzleSquareType(char thisChar)
    {
        if (thisChar == 'F')
        {
            return JailerBaseTileType.FullAvailable;
        }
        if (thisChar == 'X')
        {
            return JailerBaseTileType.FullBlock;
        }
        if (thisChar == '1')
        {
            return JailerBaseTileType.TopRightBlock;
        }
        if (thisChar == '2')
        {
            return JailerBaseTileType.BottomRightBlock;
        }
        if (thisChar == '3')
        {
            return JailerBaseTileType.BottomLeftBlock;
        }
        if (thisChar == '4')
        {
            return JailerBaseTileType.TopLeftBlock;
        }
        else 
        {
            // Any other character, a space included, logs an error that quotes it.
            Debug.LogError("What the What is a " + thisChar);
            // Debug.Break pauses play in the Unity editor; the method itself carries on to the
            // return below.
            Debug.Break();
        }
        // An unknown character therefore becomes FullAvailable. Every cell still receives a tile,
        // with the bad cell left open rather than blocked.
        return JailerBaseTileType.FullAvailable;
    }

    /// <summary>
    /// Returns the cached provider, searching the loaded scene with FindObjectOfType only when the
    /// cache is null. If no JailerDefinitionProvider exists, it returns null and searches again on
    /// every later call.
    /// </summary>
    public static JailerDefinitionProvider Get()
    {
        // Unity's overloaded == also treats a destroyed object as null, so after the cached
        // provider is destroyed the next call searches for a new one.
        if (instance == null)
        {
            instance = FindObjectOfType<JailerDefinitionProvider>();
        }
        return instance;
    }
}
