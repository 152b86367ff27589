/*
 * Builds the fixed data for twenty-one grid puzzles and hands it out on demand. Init stores one
 * loader method in each slot of the inherited DefinitionLookup table. Each loader, when called,
 * creates a new JournalistPuzzleDefinition and fills in a photo sprite key, riddle, paired
 * narration texts and audio clip keys, a newspaper headline and date, a 6-by-5 tile layout, the
 * pieces on that grid and the actors. The tile layout is written as a 30-character string of 'O'
 * and 'X', which ReadLevelString decodes into GridTiles through CharacterToPuzzleSquareType.
 * Pieces refer to one another by string ids: an activator's Target names the autoID of a proximity
 * blotch or a shredder. Get returns the provider found in the loaded scene and caches it in the
 * static instance field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every loader builds and returns a brand-new definition and keeps no reference to it, so a caller
/// can change what it receives without affecting any later load of the same puzzle. Apart from the
/// instance cache, the loaders share no state: ReadLevelString and CharacterToPuzzleSquareType read
/// only their arguments.
/// </summary>
public class JournalistDefinitionProvider : DefinitionProviderBase
{
    /// <summary>
    /// Cache used by Get. Within this class only Get assigns it, so it stays null until Get has
    /// searched the scene once. Because the field is public and static, code outside this class can
    /// also set or clear it, and Get trusts any non-null value it finds here.
    /// </summary>
    public static JournalistDefinitionProvider instance = null;

    /// <summary>
    /// Does no setup work. This class fills the lookup table only in Init, so none of the loaders
    /// can be reached through DefinitionLookup until Init has run.
    /// </summary>
    public JournalistDefinitionProvider()
	{
	}

    /// <summary>
    /// Maps zero-based slots to loaders. Slot n holds the loader whose PuzzleIndex is n + 1: slot 0
    /// gives puzzle 1 and slot 20 gives puzzle 21. Each assignment stores a method group rather
    /// than a result, so no definition is built here; the work happens only when a slot's delegate
    /// is invoked, and it is repeated on every invocation. This class never creates
    /// DefinitionLookup, so whatever the base class sets up must accept keys 0 through 20. Running
    /// Init a second time rewrites the same twenty-one entries with the same methods.
    /// </summary>
    public override void Init()
    {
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
        DefinitionLookup[17] = LoadEighteen;

        // The last three slots hold the ender loaders. Their PuzzleIndex values, 19 to 21,
        // continue the numbering after the eighteen main puzzles, so the slot-to-index offset of
        // one still holds for them.
        DefinitionLookup[18] = LoadNineteenEnder1;
        DefinitionLookup[19] = LoadTwentyEnder2;
        DefinitionLookup[20] = LoadTwentyOneEnderThree;
    }

    /// <summary>
    /// First puzzle: one actor and one green/red pair. Tracing the level string through
    /// ReadLevelString, characters 0-5 ("OXXXXO") become row 4 and characters 24-29 ("OXXXXO")
    /// become row 0. Everything in between is 'O', so rows 1 to 3 are fully open. The pieces at
    /// (0,2) and (5,2) therefore sit on open tiles at the two ends of the middle row.
    /// </summary>
    public JournalistPuzzleDefinition LoadOne()
    {
        // Nothing in this loader assigns NarrationTexts, NarrationClips or GridTiles before using
        // them, so the Add calls and ReadLevelString depend on JournalistPuzzleDefinition creating
        // those collections itself.
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        // PuzzleIndex is one-based. It is always one higher than the DefinitionLookup slot that
        // Init gives this loader.
        thisDefinition.PuzzleIndex = 1;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto1";
        // Each narration text is added together with its clip key, so entry i of NarrationTexts
        // lines up with entry i of NarrationClips. Every loader keeps this pairing. Adding a line
        // to one list without the other would misalign every pair after it.
        thisDefinition.NarrationTexts.Add("I guess my story starts way before I even existed.");
        thisDefinition.NarrationClips.Add("Journalist01IGuessMyStory");
        thisDefinition.NarrationTexts.Add("My grandfather packed up everything he owned and moved here to start his paper.");
        thisDefinition.NarrationClips.Add("Journalist02MyGrandfather");
        thisDefinition.PaperHeadline = "Welcome to The Uplift!";
        thisDefinition.PaperDate = new DateTime(1955, 9, 25);
        // In the eighteen main loaders DaysPerMove is a positive count. Only the three ender
        // loaders at the end use negative values.
        thisDefinition.DaysPerMove = 3;

        // Six characters per row, top row first: 'O' is an open tile and 'X' a closed one. The
        // string needs at least 30 characters because ReadLevelString reads positions 0 to 29. Any
        // other letter, including lower-case 'o', falls into the error branch of
        // CharacterToPuzzleSquareType.
        string level = "OXXXXOOOOOOOOOOOOOOOOOOOOXXXXO";
        // Must come after the definition is created, because it writes straight into that
        // definition's GridTiles at [column, row] for columns 0-5 and rows 0-4. An array smaller
        // than 6 by 5 would make that write fail.
        ReadLevelString(level, thisDefinition);

        // PuzzlePieces is replaced with a new list rather than appended to, so any pieces the
        // definition started with are dropped. Because shredders and level lines are stored in
        // this same list, their definition types must derive from JournalistPuzzlePieceDefinition.
        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // In every loader, xLoc runs from 0 to 5 and yLoc from 0 to 4, which are the
                // column and row ranges of GridTiles. A Start autoID is an actor's Identity with
                // "Start" appended, and every actor in every loader has exactly such a piece.
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 2,
                autoID = "TerrenceStart"
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 2
                
            },
        };

        // Actors is also replaced with a new list. If you add an actor, also add a piece whose
        // autoID is that Identity followed by Start, so the pairing that all loaders share is
        // kept.
        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                // Order here starts at 1. List position and Order do not have to agree: LoadSix
                // lists an actor with Order 2 before one with Order 1.
                Identity = "Terrence",
                Order = 1
            }
        };

        // The caller receives the only reference to this object; the provider keeps no copy.
        return thisDefinition;
    }

    /// <summary>
    /// Second puzzle, which adds a riddle. Its level rows from top to bottom are "XXXXOO",
    /// "XXXOOO", "OOOOXX", "OOXXXX" and "OOOOOO". The green piece at (5,4) sits in the open end of
    /// the top row, and the red piece at (5,0) sits in the fully open bottom row.
    /// </summary>
    public JournalistPuzzleDefinition LoadTwo()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 2;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto2";

        // The riddle text and its location are set together. RiddleLocation uses Unity's
        // two-argument Vector3 constructor, so its z component is 0. This same text and location
        // are repeated in the three ender loaders.
        thisDefinition.RiddleText = "My Dad";
        thisDefinition.RiddleLocation = new Vector3(0f, -4.4f);
        thisDefinition.NarrationTexts.Add("I've never seen this one before.");
        thisDefinition.NarrationClips.Add("Journalist03IveNeverSeen");
        thisDefinition.NarrationTexts.Add("Dad would play with his toys while grandad wrote the paper.");
        thisDefinition.NarrationClips.Add("Journalist04DadWouldPlay");
        thisDefinition.NarrationTexts.Add("It's weird seeing him like this.");
        thisDefinition.NarrationClips.Add("Journalist05ItsWeirdSeeing");
        thisDefinition.PaperHeadline = "There's a new paper in town!";
        thisDefinition.PaperDate = new DateTime(1955, 10, 25);
        // This is one of the larger positive DaysPerMove values among the early puzzles. The value
        // is stored unchanged, and nothing here scales or checks it.
        thisDefinition.DaysPerMove = 21;

        // The open tiles form a staircase. The top two rows are open only toward the east, row 2
        // is open toward the west, row 1 only at columns 0 and 1, and the bottom row is fully
        // open.
        string level = "XXXXOOXXXOOOOOOOXXOOXXXXOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // Same Start autoID as in LoadOne, because the same single actor Identity appears
                // below.
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 4,
                autoID = "TerrenceStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 0

            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Terrence",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Introduces a proximity blotch with two activators. Prox1 at (3,3) uses the TwoerHorizontal
    /// template. Its activators sit one column to either side, at (2,3) with RedWest and (4,3) with
    /// RedEast, and both name Prox1 in Target. Every TwoerHorizontal blotch in this file follows
    /// the same layout, at x - 1 with a West template and at x + 1 with an East template.
    /// </summary>
    public JournalistPuzzleDefinition LoadThree()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 3;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto3";


        thisDefinition.RiddleText = "Manuscripts";
        thisDefinition.RiddleLocation = new Vector3(-1.3f, -1.8f);
        thisDefinition.NarrationTexts.Add("He started small, but people liked what he had to say.");
        thisDefinition.NarrationClips.Add("Journalist06HeStartedSmall");
        thisDefinition.NarrationTexts.Add("Good stuff. Uplifting stuff.");
        thisDefinition.NarrationClips.Add("Journalist07GoodStuff");
        thisDefinition.PaperHeadline = "Community raises $30000 for local school";
        thisDefinition.PaperDate = new DateTime(1956, 3, 12);
        thisDefinition.DaysPerMove = 88;

        // Rows from top to bottom: "OOOOOX", "OOOOOO", "OOOOOO", "XOOOOX", "XXOOXX". The pieces on
        // row 1 at (1,1) and (4,1) fall just inside the closed corners at columns 0 and 5.
        string level = "OOOOOXOOOOOOOOOOOOXOOOOXXXOOXX";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // Green start and red target share row 1, while the proximity blotch and its two
                // activators take up columns 2 to 4 of row 3, two rows above.
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 1,
                yLoc = 1,
                autoID = "TerrenceStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 4,
                yLoc = 1

            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 3,
                yLoc = 3,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox1"

            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 3,
                TemplateName = "RedWest",
                Target = "Prox1"

            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 4,
                yLoc = 3,
                TemplateName = "RedEast",
                Target = "Prox1"

            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Terrence",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Two actors, each with a green start piece, and two red pieces. The level is a plus shape of
    /// open tiles: column 3 is open in every row ("XXXOXX" at the top and bottom, "XXOOOX" in row
    /// 1) and row 2 is fully open. The pieces at (0,2), (5,2), (3,4) and (3,0) therefore sit at the
    /// four arm ends.
    /// </summary>
    public JournalistPuzzleDefinition LoadFour()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 4;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto4";

        thisDefinition.RiddleText = "New Wheels";
        thisDefinition.RiddleLocation = new Vector3(1.7f, -4f);
        // SearchBoxY and SearchBoxX are multiplied rather than set, so the result depends on
        // whatever default the definition starts with. A default of 2 would become 3. Loaders that
        // leave these lines out keep the default unchanged.
        thisDefinition.SearchBoxY *= 1.5f;
        thisDefinition.SearchBoxX *= 1.5f;

        thisDefinition.NarrationTexts.Add("And here's where I come in.");
        thisDefinition.NarrationClips.Add("Journalist08AndHeresWhereI");
        thisDefinition.NarrationTexts.Add("It was around now that Dad took over the paper.");
        thisDefinition.NarrationClips.Add("Journalist09ItWasAroundNow");
        thisDefinition.NarrationTexts.Add("As if he didn't have enough on his plate.");
        thisDefinition.NarrationClips.Add("Journalist10AsIfHeDidnt");
        thisDefinition.NarrationTexts.Add("Poor guy.");
        thisDefinition.NarrationClips.Add("Journalist11PoorGuy");
        thisDefinition.PaperHeadline = "Hero Dog given medal by mayor";
        thisDefinition.PaperDate = new DateTime(1957, 5, 3);
        thisDefinition.DaysPerMove = 350;

        string level = "XXXOXXXXXOXXOOOOOOXXOOOXXXXOXX";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // This Start id and the one below match the two actor identities listed further
                // down, which is what keeps the two-actor pairing intact.
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 2,
                autoID = "TerrenceOldStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 3,
                yLoc = 4,
                autoID = "LionelAdultStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 2,
                autoID = "EastRed"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 3,
                yLoc = 0

            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "TerrenceOld",
                Order = 1
            },
            new JournalistActorDefinition()
            {
                Identity = "LionelAdult",
                Order = 2
            },
        };

        return thisDefinition;
    }

    /// <summary>
    /// Fully open level with three proximity blotches, each watched by its own pair of activators.
    /// Prox1 and Prox2 are horizontal. Prox3 at (1,3) uses TwoerVertical, and its activators sit
    /// above it at (1,4) with RedNorth and below it at (1,2) with RedSouth. So North means a yLoc
    /// one higher, which matches ReadLevelString putting row 4 at the top of the string.
    /// </summary>
    public JournalistPuzzleDefinition LoadFive()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 5;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto5";

        thisDefinition.RiddleText = "Retirement";
        thisDefinition.RiddleLocation = new Vector3(2.2f, -4.2f);
        thisDefinition.NarrationTexts.Add("I guess I should have appreciated those times more.");
        thisDefinition.NarrationClips.Add("Journalist12IGuess");
        thisDefinition.NarrationTexts.Add("20 years later, the business passed to me.");
        thisDefinition.NarrationClips.Add("Journalist13TwentyYears");
        thisDefinition.NarrationTexts.Add("I wasn't going to let them down.");
        thisDefinition.NarrationClips.Add("Journalist14IWasntGoing");
        thisDefinition.PaperHeadline = "Human Rights act passes unanimously";
        thisDefinition.PaperDate = new DateTime(1977, 5, 3);
        thisDefinition.DaysPerMove = 340;

        // All 30 characters are 'O', so every tile is open and any position from 0 to 5 by 0 to 4
        // can hold a piece.
        string level = "OOOOOOOOOOOOOOOOOOOOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // The start piece is in the top-left corner and its red counterpart in the
                // top-right corner. The vertical proximity blotch with its activators takes column
                // 1 from row 2 to row 4, directly beside the start.
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 4,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 4
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 2,
                yLoc = 1,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 1,
                yLoc = 1,
                TemplateName = "RedWest",
                Target = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 3,
                yLoc = 1,
                TemplateName = "RedEast",
                Target = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 4,
                yLoc = 2,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox2"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 3,
                yLoc = 2,
                TemplateName = "RedWest",
                Target = "Prox2"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 5,
                yLoc = 2,
                TemplateName = "RedEast",
                Target = "Prox2"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 1,
                yLoc = 3,
                TemplateName = "TwoerVertical",
                autoID = "Prox3"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 1,
                yLoc = 4,
                TemplateName = "RedNorth",
                Target = "Prox3"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 1,
                yLoc = 2,
                TemplateName = "RedSouth",
                Target = "Prox3"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Blake",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// First of a linked pair. Both this loader and LoadSeven set LinkedPuzzles to {6, 7}, and each
    /// list includes the puzzle's own index. From here on, the number in RealPhotoSpriteName no
    /// longer follows PuzzleIndex: this is puzzle 6 with sprite key 6a, and LoadEight is puzzle 8
    /// with sprite key 7.
    /// </summary>
    public JournalistPuzzleDefinition LoadSix()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 6;
        // If you add a puzzle to this group, its number has to go into the LinkedPuzzles list of
        // every member, because each member sets its own copy.
        thisDefinition.LinkedPuzzles = new List<int>()
        {
            6, 7
        };
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto6a";

        thisDefinition.RiddleText = "Rolling Paper";
        thisDefinition.RiddleLocation = new Vector3(-1.1f, -3.1f);
        thisDefinition.NarrationTexts.Add("We were never trying to take over the world,");
        thisDefinition.NarrationClips.Add("Journalist15WeWereNever");
        thisDefinition.NarrationTexts.Add("but slowly and surely, our readership increased.");
        thisDefinition.NarrationClips.Add("Journalist16SlowlyAndSurely");
        thisDefinition.PaperHeadline = "Path to Peace: Negotiations begin in Tilivit Valley";
        thisDefinition.PaperDate = new DateTime(1996, 2, 3);
        thisDefinition.DaysPerMove = 22;

        // Rows from top to bottom: "OOOOOO", "OOOOXO", "OXOOOO", "OOOOOO", "OOXOOO". Only three
        // tiles are closed: (4,3), (1,2) and (2,0).
        string level = "OOOOOOOOOOXOOXOOOOOOOOOOOOXOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // Two start/target pairs: the first start at (0,0) with a red piece at (3,0) on
                // the bottom row, and the second start at (5,4) with a red piece at (2,3).
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 0,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 3,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 4,
                autoID = "JonesStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 2,
                yLoc = 3
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 1,
                yLoc = 1,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 0,
                yLoc = 1,
                TemplateName = "RedWest",
                Target = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 1,
                TemplateName = "RedEast",
                Target = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {

                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 4,
                yLoc = 2,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox2"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 3,
                yLoc = 2,
                TemplateName = "RedWest",
                Target = "Prox2"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 5,
                yLoc = 2,
                TemplateName = "RedEast",
                Target = "Prox2"
            },
        };

        // The list order and the Order values run opposite ways here: the first entry has Order 2
        // and the second has Order 1.
        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Blake",
                Order = 2
            }
            ,
            new JournalistActorDefinition()
            {
                Identity = "Jones",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Introduces a shredder, built with the derived JournalistShredderDefinition type. Each
    /// waypoint takes a column, a row, a template name that may be empty, the number 90, and a
    /// flag. In every route in this file, each waypoint is one orthogonal step from the one before,
    /// and the last waypoint is one step from the first. This shredder has no autoID, receiver or
    /// activator.
    /// </summary>
    public JournalistPuzzleDefinition LoadSeven()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 7;
        // Same LinkedPuzzles contents as LoadSix, so both members of the pair list each other.
        thisDefinition.LinkedPuzzles = new List<int>()
        {
            6, 7
        };
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto6b";

        thisDefinition.RiddleText = "Perch";
        thisDefinition.RiddleLocation = new Vector3(-0.2f, 1.2f);
        thisDefinition.NarrationTexts.Add("But then readership stopped growing.");
        thisDefinition.NarrationClips.Add("Journalist17ButThen");
        thisDefinition.NarrationTexts.Add("Then it started going down.");
        thisDefinition.NarrationClips.Add("Journalist18ThenItStarted");
        thisDefinition.NarrationTexts.Add("We were losing money.");
        thisDefinition.NarrationClips.Add("Journalist19WeWereLosing");
        thisDefinition.PaperHeadline = "Woman Innocent, freed after <i>Uplift</i> Investigation";
        thisDefinition.PaperDate = new DateTime(1996, 10, 31);
        thisDefinition.DaysPerMove = 24;

        string level = "OOOOOOOOOOOOOOOOOOOOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 1,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 1,
                yLoc = 4
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 0,
                autoID = "JonesStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 4
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 1,
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(4, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(3, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(1, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(0, 2, "TerminalShredderChannelWest", 90, false),
                    new JournalistShredderWaypointDefinition(1, 2, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(2, 2, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(3, 2, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(4, 2, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(5, 2, "TerminalShredderChannelEast", 90, true)
                }
               
            }
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Blake",
                Order = 1
            }
            ,
            new JournalistActorDefinition()
            {
                Identity = "Jones",
                Order = 2
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Three actors and three start/target pairs, with one shredder whose route is a sixteen-step
    /// loop that visits every row. It starts at (3,0), winds north through columns 3 and 4 to row
    /// 4, turns west along the top, drops down columns 0 and 1, and ends at (2,0), one step from
    /// the start.
    /// </summary>
    public JournalistPuzzleDefinition LoadEight()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 8;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto7";

        thisDefinition.RiddleText = "Hot Air";
        thisDefinition.RiddleLocation = new Vector3(-0.9f, 3.9f);
        // Doubled rather than scaled by 1.5 as in LoadFour and LoadNine, so the search box here is
        // twice the definition's starting size in both directions.
        thisDefinition.SearchBoxX *= 2;
        thisDefinition.SearchBoxY *= 2;
        thisDefinition.NarrationTexts.Add("It was like we went from fifty years of success to losing money overnight.");
        thisDefinition.NarrationClips.Add("Journalist20ItWasLike");
        thisDefinition.NarrationTexts.Add("For the good of the company, I had to let two employees go.");
        thisDefinition.NarrationClips.Add("Journalist21ForTheGood");
        thisDefinition.PaperHeadline = "Unemployment at record low says Dept. of Jobs";
        thisDefinition.PaperDate = new DateTime(1997, 6, 2);
        thisDefinition.DaysPerMove = 24;

        string level = "OOOOOOOOOOOOOOOOOOOOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);
        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // The three start pieces are clustered at (1,2), (2,2) and (2,1), while their red
                // counterparts sit at (4,4), (4,0) and (0,0).
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 1,
                yLoc = 2,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 4,
                yLoc = 4
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 2,
                yLoc = 2,
                autoID = "JonesStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 4,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 2,
                yLoc = 1,
                autoID = "Employee1Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 0
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 1,
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(3, 0, "CornerShredderChannelBottomRight", 90, true),
                    new JournalistShredderWaypointDefinition(3, 1, "CornerShredderChannelTopLeft", 90, false),
                    new JournalistShredderWaypointDefinition(4, 1, "CornerShredderChannelBottomRight", 90, true),
                    new JournalistShredderWaypointDefinition(4, 2, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(4, 3, "CornerShredderChannelTopRight", 90, true),
                    new JournalistShredderWaypointDefinition(3, 3, "CornerShredderChannelBottomLeft", 90, false),
                    new JournalistShredderWaypointDefinition(3, 4, "CornerShredderChannelTopRight", 90, true),
                    new JournalistShredderWaypointDefinition(2, 4, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(1, 4, "CornerShredderChannelTopLeft", 90, true),
                    new JournalistShredderWaypointDefinition(1, 3, "CornerShredderChannelBottomRight", 90, false),
                    new JournalistShredderWaypointDefinition(0, 3, "CornerShredderChannelTopLeft", 90, true),
                    new JournalistShredderWaypointDefinition(0, 2, "VerticalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(0, 1, "CornerShredderChannelBottomLeft", 90, true),
                    new JournalistShredderWaypointDefinition(1, 1, "CornerShredderChannelTopRight", 90, false),
                    new JournalistShredderWaypointDefinition(1, 0, "CornerShredderChannelBottomLeft", 90, true),
                    new JournalistShredderWaypointDefinition(2, 0, "HorizontalShredderChannel", 90, true)
                }
               
            }
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Jones",
                Order = 1
            },
            new JournalistActorDefinition ()
            {
                Identity = "Employee1",
                Order = 2,
            },
            new JournalistActorDefinition ()
            {
                Identity = "Blake",
                Order = 3,
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Introduces a shredder with an autoID, a receiver and an activator. Shred1 has
    /// ReceiverLocation (1,1) and ReceiverDirection South. Its activator sits at (1,0), one row
    /// below the receiver, uses RedSouth and names Shred1 in Target. Every receiver in this file
    /// follows this layout: the activator is one step from ReceiverLocation in ReceiverDirection,
    /// and its template name ends in that direction.
    /// </summary>
    public JournalistPuzzleDefinition LoadNine ()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 9;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto8";

        thisDefinition.RiddleText = "Flat White";
        thisDefinition.RiddleLocation = new Vector3(2.5f, -3.6f);
        thisDefinition.SearchBoxX *= 1.5f;
        thisDefinition.SearchBoxY *= 1.5f;
        thisDefinition.NarrationTexts.Add("Firing them gave me some breathing room.");
        thisDefinition.NarrationClips.Add("Journalist22FiringThem");
        thisDefinition.NarrationTexts.Add("I hustled and cut corners wherever I could.");
        thisDefinition.NarrationClips.Add("Journalist23IHustled");
        thisDefinition.NarrationTexts.Add("Cheaper paper, cheaper ink, cutting back on office perks.");
        thisDefinition.NarrationClips.Add("Journalist24CheaperPaper");
        thisDefinition.NarrationTexts.Add("We stayed afloat.");
        thisDefinition.NarrationClips.Add("Journalist25WeStayedAfloat");
        thisDefinition.PaperHeadline = "<i>Uplift</i> voted most trusted paper once again";
        thisDefinition.PaperDate = new DateTime(1997, 12, 12);
        thisDefinition.DaysPerMove = 14;

        // Rows from top to bottom: "OOXOOO", "OOXOOX", "OOXOOO", "OOOOOX", "OOOOOO". Column 2 is
        // closed in rows 2 to 4, which separates the two top-left start pieces from the shredder's
        // column-3 path.
        string level = "OOXOOOOOXOOXOOXOOOOOOOOXOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 1,
                yLoc = 4,
                autoID = "JonesStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 4,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 2
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 1,
                autoID = "Shred1",
                ReceiverLocation = new Tuple<int, int>(1,1),
                ReceiverDirection = Direction.South,
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(1, 1, "", 90, false),
                    new JournalistShredderWaypointDefinition(0, 1, "TerminalShredderChannelWest", 90, false),
                    new JournalistShredderWaypointDefinition(1, 1, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(2, 1, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(3, 1, "CornerShredderChannelBottomRight", 90, false),
                    new JournalistShredderWaypointDefinition(3, 2, "VerticalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(3, 3, "VerticalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(3, 4, "CornerShredderChannelTopLeft", 90, true),
                    new JournalistShredderWaypointDefinition(4, 4, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(5, 4, "TerminalShredderChannelEast", 90, true),

                    new JournalistShredderWaypointDefinition(4, 4, "", 90, false),
                    new JournalistShredderWaypointDefinition(3, 4, "", 90, false),
                    new JournalistShredderWaypointDefinition(3, 3, "", 90, false),
                    new JournalistShredderWaypointDefinition(3, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(3, 1, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 1, "", 90, false),
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 1,
                yLoc = 0,
                TemplateName = "RedSouth",
                Target = "Shred1"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Jones",
                Order = 1
            },
            new JournalistActorDefinition ()
            {
                Identity = "Blake",
                Order = 2,
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Shredder with a six-step closed loop through (4,2), (4,1), (3,1), (2,1), (2,2) and (3,2).
    /// Its receiver is at (2,2) facing North, and the RedNorth activator sits one row above at
    /// (2,3).
    /// </summary>
    public JournalistPuzzleDefinition LoadTen()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 10;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto9";

        thisDefinition.RiddleText = "Fresh Ink";
        thisDefinition.RiddleLocation = new Vector3(0.6f, 0.6f);
        thisDefinition.NarrationTexts.Add("No good. Less readers, less money.");
        thisDefinition.NarrationClips.Add("Journalist26NoGood");
        thisDefinition.NarrationTexts.Add("There was no getting away from that.");
        thisDefinition.NarrationClips.Add("Journalist27ThereWasNo");
        thisDefinition.NarrationTexts.Add("I had to fire Jones.");
        thisDefinition.NarrationClips.Add("Journalist28IHadToFireJones");
        thisDefinition.NarrationTexts.Add("He'd been at the paper since before I was born.");
        thisDefinition.NarrationClips.Add("Journalist29HedBeenAtThePaper");
        thisDefinition.NarrationTexts.Add("I'm just glad he understood the reasons.");
        thisDefinition.NarrationClips.Add("Journalist30ImJustGlad");
        thisDefinition.PaperHeadline = "Travel: 5 Places to go to widen your horizons -  pg31";
        thisDefinition.PaperDate = new DateTime(1998, 3, 5);
        thisDefinition.DaysPerMove = 25;

        // Rows from top to bottom: "OOOOOO", "OOOXOO", "XXOOOX", "XOOOOO", "XOOOOO". The two red
        // pieces at (0,3) and (0,4) are on open tiles in the top-left corner, above the closed
        // column-0 tiles of rows 0 to 2.
        string level = "OOOOOOOOOXOOXXOOOXXOOOOOXOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // The start piece is on the bottom row at (3,0), just below the shredder loop in
                // rows 1 and 2.
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 3,
                yLoc =  0,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 3
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc =  4,
                autoID = "JonesStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 4
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred1",
                ReceiverDirection = Direction.North,
                ReceiverLocation = new Tuple<int, int>(2, 2),
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(4, 2, "CornerShredderChannelTopRight", 90, false),
                    new JournalistShredderWaypointDefinition(4, 1, "CornerShredderChannelBottomRight", 90, false),
                    new JournalistShredderWaypointDefinition(3, 1, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(2, 1, "CornerShredderChannelBottomLeft", 90, false),
                    new JournalistShredderWaypointDefinition(2, 2, "CornerShredderChannelTopLeft", 90, false),
                    new JournalistShredderWaypointDefinition(3, 2, "HorizontalShredderChannel", 90, true)
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 3,
                TemplateName = "RedNorth",
                Target = "Shred1"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Jones",
                Order = 1
            },
            new JournalistActorDefinition ()
            {
                Identity = "Blake",
                Order = 2,
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// First of a linked group of three. This loader, LoadTwelve and LoadThirteen each set
    /// LinkedPuzzles to {11, 12, 13}. It is the first loader to use NeutralBlotch pieces. Its
    /// shredder has an autoID but no receiver, and no activator here targets Shred1.
    /// </summary>
    public JournalistPuzzleDefinition LoadEleven()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 11;
        thisDefinition.LinkedPuzzles = new List<int>()
        {
            11,
            12,
            13
        };
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto10a";

        thisDefinition.RiddleText = "Dilapidation";
        thisDefinition.RiddleLocation = new Vector3(-2.4f, -3.6f);
        thisDefinition.NarrationTexts.Add("The thing is, the paper business was booming.");
        thisDefinition.NarrationClips.Add("Journalist31TheThingIs");
        thisDefinition.NarrationTexts.Add("People just weren't reading the things we were writing about.");
        thisDefinition.NarrationClips.Add("Journalist32PeopleJustWerent");
        thisDefinition.NarrationTexts.Add("Happiness didn't sell.");
        thisDefinition.NarrationClips.Add("Journalist33HappinessDidnt");
        thisDefinition.PaperHeadline = "<i>Uplift</i> investigation reunites twins separated at birth";
        thisDefinition.PaperDate = new DateTime(2000, 5, 4);
        thisDefinition.DaysPerMove = 4;

        // Rows from top to bottom: "OXOOOO", "OOOOXO", "OOOOOO", "XXOXOX", "OOOOOO". Row 1 is open
        // only at columns 2 and 4, and the shredder's column-2 route passes through it at the
        // first of those gaps.
        string level = "OXOOOOOOOOXOOOOOOOXXOXOXOOOOOO";
        ReadLevelString(level, thisDefinition);
     
        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 0,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 4,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 3,
                yLoc = 2
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 4
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred1",
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(2, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 3, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(2, 4, "TerminalShredderChannelNorth", 90, false),
                    new JournalistShredderWaypointDefinition(2, 3, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(2, 2, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(2, 1, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(2, 0, "TerminalShredderChannelSouth", 90, true),
						new JournalistShredderWaypointDefinition(2, 1, "", 90, false),
                }
            },

        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Blake",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Second member of the 11-13 group. It has two shredders that both start at (5,2) but have
    /// separate routes and autoIDs. Only Shred2 has a receiver: (4,1) facing East, with a RedEast
    /// activator one column over at (5,1). The proximity blotch Prox1 at (1,1) has its activators
    /// listed east before west, and this order has no effect on where they are placed.
    /// </summary>
    public JournalistPuzzleDefinition LoadTwelve()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 12;
        thisDefinition.LinkedPuzzles = new List<int>()
        {
            11,
            12,
            13
        };
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto10b";

        thisDefinition.RiddleText = "Alehouse";
        thisDefinition.RiddleLocation = new Vector3(-1.3f, 0.6f);
        thisDefinition.NarrationTexts.Add("I was tired of firing people.");
        thisDefinition.NarrationClips.Add("Journalist34IWasTired");
        thisDefinition.NarrationTexts.Add("Tired of destroying what my grandfather created.");
        thisDefinition.NarrationClips.Add("Journalist35TiredOfDestroying");
        thisDefinition.PaperHeadline = "Thank you, Doctors and Nurses - <i>Uplift</i> Special pg22";
        thisDefinition.PaperDate = new DateTime(2000, 5, 4);
        thisDefinition.DaysPerMove = 4;

        // Fully open level, so the two shredder routes and the proximity blotch decide the layout.
        string level = "OOOOOOOOOOOOOOOOOOOOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 4,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 5,
                yLoc = 3
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 3,
                yLoc = 4
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 1,
                yLoc = 1,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 1,
                TemplateName = "RedEast",
                Target = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 0,
                yLoc = 1,
                TemplateName = "RedWest",
                Target = "Prox1"
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred1",
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(1, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 2, "TerminalShredderChannelEast", 90, false),
                    new JournalistShredderWaypointDefinition(1, 2, "CornerShredderChannelBottomLeft", 90, true),
                    new JournalistShredderWaypointDefinition(1, 3, "VerticalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(1, 4, "CornerShredderChannelTopLeft", 90, true),
                    new JournalistShredderWaypointDefinition(2, 4, "TerminalShredderChannelEast", 90, true),
                    new JournalistShredderWaypointDefinition(1, 4, "", 90, false),
                    new JournalistShredderWaypointDefinition(1, 3, "", 90, false),
                }
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred2",
                ReceiverLocation = new Tuple<int, int>(4,1),
                ReceiverDirection = Direction.East,
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(4, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(3, 2, "TerminalShredderChannelWest", 90, false),
                    new JournalistShredderWaypointDefinition(4, 2, "CornerShredderChannelTopRight", 90, true),
                    new JournalistShredderWaypointDefinition(4, 1, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(4, 0, "CornerShredderChannelBottomRight", 90, true),
                    new JournalistShredderWaypointDefinition(3, 0, "TerminalShredderChannelWest", 90, true),
                    new JournalistShredderWaypointDefinition(4, 0, "", 90, false),
                    new JournalistShredderWaypointDefinition(4, 1, "", 90, false)
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 5,
                yLoc = 1,
                TemplateName = "RedEast",
                Target = "Shred2"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Blake",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Third member of the 11-13 group and the smallest puzzle. Here the Start autoID sits on the
    /// RedBlotch, and the GreenBlotch has no autoID. Several later loaders also put Start ids on
    /// red or neutral blotches, so the pairing goes by autoID rather than colour.
    /// </summary>
    public JournalistPuzzleDefinition LoadThirteen()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 13;
        thisDefinition.LinkedPuzzles = new List<int>()
        {
            11,
            12,
            13
        };
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto10c";

        thisDefinition.RiddleText = "The Plift";
        thisDefinition.RiddleLocation = new Vector3(0,2.2f);
        thisDefinition.NarrationTexts.Add("I did what I had to do.");
        thisDefinition.NarrationClips.Add("Journalist36IDidWhatIHad");
        thisDefinition.NarrationTexts.Add("And I got us back on track.");
        thisDefinition.NarrationClips.Add("Journalist37AndIGotUsBack");
        thisDefinition.PaperHeadline = "A change is coming...";
        thisDefinition.PaperDate = new DateTime(2000, 8, 1);
        thisDefinition.DaysPerMove = 41;

        string level = "OOOOOOOOOOOOOOOOOOOOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 2
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 2,
                autoID = "BlakeStart"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Blake",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Introduces a level line, built with the derived JournalistLevelLineDefinition type. Its xLoc
    /// and yLoc are (1,1), here and in every other level line, while ChildPoints lists the actual
    /// grid cells. The nine points run from (3,4) to (5,2), and each is one orthogonal step from
    /// the one before. The level line is placed first in the piece list.
    /// </summary>
    public JournalistPuzzleDefinition LoadFourteen()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 14;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto11";

        thisDefinition.RiddleText = "Watercooler";
        thisDefinition.RiddleLocation = new Vector3(-1.9f, 0.3f);
        thisDefinition.NarrationTexts.Add("We got bigger.");
        thisDefinition.NarrationClips.Add("Journalist38WeGotBigger");
        thisDefinition.NarrationTexts.Add("We sold our papers further.");
        thisDefinition.NarrationClips.Add("Journalist39WeSoldOurPapers");
        thisDefinition.NarrationTexts.Add("We were the biggest newspaper in the world.");
        thisDefinition.NarrationClips.Add("Journalist40WeWereTheBiggest");
        thisDefinition.PaperHeadline = "Cyclists - get off our roads NOW! - pg10";
        thisDefinition.PaperDate = new DateTime(2000, 8, 1);
        thisDefinition.DaysPerMove = 41;

        string level = "OOOOOOOOOOOOOOOOOOOOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistLevelLineDefinition()
            {
                identity = JournalistPieceType.LevelLine,
                xLoc = 1,
                yLoc = 1,
                ChildPoints = new List<IntVector2>()
                {
                    new IntVector2(3, 4),
                    new IntVector2(2, 4),
                    new IntVector2(2, 3),
                    new IntVector2(3, 3),
                    new IntVector2(4, 3),
                    new IntVector2(4, 2),
                    new IntVector2(4, 1),
                    new IntVector2(5, 1),
                    new IntVector2(5, 2)
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 4,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 3,
                yLoc = 4
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 4,
                autoID = "Employee1Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 2
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 3,
                yLoc = 1,
                autoID = "Shred1",
                ReceiverDirection = Direction.East,
                ReceiverLocation = new Tuple<int, int> (2,0),
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(2, 1, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 3, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 4, "TerminalShredderChannelNorth", 90, false),
                    new JournalistShredderWaypointDefinition(2, 3, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(2, 2, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(2, 1, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(2, 0, "TerminalShredderChannelSouth", 90, true),
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 3,
                yLoc = 0,
                TemplateName = "GreenEast",
                Target = "Shred1"

            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Blake",
                Order = 1
            },
            new JournalistActorDefinition ()
            {
                Identity = "Employee1",
                Order = 2,
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Three actors, two shredders and a level line along the bottom rows. Shred1's receiver is at
    /// (3,4) facing South, with its GreenSouth activator at (3,3). Shred2's receiver is at (1,1)
    /// facing East, with its GreenEast activator at (2,1). Shred2's route is just two waypoints,
    /// (1,1) and (1,0), one step apart.
    /// </summary>
    public JournalistPuzzleDefinition LoadFifteen()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 15;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto12";

        thisDefinition.RiddleText = "Increasing Sales";
        thisDefinition.RiddleLocation = new Vector3(-0.6f, -1.1f);
        thisDefinition.NarrationTexts.Add("I got so caught up in the numbers.");
        thisDefinition.NarrationClips.Add("Journalist41IGotSoCaughtUp");
        thisDefinition.NarrationTexts.Add("I wasn't thinking about the effect we were having in the world.");
        thisDefinition.NarrationClips.Add("Journalist42IWasntThinking");
        thisDefinition.PaperHeadline = "Uncultured: The five WORST baby names revealed! pg10";
        thisDefinition.PaperDate = new DateTime(2001, 11, 14);
        thisDefinition.DaysPerMove = 27;

        // Rows from top to bottom: "OOOOOO", "OOOOOX", "OOOOOO", "XOOOOO", "OOOOOO". Only (5,3)
        // and (0,1) are closed.
        string level = "OOOOOOOOOOOXOOOOOOXOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {

            new JournalistLevelLineDefinition()
            {
                // ChildPoints runs along row 0 from (0,0) to (4,0), then steps to (4,1), (5,1) and
                // back down to (5,0). Each point is one step from the one before.
                identity = JournalistPieceType.LevelLine,
                xLoc = 1,
                yLoc = 1,
                ChildPoints = new List<IntVector2>()
                {
                    new IntVector2(0, 0),
                    new IntVector2(1, 0),
                    new IntVector2(2, 0),
                    new IntVector2(3, 0),
                    new IntVector2(4, 0),
                    new IntVector2(4, 1),
                    new IntVector2(5, 1),
                    new IntVector2(5, 0)
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 1,
                yLoc = 2,
                autoID = "Employee1Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 2,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 1,
                yLoc = 3,
                autoID = "Employee2Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 3,
                yLoc = 2
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 4
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred1",
                ReceiverDirection = Direction.South,
                ReceiverLocation = new Tuple<int, int>(3,4),
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {

                    new JournalistShredderWaypointDefinition(2, 4, "TerminalShredderChannelWest", 90, true),
						    new JournalistShredderWaypointDefinition(3, 4, "", 90, false),
						    new JournalistShredderWaypointDefinition(4, 4, "TerminalShredderChannelEast", 90, false),
						    new JournalistShredderWaypointDefinition(3, 4, "HorizontalShredderChannel", 90, true),
						
                }
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred2",
                ReceiverDirection = Direction.East,
                ReceiverLocation = new Tuple<int, int>(1, 1),
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(1, 1, "TerminalShredderChannelNorth", 90, true),
                    new JournalistShredderWaypointDefinition(1, 0, "TerminalShredderChannelSouth", 90, false)
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 3,
                yLoc = 3,
                TemplateName = "GreenSouth",
                Target = "Shred1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 1,
                TemplateName = "GreenEast",
                Target = "Shred2"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Employee1",
                Order = 1
            },
            new JournalistActorDefinition ()
            {
                Identity = "Blake",
                Order = 2,
            },
            new JournalistActorDefinition ()
            {
                Identity = "Employee2",
                Order = 3,
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Three actors, each with a red start piece and a green piece. Here the proximity blotch is
    /// green (GreenProximityBlotch at (3,1)), and its two activators use the Green templates at
    /// (2,1) and (4,1), following the same west/east layout as the red TwoerHorizontal blotches.
    /// </summary>
    public JournalistPuzzleDefinition LoadSixteen()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 16;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto13";

        thisDefinition.RiddleText = "Asleep on the Job";
        thisDefinition.RiddleLocation = new Vector3(0.3f, 0.3f);
        thisDefinition.NarrationTexts.Add("I began to wonder whether we were doing the right thing.");
        thisDefinition.NarrationClips.Add("Journalist43IBeganToWonder");
        thisDefinition.PaperHeadline = "You won't believe what SHE was caught doing";
        thisDefinition.PaperDate = new DateTime(2002, 5, 10);
        thisDefinition.DaysPerMove = 41;

        // Rows from top to bottom: "OXOOXO", "OXOOOO", "OOOXOX", "OOOOOO", "OXOOOO". Row 1 is
        // fully open, so the proximity blotch and its activators all sit on open tiles.
        string level = "OXOOXOOXOOOOOOOXOXOOOOOOOXOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 4,
                autoID = "Employee1Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 1,
                yLoc = 1
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 2,
                yLoc = 4,
                autoID = "Employee2Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 4,
                yLoc = 2
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 0,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 1
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 3,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenProximityBlotch,
                xLoc = 3,
                yLoc = 1,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 1,
                TemplateName = "GreenWest",
                Target = "Prox1"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 4,
                yLoc = 1,
                TemplateName = "GreenEast",
                Target = "Prox1"
            },
        };

        // Order values are 2, 1 and 3 in list order, so the second entry has Order 1.
        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                Identity = "Employee1",
                Order = 2
            },
            new JournalistActorDefinition ()
            {
                Identity = "Employee2",
                Order = 1,
            },
            new JournalistActorDefinition ()
            {
                Identity = "Blake",
                Order = 3,
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Two shredders with receivers, each paired with a green activator one step from its receiver.
    /// Shred2's receiver is at (3,1) facing East, with its activator at (4,1). Shred3's receiver is
    /// at (2,2) facing North, with its activator at (2,3). The two Employee Start ids sit on
    /// NeutralBlotch pieces, but the Actors list below has no Employee entries.
    /// </summary>
    public JournalistPuzzleDefinition LoadSeventeen()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 17;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto14";

        thisDefinition.RiddleText = "Today's Tasks";
        thisDefinition.RiddleLocation = new Vector3(1.1f, 2.4f);
        thisDefinition.NarrationTexts.Add("Here's the thing.");
        thisDefinition.NarrationClips.Add("Journalist44HeresTheThing");
        thisDefinition.NarrationTexts.Add("We had to keep upping our game.");
        thisDefinition.NarrationClips.Add("Journalist45WeHadTo");
        thisDefinition.NarrationTexts.Add("Finding new targets to hate on.");
        thisDefinition.NarrationClips.Add("Journalist46FindingNewTargets");
        thisDefinition.NarrationTexts.Add("\"Fired? - It's YOUR fault\", the editorial said.");
        thisDefinition.NarrationClips.Add("Journalist47FiredItsYour");
        thisDefinition.PaperHeadline = "Fired? - It's YOUR fault";
        thisDefinition.PaperDate = new DateTime(2002, 12, 25);
        thisDefinition.DaysPerMove = 15;

        // Rows from top to bottom: "OOOOOO", "XOOOOO", "OOOOOX", "OOOOOO", "OOOXOO". Closed tiles
        // are at (0,3), (5,2) and (3,0).
        string level = "OOOOOOXOOOOOOOOOOXOOOOOOOOOXOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 5,
                yLoc = 0,
                autoID = "Employee1Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 5,
                yLoc = 4,
                autoID = "Employee2Start"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 2,
                yLoc = 4,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 0,
                autoID = "JonesSpecialStart"
            },
            new JournalistLevelLineDefinition()
            {
                identity = JournalistPieceType.LevelLine,
                xLoc = 1,
                yLoc = 1,
                ChildPoints = new List<IntVector2>()
                {
                    new IntVector2(0, 0),
                    new IntVector2(0, 1),
                    new IntVector2(0, 2),
                    new IntVector2(1, 2),
                    new IntVector2(2, 2),
                    new IntVector2(2, 2),
                    new IntVector2(2, 1),
                    new IntVector2(2, 0),
                    new IntVector2(1, 0),
                    new IntVector2(0, 0)
                }
            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 4,
                yLoc = 2,
                autoID = "Shred2",
                ReceiverDirection = Direction.East,
                ReceiverLocation = new Tuple<int, int>(3, 1),
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(1, 1, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(0, 1, "TerminalShredderChannelWest", 90, false),
                    new JournalistShredderWaypointDefinition(1, 1, "", 90, false),
                    new JournalistShredderWaypointDefinition(2, 1, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(3, 1, "TerminalShredderChannelEast", 90, true),
                    new JournalistShredderWaypointDefinition(2, 1, "HorizontalShredderChannel", 90, false),
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 4,
                yLoc = 1,
                TemplateName = "GreenEast",
                Target = "Shred2"

            },
            new JournalistShredderDefinition ()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 4,
                yLoc = 2,
                autoID = "Shred3",
                ReceiverDirection = Direction.North,
                ReceiverLocation = new Tuple<int, int>(2,2),
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(3, 2, "TerminalShredderChannelEast", 90, true),
                    new JournalistShredderWaypointDefinition(2, 2, "HorizontalShredderChannel", 90, false),
                    new JournalistShredderWaypointDefinition(1, 2, "TerminalShredderChannelWest", 90, false),
                    new JournalistShredderWaypointDefinition(2, 2, "", 90, false),
                }
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 3,
                TemplateName = "GreenNorth",
                Target = "Shred3"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                // -1 is the only negative Order in the file. The other actor here, and every actor
                // in the other loaders, has an Order of 1 or more.
                Identity = "JonesSpecial",
                Order = -1
            },
            new JournalistActorDefinition ()
            {
                Identity = "Blake",
                Order = 1,
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// The only loader that sets IsFinal. Rows from top to bottom are "OOOOOO", "XXXXXO", "OOOOOO",
    /// "XXXXXO", "OOOOOO", so the open rows 4, 2 and 0 connect only through column 5. The three
    /// pieces sit at the closed ends of those rows, at (0,0), (0,2) and (0,4).
    /// </summary>
    public JournalistPuzzleDefinition LoadEighteen()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 18;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto15";

        thisDefinition.RiddleText = "Sign of the Times";
        thisDefinition.RiddleLocation = new Vector3(0.05f, 4.3f);
        thisDefinition.SearchBoxX *= 1.5f;
        thisDefinition.SearchBoxY *= 1.5f;
        thisDefinition.IsFinal = true;
        thisDefinition.NarrationTexts.Add("I knew what I had to do.");
        thisDefinition.NarrationClips.Add("Journalist48IKnewWhat");
        thisDefinition.PaperHeadline = "A letter from the Editor - Pg3";
        thisDefinition.PaperDate = new DateTime(2003, 4, 1);
        thisDefinition.DaysPerMove = 15;

        string level = "OOOOOOXXXXXOOOOOOOXXXXXOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition()
            {
                // The Start id here sits on the NeutralBlotch in the middle row, between the green
                // piece below it and the red piece above it.
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 0,
                yLoc = 2,
                autoID = "BlakeStart"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 0
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 4
            }
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition ()
            {
                Identity = "Blake",
                Order = 1,
            }
        };

        return thisDefinition;
    }



    /// <summary>
    /// First ender loader. It reuses LoadTwo's photo sprite key, riddle text, riddle location and
    /// three clip keys, but has its own level, pieces and a negative DaysPerMove. It has three
    /// shredders, all starting at (5,2). Each has a receiver and a green activator one step away in
    /// the receiver's direction: (2,2) for East, (4,0) for South and (2,3) for West.
    /// </summary>
    public JournalistPuzzleDefinition LoadNineteenEnder1 ()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 19;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto2";
        thisDefinition.RiddleText = "My Dad";
        thisDefinition.RiddleLocation = new Vector3(0f, -4.4f);
        thisDefinition.NarrationTexts.Add("I've never seen this one before");
        thisDefinition.NarrationClips.Add("Journalist03IveNeverSeen");
        thisDefinition.NarrationTexts.Add("Dad would play with his toys while grandad wrote the paper");
        thisDefinition.NarrationClips.Add("Journalist04DadWouldPlay");
        thisDefinition.NarrationTexts.Add("It's weird seeing him like this");
        thisDefinition.NarrationClips.Add("Journalist05ItsWeirdSeeing");
        thisDefinition.PaperHeadline = "You won't believe what SHE was caught doing";
        thisDefinition.PaperDate = new DateTime(2000, 8, 1);
        thisDefinition.DaysPerMove = -41;

        // All tiles are open except (2,4) and (2,0), the middle of the top and bottom rows.
        string level = "OOXOOOOOOOOOOOOOOOOOOOOOOOXOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 1,
                autoID = "BlakeStart"

            },

            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 5,
                yLoc = 4,

            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.NeutralBlotch,
                xLoc = 3,
                yLoc = 0,

            },

            new JournalistShredderDefinition()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred1",
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(0, 0, "TerminalShredderChannelWest", 90, true),
                    new JournalistShredderWaypointDefinition(1, 0, "CornerShredderChannelBottomRight", 90, true),
                    new JournalistShredderWaypointDefinition(1, 1, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(1, 2, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(1, 3, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(1, 4, "CornerShredderChannelTopRight", 90, true),
                    new JournalistShredderWaypointDefinition(0, 4, "TerminalShredderChannelWest", 90, false),

                    new JournalistShredderWaypointDefinition(1, 4, "", 90, true),
                    new JournalistShredderWaypointDefinition(1, 3, "", 90, false),
                    new JournalistShredderWaypointDefinition(1, 2, "", 90, false),
                    new JournalistShredderWaypointDefinition(1, 1, "", 90, true),
                    new JournalistShredderWaypointDefinition(0, 1, "", 90, true)
                },
                ReceiverLocation = new Tuple<int, int>(1, 2),
                ReceiverDirection = Direction.East
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 2,
                TemplateName = "GreenEast",
                Target = "Shred1"
            },

            new JournalistShredderDefinition()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred2",
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(2, 1, "TerminalShredderChannelWest", 90, true),
                    new JournalistShredderWaypointDefinition(3, 1, "HorizontalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(4, 1, "HorizontalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(5, 1, "TerminalShredderChannelEast", 90, false),

                    new JournalistShredderWaypointDefinition(4, 1, "", 90, false),
                    new JournalistShredderWaypointDefinition(3, 1, "", 90, true)
                },
                ReceiverLocation = new Tuple<int, int>(4, 1),
                ReceiverDirection = Direction.South
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 4,
                yLoc = 0,
                TemplateName = "GreenSouth",
                Target = "Shred2"
            },

            new JournalistShredderDefinition()
            {
                identity = JournalistPieceType.Shredder,
                xLoc = 5,
                yLoc = 2,
                autoID = "Shred3",
                Waypoints = new List<JournalistShredderWaypointDefinition>()
                {
                    new JournalistShredderWaypointDefinition(3, 2, "CornerShredderChannelBottomLeft", 90, false),
                    new JournalistShredderWaypointDefinition(3, 3, "VerticalShredderChannel", 90, true),
                    new JournalistShredderWaypointDefinition(3, 4, "CornerShredderChannelTopLeft", 90, false),
                    new JournalistShredderWaypointDefinition(4, 4, "CornerShredderChannelTopRight", 90, false),
                    new JournalistShredderWaypointDefinition(4, 3, "CornerShredderChannelBottomLeft", 90, true),
                    new JournalistShredderWaypointDefinition(5, 3, "CornerShredderChannelTopRight", 90, false),
                    new JournalistShredderWaypointDefinition(5, 2, "CornerShredderChannelBottomRight", 90, false),
                    new JournalistShredderWaypointDefinition(4, 2, "HorizontalShredderChannel", 90, false)
                },
                ReceiverLocation = new Tuple<int, int>(3, 3),
                ReceiverDirection = Direction.West
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 3,
                TemplateName = "GreenWest",
                Target = "Shred3"
            }
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition
            {
                Identity = "Blake",
                Order = 1
            },
        };

        return thisDefinition;
    }

    /// <summary>
    /// Second ender loader. It reuses LoadTwo's sprite key, riddle and clip keys and has a negative
    /// DaysPerMove. Its pieces are a start/target pair and two red horizontal proximity blotches,
    /// Prox1 at (3,4) and Prox2 at (4,2), each with its activators one column to either side.
    /// </summary>
    public JournalistPuzzleDefinition LoadTwentyEnder2()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 20;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto2";
        thisDefinition.RiddleText = "My Dad";
        thisDefinition.RiddleLocation = new Vector3(0f, -4.4f);
        thisDefinition.NarrationTexts.Add("I've never seen this one before");
        thisDefinition.NarrationClips.Add("Journalist03IveNeverSeen");
        thisDefinition.NarrationTexts.Add("Dad would play with his toys while grandad wrote the paper");
        thisDefinition.NarrationClips.Add("Journalist04DadWouldPlay");
        thisDefinition.NarrationTexts.Add("It's weird seeing him like this");
        thisDefinition.NarrationClips.Add("Journalist05ItsWeirdSeeing");
        thisDefinition.PaperHeadline = "Woman Innocent, freed after <i>Uplift</i> Investigation";
        thisDefinition.PaperDate = new DateTime(1996, 10, 31);
        thisDefinition.DaysPerMove = -21;

        // Rows from top to bottom: "OOOOOO", "OXOOOO", "OOOOOO", "OOOOXO", "OXOOOO". Closed tiles
        // are at (1,3), (4,1) and (1,0).
        string level = "OOOOOOOXOOOOOOOOOOOOOOXOOXOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 2,
                yLoc = 2,
                autoID = "BlakeStart"

            },

            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 0,
                yLoc = 0,

            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 3,
                yLoc = 4,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox1"
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 4,
                TemplateName = "RedWest",
                Target = "Prox1"

            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 4,
                yLoc = 4,
                TemplateName = "RedEast",
                Target = "Prox1"

            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 4,
                yLoc = 2,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox2"
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 3,
                yLoc = 2,
                TemplateName = "RedWest",
                Target = "Prox2"

            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 5,
                yLoc = 2,
                TemplateName = "RedEast",
                Target = "Prox2"

            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition
            {
                Identity = "Blake",
                Order = 1
            }
        };

        return thisDefinition;
    }

    /// <summary>
    /// Third ender loader. It brings back the two actors from LoadFour alongside the main actor,
    /// with three green start pieces stacked in column 0 at rows 4, 2 and 0 and three red pieces to
    /// the east. Prox1 at (3,3) and Prox2 at (3,2) are stacked one above the other, so their
    /// activators share columns 2 and 4 in adjacent rows.
    /// </summary>
    public JournalistPuzzleDefinition LoadTwentyOneEnderThree ()
    {
        JournalistPuzzleDefinition thisDefinition = new JournalistPuzzleDefinition();
        thisDefinition.PuzzleIndex = 21;
        thisDefinition.RealPhotoSpriteName = "JournalistFinalPhoto2";
        thisDefinition.RiddleText = "My Dad";
        thisDefinition.RiddleLocation = new Vector3(0f, -4.4f);
        thisDefinition.NarrationTexts.Add("I've never seen this one before");
        thisDefinition.NarrationClips.Add("Journalist03IveNeverSeen");
        thisDefinition.NarrationTexts.Add("Dad would play with his toys while grandad wrote the paper");
        thisDefinition.NarrationClips.Add("Journalist04DadWouldPlay");
        thisDefinition.NarrationTexts.Add("It's weird seeing him like this");
        thisDefinition.NarrationClips.Add("Journalist05ItsWeirdSeeing");
        thisDefinition.PaperHeadline = "Travel: 5 Places to go to widen your horizons -  pg31";
        thisDefinition.PaperDate = new DateTime(1998, 5, 3);
        thisDefinition.DaysPerMove = -21;

        // Fully open level, like LoadFive, LoadSeven, LoadEight, LoadTwelve, LoadThirteen and
        // LoadFourteen.
        string level = "OOOOOOOOOOOOOOOOOOOOOOOOOOOOOO";
        ReadLevelString(level, thisDefinition);

        thisDefinition.PuzzlePieces = new List<JournalistPuzzlePieceDefinition>()
        {
            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 4,
                autoID = "BlakeStart"

            },

            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 2,
                autoID = "LionelAdultStart"

            },
            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.GreenBlotch,
                xLoc = 0,
                yLoc = 0,
                autoID = "TerrenceOldStart"

            },
            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 4

            },
            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 3,
                yLoc = 1

            },
            new JournalistPuzzlePieceDefinition
            {
                identity = JournalistPieceType.RedBlotch,
                xLoc = 5,
                yLoc = 2
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 3,
                yLoc = 3,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox1"
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 3,
                TemplateName = "RedWest",
                Target = "Prox1"
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 4,
                yLoc = 3,
                TemplateName = "RedEast",
                Target = "Prox1"
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.RedProximityBlotch,
                xLoc = 3,
                yLoc = 2,
                TemplateName = "TwoerHorizontal",
                autoID = "Prox2"
            },
            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 2,
                yLoc = 2,
                TemplateName = "RedWest",
                Target = "Prox2"
            },

            new JournalistPuzzlePieceDefinition()
            {
                identity = JournalistPieceType.Activator,
                xLoc = 4,
                yLoc = 2,
                TemplateName = "RedEast",
                Target = "Prox2"
            },
        };

        thisDefinition.Actors = new List<JournalistActorDefinition>()
        {
            new JournalistActorDefinition()
            {
                // Three actors with Order 1 to 3. Each has a matching Start piece among the three
                // green blotches above.
                Identity = "Blake",
                Order = 1
            },
            new JournalistActorDefinition()
            {
                Identity = "TerrenceOld",
                Order = 2
            },
            new JournalistActorDefinition ()
            {
                    Identity = "LionelAdult",
                Order = 3
            }
        };

        return thisDefinition;
    }



    /// <summary>
    /// Decodes a 30-character layout string into thisDefinition.GridTiles. It visits rows from 4
    /// down to 0 and, within each row, columns 0 to 5, so the string is consumed in reading order:
    /// top row first, left to right. Each of the 30 cells is written exactly once.
    /// </summary>
    private void ReadLevelString(string levelString, JournalistPuzzleDefinition thisDefinition)
    {
        // A null or empty string is logged and the method returns, leaving GridTiles exactly as
        // the definition created it.
        if (string.IsNullOrEmpty(levelString))
        {
            Debug.LogError("no ls yet");
            return;
        }
        // Because row only takes values from 4 to 0, Mathf.Abs(row - 4) equals 4 - row and is
        // never negative.
        for (int row = 4; row >= 0; row--)
        {
            for (int column = 0; column < 6; column++)
            {
                //the row is flipped so the level strings read top row first, matching the puzzle layout in the game world.
                int stringLocation = (Mathf.Abs(row - 4) * 6) + column;
                // Example: row 1, column 3 gives |1 - 4| * 6 + 3 = 21, the fourth character of the
                // fourth group of six. A string shorter than 30 characters throws here after the
                // earlier cells are already filled. Characters after position 29 are never read.
                char tileCharacter = levelString[stringLocation];
                JournalistBaseTileType newPuzzleSquareType = CharacterToPuzzleSquareType(tileCharacter);
                // GridTiles is indexed [column, row], so row 0, the bottom row, takes the last six
                // characters of the string.
                thisDefinition.GridTiles[column, row] = newPuzzleSquareType;
            }

        }
    }

    /// <summary>
    /// Exact, case-sensitive match: only upper-case 'O' and 'X' are recognised. Any other
    /// character, including 'o', '0' or a space, takes the error path below.
    /// </summary>
    private JournalistBaseTileType CharacterToPuzzleSquareType(char thisChar)
    {
        if (thisChar == 'O')
        {
            return JournalistBaseTileType.Open;
        }

        if (thisChar == 'X')
        {
            return JournalistBaseTileType.Closed;
        }

        // An unknown character is logged and Debug.Break pauses the editor, but the method still
        // returns Open. Loading therefore carries on, and the bad cell ends up open.
        Debug.LogError("What the What is a " + thisChar);
        Debug.Break();
        return JournalistBaseTileType.Open;
    }

    /// <summary>
    /// Lazily finds and caches the provider. When the cache is empty, FindObjectOfType searches the
    /// loaded scene. If it finds nothing, null is returned, the cache stays empty, and the next
    /// call searches again. FindObjectOfType&lt;T&gt; requires a UnityEngine.Object type, so the ==
    /// null test uses Unity's overloaded equality, which also reports a destroyed provider as null
    /// and so triggers a fresh search.
    /// </summary>
    public static JournalistDefinitionProvider Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<JournalistDefinitionProvider>();
        }
        return instance;
    }

}
