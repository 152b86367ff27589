/*
 * Drives one placeable grid piece that carries a character portrait. LoadBlock picks an
 * 18-character layout for the piece type, DecodeBlock turns it into a 4x4 cell grid indexed
 * [x][y], and CreateBlockVisual spawns one plow block per occupied cell into a parallel grid. Each
 * rotation turns both grids a quarter turn clockwise and slides them back to the origin corner.
 * The stored cell types keep their decoded values, and GetRectifiedPresence reorients them by the
 * Rotations count. Once DoLockIn records a board corner, IsAtLocation and IsBlockingRealSquare map
 * board cells into the local grid, and the remaining methods animate scale, position, fades and
 * the portrait's mood.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Assets.Scripts;

/// <summary>
/// The board queries treat the piece as a 4x4 local box whose cell [0][0] sits at LockInPosition on
/// the board.
/// </summary>
public class JailerPentomino : JailerManiplable
{
    /// <summary>
    /// The scale and lift tweens in GoLarge, GoSmall and DoRotate act on this transform, and
    /// RectifyPositions re-parents it to this object after a lock-in.
    /// </summary>
    public GameObject BlockParent;
    /// <summary>
    /// Receives the visual -90 degree turn on each DoRotate; the plow blocks inside it are laid out
    /// once and are never repositioned by rotation.
    /// </summary>
    public Transform RotationParent;
    /// <summary>
    /// Its transform parents every spawned plow block and is offset in CreateBlockVisual to center
    /// them; its sprite is disabled on init and later only its color is changed.
    /// </summary>
    public SpriteRenderer BlockRenderer;
    /// <summary>
    /// Portrait sprite whose face, danger tint, swell and punch are driven here; DoLockIn tweens it
    /// onto the home block and RectifyPositions uses its position as the new origin.
    /// </summary>
    public SpriteRenderer CharacterRenderer;
    public Collider2D CharacterTriggerCollider;

    /// <summary>
    /// 1.29 / 3 = 0.43, the same as UnscaledTileSize, so this is the tile size at the scale of 3
    /// that GoLarge applies.
    /// </summary>
    public static float TileSize = 1.29f;
    public static float UnscaledTileSize = 0.43f;
    /// <summary>
    /// Starts at a far-off point so the first Update sees a change and runs the fade once.
    /// </summary>
    Vector3 LastPos = new Vector3(999, 999, 999);
    /// <summary>
    /// Resting world position for an unplaced piece; Update measures lift from its y, and
    /// GoHomeAndSmall and UntouchableHit send the piece back here.
    /// </summary>
    public Vector3 InactiveLocation;
    
    /// <summary>
    /// Board coordinate (First is x, Second is y) of local cell [0][0]; null while the piece is
    /// unplaced, and DoRotate resets it to null.
    /// </summary>
    public Tuple<int, int> LockInPosition;
    /// <summary>
    /// Quarter turns applied so far, kept in 0..3 by DoRotate; GetRectifiedPresence uses it to
    /// reorient stored cell types.
    /// </summary>
    public int Rotations;
    /// <summary>
    /// The definition this piece was built from; read for the block type, the character name and
    /// the end health.
    /// </summary>
    public JailerPentominoDefinition baseDef;
    /// <summary>
    /// When set, Update skips the lift-based plow fade.
    /// </summary>
    public bool Occupier;

    /// <summary>
    /// The plow block whose cell holds the character; chosen in CreateBlockVisual from the home
    /// hints and tracked by reference through rotations.
    /// </summary>
    public PentominoPlowBlock HomeBlock;
    public GameObject BottomLeftAnchor;

    /// <summary>
    /// Cell types indexed [x][y], with x to the right and y upward, each index 0..3; after
    /// recentering, the occupied cells touch x = 0 and y = 0. Entries keep their decoded type
    /// across rotations.
    /// </summary>
    public PentominoSquareType[][] PentominioPresenceDefinition;
    /// <summary>
    /// Parallel to PentominioPresenceDefinition: the same [x][y] holds the plow block for that
    /// cell, or null when the cell is empty. The two grids are rotated and recentered by the same
    /// steps so their indices keep matching.
    /// </summary>
    public PentominoPlowBlock[][] PentominoSprites;
    /// <summary>
    /// Local cell of the character in the unrotated layout, read from the last two characters of
    /// the definition.
    /// </summary>
    public int homeStartXHint;
    public int homeStartYHint;
    /// <summary>
    /// True while SwellEffect's bounce plays; DelayedStandardEat skips its punch while it is set.
    /// </summary>
    bool bouncingFlag = false;
    /// <summary>
    /// Drives DangerRoutine: a value below 1 keeps the pulse running and sets its speed, and a
    /// value above 0 ends it.
    /// </summary>
    public int DangerHealth;

    /// <summary>
    /// Order matters here. baseDef must be set before CreateBlockVisual names the blocks, LoadBlock
    /// must fill the cell grid before CreateBlockVisual reads it, and the blocks must exist before
    /// DoRotate rotates their grid. Start rotations pass no callback, so they snap instantly.
    /// </summary>
    public void InitTo(JailerPentominoDefinition def)
    {
        this.baseDef = def;
        var identity = def.BlockType;

        BlockRenderer.enabled = false;
        LoadBlock(identity);
        // Parks the piece at its resting spot before any visuals are built.
        transform.position = InactiveLocation;
        CreateBlockVisual();
        for(int i = 0; i < def.StartRotations; i++){
            DoRotate();
        }
        // Recomputes the anchor for the rotated shape, because CreateBlockVisual reset it to zero.
        SetHomeOffset();
        SetBottomLeft();
        CharacterRenderer.sprite = SpriteLocator.Get().GetSpriteByName(GetCharSpriteForStatus(def.character, def.StartHalfHearts));

        // Starting below 1 half heart puts the portrait into the pulsing danger state from the
        // beginning.
        if (def.StartHalfHearts < 1)
        {
            DangerHealth = def.StartHalfHearts;
            StartCoroutine(DangerRoutine());
        }
        
    }

    /// <summary>
    /// Maps a half-heart count to a mood and builds the sprite name from the prefix, the character
    /// and the mood. A count of 1 or less gives Starving, 2 gives Hungry, 3 gives Peckish, 4 keeps
    /// Normal, 5 gives Happy, 6 gives VeryHappy, and 7 or more gives SuperHappy. For example, 6
    /// yields the prefix, the character and VeryHappy.
    /// </summary>
    string GetCharSpriteForStatus(string character, int heartAmount)
    {
        var mood = "Normal";

        if (heartAmount==3)
        {
            mood = "Peckish";
        }
        if (heartAmount == 2)
        {
            mood = "Hungry";
        }
        if (heartAmount <= 1)
        {
            mood = "Starving";
        }

        if (heartAmount==5)
        {
            mood = "Happy";
        }

        if (heartAmount == 6)
        {
            mood = "VeryHappy";
        }

        if (heartAmount >= 7)
        {
            mood = "SuperHappy";
        }

        var post = "JailerPortrait_" + character + mood + "";
        return post;
    }

    void SetBottomLeft()
    {
    }

    /// <summary>
    /// Spawns one plow block for each non-empty cell and places it at (x, y) times one tile inside
    /// BlockRenderer's transform. It then shifts that transform so the occupied span is centered on
    /// this object. It must run on the unrotated grid, before any DoRotate.
    /// </summary>
    void CreateBlockVisual()
    {
        PentominoSprites = new PentominoPlowBlock[4][];
        PentominoSprites[0] = new PentominoPlowBlock[4];
        PentominoSprites[1] = new PentominoPlowBlock[4];
        PentominoSprites[2] = new PentominoPlowBlock[4];
        PentominoSprites[3] = new PentominoPlowBlock[4];

        int maxY = 0;
        int maxX = 0;
        BottomLeftAnchor.transform.localPosition = new Vector3(0,0,0);
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                PentominoSquareType type = PentominioPresenceDefinition[x][y];

                // Empty cells get no block, so their PentominoSprites entry stays null; the other
                // loops rely on that to skip them.
                if (type == PentominoSquareType.Empty)
                {
                    continue;
                }
                
                var toIgnite = Instantiate(JailerBossMan.Get().JailerPlowBlock);
                toIgnite.name = baseDef.BlockType+"@"+x+","+y;
                toIgnite.Init(type);
                toIgnite.transform.parent = BlockRenderer.transform;
                // 1.29 / 3 = 0.43, one unscaled tile.
                var size = TileSize / 3f;
                
                Vector3 localPos = new Vector3(size*x, size*y);

                toIgnite.transform.localPosition = localPos;

                PentominoSprites[x][y] = toIgnite;
                
                maxX = Mathf.Max(x, maxX);
                maxY = Mathf.Max(y, maxY);

                // If the hint points at an empty cell, no block matches and HomeBlock stays
                // unassigned, so GetLocalHomeCellLocation will throw.
                if (x == homeStartXHint && y == homeStartYHint)
                {
                    HomeBlock = toIgnite;
                }
                
            }
        }

        // Centers the shape from its highest occupied index. With blocks at x = 0..2, maxX is 2
        // and the offset is 2 * -0.215 = -0.43, which is half the 0.86 span between the first and
        // last block centers.
        float modY = maxY*(-UnscaledTileSize/2f);
        float modX = maxX*(-UnscaledTileSize/2f);
        BlockRenderer.transform.localPosition = new Vector3(modX, modY);
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only recomputes when the piece has moved since the last frame.
        if (transform.position == LastPos)
        {
            return;
        }

        LastPos = transform.position;
        
        if (Occupier){
            return;
        }
        // Maps lift above the resting height to 0..1 over 0.3 units. Mathf.Lerp clamps its factor,
        // so 0.15 above rest gives 0.5, anything at or below rest gives 0, and 0.3 or more gives
        // 1.
        var left = transform.position.y - InactiveLocation.y;
        var leftAsPercent = Mathf.Lerp(0, 1, left / 0.3f);

        FadePlows(leftAsPercent);
    }

    /// <summary>
    /// Turns the piece a quarter turn clockwise. The logical grids rotate and recenter immediately.
    /// The visual turn either snaps or, when a callback is given, plays as a lift, spin and drop
    /// that ends by invoking the callback with true.
    /// </summary>
    public void DoRotate(Action<bool> AnimationCompleteCallback = null)
    {
        Jukebox.Get().Play("QuickIn");
        Debug.Log("clearing lockin..");
        // An earlier placement no longer describes the rotated shape, so the piece counts as
        // unplaced until DoLockIn runs again.
        LockInPosition = null;
        Rotations++;
        // Keeps Rotations in 0..3, so a fourth turn brings it back to 0.
        Rotations %= 4;
        // Cell types and blocks must be rotated and recentered by the same steps, so that
        // PentominoSprites[x][y] keeps matching PentominioPresenceDefinition[x][y].
        DefinitionRotate();
        DefinitionRecenter();
        PlowBlockRotate();
        PlowBlockRecenter();

        SetHomeOffset();
        SetBottomLeft();

        if (AnimationCompleteCallback!=null){
            // Stops a running GoLarge lift so it does not fight the lift below.
            DOTween.Kill("GoLarge" + name);
            BlockParent.transform.DOLocalMove(new Vector3(0,2,0), 0.1f);
            // Timeline: the block rises from 0 to 0.1 s, spins from 0.06 to 0.14 s, and drops back
            // from 0.12 to 0.18 s, after which the callback fires.
            RotationParent.transform.DORotate(new Vector3(0,0,-90), 0.08f).SetRelative().SetDelay(0.06f);
            BlockParent.transform.DOLocalMove(Vector3.zero, 0.06f).SetDelay(0.12f).OnComplete(() => {
                AnimationCompleteCallback.Invoke(true);
            });
        }
        else {
            // Instant path, used by InitTo for the start rotations.
            RotationParent.transform.Rotate(0,0,-90);
            BlockParent.transform.localPosition = Vector3.zero;

        }
        
    }

    /// <summary>
    /// Finds where HomeBlock now sits in the rotated, recentered block grid by reference
    /// comparison. Throws ArgumentNullException if it is not found, which includes the case where
    /// HomeBlock was never assigned.
    /// </summary>
    public Tuple<int, int> GetLocalHomeCellLocation()
    {
        for(int x = 0; x < 4; x++){
            for(int y = 0; y<4; y++){
                var proposedHome = PentominoSprites[x][y];
                if (proposedHome != null && proposedHome == HomeBlock)
                {
                    Debug.Log("Local Home now " + x +" , "  + y);
                    return new Tuple<int, int>(x, y);
                }
            }
        }
        throw new ArgumentNullException("No Local Home Block defined");
    }

    /// <summary>
    /// Board cell of the character, found by adding the local home cell to the lock-in corner. For
    /// example, lock-in (2, 5) and home (1, 0) give (3, 5). Returns null when the piece is not
    /// locked in.
    /// </summary>
    public Tuple<int, int> GetAbsoluteLockedInCharacterCellLocation()
    {
        if (LockInPosition == null)
        {
            Debug.LogWarning("Not locked in...");
            return null;
        }

        var localHome = GetLocalHomeCellLocation();
        var abs = new Tuple<int, int>(localHome.First + LockInPosition.First, localHome.Second+LockInPosition.Second);
        Debug.Log("absolute now " + abs.First +", "+ abs.Second );
        return abs;
    }

    /// <summary>
    /// Places BottomLeftAnchor at the center of the bottom-left tile, relative to the shape's
    /// center. maxX and maxY end up as the occupied width and height in tiles. For a shape 3 wide
    /// and 2 high, the anchor lands at x = -0.645 + 0.215 = -0.43 and y = -0.43 + 0.215 = -0.215.
    /// </summary>
    void SetHomeOffset()
    {
        int maxX = -1;
        int maxY = -1;
        
        for (int y = 0; y < 4; y++)
        {
            for (int x = 0; x < 4; x++)
            {
                PentominoSquareType type = PentominioPresenceDefinition[x][y];
                if (type != PentominoSquareType.Empty)
                {
                    maxX = Mathf.Max(maxX, x+1);
                    maxY = Mathf.Max(maxY, y+1);
                }
            }
        }

        float wholeBoardY = -(maxY * UnscaledTileSize / 2f);
        float wholeBoardX = -(maxX * UnscaledTileSize / 2f);

        float offsetX = wholeBoardX + UnscaledTileSize / 2f; 
        float offsetY = wholeBoardY + UnscaledTileSize / 2f; 
        BottomLeftAnchor.transform.localPosition = new Vector3(offsetX, offsetY, 0f);
    }

    /// <summary>
    /// Builds a new grid in which cell (x, y) moves to (y, 3 - x), a clockwise quarter turn within
    /// the 4x4 box. For example, (1, 0) lands at (0, 2). The shape may end up away from the origin
    /// corner, which DefinitionRecenter corrects. Cell type values are copied unchanged.
    /// </summary>
    public void DefinitionRotate()
    {
        PentominoSquareType[][] newDefinition = new PentominoSquareType[4][];
        newDefinition[0] = new PentominoSquareType[4];
        newDefinition[1] = new PentominoSquareType[4];
        newDefinition[2] = new PentominoSquareType[4];
        newDefinition[3] = new PentominoSquareType[4];

        for (int sourceY = 3; sourceY >= 0; sourceY-- ) {

            for (int sourceX = 0; sourceX < 4; sourceX++) {
                newDefinition[sourceX][3-sourceY] = PentominioPresenceDefinition[sourceY][sourceX];
            }
        }

        PentominioPresenceDefinition = newDefinition;
    }

    /// <summary>
    /// Slides the shape until it touches x = 0 and y = 0. The first loop rotates whole columns one
    /// place toward index 0 while column 0 is empty. The second shifts every column down by one
    /// index, wrapping the bottom entry to the top, while row 0 is empty. Only empty cells wrap
    /// around, so no occupied cell is lost.
    /// </summary>
    public void DefinitionRecenter()
    {
        // if left is empty, move right.
        // While there's nothing on the top edge, move all down.
        while (IsBlankSpace(PentominioPresenceDefinition[0]))
        {
            var left = PentominioPresenceDefinition[0];
            PentominioPresenceDefinition[0] = PentominioPresenceDefinition[1];
            PentominioPresenceDefinition[1] = PentominioPresenceDefinition[2];
            PentominioPresenceDefinition[2] = PentominioPresenceDefinition[3];
            PentominioPresenceDefinition[3] = left;
            Helpers.DoSentinel();
        }

        // Gathers the y = 0 entry of every column to test whether the bottom row is empty.
        while (IsBlankSpace(new[]{ PentominioPresenceDefinition[0][0], PentominioPresenceDefinition[1][0], PentominioPresenceDefinition[2][0], PentominioPresenceDefinition[3][0]}))
        {
            PentominioPresenceDefinition[0] = WiggleArray(PentominioPresenceDefinition[0]);
            PentominioPresenceDefinition[1] = WiggleArray(PentominioPresenceDefinition[1]);
            PentominioPresenceDefinition[2] = WiggleArray(PentominioPresenceDefinition[2]);
            PentominioPresenceDefinition[3] = WiggleArray(PentominioPresenceDefinition[3]);
            Helpers.DoSentinel();
        }
    }

    /// <summary>
    /// Returns a new array shifted down one index with wraparound, so [a, b, c, d] becomes [b, c,
    /// d, a].
    /// </summary>
    PentominoSquareType[] WiggleArray(PentominoSquareType[] toWiggle)
    {
       
        var newArray = new[] {toWiggle[1], toWiggle[2], toWiggle[3], toWiggle[0]};
        return newArray;
    }

    /// <summary>
    /// True when every entry is Empty, and also for a zero-length array.
    /// </summary>
    bool IsBlankSpace(PentominoSquareType[] pentominoSquareTypes)
    {
        foreach(PentominoSquareType type in pentominoSquareTypes){
            if (type != PentominoSquareType.Empty)
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Applies the same quarter-turn mapping as DefinitionRotate to the block references, so each
    /// block follows its cell.
    /// </summary>
    public void PlowBlockRotate()
    {
        PentominoPlowBlock[][] newSprites = new PentominoPlowBlock[4][];
        newSprites[0] = new PentominoPlowBlock[4];
        newSprites[1] = new PentominoPlowBlock[4];
        newSprites[2] = new PentominoPlowBlock[4];
        newSprites[3] = new PentominoPlowBlock[4];


        for (int sourceY = 3; sourceY >= 0; sourceY-- ) {

            for (int sourceX = 0; sourceX < 4; sourceX++) {
                newSprites[sourceX][3-sourceY] = PentominoSprites[sourceY][sourceX];
            }
        }

        PentominoSprites = newSprites;
        
    }

    /// <summary>
    /// Uses the same column and row shifts as DefinitionRecenter but judges emptiness by null
    /// entries. Because empty cells have null blocks, both grids take identical shifts.
    /// </summary>
    public void PlowBlockRecenter()
    {
        // if left is empty, move right.
        // While there's nothing on the top edge, move all down.
        while (IsBlankSpace(PentominoSprites[0]))
        {
            var left = PentominoSprites[0];
            PentominoSprites[0] = PentominoSprites[1];
            PentominoSprites[1] = PentominoSprites[2];
            PentominoSprites[2] = PentominoSprites[3];
            PentominoSprites[3] = left;
            Helpers.DoSentinel();
        }

        while (IsBlankSpace(new[]{ PentominoSprites[0][0], PentominoSprites[1][0], PentominoSprites[2][0], PentominoSprites[3][0]}))
        {
            PentominoSprites[0] = WiggleArray(PentominoSprites[0]);
            PentominoSprites[1] = WiggleArray(PentominoSprites[1]);
            PentominoSprites[2] = WiggleArray(PentominoSprites[2]);
            PentominoSprites[3] = WiggleArray(PentominoSprites[3]);
            Helpers.DoSentinel();
        }
    }

    PentominoPlowBlock[] WiggleArray(PentominoPlowBlock[] toWiggle)
    {
        
        var newArray = new[] {toWiggle[1], toWiggle[2], toWiggle[3], toWiggle[0]};
        return newArray;
    }

    /// <summary>
    /// True when every entry is null.
    /// </summary>
    bool IsBlankSpace(PentominoPlowBlock[] pentominoSquareTypes)
    {
        foreach (PentominoPlowBlock pentominoPlowBlock in pentominoSquareTypes) {
            if (pentominoPlowBlock != null)
            {
                return false;
            }
        }


        return true;
    }

    /// <summary>
    /// Parses an 18-character layout. The first 16 characters form four groups of four, which are
    /// joined in reverse group order; characters 16 and 17 are single digits for the home cell's x
    /// and y. Index j * 4 + k of the joined string fills cell [k][j], so each group becomes one row
    /// and the last input group becomes row 0. For j = 1 and k = 2 the index is 6, the third
    /// character of the second group from the end, which is stored at [2][1].
    /// </summary>
    void DecodeBlock(string def)
    {
        var a = def.Substring(12, 4);
        var b = def.Substring(8, 4);
        var c = def.Substring(4, 4);
        var d = def.Substring(0, 4);
        var hintX = def.Substring(16, 1);
        var hintY = def.Substring(17, 1);
        // Convert.ToInt32 throws on a non-numeric string, so both hint characters must be digits.
        homeStartXHint = Convert.ToInt32(hintX);
        homeStartYHint = Convert.ToInt32(hintY);

        string full = a + b + c + d;


        var arr = full.ToCharArray();

        // For oddity of construction, this will be listed in backwards (unlocked)

        PentominioPresenceDefinition = new PentominoSquareType[4][];
        PentominioPresenceDefinition[0] = new PentominoSquareType[4];
        PentominioPresenceDefinition[1] = new PentominoSquareType[4];
        PentominioPresenceDefinition[2] = new PentominoSquareType[4];
        PentominioPresenceDefinition[3] = new PentominoSquareType[4];

        for (int j = 0; j < 4; j++)
        {
            for (int k = 0; k < 4; k++)
            {
                
                int index = j * 4 + k;
                var c2 = arr[index];

                // Each letter or digit maps to one cell type. H is stored as a plain Included cell
                // like O, so the home cell is identified only by the hints.
                if (c2 == 'X')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.Empty;
                }
                else if(c2 == 'O')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.Included;
                }
                else if(c2 == 'H')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.Included;
                }
                else if(c2 == 'A')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.FullIncludedWithTopRightVis;
                }
                else if(c2 == 'B')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.FullIncludedWithBottomRightVis;
                }
                else if(c2 == 'C')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.FullIncludedWithBottomLeftVis;
                }
                else if(c2 == 'D')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.FullIncludedWithTopLeftVis;
                }
                else if (c2 == 'E')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.IncludedHorizontal;
                }
                else if (c2 == '1')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedTopRight;
                }
                else if (c2 == '2')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedBottomRight;
                }
                else if (c2 == '3')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedBottomLeft;
                }
                else if (c2 == '4')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedTopLeft;
                }
                else if (c2 == '5')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedTopRightWithHorizontalVis;
                }
                else if (c2 == '6')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedBottomRightWithHorizontalVis;
                }
                else if (c2 == '7')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedBottomLeftWithHorizontalVis;
                }
                else if (c2 == '8')
                {
                    PentominioPresenceDefinition[k][j] = PentominoSquareType.HalfIncludedTopLeftWithHorizontalVis;
                }
                else
                {
                    // An unknown character is logged and pauses the editor, and the cell keeps the
                    // enum's default value.
                    Debug.LogError("Invalid Pent Definition --->"+ c2 +" in "+ full);
                    Debug.Break();
                }
            }
        }
        
        SetHomeOffset();
    }

    /// <summary>
    /// Shrinks the block back to normal scale and lowers it to its rest height, with a sound.
    /// </summary>
    public void GoSmall()
    {
        Jukebox.Get().Play("ZoomOut");
        SetPlowBehind(false);
        BlockParent.transform.DOScale(Vector3.one * 1, 0.2f);
        BlockParent.transform.DOLocalMoveY(0, 0.2f);
    }
    
    /// <summary>
    /// Triples the scale and lifts the block 2 units. The lift tween is tagged with this object's
    /// name so that DoRotate and DoLockIn can stop it.
    /// </summary>
    public void GoLarge()
    {
        SetPlowBehind(false);
        BlockParent.transform.DOScale(Vector3.one * 3, 0.2f);
        BlockParent.transform.DOLocalMove(new Vector3(0,2,0), 0.2f).SetId("GoLarge" + name);
    }
    // Use this for initialization
    void Start () {
		
	}

    public void ShowTooFar()
    {
        BlockRenderer.color = Color.red;
    }

    public void ShowGood()
    {
        BlockRenderer.color = Color.green;
    }

    public void ShowBad()
    {
        BlockRenderer.color = Color.red;
    }
    /// <summary>
    /// Works like GoSmall, but also tweens the whole piece back to InactiveLocation.
    /// </summary>
    public void GoHomeAndSmall()
    {
        SetPlowBehind(false);
        BlockParent.transform.DOScale(Vector3.one * 1, 0.2f);
        BlockParent.transform.DOLocalMoveY(0, 0.2f);
        transform.DOMove(InactiveLocation, 0.3f);
    }
    /// <summary>
    /// Places the piece. It records the board corner, tweens the whole piece by delta, moves the
    /// portrait onto the home block's final spot, puts the plows behind, and pushes each block's
    /// board cell and reoriented type to it. For an occupier start, the move and scale snap and the
    /// portrait is left in place.
    /// </summary>
    public void DoLockIn(Vector3 delta, Tuple<int, int> bottomLeft, bool fromRotate = false, bool occupierStart = false)
    {
        const float transitionSpeed = 0.2f;
        float tweenAndRelative = transitionSpeed;
        if (occupierStart)
        {
            Debug.Log("occ boost");
            // 0.01 s makes the move effectively instant for pieces that start on the board.
            tweenAndRelative = 0.01f;
            BlockParent.transform.localScale = Vector3.one * 3;
        }
        DOTween.Kill("GoLarge" + name);
        // Must be set before UpdatePlowBlocks, which reads it.
        LockInPosition = bottomLeft;
        // SetRelative makes delta an offset from the current position rather than a target.
        transform.DOMove(delta, tweenAndRelative).SetRelative().OnComplete(() => {
            Jukebox.Get().Play("click_organic_nav_23");
        });

        // Read before the move tween has advanced, so adding delta gives where the home block will
        // end up.
        float targetVert = HomeBlock.transform.position.y + delta.y;
        float targetHor = HomeBlock.transform.position.x + delta.x;
        if (!occupierStart)
        {
            // Runs 0.01 s longer than the 0.2 s piece move, so RectifyPositions sees the piece
            // already in place.
            CharacterRenderer.transform.DOMove(new Vector3(targetHor, targetVert), 0.21f).OnComplete(()=>{
                RectifyPositions();
            });
        }

        SetPlowBehind(true);

        UpdatePlowBlocks(false);
    }

    /// <summary>
    /// Sends each existing block its board cell, which is the lock-in corner plus its local (x, y),
    /// together with its type reoriented by Rotations. Requires LockInPosition to be set.
    /// </summary>
    public void UpdatePlowBlocks(bool behind)
    {

        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                var toAnchor = PentominoSprites[x][y];
                
                if (toAnchor != null)
                {
                    int targetX = LockInPosition.First + x;
                    int targetY = LockInPosition.Second + y;
                    PentominoSquareType presence = GetRectifiedPresence(PentominioPresenceDefinition[x][y]);
                    toAnchor.UpdatePosition(targetX, targetY, presence,  this);
                }
            }
        }
    }

    /// <summary>
    /// Moves this object's origin to the portrait's world position without moving anything on
    /// screen. Both children are detached, the root is moved, and they are reattached; assigning
    /// transform.parent keeps world positions.
    /// </summary>
    void RectifyPositions() {
        Vector3 storedChildPosition = CharacterRenderer.transform.position;
        CharacterRenderer.transform.parent = null;
        BlockParent.transform.parent = null;
        transform.position = storedChildPosition;
        CharacterRenderer.transform.parent = transform;
        BlockParent.transform.parent = transform;
    }

    /// <summary>
    /// True when a board cell falls inside the placed 4x4 box and this piece's reoriented type
    /// there is a full type or one of the four half types. With lock-in (2, 5), board cell (3, 7)
    /// is local (1, 2), while board cell (1, 5) gives local x = -1 and returns false.
    /// </summary>
    public bool IsAtLocation(int targetRealX, int targetRealY)
    {
        if (LockInPosition == null)
        {
            return false;
        }

        int localX = targetRealX - LockInPosition.First;
        int localY = targetRealY - LockInPosition.Second;

        if (localX < 0 || localY < 0 || localX > 3 || localY > 3)
        {
            return false;
        }

        // Stored types are reoriented by Rotations before testing, because rotation moves cells
        // but does not change their stored values.
        PentominoSquareType myPresenceAtThatDelta = GetRectifiedPresence(PentominioPresenceDefinition[localX][localY]);

        if (myPresenceAtThatDelta == PentominoSquareType.Empty)
        {
            return false;
        }

        if (IHaveaAFullBlockAt(myPresenceAtThatDelta))
        {
            return true;
        }
        if (IsTopRight(myPresenceAtThatDelta))
        {
            return true;
        }

        if (IsBottomRight(myPresenceAtThatDelta))
        {
            return true;
        }
        
        if (IsBottomLeft(myPresenceAtThatDelta))
        {
            return true;
        }

        if (IsTopLeft(myPresenceAtThatDelta))
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Decides whether an incoming tile of the given type would collide with this piece at a board
    /// cell. A full cell always blocks. A half cell lets through only the diagonally opposite half,
    /// so a top-right half accepts a bottom-left incoming half but blocks a full tile or any other
    /// half. Empty on either side never blocks, and the incoming type is compared as given.
    /// </summary>
    public bool IsBlockingRealSquare(int targetRealX, int targetRealY, PentominoSquareType incomingTileType)
    {

        if (LockInPosition == null)
        {
            return false;
        }

        int localX = targetRealX - LockInPosition.First;
        int localY = targetRealY - LockInPosition.Second;

        if (localX < 0 || localY < 0 || localX > 3 || localY > 3)
        {
            return false;
        }

        PentominoSquareType myPresenceAtThatDelta = GetRectifiedPresence(PentominioPresenceDefinition[localX][localY]);

        if (myPresenceAtThatDelta == PentominoSquareType.Empty || incomingTileType == PentominoSquareType.Empty)
        {
            return false;
        }

        if (IHaveaAFullBlockAt(myPresenceAtThatDelta))
        {
            return true;
        }
        
        if (IsTopRight(myPresenceAtThatDelta) && !IsBottomLeft(incomingTileType))
        {
            return true;
        }

        if (IsBottomRight(myPresenceAtThatDelta) && !IsTopLeft(incomingTileType))
        {
            return true;
        }
        
        if (IsBottomLeft(myPresenceAtThatDelta) && !IsTopRight(incomingTileType))
        {
            return true;
        }

        if (IsTopLeft(myPresenceAtThatDelta) && !IsBottomRight(incomingTileType))
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Each half-cell test accepts both the plain variant and the WithHorizontalVis variant of that
    /// corner.
    /// </summary>
    bool IsTopRight(PentominoSquareType myPresenceAtThatDelta)
    {
        return myPresenceAtThatDelta == PentominoSquareType.HalfIncludedTopRight || myPresenceAtThatDelta == PentominoSquareType.HalfIncludedTopRightWithHorizontalVis;
    }
    bool IsBottomRight(PentominoSquareType myPresenceAtThatDelta)
    {
        return myPresenceAtThatDelta == PentominoSquareType.HalfIncludedBottomRight || myPresenceAtThatDelta == PentominoSquareType.HalfIncludedBottomRightWithHorizontalVis;
    }

    bool IsBottomLeft(PentominoSquareType myPresenceAtThatDelta)
    {
        return myPresenceAtThatDelta == PentominoSquareType.HalfIncludedBottomLeft || myPresenceAtThatDelta == PentominoSquareType.HalfIncludedBottomLeftWithHorizontalVis;
    }
    
    bool IsTopLeft(PentominoSquareType myPresenceAtThatDelta)
    {
        return myPresenceAtThatDelta == PentominoSquareType.HalfIncludedTopLeft || myPresenceAtThatDelta == PentominoSquareType.HalfIncludedTopLeftWithHorizontalVis;
    }

    /// <summary>
    /// Matches any of the full-cell types: plain, horizontal, or with a corner visual.
    /// </summary>
    bool IHaveaAFullBlockAt(PentominoSquareType myPresenceAtThatDelta)
    {
        var iA = myPresenceAtThatDelta == PentominoSquareType.Included ||
               myPresenceAtThatDelta == PentominoSquareType.IncludedHorizontal ||
               myPresenceAtThatDelta == PentominoSquareType.FullIncludedWithTopLeftVis ||
               myPresenceAtThatDelta == PentominoSquareType.FullIncludedWithTopRightVis ||
               myPresenceAtThatDelta == PentominoSquareType.FullIncludedWithBottomLeftVis ||
               myPresenceAtThatDelta == PentominoSquareType.FullIncludedWithBottomRightVis;
        return iA;
    }

    /// <summary>
    /// Reorients a stored cell type by the current Rotations, using the numeric enum value. Values
    /// 0 to 3 advance by Rotations mod 4 and, on an odd count, move up by 4, so 2 at one rotation
    /// becomes 3 and then 7. Values 4 to 7 cycle within 4..7, so 6 at three rotations becomes 4 +
    /// (2 + 3) % 4 = 5. Values 10 to 13 cycle within 10..13 the same way.
    /// </summary>
    public PentominoSquareType GetRectifiedPresence(PentominoSquareType pentominoSquareType)
    {
        int basedOnType = (int) pentominoSquareType;
        bool isEven = (Rotations % 2 == 0);

        if (basedOnType < 4)
        {
            basedOnType += Rotations;
            basedOnType %= 4;
            if (!isEven)
            {
                basedOnType += 4;
            }

            return (PentominoSquareType) basedOnType;
        }
        
        if (basedOnType < 8)
        {
            int localType = basedOnType - 4;
            
            localType += Rotations;
            localType %= 4;
            basedOnType = localType + 4;
            return (PentominoSquareType) basedOnType;
        }

        if (basedOnType < 14)
        {
            int partial = basedOnType - 10;
            partial += Rotations;
            partial %= 4;
            basedOnType = partial + 10;
            return (PentominoSquareType) basedOnType;
        }
        
        // Only values of 14 and above reach these checks. Here Included and IncludedHorizontal
        // swap on an odd count, and anything else is returned unchanged.
        if (pentominoSquareType == PentominoSquareType.Included)
        {
            if (!isEven)
            {
                return PentominoSquareType.IncludedHorizontal;
            }
        }
        
        if (pentominoSquareType == PentominoSquareType.IncludedHorizontal)
        {
            if (!isEven)
            {
                return PentominoSquareType.Included;
            }
        }
        
        return pentominoSquareType;
    }

    public void DoCharacterEatSwell(float delay, int newHealthStatusNumber)
    {
        Debug.Log("swell requested to "+ newHealthStatusNumber);
        StartCoroutine(SwellEffect(delay, newHealthStatusNumber));

    }

    /// <summary>
    /// After the delay, adopts the new health, swaps the portrait, and plays a chomp plus a
    /// level-up sound pitched at 0.5 plus 0.1 per health point, so 3 gives 0.8. It then adds a
    /// bounce to the portrait. bouncingFlag is held for 0.31 s, so a standard eat landing in that
    /// window does not punch over the bounce.
    /// </summary>
    IEnumerator SwellEffect(float delay, int newHealthStatusNumber){
                
        yield return new WaitForSeconds(delay);
        Debug.Log("swell delay finished, swelling");

        // A value above 0 here ends a running DangerRoutine after its next frame.
        DangerHealth = newHealthStatusNumber;
        var newFace = GetCharSpriteForStatus(baseDef.character, newHealthStatusNumber);

        JailerJukebox.Get().PlayChomp();

        Debug.Log(newHealthStatusNumber);
        var pitch = 0.5f + (newHealthStatusNumber * 0.1f);
        Debug.Log("pitch at " + pitch);
        Jukebox.Get().PlayWithPitch("MiniLevelUp2", pitch);

        var addedBounce = CharacterRenderer.gameObject.AddComponent<ExistingUpBounceFadeIn>();
        addedBounce.TargetXScale = 4f;
        addedBounce.TargetYScale = 4f;
        bouncingFlag = true;
        CharacterRenderer.sprite = SpriteLocator.Get().GetSpriteByName(newFace);
        addedBounce.Go(0);

        yield return new WaitForSeconds(0.12f + 0.19f);

        

        bouncingFlag = false;


    }

    /// <summary>
    /// Schedules a chomp and a short punch of the portrait's scale after the delay, unless a swell
    /// bounce is running when the delay ends.
    /// </summary>
    public void DoStandardEat(float delay)
    {
        StartCoroutine(DelayedStandardEat(delay));
    }
   IEnumerator DelayedStandardEat(float delay){
        
        yield return new WaitForSeconds(delay);
        Debug.Log("standard delay finished... charging");
        if (bouncingFlag)
        {
            yield break;
        }

        Debug.Log("...and ounch");
        JailerJukebox.Get().PlayChomp();

        CharacterRenderer.transform.DOPunchScale(Vector3.one * 1.2f, 0.1f, 10, 0.4f);
    }

    /// <summary>
    /// Shows a red screen flash at 0.2 alpha, plays a hit sound, shakes the portrait and sets the
    /// face for the given health. A health below 1 also starts the danger pulse.
    /// </summary>
    public void TakeDamage(int newHealth)
    {

        var newCheckerBoyFullscreenFlash = Instantiate(BossMan.Get().FullscreenflashPrefab);
        newCheckerBoyFullscreenFlash.ColorTarget = Color.red;
        newCheckerBoyFullscreenFlash.alphaTarget = 0.2f;
        Jukebox.Get().Play("newHit");
        newCheckerBoyFullscreenFlash.Flash(-2f);

        Shaker.Get().RequestObjectShake(CharacterRenderer.gameObject, Vector3.one * 0.2f, 0.3f, JuicePriority.Important, 90, 70);
        var newFace = GetCharSpriteForStatus(baseDef.character, newHealth);
        CharacterRenderer.sprite = SpriteLocator.Get().GetSpriteByName(newFace);
        if (newHealth < 1)
        {
            DangerHealth = newHealth;
            StartCoroutine(DangerRoutine());
        }
        
    }

    /// <summary>
    /// Pulses the portrait toward red: red stays at 1 while green and blue follow the Sin01 value
    /// mapped into 0.3..1. The phase advances by frame time times |DangerHealth - 1| * 5, so health
    /// 0 pulses at rate 5 and health -1 at rate 10. The health check comes after the yield, so the
    /// loop runs at least one frame and stops on the first frame DangerHealth is above 0.
    /// </summary>
    IEnumerator DangerRoutine()
    {
        Debug.Log("launchign danger routine");

        float dangerTime = 0;
        while (true)
        {
            float redness = Helpers.Sin01(dangerTime);
            var otherColors = Mathf.Lerp(.3f, 1f, redness);
            Color charcolor = new Color(1, otherColors, otherColors);
            CharacterRenderer.color = charcolor;
            int dangerMulti = Mathf.Abs(DangerHealth - 1)*5;
            dangerTime += (Time.deltaTime * dangerMulti);

            yield return 0;
            
            if (DangerHealth > 0)
            {
                yield break;
            }
        }

    }
    public void ForcePlace(Tuple<int, int> startGridLoc)
    {
    }
    
    /// <summary>
    /// Runs once per piece, guarded by Neutered. It fades every block, sends the piece back to
    /// InactiveLocation at normal scale, flashes the screen red at 0.4 alpha, and shows the face
    /// for the definition's end health.
    /// </summary>
    public void UntouchableHit(int damage)
    {
        if (Neutered)
        {
            return;
        }
        Neutered = true;
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                var toAnchor = PentominoSprites[x][y];
                if (toAnchor == null)
                {
                    continue;
                }

                toAnchor.OccupierFade();
            }
        }

        transform.DOMove(InactiveLocation, 0.2f);
        BlockParent.transform.DOScale(Vector3.one, 0.2f);

        var newCheckerBoyFullscreenFlash = Instantiate(BossMan.Get().FullscreenflashPrefab);
        newCheckerBoyFullscreenFlash.ColorTarget = Color.red;
        newCheckerBoyFullscreenFlash.alphaTarget = 0.4f;
        Jukebox.Get().Play("newHit");
        var newFace = GetCharSpriteForStatus(baseDef.character, baseDef.EndHalfHearts);
        CharacterRenderer.sprite = SpriteLocator.Get().GetSpriteByName(newFace);
        newCheckerBoyFullscreenFlash.Flash(-2f);
    }

    /// <summary>
    /// Passes the same crossfade value to every existing block; Update feeds it the 0..1 lift
    /// fraction.
    /// </summary>
    public void FadePlows(float clampedNewDistance)
    {

        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                var plowBlock = PentominoSprites[x][y];
                if (plowBlock == null)
                {
                    continue;
                }

                plowBlock.SetCrossfade(clampedNewDistance);
            }
        }
    }

    /// <summary>
    /// Passes the behind flag to every existing block. DoLockIn sets it, and GoSmall, GoLarge and
    /// GoHomeAndSmall clear it.
    /// </summary>
    public void SetPlowBehind(bool behind)
    {
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                var plowBlock = PentominoSprites[x][y];
                if (plowBlock == null)
                {
                    continue;
                }

                plowBlock.SetBehind(behind);
            }
        }
    }

    /// <summary>
    /// Set by UntouchableHit so that its effects run only once.
    /// </summary>
    bool Neutered = false;

    /// <summary>
    /// Maps a piece type name to its layout string and decodes it. Each entry has 16 cell
    /// characters in four groups of four followed by the home cell's x and y digits, in the format
    /// DecodeBlock reads.
    /// </summary>
    void LoadBlock(string identity)
    {
        string definition = string.Empty;
        if (identity == "2By2")
        {
            definition = "XXXXXXXXDAXXCBXX00";
        }
        
        if (identity == "2By2-3")
        {
            definition = "XXXXXXXXADXXCBXX00"; 
        }
        
        if (identity == "L2Left")
        {
            definition = "XXXXAXXXOXAXCEBX21";
        }

        if (identity == "L2Right")
        {
            definition = "XXXXDEAXCXOXXXCX01";
        }
        if (identity == "3x1")
        {
            definition = "XXXXOXXXOXXXOXXX01";
        }
        
        if (identity == "2x3")
        {
            definition = "XXXXDAXXOOXXOOXX01";
        }
        if (identity == "3x1-3a")
        {
            definition = "XXXXOXXXOXXXCXXX01";
        }
        if (identity == "3x1-3b")
        {
            definition = "XXXXOXXXOXXXBXXX01";
        }
        
        if (identity == "Zig")
        {
            definition = "XXXXXDXXDBXXBXXX11";
        }
        if (identity == "Zag")
        {
            definition = "XXXXBXXXDEXXXAXX01";
        }
        
        if (identity == "TeePiece")
        {
            definition = "XXXXXXXXXCXXDEBX10";
        }

        if (identity == "FiveBlockLeft")
        {
            definition = "XXXXDEXXODBXOCAX11";
        }
        if (identity == "FiveBlockRight")
        {
            definition = "XXXXCEAXXAOXXXCX21";
        }
        
        if (identity == "1x1")
        {
            definition = "XXXXXXXXXXXXOXXX00";
        }
        
        if (identity == "1x1Horizontal")
        {
            definition = "XXXXXXXXXXXXEXXX00";
        }
        
        if (identity == "1x1D")
        {
            definition = "XXXXXXXXXXXXDXXX00";
        }
        
        if (identity == "1x1-4a")
        {
            definition = "XXXXXXXXXXXXBXXX00";
        } 
        
        if (identity == "1x1-4b")
        {
            definition = "XXXXXXXXXXXXDXXX00";
        }
        
        if (identity == "1x1-5a")
        {
            definition = "XXXXXXXXXXXXOXXX00";
        }
        
        if (identity == "1x1-5b")
        {
            definition = "XXXXXXXXXXXXOXXX00";
        }
        
        if (identity == "Telephone")
        {
            definition = "XXXXE8XXEXXXE7XX01";
        }

        if (identity == "Leaf")
        {
            definition = "XXXXXXXXBC7X5EEX10";
        }

        if (identity == "Heel")
        {
            definition = "XXXXXOOX2OOXXX1X11";
        }
        
        if (identity == "Lockpick")
        {
            definition = "XXXXXXXXX23XOHOX10";
        }
        
        if (identity == "Lockpick7")
        {
            definition = "XXXXXXXX23XXCBXX10";
        }
        
        if (identity == "Lockpick-b")
        {
            definition = "XXXXXXXXX23XACBX10";
        }
        
        if (identity == "Duck")
        {
            definition = "XXXXXXXX2O3XCBOX11";
        }
        
        if (identity == "LeftBottomArrow")
        {
            definition = "XXXXXXXX1DEXX1XX11";
        }
        
        if (identity == "Gun")
        {
            definition = "XXXXXXXXXDBX24XX11";
        }

        if (identity == "LeftSnake")
        {
            definition = "XXXX13XXXOXXXOOX11";
        }
        
        if (identity == "LeftSnake-8")
        {
            definition = "XXXX13XXXOXXXCBX11";
        }

        if (identity == "TwoTowers")
        {
            definition = "XXXX33XXOOXXOOXX01";
        }
        
        if (identity == "Slug")
        {
            definition = "XXXXXXXXXX3X2CBX10";
        }
        
        if (identity == "TeePiece-9")
        {
            definition = "XXXXXXXXXEXXEEEX10";
        }
        
        if (identity == "LPiece")
        {
            definition = "XXXXXXXXXXOXOHOX10";
        }
        if (identity == "LPieceMirror")
        {
            definition = "XXXXXXXXCXXXDAOX10";
        }
        
        if (identity == "ThreePiece")
        {
            definition = "XXXXXXXXOXXXHOXX00";
        }
        
        if (identity == "ThreePieceMirror")
        {
            definition = "XXXXXXXXXOXXEBXX10";
        }
        
        if (identity == "SquareSnake")
        {
            definition = "XXXXXXDXXCBXCEXX11";
        }        
        
        if (identity == "SkylightLeft")
        {
            definition = "XXXX3XXXH3XXO4XX01";
        }
        
        if (identity == "LeftRect")
        {
            definition = "XXXXO3XX1H3XX14X11";
        }
        
        if (identity == "Pointy")
        {
            definition = "XXXXXXXX1O3XX1HX20";
        }
        
        if (identity == "Pointy-11")
        {
            definition = "XXXXXXXX1O3XX1OX20";
        }
        
        if (identity == "PointyMirror")
        {
            definition = "XXXXXXXXX2OX2HOX10";
        }
        
        if (identity == "TwoTriangle")
        {
            definition = "XXXXXXXX3XXXC7XX00";
        }
        
        if (identity == "TwoTriangle-b")
        {
            definition = "XXXXXXXX3XXXCEXX00";
        }        
        
        if (identity == "ChoppedRect")
        {
            definition = "XXXX2C7XCEAX5XXX11";
        }
        
        if (identity == "ChoppedRect-b")
        {
            definition = "XXXX2CXXODEX1XXX11";
        }        
        
        if (identity == "Church")
        {
            definition = "XXXXOXXXH3XXO4XX01";
        }
        
        if (identity == "ChurchMirror")
        {
            definition = "XXXXXOXX2HXX1OXX11";
        }
        
        if (identity == "BigHeadSlug")
        {
            definition = "XXXXXXXXXXAX6AOX10";
        }       
        if (identity == "BigHeadSlugMirror")
        {
            definition = "XXXXXXXXDXXXOD7X10";
        }

        if (identity == "ThreePieceAngle")
        {
            definition = "XXXXXXXXO3XXHOXX00";
        }       
        if (identity == "ThreePieceAngleMirror")
        {
            definition = "XXXXXXXX2DXXOCXX10";
        }

        if (identity == "LittleHouse")
        {
            definition = "XXXXXXXX23XXOOXX10";
        } 
        if (identity == "Pointy")
        {
            definition = "XXXXXXXX1O3XX1HX20";
        }

        if (identity == "WonkyHatLeft")
        {
            definition = "XXXXXXXXXAOX6BOX10";
        }
        if (identity == "WonkyHatRight")
        {
            definition = "XXXXXXXXXOXXOH3X10";
        }

        if (identity == "TriangleWithFoot")
        {
            definition = "XXXXX2XX2HXXOXXX11";
        }
        
        if (identity == "AngryDuck")
        {
            definition = "XXXXXXXXX63X2EXX10";
        } 
        
        if (identity == "Whale")
        {
            definition = "XXXXXXXX723XOE4X10";
        } 
        
        if (identity == "SubmarineLeft")
        {
            definition = "XXXXXXXXXEXX5EOX10";
        }  
        
        if (identity == "SubmarineRight")
        {
            definition = "XXXXXXXXXOXXOE4X10";
        } 
        
        if (identity == "InvertedHouse")
        {
            definition = "XXXXXXXX32XXOHXX10";
        }
        
        if (identity == "StarBottomLeft")
        {
            definition = "XXXXXXXX1EOXX45X11";
        }
        
        if (identity == "Walker")
        {
            definition = "XXXXXXXX6EXX48XX11";
        }

        if (identity == "WonkyFactory")
        {
            definition = "XXXXXXXXX73X6H4X10";
        } 
        
        if (identity == "SharkFin")
        {
            definition = "XXXXXXXXX3XX6E3X10";
        } 
        
        if (identity == "RocketShip")
        {
            definition = "XXXXXXXX6HXXX4XX11";
        } 
        
        if (identity == "Fish")
        {
            definition = "XXXXXXXX36XX1EXX10";
        } 
        if (identity == "E1-1")
        {
            definition = "XXXXXXXXXXXX5OXX10";
        }  
        if (identity == "E1-2")
        {
            definition = "XXXXXXXX27XX8XXX01";
        }
        if (identity == "E1-3")
        {
            definition = "XXXXXXXX2O4X14XX11";
        }
        if (identity == "E1-4")
        {
            definition = "XXXXXXXX6OXX5OXX11";
        }
        if (identity == "E1-5")
        {
            definition = "XXXXXXXX63XXO4XX00";
        }
        if (identity == "E1-6")
        {
            definition = "XXXX3XXXEXXX4XXX01";
        }
        
        if (identity == "E2-1")
        {
            definition = "XXXXXXXX2DXX14XX11";
        }
        if (identity == "E2-2")
        {
            definition = "XXXX3XXXCXXXEBXX00";
        }
        if (identity == "E2-3")
        {
            definition = "XXXX6XXXA3XXXOXX10";
        }
        if (identity == "E2-4")
        {
            definition = "XXXX67XX5AXXXCXX10";
        }
        if (identity == "E2-5")
        {
            definition = "XXXXXXXXEEXX8XXX01";
        }

        if (identity == string.Empty)
        {
            definition = "XXXXXXXXXXXXXXXX00";
        }

        // A name with no entry leaves definition unset, so this throws before decoding.
        if (definition == string.Empty)
        {
            throw new Exception("Pentomino not defined: "  + identity);
        }

        DecodeBlock(definition);
    }

    /// <summary>
    /// Makes the portrait and each block's two renderers transparent. It then fades the portrait
    /// and the plow renderer to full over 0.2 s, and the full-block renderer to only 0.1 alpha.
    /// </summary>
    public void IntroFadeInPlows()
    {
        CharacterRenderer.SetA(0);
        CharacterRenderer.DOFade(1, 0.2f);
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                var plowBlock = PentominoSprites[x][y];
                if (plowBlock == null)
                {
                    continue;
                }

                plowBlock.PlowBlock.SetA(0);
                plowBlock.FullBlock.SetA(0);
                plowBlock.PlowBlock.DOFade(1, 0.2f);
                plowBlock.FullBlock.DOFade(0.1f, 0.2f);
            }
        }
    }
}
