using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Preventer's spell-drop boards. Keys 0 to 15 are the story puzzles (PuzzleIndex 1 to 16, the
/// diorama state that plays them); keys 16 to 18 are the finale puzzles of the pre-credit run
/// (PuzzleIndex 17 to 19). Each board is five rows of five cells, written top row (y = 4) first:
/// '.' empty, F fire, I ice, W water, R rock, L leaf, A air, &lt; and &gt; the heart halves, H full
/// heart, G Gabriel, and 1 to 5 the civilians. Nothing floats at load and no civilian starts on
/// the bottom row, since only a block that lands there is rescued. Narration and photo names are
/// placeholders.
/// </summary>
public class PreventerDefinitionProvider : DefinitionProviderBase
{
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
        DefinitionLookup[16] = LoadSeventeenEnder1;
        DefinitionLookup[17] = LoadEighteenEnder2;
        DefinitionLookup[18] = LoadNineteenEnder3;
    }

    /// <summary>
    /// The tutorial: only cell (2,1) takes the drop. Fire on (2,1) matches the two fires below,
    /// and the civilian falls to the bottom.
    /// </summary>
    public PreventerPuzzleDefinition LoadOne()
    {
        PreventerPuzzleDefinition def = Level(1, 2,
            ".....",
            ".....",
            ".....",
            "...1.",
            "..FF.");
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.Fire, 1));
        return def;
    }

    /// <summary>
    /// Fire beside the ice melts it. The ice spell is cheaper, and after it the fire is too dear.
    /// </summary>
    public PreventerPuzzleDefinition LoadTwo()
    {
        PreventerPuzzleDefinition def = Level(2, 2,
            ".....",
            ".....",
            ".....",
            "..1..",
            "..I..");
        def.Casters.Add(Caster("Jewel", 2, PreventerTileType.Fire, 2, PreventerTileType.Ice, 1));
        return def;
    }

    /// <summary>
    /// A rock in the gap matches the whole row, and both civilians fall.
    /// </summary>
    public PreventerPuzzleDefinition LoadThree()
    {
        PreventerPuzzleDefinition def = Level(3, 2,
            ".....",
            ".....",
            ".....",
            ".1.2.",
            "RR.RR");
        def.Casters.Add(Caster("Jewel", 2, PreventerTileType.Rock, 1));
        return def;
    }

    /// <summary>
    /// Each fire burns out the leaf beside it; two burns bring the civilian down.
    /// </summary>
    public PreventerPuzzleDefinition LoadFour()
    {
        PreventerPuzzleDefinition def = Level(4, 2,
            ".....",
            ".....",
            "..1..",
            "..L..",
            "..L..");
        def.Casters.Add(Caster("Annie", 2, PreventerTileType.Fire, 1));
        return def;
    }

    /// <summary>
    /// Fire on the water boils it into air, which matches the two airs under the civilian.
    /// </summary>
    public PreventerPuzzleDefinition LoadFive()
    {
        PreventerPuzzleDefinition def = Level(5, 2,
            ".....",
            ".....",
            "1....",
            "A....",
            "AW...");
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.Fire, 1));
        return def;
    }

    /// <summary>
    /// A leaf beside the water grows it into leaves, up the column, until three leaves match.
    /// </summary>
    public PreventerPuzzleDefinition LoadSix()
    {
        PreventerPuzzleDefinition def = Level(6, 2,
            ".....",
            ".....",
            "..1..",
            "..W..",
            "..WR.");
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.Leaf, 1));
        def.Casters.Add(Caster("Annie", 1, PreventerTileType.Fire, 1));
        return def;
    }

    /// <summary>
    /// The two heart halves connect into a full heart, which matches the two beside it.
    /// </summary>
    public PreventerPuzzleDefinition LoadSeven()
    {
        PreventerPuzzleDefinition def = Level(7, 2,
            ".....",
            ".....",
            ".1...",
            ".H...",
            ".H.R.");
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.LeftHeart, 1));
        def.Casters.Add(Caster("Annie", 1, PreventerTileType.RightHeart, 1));
        return def;
    }

    /// <summary>
    /// One fire between the two ices melts both. Its photo is obscured and read over six lines.
    /// </summary>
    public PreventerPuzzleDefinition LoadEight()
    {
        PreventerPuzzleDefinition def = Level(8, 6,
            ".....",
            ".....",
            ".....",
            ".1.2.",
            ".I.I.");
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.Fire, 1));
        def.Casters.Add(Caster("Glace", 1, PreventerTileType.Ice, 1));
        return def;
    }

    /// <summary>
    /// Nothing combines or matches here: the board is won by the tenth placement.
    /// </summary>
    public PreventerPuzzleDefinition LoadNine()
    {
        PreventerPuzzleDefinition def = Level(9, 2,
            ".....",
            ".....",
            ".....",
            ".....",
            "..G..");
        def.Casters.Add(Caster("Jewel", 10, PreventerTileType.Rock, 1));
        return def;
    }

    /// <summary>
    /// The portal sends the civilian from the top of the rocks to the outfall on the bottom row.
    /// </summary>
    public PreventerPuzzleDefinition LoadTen()
    {
        PreventerPuzzleDefinition def = Level(10, 2,
            ".....",
            ".....",
            ".1...",
            ".R...",
            ".R...");
        def.PortalOutfall = new IntVector2(4, 0);
        def.Casters.Add(Caster("Glace", 1, PreventerTileType.Portal, 1));
        return def;
    }

    /// <summary>
    /// The wall keeps the fire off the ice from the left; the rocks on the right match away first.
    /// </summary>
    public PreventerPuzzleDefinition LoadEleven()
    {
        PreventerPuzzleDefinition def = Level(11, 2,
            ".....",
            ".....",
            ".....",
            "..1..",
            "..IRR");
        def.Walls.Add(new PuzzleWallDefinition(1, 0, 2, 0));
        def.Casters.Add(Caster("Jewel", 2, PreventerTileType.Rock, 1, PreventerTileType.Fire, 1));
        def.LutAction = FireGrade(0.10f);
        return def;
    }

    /// <summary>
    /// Fire between water and leaf boils the water first; a second fire burns the leaf.
    /// </summary>
    public PreventerPuzzleDefinition LoadTwelve()
    {
        PreventerPuzzleDefinition def = Level(12, 2,
            ".....",
            ".....",
            ".....",
            ".1.2.",
            ".W.L.");
        def.Casters.Add(Caster("Annie", 2, PreventerTileType.Fire, 1));
        def.LutAction = FireGrade(0.30f);
        return def;
    }

    /// <summary>
    /// No civilians: the board is won when cells (1,2), (2,3) and (3,2) all hold a block.
    /// </summary>
    public PreventerPuzzleDefinition LoadThirteen()
    {
        PreventerPuzzleDefinition def = Level(13, 2,
            ".....",
            ".....",
            "..A..",
            ".RRR.",
            ".RRR.");
        def.Casters.Add(Caster("Jewel", 3, PreventerTileType.Fire, 1));
        def.LutAction = FireGrade(0f);
        return def;
    }

    /// <summary>
    /// Melt the left ice, melt the right ice, then match the rocks under the first civilian.
    /// </summary>
    public PreventerPuzzleDefinition LoadFourteen()
    {
        PreventerPuzzleDefinition def = Level(14, 2,
            ".....",
            ".....",
            ".1...",
            ".I.2.",
            "RR.I.");
        def.Casters.Add(Caster("Jewel", 2, PreventerTileType.Fire, 1));
        def.Casters.Add(Caster("Glace", 1, PreventerTileType.Rock, 1));
        return def;
    }

    /// <summary>
    /// The civilian on the rocks goes through the portal; the hearts connect and match under the other.
    /// </summary>
    public PreventerPuzzleDefinition LoadFifteen()
    {
        PreventerPuzzleDefinition def = Level(15, 2,
            ".....",
            ".....",
            "....1",
            "2H..R",
            "H<..R");
        def.PortalOutfall = new IntVector2(3, 0);
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.RightHeart, 1));
        def.Casters.Add(Caster("Glace", 1, PreventerTileType.Portal, 1));
        return def;
    }

    /// <summary>
    /// All three casters: a melt on the left, a burnout on the right, then a rock match in the middle.
    /// </summary>
    public PreventerPuzzleDefinition LoadSixteen()
    {
        PreventerPuzzleDefinition def = Level(16, 2,
            ".....",
            ".....",
            "..3..",
            "1.R.2",
            "I.R.L");
        def.IsFinal = true;
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.Fire, 1));
        def.Casters.Add(Caster("Annie", 1, PreventerTileType.Fire, 1));
        def.Casters.Add(Caster("Glace", 1, PreventerTileType.Rock, 1));
        return def;
    }

    public PreventerPuzzleDefinition LoadSeventeenEnder1()
    {
        PreventerPuzzleDefinition def = Level(17, 1,
            ".....",
            ".....",
            ".....",
            "..1..",
            ".FF..");
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.Fire, 1));
        return def;
    }

    public PreventerPuzzleDefinition LoadEighteenEnder2()
    {
        PreventerPuzzleDefinition def = Level(18, 1,
            ".....",
            "....1",
            "....R",
            "....R",
            "....R");
        def.PortalOutfall = new IntVector2(0, 0);
        def.Casters.Add(Caster("Glace", 1, PreventerTileType.Portal, 1));
        return def;
    }

    public PreventerPuzzleDefinition LoadNineteenEnder3()
    {
        PreventerPuzzleDefinition def = Level(19, 1,
            ".....",
            ".....",
            ".....",
            ".1.2.",
            ".I.RR");
        def.Casters.Add(Caster("Jewel", 1, PreventerTileType.Fire, 1));
        def.Casters.Add(Caster("Glace", 1, PreventerTileType.Rock, 1));
        return def;
    }

    /// <summary>
    /// A board with its photo, riddle and narration placeholders; the rows run from the top (y = 4) down.
    /// </summary>
    static PreventerPuzzleDefinition Level(int index, int narrationLines, params string[] rows)
    {
        PreventerPuzzleDefinition def = new PreventerPuzzleDefinition();
        def.PuzzleIndex = index;
        def.RealPhotoSpriteName = "PreventerFinalPhoto" + index;
        def.RiddleText = "PreventerRiddle" + index;
        def.RiddleLocation = Vector3.zero;
        for (int line = 1; line <= narrationLines; line++)
        {
            def.NarrationTexts.Add("PreventerNarration" + index + "_" + line);
            def.NarrationClips.Add("Preventer" + index + "_" + line);
        }
        for (int y = 0; y < 5; y++)
        {
            for (int x = 0; x < 5; x++)
            {
                def.GridTiles[x, y] = TileFor(rows[4 - y][x]);
            }
        }
        return def;
    }

    static PreventerTileType TileFor(char c)
    {
        switch (c)
        {
            case 'F': return PreventerTileType.Fire;
            case 'I': return PreventerTileType.Ice;
            case 'W': return PreventerTileType.Water;
            case 'R': return PreventerTileType.Rock;
            case 'L': return PreventerTileType.Leaf;
            case 'A': return PreventerTileType.Air;
            case '<': return PreventerTileType.LeftHeart;
            case '>': return PreventerTileType.RightHeart;
            case 'H': return PreventerTileType.FullHeart;
            case 'G': return PreventerTileType.Gabriel;
            case '1': return PreventerTileType.Civilan1;
            case '2': return PreventerTileType.Civilan2;
            case '3': return PreventerTileType.Civilan3;
            case '4': return PreventerTileType.Civilan4;
            case '5': return PreventerTileType.Civilan5;
            default: return PreventerTileType.None;
        }
    }

    /// <summary>
    /// A caster with its starting mana and its spells, given as pairs of spell type and cost.
    /// </summary>
    static CasterDefinition Caster(string id, int mana, params object[] spells)
    {
        CasterDefinition caster = new CasterDefinition { id = id, Mana = mana };
        for (int i = 0; i + 1 < spells.Length; i += 2)
        {
            caster.Spells.Add(new CasterSpellDefinition { SpellType = (PreventerTileType)spells[i], ManaCost = (int)spells[i + 1] });
        }
        return caster;
    }

    /// <summary>
    /// The fire grade a solved board leaves on the diorama, replayed at once when a profile resumes after it.
    /// </summary>
    static Action<bool> FireGrade(float amount)
    {
        return instant =>
        {
            PreventerLutacController lutac = PreventerLutacController.Get();
            lutac.SetBase(amount);
            if (instant)
            {
                lutac.Amount = amount;
            }
        };
    }
}
