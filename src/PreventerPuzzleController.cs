/*
 * Runs a 5x5 falling-block puzzle. Loading builds the grid, walls, an optional portal outfall and
 * a scroll of casters with spell buttons, in that order. The player then drags a translucent ghost
 * block from a spell button across the grid. On release, a valid drop either deposits the ghost
 * through the match controller or teleports an existing block to the portal outfall. Blocks then
 * fall within their columns, stopped by walls. Each arrival comes back through
 * TileHasAcquiredPosition into a queue that LateUpdate drains, counting down FallingSemaphore and
 * running realtime scans. When nothing is still moving, the turn ends: input is released and a
 * snapshot of grid and mana is pushed for the snapshot controller, which ResetToSnapshot can later
 * restore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Assets.Scripts;
using UnityEngine.EventSystems;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Com.LuisPedroFonseca.ProCamera2D.TopDownShooter;
using UnityEngine.UI.Extensions;

public class PreventerPuzzleController : PuzzleControllerBase {

    #region puzzle-independent

    /// <summary>
    /// Cached singleton, filled on first call to Get by searching the scene.
    /// </summary>
    public static PreventerPuzzleController instance = null;

    /// <summary>
    /// Local position of cell (0,0); the x component advances with the column index and the y
    /// component with the row index. For example, cell (2,1) sits at (-2.169 + 2.16, -1.879 + 1.08)
    /// = (-0.009, -0.799).
    /// </summary>
    private Vector2 GridOrigin = new Vector2(-2.169f, -1.879f);
    /// <summary>
    /// Distance between neighbouring cell centres, used on both axes by CreateBlock and
    /// GetPositionForGridLoc.
    /// </summary>
    private float TileSize = 1.08f;

    public PreventerTutorial1 CurrentTutorial1;

    /// <summary>
    /// Incremented once per non-portal valid drop and read by the puzzle 9 narration before the
    /// increment; ResetToNew zeroes it.
    /// </summary>
    public int TotalBlocksPlaced = 0;

    /// <summary>
    /// True from a valid drop until FinishedFallAndMatchBatch clears it; LateUpdate only processes
    /// arrivals while this is set.
    /// </summary>
    public bool Animating = false;
    /// <summary>
    /// True while a spell is being dragged; Update pauses the background particles while it holds.
    /// </summary>
    public bool Choosing = false;

    /// <summary>
    /// Number of block moves still expected to arrive. FallBlocks and DoPortalStuff increment it,
    /// each dequeued arrival in LateUpdate decrements it, and the remaining value is passed to
    /// DoRealtimeScan.
    /// </summary>
    public int FallingSemaphore;

    private PreventerMatchController MatchController;
    private PreventerSnapshotController SnapshotController;

    public UnityEngine.UI.Image JewelSpeechBubbleImage;
    public TMPro.TextMeshProUGUI JewelNarrationTextMesh;

    public HorizontalScrollSnap PrevHSS;

    /// <summary>
    /// Caches the match controller so the touch handlers and LateUpdate can use it.
    /// </summary>
    void Awake() {
        MatchController = PreventerMatchController.Get();
    }

    void Update() {
        // Fetches the match controller afresh, shadowing the cached field for this frame.
        PreventerMatchController MatchController = PreventerMatchController.Get();
        if (bgParticles != null) {
            // Particles stop while match time is frozen (DoPortalStuff sets the scale to 0) or
            // while the player is choosing a target, and resume otherwise.
            bool shouldBePaused = MatchController.LocalTimeScale == 0 || Choosing;
            if (shouldBePaused && bgParticles.isPlaying) {
                bgParticles.Pause();
            }
            if (!shouldBePaused && bgParticles.isPaused) {
                bgParticles.Play();
            }
        }
    }

    public static PreventerPuzzleController Get() {
        if (instance == null) {
            instance = GameObject.FindObjectOfType<PreventerPuzzleController>();
        }
        return instance;
    }

    /// <summary>
    /// Sends every grid block back to the pool and applies per-puzzle finishing effects. It then
    /// clears the snapshot history, hides the scroll-snap panel after 0.1s and hands off to the
    /// base class. Grid cells are returned to the pool but not nulled here.
    /// </summary>
    public override void ProcessVictory() {

        foreach (PreventerBlock Tile in PuzzleSquareGrid) {
            if (Tile != null) {
                PreventerBlockPool.Get().ReturnBlock(Tile);
            }
        }

        // Puzzle 8 places an obscuring particle effect over the photo frame.
        if (GetDefinition().PuzzleIndex == 8) {
            ParticleSystem oParticles = (ParticleSystem)GameObject.Instantiate(NewPreventerBossMan.Get().CrystalBallPhotoObscurer);
            oParticles.name = "ObscurerParticles";
            oParticles.transform.parent = PhotoFrame.transform;
            oParticles.transform.localPosition = new Vector3(0.05f, 0.20f, 0f);
            oParticles.transform.localScale = Vector3.one * 1f;
        }
        if (GetDefinition().PuzzleIndex == 11) {
            PreventerLutacController.Get().SetBase(0.10f); ;
        }

        // Puzzle 13 plays the door-lock sound at 3.1s, then at 4s changes the Lutac controller's
        // speed and base value.
        if (GetDefinition().PuzzleIndex == 13) {
            StartCoroutine(Helpers.CallThisMethodInSeconds(delegate {
                Jukebox.Get().Play("PreventerDoorLock", SoundType.SoundEffect, 1f);
            }, 3.1f));
            StartCoroutine(Helpers.CallThisMethodInSeconds(delegate {
                PreventerLutacController.Get().ChangeSpeed = 0.5f;
                PreventerLutacController.Get().SetBase(0f); ;
            }, 4f));
        }

        SnapshotController.Reset();

        StartCoroutine(Helpers.CallThisMethodInSeconds(delegate {
            // Hides the parent of the scroll-snap panel that DoPuzzleAnimateIn showed.
            PrevHSS.transform.parent.gameObject.SetActive(false);
        }, 0.1f));

        base.ProcessVictory();
    }

    /// <summary>
    /// Puzzle 12 sets its Lutac base before loading.
    /// </summary>
    public override void LoadPuzzle(bool fast = false) {

        if (GetDefinition().PuzzleIndex == 12) {
            PreventerLutacController.Get().SetBase(0.30f); ;
        }

        // The static civilian sprite index is captured before the base load, so the start snapshot
        // can record it.
        StartCivilianVisualIndex = PreventerBlock.CivilianSpriteIndex;

        base.LoadPuzzle(fast);

        // A single-colour sprite stretched to 270x54 is created under the puzzle and left fully
        // transparent and disabled.
        RescueFlashBase = (SpriteRenderer)GameObject.Instantiate(BossMan.Get().BasicSprite);
        RescueFlashBase.sprite = SpriteLocator.Get().GetSpriteByName("SingleColor");
        RescueFlashBase.transform.parent = PuzzleParent;
        RescueFlashBase.transform.localScale = new Vector3(270f, 54f, 1f);
        RescueFlashBase.transform.localPosition = new Vector3(0f, -1.88f, 0f);
        RescueFlashBase.sortingLayerName = "PuzzlePhotographPieces";
        RescueFlashBase.sortingOrder = -20;
        RescueFlashBase.SetA(0f);
        RescueFlashBase.enabled = false;

        // Fetched before the animate-in coroutine starts, because that coroutine pushes the start
        // state into it.
        SnapshotController = PreventerSnapshotController.Get();

        StartCoroutine(DoPuzzleAnimateIn());
    }

    /// <summary>
    /// Builds the puzzle's visuals in sequence. Each yield return StartCoroutine waits for the
    /// previous stage, so tiles, walls, portal and scroll appear in that order. Only after all of
    /// them is the start snapshot recorded and input released.
    /// </summary>
    IEnumerator DoPuzzleAnimateIn() {
        bgParticles = (ParticleSystem)GameObject.Instantiate(NewPreventerBossMan.Get().PreventerBackgroundParticles);
        bgParticles.transform.parent = PuzzleParent;
        bgParticles.transform.localScale = Vector3.one;

        // BaseScroll first holds the puzzle base renderer; LoadScroll later reassigns it to the
        // scroll back.
        BaseScroll = (SpriteRenderer)GameObject.Instantiate(NewPreventerBossMan.Get().PreventerPuzzleBase);
        BaseScroll.transform.parent = PuzzleParent;
        BaseScroll.transform.localPosition = Vector3.zero;

        Targetter = (PreventerGridTargetter)GameObject.Instantiate(NewPreventerBossMan.Get().TargetterPrefab);
        Targetter.transform.parent = PuzzleParent;
        Targetter.transform.localPosition = Vector3.zero;

        BaseScroll.SetA(0f);
        BaseScroll.transform.localPosition = new Vector3(-0.01f, 0.28f, 0f);

        yield return new WaitForSeconds(0.1f);

        BaseScroll.DOFade(1f, 0.2f);

        // CreateAndDropInTiles and LoadPortal finish in the same frame. LoadWalls waits 0.1s per
        // wall, and LoadScroll waits 0.05s per caster and per spell.
        yield return StartCoroutine(CreateAndDropInTiles());
        yield return StartCoroutine(LoadWalls());
        yield return StartCoroutine(LoadPortal());
        yield return StartCoroutine(LoadScroll());
        // The start state uses the civilian index captured before base.LoadPuzzle, not the current
        // static value.
        PreventerStateSnapshot startState = CreateStateSnapshot();
        startState.stateCivilianSpriteIndex = StartCivilianVisualIndex;
        PrevHSS.transform.parent.gameObject.SetActive(true);
        SnapshotController.AddNewState(startState);
        yield return new WaitForSeconds(0.5f);
        // Input stays blocked until every stage above has finished, then the total block is
        // lowered.
        TransitionToSolving();
        Debug.Log("all loaded, lowering total block");
        InputDefender.Get().LowerTotalBlock();
    }

    /// <summary>
    /// Only runs when the definition has a portal outfall; otherwise ThePortal is not set here.
    /// </summary>
    IEnumerator LoadPortal() {
        if (GetDefinition().PortalOutfall.HasValue) {
            ThePortal = (PreventerPortalOutfall)GameObject.Instantiate(NewPreventerBossMan.Get().PreveterPortalOutfallPrefab);
            ThePortal.loc = GetDefinition().PortalOutfall.Value;
            ThePortal.transform.parent = PuzzleParent;
            ThePortal.transform.localPosition = GetPositionForGridLoc(ThePortal.loc);
            // The 3x scale is set before PunchyFade, which reads it as the size to grow back to.
            ThePortal.transform.localScale = Vector3.one * 3f;
            PunchyFade(ThePortal.gameObject);
        }
        yield break;
    }

    /// <summary>
    /// Creates one splitter per wall definition, 0.1s apart, and replaces PuzzleWalls so FallBlocks
    /// sees only this puzzle's walls.
    /// </summary>
    IEnumerator LoadWalls() {
        PuzzleWalls = new List<PuzzleWall>();
        foreach (PuzzleWallDefinition wall in GetDefinition().Walls) {
            //landscape walls rotated, so vertical walls have to be "horizontal" spawned type. whatever.
            bool IsVisuallyVertical = wall.Orientation == MoveDirection.Left || wall.Orientation == MoveDirection.Right;
            PuzzleWall thisWall = (PuzzleWall)GameObject.Instantiate(NewPreventerBossMan.Get().PreventerSplitter);
            thisWall.Definition = wall;
            PuzzleWalls.Add(thisWall);
            //lol, so these two are flipped cause they're tilted 90 and this graph is for the global view, whatever.
            if (!IsVisuallyVertical) {
                thisWall.WallSprite.sprite = SpriteLocator.Get().GetSpriteByName("PreventerRowSplitterHorizontal");
            } else {
                thisWall.WallSprite.sprite = SpriteLocator.Get().GetSpriteByName("PreventerRowSplitterVertical");
            }
            thisWall.transform.parent = PuzzleParent;
            thisWall.transform.localPosition = CalculateWallPosition(wall);
            // Sort order comes from the lower of the two rows the wall separates. For example, a
            // wall between rows 1 and 2 gives yOffset 100 and order 1000 - 100 + 10 = 910, so
            // walls nearer the bottom draw above higher ones.
            int yOffset = Mathf.Min(wall.BetweenBeta.y, wall.BetweenAlpha.y) * 100;
            thisWall.WallSprite.sortingOrder = 1000 - yOffset + 10;
            PunchyFade(thisWall.gameObject);
            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// Pop-in effect. Every child sprite fades from 0 back to the alpha it had, and the object
    /// grows from 0.01 to its previous x and y scale with an OutBack ease. The z scale takes the x
    /// value.
    /// </summary>
    void PunchyFade(GameObject gameObjectToFade) {
        SpriteRenderer[] images = gameObjectToFade.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer thisImage in images) {
            float origAlpha = thisImage.color.a;
            thisImage.SetA(0f);
            thisImage.DOFade(origAlpha, 0.3f);
        }
        Jukebox.Get().Play("QuietDeeperClick", SoundType.SoundEffect, 1f);
        // Scale is read before the object is shrunk, so the tween targets the original size.
        float xScale = gameObjectToFade.transform.localScale.x;
        float yScale = gameObjectToFade.transform.localScale.y;
        gameObjectToFade.transform.localScale = (Vector3.one * 0.01f);
        gameObjectToFade.transform.DOScale(new Vector3(xScale, yScale, xScale), 0.3f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Places a wall at the midpoint of the two cells it separates. For example, cells (0,0) and
    /// (0,1) give y = -1.879 + 0.54 = -1.339.
    /// </summary>
    Vector3 CalculateWallPosition(PuzzleWallDefinition wallDefinition) {
        Vector3 v1 = GetPositionForGridLoc(wallDefinition.BetweenAlpha);
        Vector3 v2 = GetPositionForGridLoc(wallDefinition.BetweenBeta);
        return (v1 + v2) / 2;
    }

    /// <summary>
    /// Lays out the caster scroll. The first caster sits at x = -1, shifted 1.3 left when there is
    /// more than one caster and a further 1.01 left for puzzle 16. Each next caster is 2.70 to the
    /// right, so two casters land at -2.3 and 0.4. Landscape raises the whole row by 0.2.
    /// </summary>
    IEnumerator LoadScroll() {

        LiveCasters = new List<PreventerMagicScrollCaster>();
        // The spell-button list is cleared in place, while the caster list and lookup are replaced
        // with new objects.
        LiveSpellButtons.Clear();
        CasterForButtonLookup = new Dictionary<PreventerSpellButton, PreventerMagicScrollCaster>();

        BaseScroll = (SpriteRenderer)GameObject.Instantiate(NewPreventerBossMan.Get().MagicScrollBack);
        BaseScroll.transform.parent = PuzzleParent;
        BaseScroll.transform.localPosition = Vector3.zero;
        float landscapeMod = CameraLoader.Get().IsLandscape() ? 0.2f : 0f;

        BaseScroll.SetA(0f);
        BaseScroll.transform.localPosition = new Vector3(0f, -4.3f + landscapeMod, 0f);
        BaseScroll.DOFade(1f, 0.2f);

        Vector3 NextCasterPosition = new Vector3(-1f, -4.2f + landscapeMod, 0f);
        if (GetDefinition().Casters.Count > 1) {
            NextCasterPosition += new Vector3(-1.3f, 0, 0);
        }
        if (GetDefinition().PuzzleIndex == 16) {
            NextCasterPosition += new Vector3(-1.01f, 0, 0);
        }
        foreach (CasterDefinition caster in GetDefinition().Casters) {
            PreventerMagicScrollCaster newCaster = (PreventerMagicScrollCaster)GameObject.Instantiate(NewPreventerBossMan.Get().MagicScrollCasterPrefab);
            LiveCasters.Add(newCaster);
            newCaster.transform.parent = PuzzleParent;
            newCaster.transform.localPosition = NextCasterPosition;
            newCaster.LoadTo(caster);
            newCaster.FadeIn();

            yield return new WaitForSeconds(0.05f);

            // Spell buttons sit at 0.25 + 0.33·i relative to their caster, so three spells land at
            // 0.25, 0.58 and 0.91. A lone spell is centred at 0.40.
            float firstSpellOffset = 0.25f;
            if (caster.Spells.Count == 1) {
                firstSpellOffset = 0.40f;
            }

            for (int i = 0; i < caster.Spells.Count; i++) {
                CasterSpellDefinition thisSpellDefinition = caster.Spells[i];
                PreventerSpellButton thisSpell = (PreventerSpellButton)GameObject.Instantiate(NewPreventerBossMan.Get().SpellButtonPrefab);
                LiveSpellButtons.Add(thisSpell);
                // Maps each button to the caster that owns it; the same caster is also stored on
                // the button as owner.
                CasterForButtonLookup[thisSpell] = newCaster;
                thisSpell.owner = newCaster;
                thisSpell.LoadToDefinition(thisSpellDefinition);
                thisSpell.FadeIn();
                // Parented after loading, so the local position below is relative to the caster.
                thisSpell.transform.parent = newCaster.transform;
                thisSpell.transform.localPosition = new Vector3(firstSpellOffset + i * 0.33f, 0f, 0f);
                yield return new WaitForSeconds(0.05f);
            }
            NextCasterPosition += (Vector3.right * 2.70f);
        }

    }

    /// <summary>
    /// Builds a fresh 5x5 grid from the definition. Cells typed None stay null, and the other
    /// blocks are placed directly at their final positions.
    /// </summary>
    IEnumerator CreateAndDropInTiles() {
        PuzzleSquareGrid = new PreventerBlock[5, 5];
        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 5; j++) {
                PreventerTileType tileType = GetDefinition().GridTiles[i, j];
                if (tileType != PreventerTileType.None) {
                    PreventerBlock block = CreateBlock(i, j, tileType);
                    PuzzleSquareGrid[i, j] = block;
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Takes a pooled block and sets it up at cell (i, j) with the same position maths as
    /// GetPositionForGridLoc. Its location is recorded, IsAcquiring is cleared and it is
    /// initialised to the given type. The sprite is made fully opaque at 3x scale. It is not placed
    /// into PuzzleSquareGrid; callers do that.
    /// </summary>
    private PreventerBlock CreateBlock(int i, int j, PreventerTileType definition) {

        PreventerBlock SpawnedTile = PreventerBlockPool.Get().GetBlock();

        SpawnedTile.transform.parent = PuzzleParent;

        float vertPos = GridOrigin.x + TileSize * i;
        float horzPos = GridOrigin.y + TileSize * j;
        SpawnedTile.transform.localPosition = new Vector3(vertPos, horzPos, 0f);
        SpawnedTile.transform.localScale = Vector3.one;
        SpawnedTile.UpdateLocation(i, j);
        SpawnedTile.IsAcquiring = false;
        SpawnedTile.InitTo(definition);
        SpawnedTile.BlockSprite.SetA(1f);
        SpawnedTile.BlockSprite.transform.localScale = Vector3.one * 3f;
        // The name adds a random number from 1 to 9999 to the identity, which tells blocks apart
        // in logs but is not guaranteed unique.
        SpawnedTile.name = "PreventerBlock-" + SpawnedTile.identity + UnityEngine.Random.Range(1, 10000);

        return SpawnedTile;

    }

    //spell handling

    public Vector2 TouchStartPos;

    /// <summary>
    /// Starts a drag only when the touch picks a spell button whose caster can currently cast that
    /// spell. It precasts, stops the snapshot scroll-snap from moving and picks a starting column
    /// from the button layout. It then sets ActiveSpell and spawns the ghost.
    /// </summary>
    public override void Filtered_TouchStart(Gesture gesture) {

        PreventerSpellButton TouchedManip = GetManip(gesture);

        if (TouchedManip != null) {
            if (!(TouchedManip.owner.CanCast(TouchedManip.definition))) {
                //can't cast this spell, no interactions allowed
                return;
            }
            TouchedManip.owner.Precast(TouchedManip.definition);
            SnapshotController.snap._scroll_rect.StopMovement();
            SnapshotController.snap.currentTransitionSpeed = 999f;

            // Default start cell is column 2 of row 0, the bottom row that blocks fall toward; it
            // is used for any layout not matched below.
            VirtualPointerLocation = new IntVector2(2, 0);

            // One caster with three buttons starts the ghost under columns 2, 3 and 4 in button
            // order.
            if (LiveCasters.Count == 1 && LiveSpellButtons.Count == 3) {
                Debug.Log("doing the one");
                if (TouchedManip == LiveSpellButtons[0]) {
                    VirtualPointerLocation = new IntVector2(2, 0);
                }
                if (TouchedManip == LiveSpellButtons[1]) {
                    VirtualPointerLocation = new IntVector2(3, 0);
                }
                if (TouchedManip == LiveSpellButtons[2]) {
                    VirtualPointerLocation = new IntVector2(4, 0);
                }
            }

            // With two casters, two buttons map to columns 1 and 3, three buttons to 1, 2 and 3,
            // and four buttons to 0, 1, 3 and 4.
            if (LiveCasters.Count == 2) {
                if (LiveSpellButtons.Count == 2) {
                    if (TouchedManip == LiveSpellButtons[0]) {
                        VirtualPointerLocation = new IntVector2(1, 0);
                    }
                    if (TouchedManip == LiveSpellButtons[1]) {
                        VirtualPointerLocation = new IntVector2(3, 0);
                    }
                }
                if (LiveSpellButtons.Count == 3) {
                    if (TouchedManip == LiveSpellButtons[0]) {
                        VirtualPointerLocation = new IntVector2(1, 0);
                    }
                    if (TouchedManip == LiveSpellButtons[1]) {
                        VirtualPointerLocation = new IntVector2(2, 0);
                    }
                    if (TouchedManip == LiveSpellButtons[2]) {
                        VirtualPointerLocation = new IntVector2(3, 0);
                    }
                }
                if (LiveSpellButtons.Count == 4) {
                    Debug.Log("aye, 4");
                    if (TouchedManip == LiveSpellButtons[0]) {
                        VirtualPointerLocation = new IntVector2(0, 0);
                    }
                    if (TouchedManip == LiveSpellButtons[1]) {
                        VirtualPointerLocation = new IntVector2(1, 0);
                    }
                    if (TouchedManip == LiveSpellButtons[2]) {
                        VirtualPointerLocation = new IntVector2(3, 0);
                    }
                    if (TouchedManip == LiveSpellButtons[3]) {
                        VirtualPointerLocation = new IntVector2(4, 0);
                    }
                }

            }

            ActiveSpell = TouchedManip;
            MatchController.ResetGrid();
            // Drag accumulation restarts from zero for each new spell.
            CurrentTouchDelta = Vector2.zero;
            TouchStartPos = gesture.position;
            DoInitialSpellActivation();
        }
    }

    /// <summary>
    /// LastVirtualPointerLocation is set to (99, 99), outside the grid, so the first
    /// UpdateSpellTarget call takes its cell-changed branch and runs full validation. The ghost is
    /// a pooled block with the spell's type, drawn at 70% alpha. A portal ghost also gets a slow
    /// rotation.
    /// </summary>
    private void DoInitialSpellActivation() {
        Choosing = true;
        LastVirtualPointerLocation = new IntVector2(99, 99);
        ActiveFakePreventerBlock = CreateBlock(VirtualPointerLocation.x, VirtualPointerLocation.y, ActiveSpell.identity);
        if (ActiveSpell.identity == PreventerTileType.Portal) {
            ObjectRotate portalObjectRotate = ActiveFakePreventerBlock.gameObject.AddComponent<ObjectRotate>();
            portalObjectRotate.Rotation = new Vector3(0, 0, -0.3f);
        }
        ActiveFakePreventerBlock.BlockSprite.SetA(0.7f);
        Targetter.FadeIn();
        Jukebox.Get().Play("SpellSelect", SoundType.SoundEffect, 1f);
        ActiveFakePreventerBlock.transform.localPosition = GetPositionForGridLoc(VirtualPointerLocation);
        // Puzzle 1 spawns its tutorial guide when a spell is picked up.
        if (GetDefinition().PuzzleIndex == 1) {
            CurrentTutorial1 = ((PreventerTutorial1)GameObject.Instantiate(NewPreventerBossMan.Get().PreventerTutorial1));
        }
        if (!Application.isMobilePlatform) {
            Cursor.visible = false;
        }
    }

    /// <summary>
    /// Drag distance, scaled, gathered since the ghost last changed cell. UpdateSpellTarget zeroes
    /// it on every cell change.
    /// </summary>
    public Vector2 CurrentTouchDelta = Vector2.zero;

    /// <summary>
    /// Converts drag motion into whole-cell steps. Movement is scaled by 2 in landscape or 1.3 in
    /// portrait, and one step costs 100 px at a 1136 px wide screen, scaled with width. For
    /// example, at 1136 wide in portrait a 180 px drag adds 234. The loop then steps two cells (234
    /// → 134 → 34), with 34 left over.
    /// </summary>
    public override void Filtered_Touchdown(Gesture gesture) {


        if (ActiveSpell == null) {
            return;
        }

        float piggy = CameraLoader.Get().IsLandscape() ? 2f : 1.3f;
        CurrentTouchDelta += gesture.deltaPosition * piggy;

        float horizDim = 100f * (Screen.width / 1136f); //ref

        //could be more than one so do them all.
        while (Mathf.Abs(CurrentTouchDelta.x) > horizDim || Mathf.Abs(CurrentTouchDelta.y) > horizDim) {
            if (CurrentTouchDelta.x < -horizDim) {
                Debug.Log("negative delta going down ");
                VirtualPointerLocation.x--;
                CurrentTouchDelta.x += horizDim;
            }
            if (CurrentTouchDelta.x > horizDim) {
                VirtualPointerLocation.x++;
                CurrentTouchDelta.x -= horizDim;
            }
            if (CurrentTouchDelta.y < -horizDim) {
                VirtualPointerLocation.y--;
                CurrentTouchDelta.y += horizDim;
            }
            if (CurrentTouchDelta.y > horizDim) {
                VirtualPointerLocation.y++;
                CurrentTouchDelta.y -= horizDim;
            }
        }

        // Clamping happens after the loop, so drag beyond the grid edge is used up without moving
        // the ghost.
        VirtualPointerLocation.ClampAll(0, 4);
        UpdateSpellTarget();
    }

    /// <summary>
    /// Ends a drag. Choosing is cleared even when no spell is active. An invalid target cancels the
    /// cast and returns the ghost to the pool. A valid one blocks input, marks every button
    /// unavailable, completes the cast and then either teleports or deposits.
    /// </summary>
    public override void Filtered_TouchUp(Gesture gesture) {

        Choosing = false;
        if (ActiveSpell == null) {
            return;
        }
        Targetter.FadeAway();
        if (!Application.isMobilePlatform) {
            Cursor.visible = true;
        }
        Debug.Log("targetter validity : " + Targetter.IsValid);
        if (Targetter.IsValid == false) {
            // A portal drop can be invalid because the outfall cell is occupied; in that case the
            // occupying block shakes to show the conflict.
            if (ActiveSpell.identity == PreventerTileType.Portal && CurrentPortalSpriteTarget != null) {
                bool LivePortal = PuzzleSquareGrid[ThePortal.loc.x, ThePortal.loc.y] != null;

                if (LivePortal) {
                    Jukebox.Get().Play("Bummer", SoundType.SoundEffect, 1f);
                    SpriteRenderer viz = PuzzleSquareGrid[ThePortal.loc.x, ThePortal.loc.y].BlockSprite;
                    // OnStart and OnComplete both snap the sprite to local zero, so the punch
                    // starts and ends at rest even if an earlier tween moved it.
                    Vector3 idealPos = Vector3.zero;
                    viz.transform.DOPunchPosition(Vector3.right * 0.15f, 0.5f, 15).OnComplete(() => {
                        viz.transform.localPosition = idealPos;
                    }).SetId("RealHitTween").OnStart(() => {
                        viz.transform.localPosition = idealPos;
                    }
                    );
                }

                // The block highlighted as the teleport source is restored to its normal 3x scale
                // and full alpha.
                CurrentPortalSpriteTarget.transform.DOKill();
                CurrentPortalSpriteTarget.DOKill();
                CurrentPortalSpriteTarget.transform.localScale = Vector3.one * 3f;
                CurrentPortalSpriteTarget.SetA(1f);
                CurrentPortalSpriteTarget = null;

            }
            ActiveSpell.owner.AbortCast(ActiveSpell.definition);
            EvaluateCastability();
            Debug.Log("returning block " + ActiveFakePreventerBlock.name);
            PreventerBlockPool.Get().ReturnBlock(ActiveFakePreventerBlock);
            ActiveSpell = null;
            ActiveFakePreventerBlock = null;
            if (CurrentTutorial1 != null) {
                CurrentTutorial1.Cancel();
                CurrentTutorial1 = null;
            }
            MatchController.GoDormant();
            return;
        }
        // Input stays blocked until FinishedFallAndMatchBatch lowers it once the falls settle.
        InputDefender.Get().RaiseTotalBlock();
        Animating = true;
        EvaluateCastability(true);
        ActiveSpell.owner.CompleteCast(ActiveSpell.definition);

        if (CurrentTutorial1 != null) {
            CurrentTutorial1.DroppedOnValid();
        }

        // Puzzle 9 narration, driven by the count before this drop is added. The else-if chain
        // shows at most one line per drop, and the first drop always shows line one because the
        // count is then 0. Later lines appear at counts 3, 5, 6 and 8, each only once. A drop made
        // with the count above 8 hides the bubble and schedules victory after 0.5s.
        if (GetDefinition().PuzzleIndex == 9) {

            if (TotalBlocksPlaced >= 0 && DoneJewel1 == false) {
                JewelSay("I'm coming, Gabriel!");
                DoneJewel1 = true;
            } else if (TotalBlocksPlaced >= 3 && DoneJewel2 == false) {
                JewelSay("Don't worry, I can fix this!");
                DoneJewel2 = true;
            } else if (TotalBlocksPlaced >= 5 && DoneJewel3 == false) {
                JewelSay("Don't worry Gabriel, I've got you!");
                DoneJewel3 = true;
            } else if (TotalBlocksPlaced >= 6 && DoneJewel4 == false) {
                JewelSay("Mama's here, Gabriel!");
                DoneJewel4 = true;
            } else if (TotalBlocksPlaced >= 8 && DoneJewel5 == false) {
                JewelSay("Gabriel please.");
                DoneJewel5 = true;
            } else if (TotalBlocksPlaced > 8) {
                JewelSpeechBubbleImage.gameObject.SetActive(false);
                StartCoroutine(Helpers.CallThisMethodInSeconds(delegate {
                    ProcessVictory();
                }, 0.5f));
            }

        }

        // Portal mode comes from the last UpdateSpellTarget and means a portal spell dropped on an
        // occupied cell.
        if (Targetter.PortalMode) {
            StartCoroutine(DoPortalStuff());
        } else {



            // Puzzle 13 plays a flame sound when the ghost lands on one of its three fire cells,
            // (1,2), (2,3) or (3,2), and then recomputes the fire level.
            if (GetDefinition().PuzzleIndex == 13) {
                if (ActiveFakePreventerBlock.loc == new IntVector2(1, 2) || ActiveFakePreventerBlock.loc == new IntVector2(2, 3) || ActiveFakePreventerBlock.loc == new IntVector2(3, 2)) {
                    Jukebox.Get().Play("fireball_flame_01", SoundType.SoundEffect, 1f);
                }
                UpdateThirteenFireStatus();
            }

            TotalBlocksPlaced++;
            // The ghost block is handed to the match controller as the deposited block;
            // ActiveFakePreventerBlock is not cleared here.
            MatchController.CompleteDeposit(ActiveFakePreventerBlock);
            ActiveSpell = null;
        }
    }

    /// <summary>
    /// Each flag marks a puzzle 9 narration line as already shown.
    /// </summary>
    public bool DoneJewel1 = false;
    public bool DoneJewel2 = false;
    public bool DoneJewel3 = false;
    public bool DoneJewel4 = false;
    public bool DoneJewel5 = false;

    /// <summary>
    /// Fire level for puzzle 13 starts at 0.3 and adds 0.2 for each of the three fire cells holding
    /// a block. For example, two filled cells give 0.7 and all three give 0.9.
    /// </summary>
    void UpdateThirteenFireStatus() {

        float newVal = 0.3f;
        PreventerBlock one = PuzzleSquareGrid[1, 2];
        PreventerBlock two = PuzzleSquareGrid[2, 3];
        PreventerBlock three = PuzzleSquareGrid[3, 2];

        if (one != null) {
            newVal += 0.2f;
        }
        if (two != null) {
            newVal += 0.2f;
        }
        if (three != null) {
            newVal += 0.2f;
        }

        PreventerLutacController.Get().SetBase(newVal);
    }

    /// <summary>
    /// Pops up the narration bubble for about three seconds. Tweens are killed first so a hide
    /// still pending from an earlier line cannot close the new bubble. The bubble is then reset to
    /// tiny and transparent, grows to 1.25 over 0.5s and fades in over 0.2s. After a 3s delay it
    /// shrinks and fades out over 0.3s.
    /// </summary>
    private void JewelSay(string jewelSayText) {

        JewelSpeechBubbleImage.transform.DOKill();
        JewelSpeechBubbleImage.DOKill();
        JewelSpeechBubbleImage.SetA(0);
        JewelSpeechBubbleImage.transform.localScale = Vector3.one * 0.01f;
        JewelSpeechBubbleImage.gameObject.SetActive(true);

        Debug.Log("setting term to " + jewelSayText);
        JewelNarrationTextMesh.SetTerm(jewelSayText);

        JewelSpeechBubbleImage.transform.localScale = Vector3.one * 0.01f;
        JewelSpeechBubbleImage.SetA(0);

        JewelSpeechBubbleImage.transform.DOScale(Vector3.one * 1.25f, 0.5f).SetEase(Ease.OutBack);
        JewelSpeechBubbleImage.DOFade(1, 0.2f);

        JewelSpeechBubbleImage.transform.DOScale(Vector3.one * 0.01f, 0.3f).SetEase(Ease.OutBack).SetDelay(3f);
        JewelSpeechBubbleImage.DOFade(0, 0.3f).SetDelay(3f);

    }

    /// <summary>
    /// Moves the grid block under the ghost to the portal outfall. Match time is frozen meanwhile,
    /// and since LateUpdate only ends a batch when the scale is 1, the turn cannot finish
    /// mid-teleport.
    /// </summary>
    IEnumerator DoPortalStuff() {

        //for now, "teleporting" doesn't count as a valid placement (no victory check), so pause it.
        PreventerMatchController.Get().LocalTimeScale = 0f;
        PreventerMatchController.Get().MatchPitch = 0.94f;
        PreventerMatchController.Get().RescuePitch = 0.94f;
        // UpdateSpellTarget only marked portal mode valid when this cell was occupied and the
        // outfall empty.
        PreventerBlock toTeleport = PuzzleSquareGrid[ActiveFakePreventerBlock.loc.x, ActiveFakePreventerBlock.loc.y];
        IntVector2 oldPos = toTeleport.loc;
        // The block's own location changes first; the grid arrays are updated after the animation,
        // when the old cell is cleared and AddTile fills the outfall cell.
        toTeleport.loc = ThePortal.loc;
        Jukebox.Get().Play("Teleport", SoundType.SoundEffect, 1f);
        ActiveFakePreventerBlock.transform.DOPunchScale(Vector3.one * 1.2f, 0.1f, 10, 1).SetEase(Ease.InSine);
        ActiveFakePreventerBlock.transform.DOScale(Vector3.one * 0.01f, 0.1f).SetEase(Ease.OutSine).SetDelay(0.1f);
        yield return new WaitForSeconds(0.1f);
        CurrentPortalSpriteTarget.transform.DOScale(Vector3.one * 0.01f, 0.2f);
        CurrentPortalSpriteTarget.DOFade(0, 0.2f);
        ActiveFakePreventerBlock.BlockSprite.DOFade(0, 0.2f);
        yield return new WaitForSeconds(0.2f);

        // The block jumps to the outfall cell's grid position while the ghost and highlight are
        // invisible.
        toTeleport.transform.position = GetPositionForGridLoc(toTeleport.loc);
        ThePortal.transform.DOPunchScale(Vector3.one * 1.5f, 0.2f, 10, 1);
        CurrentPortalSpriteTarget.transform.DOScale(Vector3.one * 3f, 0.2f).SetEase(Ease.OutBack);
        CurrentPortalSpriteTarget.DOFade(1f, 0.05f);
        PreventerBlockPool.Get().ReturnBlock(ActiveFakePreventerBlock);

        ActiveSpell = null;
        PuzzleSquareGrid[oldPos.x, oldPos.y] = null;
        AddTile(toTeleport);
        // The target is captured before the 0.4 lift, so Acquire brings the block back down onto
        // the outfall cell.
        Vector3 targetPos = toTeleport.transform.position;
        toTeleport.transform.Translate(0, 0.4f, 0);
        toTeleport.IsAcquiring = false;
        toTeleport.HomePosition = targetPos;
        toTeleport.Acquire(targetPos);
        // Counts this arrival, which LateUpdate will later decrement.
        FallingSemaphore++;
        PreventerMatchController.Get().LocalTimeScale = 1f;
        CurrentPortalSpriteTarget = null;
        // Settles the column emptied at the old cell, and the outfall column if there is open
        // space below the outfall.
        FallBlocks();
        yield break;
    }


    /// <summary>
    /// Positions the ghost and judges the target. While the pointer stays in the same cell, the
    /// ghost leans up to 0.06 units toward the drag along its dominant axis only. The lean is eased
    /// on the drag-to-screen-width ratio over 0.088, so a drag of 8.8% of the width or more gives
    /// the full lean. On a cell change it snaps to the cell and revalidates the drop.
    /// </summary>
    void UpdateSpellTarget() {

        if (VirtualPointerLocation == LastVirtualPointerLocation) {
            Vector2 normalizedDelta = CurrentTouchDelta / Screen.width; //resolution difference.

            float scrlX = normalizedDelta.x > 0 ? 0.06f : -0.06f;
            float scrlY = normalizedDelta.y > 0 ? 0.06f : -0.06f;

            float timeX = Mathf.Clamp(Mathf.Abs(normalizedDelta.x) / 0.088f, 0f, 1f);
            float timeY = Mathf.Clamp(Mathf.Abs(normalizedDelta.y) / 0.088f, 0f, 1f);
            //more hacky tweaking
            normalizedDelta = new Vector2(Curves.easeInOutSine(0, scrlX, timeX), Curves.easeInOutSine(0, scrlY, timeY));

            //currently less permissive. 
            if (Mathf.Abs(normalizedDelta.x) > Mathf.Abs(normalizedDelta.y)) {
                normalizedDelta.y = 0;
            } else {
                normalizedDelta.x = 0;
            }
            Vector3 BasePos = GetPositionForGridLoc(VirtualPointerLocation);
            Vector3 newPos = BasePos + new Vector3(normalizedDelta.x, normalizedDelta.y, 0f);
            ActiveFakePreventerBlock.transform.localPosition = newPos;
        } else {

            // Leftover drag is discarded on every cell change, so the lean restarts from zero.
            CurrentTouchDelta = Vector3.zero;
            LastVirtualPointerLocation = VirtualPointerLocation;
            Vector3 pos = GetPositionForGridLoc(VirtualPointerLocation);
            Jukebox.Get().Play("SpellMove", SoundType.SoundEffect, 1f);
            if (ActiveSpell.identity == PreventerTileType.Portal) {
                // A portal ghost sorts behind the block it hovers over.
                ActiveFakePreventerBlock.BlockSprite.sortingOrder = -5;
            } else {
                ActiveFakePreventerBlock.BlockSprite.sortingOrder = 0;
            }
            ActiveFakePreventerBlock.transform.localPosition = pos;
            ActiveFakePreventerBlock.UpdateLocation(VirtualPointerLocation.x, VirtualPointerLocation.y);

            if (CurrentTutorial1 != null) {
                //penultimate targetting, not just any spot.
                if (VirtualPointerLocation.x != 2 || VirtualPointerLocation.y != 0) {
                    CurrentTutorial1.NotifyMoved(GetPositionForGridLoc(new IntVector2(2, 1)));
                }
            }

            // An occupied cell is a valid target only for a portal spell while the outfall cell is
            // empty; any other spell is shown invalid there.
            PreventerBlock collided = PuzzleSquareGrid[VirtualPointerLocation.x, VirtualPointerLocation.y];
            bool onTopofPortal = ActiveFakePreventerBlock.identity == PreventerTileType.Portal;
            Targetter.SetPortalMode(onTopofPortal);
            // The previous teleport-source highlight is undone before a new one may be set.
            if (CurrentPortalSpriteTarget != null) {
                CurrentPortalSpriteTarget.transform.DOKill();
                CurrentPortalSpriteTarget.DOKill();
                CurrentPortalSpriteTarget.transform.localScale = Vector3.one * 3f;
                CurrentPortalSpriteTarget.SetA(1f);
                CurrentPortalSpriteTarget = null;
            }
            if (collided != null) {
                bool portalPlaceable = onTopofPortal && PuzzleSquareGrid[ThePortal.loc.x, ThePortal.loc.y] == null;
                Targetter.YouAreValid(portalPlaceable);
                if (onTopofPortal) {
                    // The hovered block shrinks to 2x and fades to 0.8 to mark it as the one to be
                    // teleported.
                    CurrentPortalSpriteTarget = collided.BlockSprite;
                    CurrentPortalSpriteTarget.transform.DOScale(Vector3.one * 2f, 0.1f).SetEase(Ease.InBack);
                    CurrentPortalSpriteTarget.DOFade(0.8f, 0.1f);
                }
                Targetter.SetToLocation(pos);
                MatchController.GoDormant();
            } else {

                // Empty cells accept any spell except a portal. Puzzle 1 further accepts only cell
                // (2,1), and a valid empty target gets a tentative match scan as a preview.
                bool shouldBeValid = !onTopofPortal;
                if (GetDefinition().PuzzleIndex == 1) {
                    if (VirtualPointerLocation.x != 2 || VirtualPointerLocation.y != 1) {
                        shouldBeValid = false;
                    }
                }

                Targetter.YouAreValid(shouldBeValid);
                Targetter.SetToLocation(pos);
                if (shouldBeValid) {
                    MatchController.TentativeScan(ActiveFakePreventerBlock);
                }

            }

        }
    }

    /// <summary>
    /// Converts a cell to a local position under the puzzle. For example, (4,4) gives (-2.169 +
    /// 4.32, -1.879 + 4.32) = (2.151, 2.441).
    /// </summary>
    public Vector3 GetPositionForGridLoc(IntVector2 loc) {
        float vertPos = GridOrigin.x + TileSize * loc.x;
        float horzPos = GridOrigin.y + TileSize * loc.y;
        return new Vector3(vertPos, horzPos, 0f);
    }

    /// <summary>
    /// Returns the spell button component on the object under the touch, or null when nothing or a
    /// non-button is picked.
    /// </summary>
    PreventerSpellButton GetManip(Gesture gesture) {
        GameObject Picked = gesture.GetCurrentPickedObject(false);
        if (Picked == null) {
            return null;
        }
        PreventerSpellButton CandidateManip = Picked.GetComponent<PreventerSpellButton>();
        if (CandidateManip != null) {
            return CandidateManip;
        } else {
            Debug.Log("nonmanip");
            return null;
        }
    }

    #endregion

    #region puzzle-specific
    /// <summary>
    /// Cell under the ghost during a drag, held within 0..4 on both axes after each move.
    /// </summary>
    public IntVector2 VirtualPointerLocation;
    public IntVector2 LastVirtualPointerLocation;

    public List<PuzzleWall> PuzzleWalls = new List<PuzzleWall>();
    public List<PreventerMagicScrollCaster> LiveCasters = new List<PreventerMagicScrollCaster>();

    public List<PreventerSpellButton> LiveSpellButtons = new List<PreventerSpellButton>();
    public Dictionary<PreventerSpellButton, PreventerMagicScrollCaster> CasterForButtonLookup;

    /// <summary>
    /// Indexed [column, row] with row 0 at the bottom; null marks an empty cell.
    /// </summary>
    public PreventerBlock[,] PuzzleSquareGrid;
    public PreventerSpellButton ActiveSpell;
    /// <summary>
    /// Ghost block that follows the drag; it is returned to the pool on an invalid drop or
    /// teleport, and passed to the match controller on a deposit.
    /// </summary>
    public PreventerBlock ActiveFakePreventerBlock;

    /// <summary>
    /// Clears snapshot history, walls, the placed-block count and the victory latch before the base
    /// reset.
    /// </summary>
    public override void ResetToNew() {
        SnapshotController.Reset();
        PuzzleWalls = new List<PuzzleWall>();
        TotalBlocksPlaced = 0;
        primoVictoria = false;
        base.ResetToNew();
    }

    /// <summary>
    /// Fills dependencies first, then initialises the snapshot controller and shows its scroll-snap
    /// panel. The recipe controller and block pool are initialised before the base Init.
    /// </summary>
    public override void Init() {

        FindObjectOfType<PuzzleControllerDependencyProvider>().FillMeUp(this);
        SnapshotController = PreventerSnapshotController.Get();
        SnapshotController.Init();
        SnapshotController.snap.transform.parent.gameObject.SetActive(true);
        PreventerRecipeController.Get().Init();
        PreventerBlockPool.Get().Init();

        if (CameraLoader.Get().IsLandscape()) {
        }

        base.Init();
    }

    /// <summary>
    /// The as-cast returns null if the current definition is some other type, and callers
    /// dereference the result directly.
    /// </summary>
    public PreventerPuzzleDefinition GetDefinition() {
        return CurrentPuzzleDefinition as PreventerPuzzleDefinition;
    }

    /// <summary>
    /// Returns occupied orthogonal neighbours in the order up, right, down, left, skipping cells
    /// off the grid. Walls are not considered.
    /// </summary>
    public List<PreventerBlock> GetNeighboursFor(PreventerBlock occupant) {

        List<PreventerBlock> neighbours = new List<PreventerBlock>();

        if (occupant.loc.y < 4) {
            PreventerBlock up = PuzzleSquareGrid[occupant.loc.x, occupant.loc.y + 1];
            if (up != null) {
                neighbours.Add(up);
            }
        }
        if (occupant.loc.x < 4) {
            PreventerBlock right = PuzzleSquareGrid[occupant.loc.x + 1, occupant.loc.y];
            if (right != null) {
                neighbours.Add(right);
            }
        }

        if (occupant.loc.y > 0) {
            PreventerBlock down = PuzzleSquareGrid[occupant.loc.x, occupant.loc.y - 1];
            if (down != null) {
                neighbours.Add(down);
            }
        }

        if (occupant.loc.x > 0) {
            PreventerBlock left = PuzzleSquareGrid[occupant.loc.x - 1, occupant.loc.y];
            if (left != null) {
                neighbours.Add(left);
            }
        }

        return neighbours;
    }

    /// <summary>
    /// Empties the block's current cell; the block goes back to the pool only when alsoDestroy is
    /// true.
    /// </summary>
    public void RemoveTile(PreventerBlock combinee, bool alsoDestroy = true) {
        PuzzleSquareGrid[combinee.loc.x, combinee.loc.y] = null;
        if (alsoDestroy) {
            Debug.Log("destroyingng " + combinee.name);
            PreventerBlockPool.Get().ReturnBlock(combinee);
        }
    }

    /// <summary>
    /// Lets blocks fall, column by column, scanning rows bottom-up. Each block moves down while the
    /// cell below is empty and no wall lies between, and cells below are already settled when it is
    /// checked. For example, blocks at rows 2 and 4 with no walls end at rows 0 and 1.
    /// </summary>
    public void FallBlocks() {

        Debug.Log("being asked to fallblocks");

        for (int i = 0; i < 5; i++) {

            List<PreventerBlock> Column = GetGridColumn(i);

            int fingerOnDrop = 4;

            for (int j = 0; j < 5; j++) {

                PreventerBlock thisBlockInColumn = PuzzleSquareGrid[i, j];
                if (thisBlockInColumn == null) {
                    continue;
                }
                fingerOnDrop = j;

                // The scan walks down from the block's row and stops at the first occupied cell or
                // wall, leaving fingerOnDrop at the lowest reachable row.
                for (int k = fingerOnDrop; k > 0; k--) {
                    //there isn't a tile sitting at the index below me.
                    bool spaceIsOpen = PuzzleSquareGrid[i, k - 1] == null;
                    bool noWallInWay = true;
                    foreach (PuzzleWall checkWall in PuzzleWalls) {
                        if (checkWall.Definition.IsBetween(i, k, i, k - 1)) {
                            noWallInWay = false;
                        }
                    }
                    bool passable = spaceIsOpen && noWallInWay;
                    if (passable) {
                        fingerOnDrop = k - 1;
                        continue;
                    } else {
                        break;
                    }
                }


                //drop it!
                if (thisBlockInColumn.loc.y != fingerOnDrop) {
                    //record that we moved one to both relevant locations on grid.
                    thisBlockInColumn.loc = new IntVector2(thisBlockInColumn.loc.x, fingerOnDrop);
                    //this serialization lock does not enforce actual processing waits for 
                    //tiles already in-queue, just blocking more scans from happening 
                    //until inflight scans are processed.
                    if (!thisBlockInColumn.IsAcquiring) {
                        // A block already acquiring was counted when its earlier move began, so it
                        // is not counted again.
                        FallingSemaphore++;
                    }

                    Vector3 pos = GetPositionForGridLoc(thisBlockInColumn.loc);
                    thisBlockInColumn.Acquire(pos);
                    // The old cell is cleared before the new one is set; since the drop row is
                    // always below j, no block is overwritten.
                    PuzzleSquareGrid[i, j] = null;
                    PuzzleSquareGrid[i, fingerOnDrop] = thisBlockInColumn;
                }
            }
        }
    }

    /// <summary>
    /// Returns all five cells of grid column rowNumber from bottom to top, nulls included.
    /// </summary>
    public List<PreventerBlock> GetGridColumn(int rowNumber) {
        List<PreventerBlock> output = new List<PreventerBlock>();
        for (int i = 0; i <= PuzzleSquareGrid.GetUpperBound(1); i++) {
            output.Add(PuzzleSquareGrid[rowNumber, i]);
        }
        return output;
    }

    //get the *actual* block instead of wecknessing around with your unquorumed local copy of it.
    public void TileHasAcquiredPosition(PreventerBlock TileThatAcquired) {
        // Arrivals are only queued here; LateUpdate processes them after all Updates of the frame.
        ArrivedTiles.Enqueue(TileThatAcquired);
    }

    /// <summary>
    /// Blocks that finished moving and await a realtime scan.
    /// </summary>
    public eeQueue<PreventerBlock> ArrivedTiles = new eeQueue<PreventerBlock>();

    /// <summary>
    /// While a drop is animating, each queued arrival lowers FallingSemaphore and is scanned with
    /// the remaining count, with the puzzle 13 flame check applied first. Once no grid block is
    /// still acquiring and match time runs at 1, the batch finishes. Arrivals queued while
    /// Animating is false stay in the queue.
    /// </summary>
    private void LateUpdate() {

        if (Animating) {
            while (ArrivedTiles.Count != 0) {
                PreventerBlock checkedTile = ArrivedTiles.Dequeue();
                if (GetDefinition().PuzzleIndex == 13) {
                    if (checkedTile.loc == new IntVector2(1, 2) || checkedTile.loc == new IntVector2(2, 3) || checkedTile.loc == new IntVector2(3, 2)) {
                        Jukebox.Get().Play("fireball_flame_01", SoundType.SoundEffect, 1f);
                        UpdateThirteenFireStatus();
                    }
                }
                FallingSemaphore--;
                MatchController.DoRealtimeScan(checkedTile, FallingSemaphore);
            }

            bool fullyArrived = true;
            foreach (PreventerBlock checkTile in PuzzleSquareGrid) {
                if (checkTile == null) {
                    continue;
                }
                if (checkTile.IsAcquiring) {
                    fullyArrived = false;
                }
            }
            if (Animating && fullyArrived && MatchController.LocalTimeScale == 1f) {
                FinishedFallAndMatchBatch();
            }
        }



    }

    /// <summary>
    /// Ends a turn once falls and matches settle. In puzzle 13, filling all three fire cells
    /// schedules victory after 0.4s and returns early, so Animating stays true and input stays
    /// blocked. Otherwise buttons are refreshed, input is lowered and a snapshot is pushed. The
    /// second tutorial appears when all casters are out of mana outside puzzle 9 and that tutorial
    /// has not been done.
    /// </summary>
    public void FinishedFallAndMatchBatch() {

        Debug.Log("finishedfall and match batch");

        if (GetDefinition().PuzzleIndex == 13 && primoVictoria == false) {
            UpdateThirteenFireStatus();
            bool AllFire = PuzzleSquareGrid[1, 2] != null && PuzzleSquareGrid[2, 3] != null && PuzzleSquareGrid[3, 2] != null;
            if (AllFire) {
                Debug.Log("allfire");
                if (primoVictoria) {
                    return;
                }
                // With the latch set, later calls skip the puzzle 13 branch and take the normal
                // end-of-turn path.
                primoVictoria = true;
                StartCoroutine(Helpers.CallThisMethodInSeconds(ProcessVictory, 0.4f));
                return;
            }
        }
        Animating = false;
        MatchController.GoDormant();
        EvaluateCastability();
        InputDefender.Get().LowerTotalBlock();

        //add a state on the angular heap for the player to go back to.
        PreventerStateSnapshot nextState = CreateStateSnapshot();
        SnapshotController.AddNewState(nextState);

        Debug.Log("done p2? -> " + ThePlayer.Get().HasDoneTutorial("Prev2"));

        Debug.Log("checking prev state");
        if (!primoVictoria && !ThePlayer.Get().HasDoneTutorial("Prev2")) {
            Debug.Log("note done");
            int ManaLeft = 0;
            foreach (PreventerMagicScrollCaster p2 in LiveCasters) {
                ManaLeft += p2.CurrentMana;
            }
            Debug.Log("mana left is " + ManaLeft);
            if (ManaLeft == 0 && GetDefinition().PuzzleIndex != 9) {
                GameObject.Instantiate(NewPreventerBossMan.Get().PreventerTutorial2);
            }
        }
    }

    /// <summary>
    /// Records each cell's block type (None for empty), the static civilian sprite index and the
    /// mana of casters with ids Jewel, Annie or Glace. Casters with other ids are not stored.
    /// </summary>
    PreventerStateSnapshot CreateStateSnapshot() {
        Debug.Log("creating snapshot...");
        PreventerStateSnapshot output = new PreventerStateSnapshot();
        PreventerTileType[,] blocks = new PreventerTileType[5, 5];
        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 5; j++) {
                if (PuzzleSquareGrid[i, j] == null) {
                    blocks[i, j] = PreventerTileType.None;
                } else {
                    blocks[i, j] = PuzzleSquareGrid[i, j].identity;
                }
            }
        }
        output.Blocks = blocks;
        output.stateCivilianSpriteIndex = PreventerBlock.CivilianSpriteIndex;
        Debug.Log("created snapshot with ss of " + output.stateCivilianSpriteIndex);
        foreach (PreventerMagicScrollCaster p in LiveCasters) {
            if (p.id == "Jewel") {
                output.JewelMana = p.CurrentMana;
            }
            if (p.id == "Annie") {
                output.AnnieMana = p.CurrentMana;
            }
            if (p.id == "Glace") {
                output.GlaceMana = p.CurrentMana;
            }
        }
        return output;
    }

    /// <summary>
    /// Stores the block at the cell given by its own current location.
    /// </summary>
    public void AddTile(PreventerBlock masterBlock) {
        PuzzleSquareGrid[masterBlock.loc.x, masterBlock.loc.y] = masterBlock;
    }

    /// <summary>
    /// Latch set when victory is scheduled, so CheckVictory and the puzzle 13 check do not schedule
    /// it twice; ResetToNew clears it.
    /// </summary>
    bool primoVictoria = false;

    /// <summary>
    /// Returns true only the first time no civilian block remains anywhere on the grid. Victory
    /// then runs after 0.2s, or 2.0s in puzzle 19.
    /// </summary>
    public bool CheckVictory() {

        if (primoVictoria) {
            return false;
        }
        bool IAmVictorious = true;
        foreach (PreventerBlock checkBlock in PuzzleSquareGrid) {
            if (checkBlock == null) {
                continue;
            }
            if (PreventerBlock.IsCivilian(checkBlock.identity)) {
                IAmVictorious = false;
            }
        }

        if (IAmVictorious) {
            float delay = 0.2f;
            if (GetDefinition().PuzzleIndex == 19) {
                delay = 2.0f;
            }
            primoVictoria = true;
            StartCoroutine(Helpers.CallThisMethodInSeconds(delegate {
                ProcessVictory();
            }, delay));
            return true;
        } else {
            Debug.Log("got civvies continuing");
            return false;
        }
    }

    /// <summary>
    /// Rebuilds the board from a snapshot. Current blocks go to the pool, every cell is nulled and
    /// re-created from the stored types, and caster mana is forced back to the stored values.
    /// Animation and drag state are not touched.
    /// </summary>
    public void ResetToSnapshot(PreventerStateSnapshot snapshotForPage) {

        //clean out the existing grid
        foreach (PreventerBlock Tile in PuzzleSquareGrid) {
            if (Tile != null) {
                PreventerBlockPool.Get().ReturnBlock(Tile);
            }
        }
        // Restored before blocks are re-created, so the rebuilt grid matches the snapshot's
        // civilian index.
        PreventerBlock.CivilianSpriteIndex = snapshotForPage.stateCivilianSpriteIndex;
        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 5; j++) {
                PuzzleSquareGrid[i, j] = null;
                PreventerTileType s = snapshotForPage.Blocks[i, j];
                if (s != PreventerTileType.None) {
                    PreventerBlock block = CreateBlock(i, j, s);
                    PuzzleSquareGrid[i, j] = block;
                }
            }
        }
        if (GetDefinition().PuzzleIndex == 13) {
            UpdateThirteenFireStatus();
        }
        foreach (PreventerMagicScrollCaster p in LiveCasters) {
            if (p.id == "Jewel") {
                p.ForceSetMana(snapshotForPage.JewelMana);
            }
            if (p.id == "Annie") {
                p.ForceSetMana(snapshotForPage.AnnieMana);
            }
            if (p.id == "Glace") {
                p.ForceSetMana(snapshotForPage.GlaceMana);
            }
        }
        EvaluateCastability();
    }

    /// <summary>
    /// Refreshes every spell button's availability from its caster's CanCast. With the flag set,
    /// all buttons show as unavailable instead, which TouchUp uses while a drop is animating.
    /// </summary>
    private void EvaluateCastability(bool ActuallyJustShowThemAllAsUnavailableForUIReasons = false) {
        foreach (PreventerSpellButton button in LiveSpellButtons) {
            if (ActuallyJustShowThemAllAsUnavailableForUIReasons) {
                button.ShowAsAvailable(false);
                continue;
            }
            if (button.owner.CanCast(button.definition)) {
                button.ShowAsAvailable(true);
            } else {
                button.ShowAsAvailable(false);
            }
        }
    }

    public void CheckForControlReturn() {
    }

    /// <summary>
    /// Civilian sprite index captured in LoadPuzzle before the base load; used only for the start
    /// snapshot.
    /// </summary>
    int StartCivilianVisualIndex = 0;

    public SpriteRenderer RescueFlashBase;
    /// <summary>
    /// Sprite of the block currently highlighted as a teleport source, or null; it is reset to 3x
    /// scale and full alpha whenever the target changes or a portal drop is cancelled.
    /// </summary>
    public SpriteRenderer CurrentPortalSpriteTarget;

    public SpriteRenderer BaseScroll;

    public PreventerGridTargetter Targetter;

    public ParticleSystem bgParticles;

    /// <summary>
    /// Portal outfall instance; LoadPortal sets it only when the definition has an outfall, and the
    /// portal-spell paths read its location.
    /// </summary>
    public PreventerPortalOutfall ThePortal;
    #endregion
}
