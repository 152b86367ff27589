/*
 * Runs one grid-drawing puzzle. It builds a 6 by 5 board of squares from the current definition,
 * spawns pieces and actors on it, then lets the player drag a pen from the active actor's home
 * square to draw a line one square at a time. Touch input moves a virtual cursor, and MoveLine
 * snaps it to the nearest neighbouring square. CanOccupy and GetTentativeFailures decide whether
 * that step is allowed, and SwitchCurrentLineSquare applies it to the line, the pieces and the
 * in-game date. Reaching a sink blotch locks the line in and hands control to the next actor by
 * Order; releasing early retracts the line. Each touch opens a tentative snapshot: a lock-in fills
 * it with the after state, a release drops it, and ResetToSnapshot restores the board from any
 * snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Generic;
using System;
using System.Linq;


using Assets.Scripts;


using HedgehogTeam.EasyTouch;

using DG.Tweening;

using TMPro;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Assets.Scripts.JournalistPuzzle;

public class JournalistPuzzleController : PuzzleControllerBase {


    /// <summary>
    /// Filled lazily by Get(). Because it is static, every script reaches the same controller
    /// through it.
    /// </summary>
    public static JournalistPuzzleController instance = null;

    /// <summary>
    /// Update rebuilds this from scratch each frame as 0.01 per drawn point across the locked and
    /// live lines. It measures line length, not elapsed time.
    /// </summary>
    public float PuzzleTime;

    //the camera scroller component that moves to bring a given article in view
    public HorizontalScrollSnap JournHSS;

    //the base cardboard template, and its containing frame
    public JournalistBasePaper LivePuzzleBase;

    //bool to make sure serious stuff doesnt happen till intro is over
    bool AllSystemsGo;

    //the special pen asset that we use to indicate the current active actor pen
    public JournalistHelperPen ThePen;

    //spawns some good fading EFX just the first time
    public bool DoneInitialPenBump = false;

    /// <summary>
    /// The date last shown on the indicator. UpdateDateText spawns the floating ghost of the old
    /// date only when the newly computed date is later than this.
    /// </summary>
    public DateTime LastDate;
    
    //the curve that defines how squares appear on starts and lockins
    public AnimationCurve PuzzleSquareAppearCurve;

    //the positional location of the (0,0) square
    private Vector2 GridOrigin = new Vector2(-2.415f, -1.835f);

    //the sqaures on the grid are tiled every X points
    private float TileSize = 0.96f;

    //the curve that go timing over distance for drawing
    public AnimationCurve LandTimeCurve;

    //the actual contents of the grid geometry
    public JournalistSquare[,] PuzzleSquareGrid;

    /// <summary>
    /// Lines already locked in, in the order the actors finished. PrepareNextActor looks for the
    /// actor whose Order is this count plus one, and the date calculation sums their moves.
    /// </summary>
    public List<JournalistLine> LockedLines = new List<JournalistLine>();

    /// <summary>
    /// Set by ActorActivate. Its Order is compared with LiveActors.Count to detect the last actor.
    /// </summary>
    public JournalistActor CurrentActor;

    public SpriteRenderer ActorIndicator;

    /// <summary>
    /// Where the idle pen rests for the current actor. DoRetraction puts the pen back here once the
    /// line is gone.
    /// </summary>
    private Vector3 CurrentActorPenStartPosition;

    /// <summary>
    /// Set in Init. Its snapshot list is read by the date calculation, and it hands out and drops
    /// tentative states.
    /// </summary>
    public JournalistSnapshotController SnapshotController;

    /// <summary>
    /// Holds every loaded actor except the one with identity "JonesSpecial". Its count is taken as
    /// the Order of the last actor, which decides when proximity blotches must be complete.
    /// </summary>
    public List<JournalistActor> LiveActors = new List<JournalistActor>();

    /// <summary>
    /// Holds all spawned board pieces except level lines. Per-square lookups (GetPiecesOnTile,
    /// CanOccupy, lock-in checks) scan this list linearly by definition coordinates.
    /// </summary>
    public List<JournalistLivePieceBase> LivePieces = new List<JournalistLivePieceBase>();

    /// <summary>
    /// Level lines are kept here and not in LivePieces, so tile lookups never return them. They are
    /// handled through IsLive and OccupiesSquare instead.
    /// </summary>
    public List<JournalistLine> LevelLines = new List<JournalistLine>();

    /// <summary>
    /// The line being drawn, or null when nothing is being drawn. It is nulled on lock-in, on
    /// neutral erasure and at the end of retraction.
    /// </summary>
    public JournalistLine LiveLine;


    /// <summary>
    /// The blotch the current actor starts from. Its definition coordinates give the first square
    /// of every new line.
    /// </summary>
    public JournalistBlotch LiveSource;

    public Vector3 LiveInitialTouchOffset;

    public GameObject LiveLineActor;

    public GameObject VirtualCursor;

    public Vector3 LastGoodVirtualCursorPosition;

    public Vector2 TouchStartPosition;

    /// <summary>
    /// Reset to zero on touch start and whenever SeekLiveLineToPoint changes the head square.
    /// </summary>
    public Vector3 TouchDelta;

    //a visible? hint, green or red d'oh
    public GameObject HintActor;

    //attempting drawing stuff

    //where are we in the grid
    public JournalistSquare CurrentLineSquare;

    //what will happen if we move our PENS
    public JournalistStateSnapshot TentativeState;


    //hit testting basics
    public Vector3 WorldTouchStart;
    /// <summary>
    /// Starts high so the first Bump plays its sound. Update advances it and Bump resets it.
    /// </summary>
    private float timeSinceLastBumpSound = 99f;

    /// <summary>
    /// True while the cursor is camped on a square whose entry would cause failures. While it
    /// holds, MoveLine locks movement to one axis and only allows backing out.
    /// </summary>
    private bool InTentativeFailureState;


    //the maybe-failure-tile we're camping on right now eh
    private JournalistSquare TentativleyOccupiedSquare;
  
    //what squares can we search to try to drag
    public List<JournalistSquare> CurrentSquareNeighbours = new List<JournalistSquare>(4);

    /// <summary>
    /// Limits CanOccupy to spawning the tutorial prefab once per load. LoadPuzzle clears it.
    /// </summary>
    private bool TriggeredTutor1;


    /// <summary>
    /// The per-point weight used by Update; for example, a locked line of 41 points adds 0.41 to
    /// PuzzleTime.
    /// </summary>
    private float PuzzletimeStep = 0.01f;


    private float nextThresh = 0.1f;


    //erasure events (ie moves made after the last hate) dont properly go into calcing the date! we don't keep an authoritative count of moves. so have to work it out. 
    public int MovesThatHaveBeenErasedByNeutrals = 0;

    /// <summary>
    /// Friction curve handed to Fricter at the moment of a lock-in impact.
    /// </summary>
    public AnimationCurve LockinCurve;








    /// <summary>
    /// Maps a live-line square count to the level line a shredder nullified when the line reached
    /// that count. Stepping back past that count restores the line. ActorActivate clears the map
    /// whenever a new actor takes over.
    /// </summary>
    public Dictionary<int, JournalistLine> LevelLineNullificationTracker = new Dictionary<int, JournalistLine>();


    void Start()
    {
        Physics2D.autoSimulation = true;
    }

    /// <summary>
    /// Rebuilds PuzzleTime each frame from the point counts of all lines, and advances the
    /// bump-sound cooldown that Bump reads.
    /// </summary>
    void Update()
    {

        PuzzleTime = 0;

        timeSinceLastBumpSound += Time.deltaTime;

        foreach(JournalistLine line in LockedLines)
        {
            PuzzleTime += line.ChildPoints.Count * PuzzletimeStep;
        }

        if(LiveLine != null)
        {
            foreach(Vector3 vec in LiveLine.ChildPoints)
            {
                PuzzleTime += PuzzletimeStep;
            }
        }
        

    }

    /// <summary>
    /// Fills dependencies before fetching and initialising the snapshot controller, and does both
    /// before base.Init runs.
    /// </summary>
    public override void Init()
    {
        FindObjectOfType<PuzzleControllerDependencyProvider>().FillMeUp(this);
        SnapshotController = JournalistSnapshotController.Get();
        SnapshotController.Init();

        base.Init();
    }

    /// <summary>
    /// Uses an as-cast, so this returns null if the current definition is of another type.
    /// </summary>
    public JournalistPuzzleDefinition GetDefinition()
    {
        return CurrentPuzzleDefinition as JournalistPuzzleDefinition;
    }

    /// <summary>
    /// Clears all per-puzzle state before base.LoadPuzzle runs, so nothing from the previous puzzle
    /// leaks into the animate-in coroutine that does the actual building.
    /// </summary>
    public override void LoadPuzzle(bool fast = false) {

        //reinit 1
        MovesThatHaveBeenErasedByNeutrals = 0;
        TriggeredTutor1 = false;
        AllSystemsGo = false;
        LiveActors.Clear();
        LivePieces.Clear();
        LockedLines.Clear();
        LevelLines = new List<JournalistLine>();
        LiveLine = null;
        CurrentLineSquare = null;
        CurrentSquareNeighbours.Clear();

        base.LoadPuzzle(fast);
        // Shows the scroller's parent. ProcessVictory hides it again after a win.
        JournHSS.transform.parent.gameObject.SetActive(true);


		// A fresh cursor object for each load. It has only a transform and is only ever moved.
		VirtualCursor = new GameObject("VirtualCursor");

        StartCoroutine( DoPuzzleAnimateIn());
    }

    /// <summary>
    /// Builds the puzzle in a fixed order: paper, squares, pieces, actors, level lines, then the
    /// start snapshot, pen and first actor. The order matters because pieces are parented to
    /// squares taken from PuzzleSquareGrid, actor homes are found in LivePieces, and
    /// PrepareNextActor calls into ThePen.
    /// </summary>
    private IEnumerator DoPuzzleAnimateIn()
    {

        // Makes the first ActorActivate of this load use the pulsing pen entrance.
        DoneInitialPenBump = false; //hasnt done it this level tho this session..

        LivePuzzleBase = GameObject.Instantiate(JournalistBossMan.Get().UpliftPuzzleBase);
        LivePuzzleBase.transform.parent = PuzzleParent;
        LivePuzzleBase.transform.localPosition = Vector3.zero;
        // Zeroes the position first, then raises the paper to a local Y of 0.28.
        LivePuzzleBase.transform.SetLocalY(0.28f);
        // The sprites stay hidden until DoFadeIn runs after the first short wait.
        LivePuzzleBase.HideSprites();


        // For puzzle index 14 and up (19 yes, 20 and 21 no), shifts the paper name sprite right by
        // 0.6 and swaps in a different logo sprite.
        if (IsRedModePlusOne())
        {
            LivePuzzleBase.PaperNameSprite.transform.Translate(0.6f, 0f,0f);
            LivePuzzleBase.PaperNameSprite.sprite = SpriteLocator.Get().GetSpriteByName("DailyHateLogo");
        }

        
        // The headline is set through its localisation term rather than as raw text.
        LivePuzzleBase.HeadlineText.GetComponent<I2.Loc.Localize>().Term = GetDefinition().PaperHeadline;

        // Seeds LastDate with the paper date. With no moves yet the first computed date equals it,
        // so no old-date ghost appears at start.
        LastDate = GetDefinition().PaperDate;


        

        yield return new WaitForSeconds(0.1f);

        LivePuzzleBase.DoFadeIn();
        // Squares must come first, because LoadPieces parents every piece to a square from
        // PuzzleSquareGrid.
        yield return StartCoroutine(LoadSquares(GetDefinition().GridTiles));
        yield return StartCoroutine(LoadPieces(GetDefinition().PuzzlePieces));

        yield return new WaitForSeconds(0.3f);
        // Actors must come after pieces, because each actor's home is looked up in LivePieces.
        yield return StartCoroutine(LoadActors(GetDefinition().Actors));

       

        yield return new WaitForSeconds(1f);


        // Tweens the whole board 1.2 units up relative to where it is. ProcessVictory translates
        // it back down by the same amount.
        PuzzleParent.transform.DOMove(Vector3.up * 1.2f, 0.3f).SetRelative();
 
        yield return new WaitForSeconds(1f);

        if (LevelLines.Count > 0)
        {
            yield return new WaitForSeconds(0.2f);
            // Yielding 0 waits one extra frame before the level lines initialise.
            yield return 0;
            foreach (JournalistLine levelLine in LevelLines)
            {
                levelLine.LevelLineInit();
            }

            yield return new WaitForSeconds(0.3f);

        }

        



        

        // The first snapshot added. It is the state undo returns to before any line is drawn.
        JournalistStateSnapshot startState = CreateStateSnapshot();
        SnapshotController.AddNewState(startState);

        startState.SnapshotName = "StartState";

        UpdateDateText();

        SnapshotController.InitialFadeIn();

        
        // The pen must exist before PrepareNextActor, which calls ThePen.Init.
        ThePen = GameObject.Instantiate(JournalistBossMan.Get().JournalistPen);
        ThePen.transform.parent = PuzzleParent;

        //start intro of player game play

        PrepareNextActor();

        yield return new WaitForSeconds(0.5f);
        // From this point SwitchCurrentLineSquare also updates piece progress, shredders and level
        // lines. Before it, steps only extend the line.
        AllSystemsGo = true;


        //put us back to solving mode
        TransitionToSolving();

        if(GetDefinition().PuzzleIndex < 17)
            InputDefender.Get().LowerTotalBlock();

    }

    /// <summary>
    /// Recomputes the world date from move counts and writes it into the snapshot controller's
    /// indicator head. If the date moved forward, it first clones the indicator with its old text
    /// and removes the JournalistPipFader component from the clone. It then floats the clone 0.3
    /// units up while fading it over 0.9 s and destroys it after 2 s, so the old date drifts away.
    /// If the date did not advance, the text is simply replaced.
    /// </summary>
    private void UpdateDateText(bool increment = true)
    {
        JournalistPipFader indicatorHead = SnapshotController.GetIndicatorHead();


        //call to update the TIME texts

        //add date.
        DateTime theNewTime = GetCurrentWorldDate();
        if (theNewTime > LastDate)
        {
            LastDate = theNewTime;


            JournalistPipFader PipParent = GameObject.Instantiate(indicatorHead);
            var TempObject = PipParent.gameObject;
            TextMeshProUGUI tmp = PipParent.TheText;

            // Destroying the component removes only the JournalistPipFader script from the clone.
            // The GameObject and its text remain.
            Destroy(PipParent);
            TempObject.name = "TempClone";



            TempObject.transform.SetParent(indicatorHead.transform.parent);
            // Nudges the ghost 0.01 along z so it sits just off the live indicator.
            TempObject.transform.position = indicatorHead.transform.position + new Vector3(0, 0, 0.01f);
            TempObject.transform.localScale = Vector3.one;
            // Reparented to the world-space canvas so it moves on its own, not with the
            // indicator's parent.
            TempObject.transform.SetParent(WorldSpaceCanvas.transform);

            // The clone still holds the old date, because the new text is written to the indicator
            // only after this block.
            tmp.SetText(tmp.text);
            tmp.SetA(1);

            TempObject.transform.DOMove(Vector3.up * 0.3f, 1f).SetRelative();
            tmp.DOFade(0f, 0.9f);

            Destroy(TempObject.gameObject, 2f);







        }


        String niceDate;

        // English shows day, abbreviated month and year. Every other language uses a numeric
        // day-month-year pattern joined with dashes.
        if(I2.Loc.LocalizationManager.CurrentLanguage == "English") 
        {
            niceDate = string.Format("{0:d MMM yyyy}", theNewTime);
        } 
        else{
            niceDate = string.Format("{0:dd-MM-yyyy}", theNewTime);
        }

        indicatorHead.TheText.SetText(niceDate);

  


    }

    System.Globalization.CultureInfo GetCulture()
    {
        Debug.Log("code is " + I2.Loc.LocalizationManager.CurrentCulture);
        return I2.Loc.LocalizationManager.CurrentCulture;
    }

    /// <summary>
    /// Computes the date as PaperDate plus DaysPerMove times the move count. Moves are (squares −
    /// 1) for each locked line, the full square count of the live line, and any moves stored on
    /// snapshots because a neutral erased them. Example: a locked line of 4 squares (3), a live
    /// line of 3 squares (3) and a snapshot holding 2 erased moves give 8 moves, so with
    /// DaysPerMove 1 the date is 8 days after PaperDate.
    /// </summary>
    private DateTime GetCurrentWorldDate()
    {
        DateTime startDate = GetDefinition().PaperDate;

        Debug.Log("start date is " + GetDefinition().PaperDate);

        int totalMoveCount = 0;

        foreach(JournalistLine tline in LockedLines)
        {
            Debug.Log("locked add");
            totalMoveCount += (tline.SquaresInLine.Count-1);
        }

        if(LiveLine != null)
        {
            Debug.Log("live add");
            // The live line counts one more than a locked line of equal length, so a live line
            // holding only its start square already counts as one move.
            totalMoveCount += (LiveLine.SquaresInLine.Count-1)+1;
        }

        // A neutral lock-in removes its line, so its moves survive only as counts on snapshots.
        // Summing over the current snapshot list brings them back into the date.
        List<JournalistSnapshotIndicator> snapshotsInPlay = SnapshotController.CurrentSnapshotList;

        foreach(JournalistSnapshotIndicator si in snapshotsInPlay)
        {
            Debug.Log("got a Neutral with " + si.TheSnapshot.MovesThatHaveHappenedButBeenRemovedByNeutrals);
            totalMoveCount += si.TheSnapshot.MovesThatHaveHappenedButBeenRemovedByNeutrals;
        }

        Debug.Log("tot moves is " + totalMoveCount);

        return startDate.AddDays(GetDefinition().DaysPerMove * totalMoveCount);
    }

    //get all the tile carrier items from the def and fire them up
    public IEnumerator LoadSquares(JournalistBaseTileType[,] gridTiles)
    {
        //these come in flipped
        PuzzleSquareGrid = new JournalistSquare[6, 5];
        // Fills a grid indexed [x, y] with x from 0 to 5 and y from 0 to 4, reading tiles from the
        // current definition. UpdateNeighbours and the grid lookups throughout rely on these
        // bounds.
        for (int x = 0; x < 6; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                JournalistBaseTileType squareID = GetDefinition().GridTiles[x, y];
                JournalistSquare newJSquare = GameObject.Instantiate(JournalistBossMan.Get().JournalistSquarePrefab);
                newJSquare.transform.parent = PuzzleParent;


                // Example: square (2, 3) lands at x = −2.415 + 0.96 × 2 = −0.495 and y = −1.835 +
                // 0.96 × 3 = 1.045, in PuzzleParent's local space.
                float xPos = GridOrigin.x + TileSize * x;
                float yPos = GridOrigin.y + TileSize * y;

                newJSquare.transform.localPosition = new Vector3(xPos, yPos, 0);
                newJSquare.transform.localScale = Vector3.one;
                newJSquare.X = x;
                newJSquare.Y = y;
                newJSquare.identity = squareID;
                newJSquare.name = "JournoPuzzleSquare@ " + x + " , " + y;

                // Only Closed tiles display as closed; every other tile type shows open. CanOccupy
                // likewise rejects only the Closed type.
                if (squareID == JournalistBaseTileType.Closed)
                {
                    newJSquare.DisplayAsClosed();
                }
                else
                {
                    newJSquare.DisplayAsOpen();
                }


                PuzzleSquareGrid[x, y] = newJSquare;

            }
        }

        // All squares are created in the same frame; nothing here waits.
        yield break;

    }

    /// <summary>
    /// Same formula as LoadSquares, in PuzzleParent's local space. There is no bounds check, so any
    /// integers map onto the tile lattice.
    /// </summary>
    public Vector3 GetPositionForGridLoc(int x, int y)
    {

        float xPos = GridOrigin.x + TileSize * x;
        float yPos = GridOrigin.y + TileSize * y;

        return new Vector3(xPos, yPos, 0);
    
    }

   /// <summary>
   /// Finds the actor whose Order equals the number of locked lines plus one and hands it the pen.
   /// For example, with two locked lines it looks for Order 3. Only blotches with an occupier are
   /// searched, and the first match wins.
   /// </summary>
   private void PrepareNextActor()
    {

        int actorEndState = 1;
        // An empty or null list gives 1, which selects the first actor.
        if (LockedLines != null && LockedLines.Count > 0)
        {
           actorEndState = LockedLines.Count + 1; 
        }


        foreach (JournalistLivePieceBase livePiece in LivePieces)
        {
            JournalistBlotch castedBlotch = livePiece as JournalistBlotch;
            if (castedBlotch == null) { continue; }

            if(castedBlotch.Occupier != null)
            {
                if(castedBlotch.Occupier.Definition.Order == actorEndState)
                {
                    ThePen.Init(castedBlotch.Occupier);
                    
                    ActorActivate(castedBlotch,true);
                    return;
                }
            }
            
        }

        // Reached when no blotch holds an actor with the wanted Order.
        throw new Exception("Couldnt find actor with index " + actorEndState);

    }

        


    /// <summary>
    /// Makes the blotch's occupier the current actor and clears the level-line nullification record
    /// from the previous line. It also lowers the input block and places the pen near the home
    /// square. The pen goes at (−2, −4.8), plus 0.3 up in landscape, plus (xLoc × 0.8, yLoc ×
    /// 0.58). A home at (3, 2) in portrait gives (0.4, −3.64).
    /// </summary>
    private void ActorActivate(JournalistBlotch actorHome, bool animate)
    {

        CurrentActor = actorHome.Occupier;
        LiveSource = actorHome;

        LevelLineNullificationTracker.Clear();

        InputDefender.Get().LowerTotalBlock();

        Vector3 penOffsetCorrection = new Vector3(-2f, -4.8f, 0f);
        if (CameraLoader.Get().IsLandscape())
        {
            penOffsetCorrection += Vector3.up * 0.3f;
        }


        CurrentActorPenStartPosition = penOffsetCorrection + new Vector3(actorHome.definition.xLoc * 0.8f, actorHome.definition.yLoc * 0.58f, 0f);
        ThePen.transform.position = CurrentActorPenStartPosition;



        // The first activation after a load pulses the pen; later activations use the lighter
        // scale-only entrance.
        if (!DoneInitialPenBump)
        {
            ThePen.FadeInWithPulse();
            DoneInitialPenBump = true;
        }
        else
        {
            
            ThePen.FadeInOnlyScaleShenanigans();
        }

    }

    
     /// <summary>
     /// Spawns a portrait sprite for each actor definition, attaches a JournalistActor, and seats
     /// it on the piece whose autoID is the identity followed by "Start". Actors appear 0.1 s
     /// apart. This must run after LoadPieces, since homes are found by scanning LivePieces.
     /// </summary>
     private IEnumerator LoadActors(List<JournalistActorDefinition> actorDefinitions)
    {
        foreach (JournalistActorDefinition actorDef in actorDefinitions)
        {
            SpriteRenderer actorSprite = GameObject.Instantiate(BossMan.Get().BasicSprite);
            JournalistActor ja = actorSprite.gameObject.AddComponent<JournalistActor>();
            ja.MySprite = actorSprite;
            ja.Definition = actorDef;

            actorSprite.sprite = SpriteLocator.Get().GetSpriteByName(actorDef.Identity+"Portrait");
            actorSprite.name = actorDef.Identity;
            actorSprite.transform.parent = PuzzleParent;
            actorSprite.transform.localScale = Vector3.one * 2f;

            JournalistLivePieceBase actorHome = null;
            string homeName = actorDef.Identity + "Start";

            Debug.Log("searching for home: " + homeName);

        

            // The scan does not stop at a match, so when several pieces share the autoID the last
            // one wins.
            foreach (JournalistLivePieceBase livePBase in LivePieces)
            {
               
                
                if (livePBase.definition.autoID == homeName)
                {
                    actorHome = livePBase;
                }
                
            }

            if(actorHome == null)
            {
                Debug.LogError("Couldnt find home \"" + homeName + "\" for " + actorDef.Identity);
            }

            // This actor is still seated on its home but is left out of LiveActors. It therefore
            // does not count toward LiveActors.Count, and ResetToSnapshot's actor loop does not
            // move it.
            if(ja.Definition.Identity != "JonesSpecial") //dont include jones in daily actor shenanigans
                LiveActors.Add(ja);

            (actorHome as JournalistBlotch).Occupier = ja;
            // The portrait takes the home's world position, on the photograph-pieces sorting layer
            // at order 50.
            actorSprite.transform.position = actorHome.transform.position;
            actorSprite.sortingLayerID = SortingLayer.NameToID("PuzzlePhotographPieces");
            actorSprite.sortingOrder = 50;

            yield return new WaitForSeconds(0.1f);


        }


        yield break;
    }

    /// <summary>
    /// Builds each piece from its definition 0.1 s apart after a 0.4 s lead-in, choosing the prefab
    /// and entry effect by piece type. Board pieces go into LivePieces; level lines go only into
    /// LevelLines. Piece types not listed in the switch produce nothing. PuzzleSquareGrid must
    /// already be filled, because CreateAndPlace indexes it.
    /// </summary>
    private IEnumerator LoadPieces(List<JournalistPuzzlePieceDefinition> puzzlePieces)
    {
        yield return new WaitForSeconds(0.4f);
        foreach (JournalistPuzzlePieceDefinition pieceToBuild in puzzlePieces)
        {
            yield return new WaitForSeconds(0.1f);


            //think if I wasnt so tired and stupid I could use an abstract creator
            switch (pieceToBuild.identity)
            {

                case JournalistPieceType.GreenBlotch:
                case JournalistPieceType.RedBlotch:
                case JournalistPieceType.NeutralBlotch:


                    {
                        JournalistBlotch blotch = CreateAndPlace<JournalistBlotch>(JournalistBossMan.Get().JournalistBlotchPrefab.gameObject, pieceToBuild);
                        blotch.InitTo(pieceToBuild);
                        // Unity's integer Random.Range excludes its upper bound, so the suffix
                        // runs from 1 to 99,999.
                        blotch.gameObject.name = "JB" + UnityEngine.Random.Range(1,100000);

                        BlotchPunchyFade(blotch);


                        LivePieces.Add(blotch);
                        break;
                    }

                case JournalistPieceType.RedProximityBlotch:
                case JournalistPieceType.GreenProximityBlotch:
                    {
                        JournalistProximityBlotch prox = CreateAndPlace<JournalistProximityBlotch>(JournalistBossMan.Get().JournalistProximtyBlotchPrefab.gameObject, pieceToBuild);
                        prox.InitTo(pieceToBuild);
                        PunchyFade(prox.gameObject);


                        LivePieces.Add(prox);
                        break;

                    }
                 case JournalistPieceType.Activator:
                    {
                        JournalistActivator activator = CreateAndPlace<JournalistActivator>(JournalistBossMan.Get().JournalistActivatorPrefab.gameObject, pieceToBuild);
                        activator.InitTo(pieceToBuild);
                        PunchyFade(activator.gameObject);


                        LivePieces.Add(activator);
                        break;


                    }
                case JournalistPieceType.StaticGeom:
                    {
                        JournalistStaticGeom sgeom = CreateAndPlace<JournalistStaticGeom>(JournalistBossMan.Get().StaticGeom.gameObject, pieceToBuild);
                        sgeom.InitTo(pieceToBuild);
                        PunchyFade(sgeom.gameObject);


                        LivePieces.Add(sgeom);
                        break;
                    }
                
                case JournalistPieceType.Shredder:
                    {
                        JournalistShredder shredder = CreateAndPlace<JournalistShredder>(JournalistBossMan.Get().ShredderPrefab.gameObject, pieceToBuild);
                        // Shredders fade in without the scale punch and use their own sound clip.
                        JustFade(shredder.gameObject, "EraserAppear");
                        shredder.InitTo(pieceToBuild);
                        

                        LivePieces.Add(shredder);


                        break;




                    }
                case JournalistPieceType.LevelLine:
                    {

                        JournalistLine JourLine= GameObject.Instantiate(JournalistBossMan.Get().JournalistLinePrefab);
                        JourLine.transform.parent = PuzzleParent.transform;
                        // Level lines are not placed on a square. The definition is cast to a
                        // level-line definition, and the cast gives null for any other type.
                        JourLine.InitToFresh(false, pieceToBuild as JournalistLevelLineDefinition);

                        LevelLines.Add(JourLine);
                        break;
                    }
            
            }

        }

        yield return new WaitForSeconds(0.1f);

        yield break;
    }

    /// <summary>
    /// Instantiates the prefab, parents it to the square at the definition's (xLoc, yLoc) and
    /// zeroes its local position so it sits on that square's centre. It then returns the object's
    /// component of type T. The first parenting to PuzzleParent is replaced straight away by the
    /// square.
    /// </summary>
    private T CreateAndPlace<T>(GameObject prefab, JournalistPuzzlePieceDefinition pieceDefinition)
    {

        GameObject newPiece = GameObject.Instantiate(prefab);
        newPiece.transform.parent = PuzzleParent.transform;

        JournalistSquare targetLocation = PuzzleSquareGrid[pieceDefinition.xLoc, pieceDefinition.yLoc];
        newPiece.transform.parent = targetLocation.transform;
        newPiece.transform.localPosition = Vector3.zero;

        return newPiece.GetComponent<T>();

    }

    /// <summary>
    /// Entry effect. Each child sprite's alpha goes from 0 back to its original value over 0.3 s.
    /// The object scales from 0.01 back to its original x and y (z set to 0.5) with an overshooting
    /// OutBack ease. The original alpha and scale are read before being overwritten, so the tweens
    /// end at the prefab's values.
    /// </summary>
    void PunchyFade(GameObject gameObjectToFade)
    {

        SpriteRenderer[] Sprites = gameObjectToFade.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer sr in Sprites)
        {
            float oldVal = sr.color.a;
            sr.SetA(0);
            sr.DOFade(oldVal, 0.3f);
        }

        Jukebox.Get().Play("QuietDeeperClick", SoundType.SoundEffect, 1f);

        float xScale = gameObjectToFade.transform.localScale.x;
        float yScale = gameObjectToFade.transform.localScale.y;

        gameObjectToFade.transform.localScale = Vector3.one * 0.01f;
        gameObjectToFade.transform.DOScale(new Vector3(xScale, yScale, 0.5f), 0.3f).SetEase(Ease.OutBack);

    }

    /// <summary>
    /// Same effect as PunchyFade, except it plays the ink sound chosen by the blotch's identity
    /// instead of a fixed click.
    /// </summary>
    void BlotchPunchyFade(JournalistBlotch gameObjectToFade)
    {

        SpriteRenderer[] Sprites = gameObjectToFade.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in Sprites)
        {
            float oldVal = sr.color.a;
            sr.SetA(0);
            sr.DOFade(oldVal, 0.3f);
        }

        JournalistJukebox.Get().PlayInk(gameObjectToFade.identity);

        float xScale = gameObjectToFade.transform.localScale.x;
        float yScale = gameObjectToFade.transform.localScale.y;

        gameObjectToFade.transform.localScale = Vector3.one * 0.01f;
        gameObjectToFade.transform.DOScale(new Vector3(xScale, yScale, 0.5f), 0.3f).SetEase(Ease.OutBack);

    }

    /// <summary>
    /// Alpha-only version of the entry effect: no scale punch, and the caller chooses the sound
    /// clip.
    /// </summary>
    void JustFade(GameObject gameObjectToFade, string clip = "QuietDeeperClick")
    {

        SpriteRenderer[] Sprites = gameObjectToFade.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in Sprites)
        {
            float oldVal = sr.color.a;
            sr.SetA(0);
            sr.DOFade(oldVal, 0.3f);
        }

        Jukebox.Get().Play(clip, SoundType.SoundEffect, 1f);

    }




    private IEnumerator FakeComplete()
    {
        yield break;
    }

    /// <summary>
    /// Starts a new attempt. Only a touch within 2 world units of the pen's spot sprite counts;
    /// farther touches just play a reminder. It replaces any leftover live line, opens a tentative
    /// snapshot, seeds the line with the source square and a point at the source, and parks the
    /// virtual cursor there. Drawing therefore begins at the actor's home wherever the finger
    /// lands.
    /// </summary>
    public override void Filtered_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
    {

        //if we're touching down on y an area where the pen isnt
        //remind the player that the pen matters

        if (Vector3.Distance(ThePen.SpotSprite.transform.position, gesture.GetTouchToWorldPoint(100f)) > 2f)
        {

            ThePen.Reminder();
            return;
        }else{
            Debug.Log("noremind");
        }



        TouchStartPosition = gesture.position;
        TouchDelta = Vector3.zero;

        if (LiveLine != null)
        {
            LiveLine.KillMe();
            LiveLine = null;
        }

        LiveLine = GameObject.Instantiate(JournalistBossMan.Get().JournalistLinePrefab);
        LiveLine.transform.parent = PuzzleParent;
        LiveLine.InitToFresh(IsRedMode(), null);

        Debug.Log("creating new tentative in the snapshot controller");
        TentativeState = SnapshotController.AddNewTentativeState();
        // A label made of a random number and the snapshot list count. In this class it is only
        // written to logs.
        TentativeState.SnapshotName = string.Empty + UnityEngine.Random.Range(1, 100000) + "--" + SnapshotController.CurrentSnapshotList.Count;
        // Resets LastDate to the computed date before UpdateDateText recomputes it, so starting a
        // touch does not spawn the floating old-date ghost.
        LastDate = GetCurrentWorldDate();
        UpdateDateText();


        //how do we create a line anyway..
        CurrentLineSquare = PuzzleSquareGrid[LiveSource.definition.xLoc, LiveSource.definition.yLoc];
        LiveLine.SquaresInLine.Clear();
        LiveLine.SquaresInLine.Add(CurrentLineSquare);
        // The world-space anchor that MoveLine measures each frame's delta from. MoveLine moves it
        // forward on every call.
        WorldTouchStart = gesture.GetTouchToWorldPoint(90);

        UpdateNeighbours();

        LiveLineActor = CurrentActor.gameObject;


        // Hides the OS cursor on desktop while drawing. CheckVictory and DoRetraction show it
        // again.
        if(!Application.isMobilePlatform)
            Cursor.visible = false;

        //virtual position is always actor home
        Vector3 virtualCursorStartPos = LiveSource.transform.position;

        VirtualCursor.transform.position = virtualCursorStartPos;
        LastGoodVirtualCursorPosition = virtualCursorStartPos;

        LiveLine.AddPoint(virtualCursorStartPos);


        //remove current indicator
        if (ActorIndicator != null)
        {
            ActorIndicator.DOKill();
            // The old indicator grows by 20% and fades over 0.2 s, and its object is destroyed a
            // second later.
            ActorIndicator.transform.DOScale(ActorIndicator.transform.localScale * 1.2f, 0.3f);
            ActorIndicator.DOFade(0f, 0.2f);

            Destroy(ActorIndicator.gameObject, 1f);


            ActorIndicator = null;
        }

        Jukebox.Get().Play("ballpoint_pen_engage_03", SoundType.SoundEffect,1f);

        ThePen.FadeAwayForTouchdown();





    }

    /// <summary>
    /// Rebuilds the orthogonal neighbours of CurrentLineSquare within the 6 by 5 grid, in the order
    /// left, right, down, up. A corner such as (0, 0) gets two entries, an edge square three and an
    /// interior square four. This must run after every change of CurrentLineSquare, because
    /// MoveLine and GetClosestSquareToActor consider only these squares.
    /// </summary>
    private void UpdateNeighbours()
    {
        
            CurrentSquareNeighbours.Clear();
            if (CurrentLineSquare.X > 0)
            {

                CurrentSquareNeighbours.Add(PuzzleSquareGrid[CurrentLineSquare.X-1, CurrentLineSquare.Y]);
            }

            if (CurrentLineSquare.X < 5)
            {

                CurrentSquareNeighbours.Add(PuzzleSquareGrid[CurrentLineSquare.X+1, CurrentLineSquare.Y]);
            }


            if (CurrentLineSquare.Y > 0)
            {

                CurrentSquareNeighbours.Add(PuzzleSquareGrid[CurrentLineSquare.X, CurrentLineSquare.Y-1]);
            }

            if (CurrentLineSquare.Y < 4)
            {

                CurrentSquareNeighbours.Add(PuzzleSquareGrid[CurrentLineSquare.X, CurrentLineSquare.Y+1]);
            }



    }

    /// <summary>
    /// Touch handler that does nothing when there is no source or no live line (for example after a
    /// lock-in nulled it), or when the line reports it is full.
    /// </summary>
    public override void Filtered_Touchdown(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (LiveSource == null || LiveLine == null)
        {
            return;
        }


        if (LiveLine.IsFull())
        {
            return;
        }

      
       NewLiveLineSeek(gesture);
    }

    /// <summary>
    /// Moves the line, then refreshes each shredder's visuals so they reflect the line's new state.
    /// </summary>
    private void NewLiveLineSeek(Gesture gesture)
    {
        MoveLine(gesture);

        foreach (JournalistLivePieceBase livePiece in LivePieces)
        {
            if (livePiece is JournalistShredder)
            {
                (livePiece as JournalistShredder).VisualUpdate();
            }
        }
    }

       /// <summary>
       /// The core of drawing. The cursor moves by the finger's world delta, scaled per axis, and
       /// must stay inside the paper bounds; then the nearest of the current square and its
       /// neighbours is picked. Stepping onto the previous square pops it. Stepping onto an
       /// occupiable square either advances the line or, if failures would follow, enters a
       /// tentative failure state that pins the cursor there until the player backs out.
       /// </summary>
       void MoveLine(Gesture gesture)
    {

        Vector3 lastPosition= VirtualCursor.transform.position;

        // On desktop a 1-unit finger move moves the cursor 0.9 horizontally and 1.1 vertically. On
        // mobile both factors are multiplied by 1.3, giving 1.17 and 1.43.
        float xDivisor = 0.9f;
        float yDivisor = 1.1f;
        if (Application.isMobilePlatform)
        {
            xDivisor *= 1.3f;
            yDivisor *= 1.3f;
        }

        //make sure to damp whatever else we alter to keep it in line with hit tests
        //figure out our delta in the world
        Vector3 worldMatchEndPoint = gesture.GetTouchToWorldPoint(gesture.position);
        Vector3 worldtouchDelta = worldMatchEndPoint - WorldTouchStart;
        // The anchor moves to the current point on each call, so each call applies only the delta
        // since the previous one.
        WorldTouchStart = worldMatchEndPoint;


        JournalistJukebox.Get().BoostPen(gesture.deltaPosition.magnitude*0.1f);

        // While pinned, the axis across the failure square's direction is frozen. A failure square
        // in another column freezes y and one in another row freezes x, so the cursor can only
        // slide along the line between the two squares.
        if (InTentativeFailureState)		
        {
            if(TentativleyOccupiedSquare.X != CurrentLineSquare.X)
            {
                yDivisor = 0f;
            }

            if( TentativleyOccupiedSquare.Y != CurrentLineSquare.Y)
            {
                xDivisor = 0f;
            }

        }


        Vector3 adjustedDeltaWorldPoint = new Vector3(worldtouchDelta.x * xDivisor, worldtouchDelta.y * yDivisor);

        //the virtual cursor is the one that is actually moving
        Vector3 pointToCheck = VirtualCursor.transform.position + adjustedDeltaWorldPoint;
        VirtualCursor.transform.position = pointToCheck;
        // The pen follows the cursor only once it reports ReadyforMove.
        if (ThePen.ReadyforMove)
            ThePen.transform.position = VirtualCursor.transform.position;


        //return points of closest: head square, held back tail position

        //outside first
        if (VirtualCursor.transform.position.x > LivePuzzleBase.BoundsHelper.bounds.max.x ||
            VirtualCursor.transform.position.x < LivePuzzleBase.BoundsHelper.bounds.min.x ||
            VirtualCursor.transform.position.y > LivePuzzleBase.BoundsHelper.bounds.max.y ||
            VirtualCursor.transform.position.y < LivePuzzleBase.BoundsHelper.bounds.min.y)
        {
            // A move that would leave the paper bounds is undone as a whole rather than clamped
            // per axis.
            VirtualCursor.transform.position = lastPosition;
            return;

        }

        //between inside and over, choose closest in bounds square
        JournalistSquare closestSquare = CurrentLineSquare;
        // The comparison is strict, so ties keep the current square.
        float shortestMatchDistance = Vector3.Distance(closestSquare.transform.position, pointToCheck);
        foreach(JournalistSquare neighbourSquare in CurrentSquareNeighbours)
        {
            float dist = Vector3.Distance(neighbourSquare.transform.position, pointToCheck);
            
            if(dist < shortestMatchDistance)
            {
                shortestMatchDistance = dist;
                closestSquare = neighbourSquare;
            }
           
        }


        if (InTentativeFailureState)
        {
            

            //insta revert if we're hitting ourselves
            if(closestSquare == CurrentLineSquare)
            {

                BackoutTentativeFailureTo(closestSquare);

                return;
            }
            else
            {
                //determine closest point by delta IF we're going in a tentative move

                float last = Vector3.Distance(lastPosition, CurrentLineSquare.transform.position);
                float now = Vector3.Distance(VirtualCursor.transform.position, CurrentLineSquare.transform.position);

                // Any other movement is kept only if it brings the cursor closer to the current
                // square. Movement away is reverted, so the cursor cannot push further into the
                // failure.
                if (now > last)
                {
                    VirtualCursor.transform.position = lastPosition;
                    ThePen.transform.position = lastPosition;
                    return;
                }
                else
                {
                    return;
                }
            }
        }

        // An alias, not a copy, so RemoveAt below edits the live line's own list.
        List<JournalistSquare> linesSquares = LiveLine.SquaresInLine;

        //if we're going to a new square
        if (closestSquare != CurrentLineSquare)
        {



            //we're going back a square - pop our last square
            if (linesSquares.Count > 1 && linesSquares[linesSquares.Count - 2] == closestSquare)
            {
                // This call must come before RemoveAt. Its level-line restore compares tracker
                // keys with the square count minus one, which relies on the vacated square still
                // being counted. For example, a line nullified when the count became 5 is restored
                // here while the count is still 5.
                SwitchCurrentLineSquare(closestSquare, CurrentLineSquare, false);

                linesSquares.RemoveAt(linesSquares.Count - 1);

                VirtualCursor.transform.position = closestSquare.transform.position;
                // The cursor is already on the target square, so the nearest square equals
                // CurrentLineSquare and this call changes nothing further.
                SeekLiveLineToPoint(closestSquare.transform.position, true);
                LiveLine.RewindUntil(closestSquare.transform.position);
                UpdateDateText();
                InTentativeFailureState = false;

                return;
            }


            //make sure the square we want to occupy isnt invalid
            if (CanOccupy(closestSquare))
            {

                //check if any failures explode by hypothetically moving
                List<JournalistFailureHint> tentativeFailures = GetTentativeFailures(closestSquare);



                //are any of the hints actual breakage?
                if (tentativeFailures.Count == 0)
                {
                    //all good? LET US MOVE SLUGGER!
                    VirtualCursor.transform.position = closestSquare.transform.position;
                    // The cursor was snapped first because SeekLiveLineToPoint picks the new
                    // square from the cursor position. This call is what appends the square and
                    // runs its side effects, including a possible lock-in.
                    SeekLiveLineToPoint(closestSquare.transform.position, true);

                    //shot tell old bush the new line position
                    DoLinePoints(closestSquare.transform.position);

                    //you could consider also indicating failures here - for now we're just waiting for the 
                    //player to respond but maybe who visually communicate the state
                }
                else
                {

                  

                    // Stays true only if every hint lacks a main piece, meaning all come from live
                    // level lines on the target square. Such moves are blocked with a bump instead
                    // of entering the failure state.
                    bool allLevelLineStuff = true;

                    //if one of these fails isnt a level line, flash that puppy
                    foreach (JournalistFailureHint tf in tentativeFailures)
                    {
                        if (tf.MainFailure == null)
                        {
                            // Only level-line hints flash here; hints with a main piece are
                            // animated later by AnimateTentativeFailures.
                            FailFlashSquare(PuzzleSquareGrid[tf.AtSquare.X, tf.AtSquare.Y]);
                            

                        }else{



                            allLevelLineStuff = false;
                        }

                        
                    }


                    if (allLevelLineStuff)
                    {
                        Debug.Log("All failures are level line hits, bumping");
                        Bump(lastPosition);
                        return;

                    }

                    //stay still and show some red alert stuff
                    
                    Debug.Log("no good! raising tentative failure state");

                    // The cursor and drawn points advance into the failing square, but
                    // SquaresInLine and CurrentLineSquare do not, since SeekLiveLineToPoint is not
                    // called. BackoutTentativeFailureTo later rewinds those points.
                    TentativleyOccupiedSquare = closestSquare;
                    AnimateTentativeFailures(tentativeFailures);
                    InTentativeFailureState = true;
     
                    //stay still for now and show some red alert stuff
                    VirtualCursor.transform.position = closestSquare.transform.position;

                    //shot tell old bush the new line position
                    DoLinePoints(closestSquare.transform.position);


                }
            }
            else
            {
                Debug.Log("fallthrough");
                // Closed, blocked or already-used squares end up here and push the cursor back to
                // where it was before this call.
                Bump(lastPosition);
            }
        }
    }

    /// <summary>
    /// Puts the cursor back at the given point and plays the wall sound at most once per 0.25 s,
    /// using the cooldown that Update advances.
    /// </summary>
    private void Bump(Vector3 backTo)
    {

        if(timeSinceLastBumpSound > 0.25f)
        {
            Jukebox.Get().Play("WallHit", SoundType.SoundEffect, 1f);
            timeSinceLastBumpSound = 0f;
        }

        VirtualCursor.transform.position = backTo;

    }

    /// <summary>
    /// Rewinds the drawn points to the given square, which is the real head of the line, moves the
    /// cursor and pen there, and clears the failure visuals.
    /// </summary>
    private void BackoutTentativeFailureTo(JournalistSquare closestSquare)
    {

        LiveLine.RewindUntil(closestSquare.transform.position);
        VirtualCursor.transform.position = closestSquare.transform.position;
        ThePen.transform.position = closestSquare.transform.position;

                //erase any tenative stuff
        Debug.Log("The closest square is the real head - back out of failures state");
        ExitTentativeFailure();
    }

    /// <summary>
    /// Clears the flag, then tells the shredders, the live line and the locked lines to leave their
    /// tentative failure state.
    /// </summary>
    private void ExitTentativeFailure()
    {
        InTentativeFailureState = false;

        //tell actors
        foreach (JournalistLivePieceBase livePiece in LivePieces)
        {
            JournalistShredder shred = livePiece as JournalistShredder;

            if (shred != null)
            {
                shred.ExitTentativeFailureState();
            }

            LiveLine.ExitTentativeFailure();
            foreach (JournalistLine lockedLine in LockedLines)
            {
                lockedLine.ExitTentativeFailure();
            }

        }
    }


    /// <summary>
    /// Plays failure feedback for each hint, by the kind of its main piece. With no main piece it
    /// plays only the sound. A proximity blotch shakes and pops its HalfParent and flashes its
    /// square. A shredder is shown heading for its next square, which flashes, and the line it
    /// would hit is told to erase at that square.
    /// </summary>
    private void AnimateTentativeFailures(List<JournalistFailureHint> tentativeFailures)
    {
        foreach (JournalistFailureHint failure in tentativeFailures)
        {
            JournalistLivePieceBase failingActor = failure.MainFailure;

            if (failingActor == null)
            {
                Jukebox.Get().Play("Bummer", SoundType.SoundEffect, 1f);
            }else if(failingActor is JournalistProximityBlotch)
            {
                JournalistProximityBlotch prox = failingActor as JournalistProximityBlotch;

                Jukebox.Get().Play("Bummer", SoundType.SoundEffect, 1f);

                Vector3 idealPos = prox.HalfParent.transform.localPosition;
                
                // The punch can leave the HalfParent offset, so its local position is restored on
                // completion. Both tweens carry the id "RealHitTween" so they can be addressed
                // together.
                prox.HalfParent.transform.DOPunchPosition(Vector3.right*0.15f, 0.35f, 35, 1).OnComplete(()=>
                {
                    prox.HalfParent.transform.localPosition = idealPos;
                                        
                }).SetId("RealHitTween");




                prox.HalfParent.transform.DOPunchScale(Vector3.one * 1.5f, 0.1f, 0, 0f).SetEase(Ease.Linear).SetId("RealHitTween");
                FailFlashSquare(PuzzleSquareGrid[prox.definition.xLoc, prox.definition.yLoc]);

            }else if(failingActor is JournalistShredder)
            {
                JournalistShredder shredder = failingActor as JournalistShredder;

                //get where the shredder is tring to get to
                Tuple<int,int> shredderTarget = shredder.GetNextShredderLocation();

                // First and Second are used as the x and y grid indices of the shredder's next
                // square.
                Vector3 shredderTargetVector = PuzzleSquareGrid[shredderTarget.First, shredderTarget.Second].transform.position;

                shredder.EnterTentativeFailure(shredderTargetVector);

                Jukebox.Get().Play("Bummer", SoundType.SoundEffect, 1f);
                FailFlashSquare(PuzzleSquareGrid[shredderTarget.First, shredderTarget.Second]);


                // FailedLine is the line stored in the hint: the live line or a locked line.
                failure.FailedLine.EnterTentativeFailureAndEraseAt(shredderTarget);



            }

        }

    }

    private void FailFlashSquare(JournalistSquare journalistSquare)
    {
        journalistSquare.FailFlash();
    }

    /// <summary>
    /// Predicts, without changing anything, what entering the square would break. If the square
    /// would lock in the last actor at a non-neutral blotch, each incomplete proximity blotch is a
    /// failure. Each shredder whose next square is the target, a live-line square or a locked-line
    /// square gives a failure naming that line. Each live level line covering the square is a
    /// failure unless a shredder's next move erases it anyway. An empty list means a clean move;
    /// one cause can add several hints.
    /// </summary>
    private List<JournalistFailureHint> GetTentativeFailures(JournalistSquare closestSquare)
    {
        List<JournalistFailureHint> suggestedFailures = new List<JournalistFailureHint>();

        List<JournalistLine> linesThatGetPoppedByTentativeShredders = new List<JournalistLine>();




        //check the sink
  
        JournalistBlotch lockIn = CheckLockInForNewSquare(closestSquare);

        // With three live actors, only the actor with Order 3 triggers the proximity check.
        // Testing lockIn as a bool uses Unity's object conversion, which is false for null.
        if (lockIn && CurrentActor.Definition.Order == LiveActors.Count)
        {
            //we're a real locker innner! 
            if(lockIn.identity != JournalistPieceType.NeutralBlotch)
            {

                Debug.Log("last actor..");
                //if our final sink is decidedly right, check the proxies!!!

                foreach (JournalistLivePieceBase livePiece in LivePieces)
                {
                    Debug.Log("checking live peice: " + livePiece.name);
                    JournalistProximityBlotch castedProx = livePiece as JournalistProximityBlotch;
                    if (castedProx != null)
                    {
                        Debug.Log("yeah got a prox");
                        if (castedProx.IsComplete() == false)
                        {
                            suggestedFailures.Add(new JournalistFailureHint(castedProx, null, closestSquare));

        
                        }


                    }
                }

            }

    

        }




        //does it explode anything?
        foreach (JournalistLivePieceBase livePiece in LivePieces)
        {
            JournalistShredder castedShredder = livePiece as JournalistShredder;


            if(castedShredder != null)
            {

                Tuple<int, int> shredTarget = castedShredder.GetNextShredderLocation();

                if(closestSquare.X == shredTarget.First && closestSquare.Y == shredTarget.Second)
                {
                        Debug.Log("yeah head collision1");
                        
                        // A head collision is recorded against the live line.
                        suggestedFailures.Add(new JournalistFailureHint(castedShredder, LiveLine, closestSquare));
                    
                }

                //check if it conflicts with the current line
                foreach(JournalistSquare lineSquare in LiveLine.SquaresInLine)
                {
                    if(lineSquare.X == shredTarget.First && lineSquare.Y == shredTarget.Second)
                    {
                        Debug.Log("collided with live tail");
                        suggestedFailures.Add(new JournalistFailureHint(castedShredder, LiveLine, closestSquare));
                    }
                }

                //check locked lines
                foreach (JournalistLine ll in LockedLines)
                {

                    foreach(JournalistSquare square in ll.SquaresInLine)
                    {
                        if(square.X == shredTarget.First && square.Y == shredTarget.Second)
                        {
                            Debug.Log("collided with locked tail");
                            suggestedFailures.Add(new JournalistFailureHint(castedShredder, ll, closestSquare));
                        }
                    }

                }

                //check levellines
                foreach (JournalistLine levelLine in LevelLines)
                {
                    
                    if(levelLine.IsLive == false)
                    {
                        continue;
                    }
                    foreach (JournalistSquare square in levelLine.SquaresInLine)
                    {
                        if (square.X == shredTarget.First && square.Y == shredTarget.Second)
                        {
                            // Collected rather than reported. These level lines are about to be
                            // erased by the shredder, so stepping onto them is allowed below.
                            linesThatGetPoppedByTentativeShredders.Add(levelLine);
                        }
                    }
                }

            }
        }

        foreach (JournalistLine levelLine in LevelLines)
        {
            if (levelLine.IsLive == false)
            {
                continue;
            }
            foreach (JournalistSquare square in levelLine.SquaresInLine)
            {
                if (square.X == closestSquare.X && square.Y == closestSquare.Y)
                {
                    //shredders can pop lines

                    //if a tentative shredder is gonna pop this line anyway, vermillion time
                    if (linesThatGetPoppedByTentativeShredders.Contains(levelLine))
                    {
                        continue;
                    }

                    // A null MainFailure marks a level-line hint; MoveLine uses this to bump
                    // instead of entering the failure state.
                    suggestedFailures.Add(new JournalistFailureHint(null, levelLine, closestSquare));
                    

                }
            }
        }





        return suggestedFailures;





    }

    /// <summary>
    /// Decides whether the line may enter a square. The square must not be Closed, must hold no
    /// proximity blotch, and must hold no red blotch in red mode or green blotch otherwise. It must
    /// also not already belong to the live line or any locked line. For puzzle indices 4, 6, 7 and
    /// 8 it spawns the tutorial prefab once when the locked lines match set patterns, so this check
    /// has side effects.
    /// </summary>
    private bool CanOccupy(JournalistSquare closestSquare)
    {

        if (closestSquare.identity == JournalistBaseTileType.Closed)
        {
            return false;
        }

        List<JournalistLivePieceBase> squarePieces = GetPiecesOnTile(closestSquare.X, closestSquare.Y);


        foreach (JournalistLivePieceBase lp in squarePieces)
        {
            if(lp.definition.identity == JournalistPieceType.RedProximityBlotch || lp.definition.identity == JournalistPieceType.GreenProximityBlotch)
            {
                return false;
            }

            JournalistBlotch castedBlotch = lp as JournalistBlotch;

            if(castedBlotch != null)
            {
                if (IsRedMode() && castedBlotch.identity == JournalistPieceType.RedBlotch)
                {
                    return false;

                }
                if (IsRedMode()==false && castedBlotch.identity == JournalistPieceType.GreenBlotch)
                {
                    return false;

                }

            }


        }

        //make sure we're not ON this line!
        if (LiveLine.SquaresInLine.Contains(closestSquare))
        {

            return false;
        }


        //make sure nobody else is on here
        foreach(JournalistLine lockedLine in LockedLines)
        {



            // These tutorial checks run per locked line, before the locked-line test below, so
            // they can fire on a step that this method then refuses.
            if(GetDefinition().PuzzleIndex == 4)
            {
                //FOUR
                if (TriggeredTutor1 == false)
                {
                    Debug.Log("Yes four!"); 

                    // Puzzle 4 triggers on a locked line passing through (3, 2) or ending at (5,
                    // 2).
                    foreach (JournalistSquare sq in lockedLine.SquaresInLine)
                    {
                        if (sq.X == 3 && sq.Y == 2)
                        {
                            TriggeredTutor1 = true;
                            GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                        }
                    }

                    JournalistSquare lastSquare = lockedLine.SquaresInLine.Last();
                    if (TriggeredTutor1 == false && lastSquare.X == 5 && lastSquare.Y == 2)
                    {
                        TriggeredTutor1 = true;
                        GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                    }
                }

            }
            else if(GetDefinition().PuzzleIndex ==6){

                

                  //SIX
                if (TriggeredTutor1 == false)
                {
                    // Puzzle 6 triggers on a locked line ending at (2, 3) or passing through (4,
                    // 1) or (4, 4).
                    if ((lockedLine.SquaresInLine.Last().X == 2 && lockedLine.SquaresInLine.Last().Y == 3))
                    {
                        TriggeredTutor1 = true;
                        GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                    }

                    if (TriggeredTutor1 == false)
                    {
                        foreach (JournalistSquare sq in lockedLine.SquaresInLine)
                        {
                            if (sq.X == 4 && sq.Y == 1)
                            {
                                TriggeredTutor1 = true;
                                GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                            }
                            else if (sq.X == 4 && sq.Y == 4)
                            {
                                TriggeredTutor1 = true;
                                GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);

                            }

                        }
                    }
                }
                
            }else if(GetDefinition().PuzzleIndex == 7){

                //7

                if (TriggeredTutor1 == false)
                {
                    
                    bool doTut = false;
                    // Puzzle 7 looks only at the first locked line, and only when exactly one
                    // exists. A length other than 9 squares sets the flag. For 9 squares, the flag
                    // is set when any entry differs in both X and Y from the coordinate pair
                    // written beside it.
                    if (LockedLines.Count == 1)
                    {
                     
      

                        JournalistLine lockedLogicLine = LockedLines[0];
                        
                        if (lockedLogicLine.SquaresInLine.Count == 9)
                        {
                            if (lockedLogicLine.SquaresInLine[0].X != 0 && lockedLogicLine.SquaresInLine[0].Y != 1)
                            {
                                doTut = true;
                            }

                            if (lockedLogicLine.SquaresInLine[1].X != 0 && lockedLogicLine.SquaresInLine[1].Y != 0)
                            {
                                doTut = true;
                            }
                            if (lockedLogicLine.SquaresInLine[2].X != 1 && lockedLogicLine.SquaresInLine[2].Y != 1)
                            {
                                doTut = true;
                            }

                            if (lockedLogicLine.SquaresInLine[3].X != 2 && lockedLogicLine.SquaresInLine[3].Y != 0)
                            {
                                doTut = true;
                            }
                            if (lockedLogicLine.SquaresInLine[4].X != 2 && lockedLogicLine.SquaresInLine[4].Y != 1)
                            {
                                doTut = true;
                            }
                            if (lockedLogicLine.SquaresInLine[5].X != 1 && lockedLogicLine.SquaresInLine[5].Y != 1)
                            {
                                doTut = true;
                            }

                            if (lockedLogicLine.SquaresInLine[6].X != 1 && lockedLogicLine.SquaresInLine[6].Y != 2)
                            {
                                doTut = true;
                            }
                            if (lockedLogicLine.SquaresInLine[7].X != 1 && lockedLogicLine.SquaresInLine[7].Y != 3)
                            {
                                doTut = true;
                            }
                            if (lockedLogicLine.SquaresInLine[8].X != 1 && lockedLogicLine.SquaresInLine[8].Y != 4)
                            {
                                doTut = true;
                            }
                        }else{
                            doTut = true;
                        }
                    }

                    if (doTut)
                    {
                        TriggeredTutor1 = true;
                        GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                    }





                }

            }

 
        }


        //tutorial Thing hokey as it can be for eight
        if (GetDefinition().PuzzleIndex == 8)
        {

            //check for both, in nasty order of existance
            if (TriggeredTutor1 == false)
            {
                // Puzzle 8 runs outside the loop. It triggers on a single locked line ending at
                // (4, 0) or (0, 0), or on a second locked line ending at (0, 0).
                if (LockedLines.Count == 1)
                {
                    if (LockedLines[0].SquaresInLine.Last().X == 4 && LockedLines[0].SquaresInLine.Last().Y == 0)
                    {
                        TriggeredTutor1 = true;
                        GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                    } else if (LockedLines[0].SquaresInLine.Last().X == 0 && LockedLines[0].SquaresInLine.Last().Y == 0)
                    {
                        TriggeredTutor1 = true;
                        GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                    }

                }

                if(LockedLines.Count == 2)
                {
                    if (LockedLines[1].SquaresInLine.Last().X == 0 && LockedLines[1].SquaresInLine.Last().Y == 0)
                    {
                        TriggeredTutor1 = true;
                        GameObject.Instantiate(JournalistBossMan.Get().JournalistTutor1Prefab);
                    }
                   

                }

            }

        }

        //do we step on something?
        foreach(JournalistLine line in LockedLines)
        {
            // Squares used by a locked line stay blocked for every later line.
            if (line.SquaresInLine.Contains(closestSquare))
            {
                return false;
            }

        }

        return true;
    }


   /// <summary>
   /// Returns the first live piece with the given autoID, or null if none matches.
   /// </summary>
   JournalistLivePieceBase GetPuzzlePeiceByAutoID(string id)
    {
        foreach (JournalistLivePieceBase lp in LivePieces)
        {
            if (lp.definition.autoID == id)
            {
                return lp;
            }
        }

        return null;

    }

   


    /// <summary>
    /// Moves the head onto whichever of the current square and its neighbours is nearest the
    /// virtual cursor; the position and flag arguments do not enter that choice. It does nothing
    /// before the line has any points. Callers snap the cursor first so that the intended square is
    /// the nearest one.
    /// </summary>
    private void SeekLiveLineToPoint(Vector3 newPos, bool moveActor)
    {
        List<Vector3> lineChildren = LiveLine.ChildPoints;
        if (lineChildren.Count == 0)
        {
            return;
        }

        //this new system hopes to work out the square we're primarily in
        JournalistSquare newSquareWouldBe = GetClosestSquareToActor();


        if (newSquareWouldBe != CurrentLineSquare)
        {

            SwitchCurrentLineSquare(newSquareWouldBe, CurrentLineSquare);
            TouchDelta = Vector3.zero;//reset waiting touches

        }


    }

    /// <summary>
    /// Applies one head move. Forward: appends and tints the square, updates the date, and once
    /// AllSystemsGo is set advances piece progress, fires stepped-on notifications and lets
    /// shredders nullify level lines; it then starts a lock-in if the square holds a sink.
    /// Backward: un-steps pieces on the vacated square, turns it green, reverses progress and
    /// restores level lines nullified at this length. A null NewSquare performs only the vacate
    /// part.
    /// </summary>
    private void SwitchCurrentLineSquare(JournalistSquare NewSquare, JournalistSquare VacatedSquare, bool Forward = true)
    {
        CurrentLineSquare = NewSquare;
        if (Forward)
        {

            // Goes up by one on each forward step and down by one on each backward step that has a
            // target; LoadPuzzle zeroes it.
            MovesThatHaveBeenErasedByNeutrals += 1;
            //a new square has been occupied
            LiveLine.SquaresInLine.Add(CurrentLineSquare);

            // The square must already be appended, because the date counts the live line's
            // squares.
            UpdateDateText();

           
            if (IsRedMode())
            {
                CurrentLineSquare.GoRedUnderlay();
            }
            else
            {
                CurrentLineSquare.GoGreenUnderlay();
            }

            if (AllSystemsGo)
            {
                foreach (JournalistLivePieceBase livpiece in LivePieces)
                {
                    livpiece.UpdateProgress(true);
                    
                    
                }

                // A separate loop that runs after all UpdateProgress calls, so the shredder check
                // below reads positions after every piece has advanced for this step.
                foreach (JournalistLivePieceBase livpiece in LivePieces)
                {
   

                    if (livpiece.definition.xLoc == NewSquare.X && livpiece.definition.yLoc == NewSquare.Y)
                    {
                        livpiece.SteppedOnStateChanged(true);
                    }

                    //shredders hitting level lines

                    JournalistShredder shreddy = livpiece as JournalistShredder;

                    if (livpiece is JournalistShredder){
                        foreach (JournalistLine levelLine in LevelLines)
                        {
                            if (levelLine.IsLive == false)
                            {
                                continue;
                            }
                            if (levelLine.OccupiesSquare(shreddy.GetCurrentShredderLocation()))
                            { 
                                    
                                // The key is the square count right after this step. For example,
                                // an erasure when the line reaches 5 squares stores key 5, and
                                // stepping back off that square restores the level line.
                                int nowIndex = LiveLine.SquaresInLine.Count;

                                Jukebox.Get().Play("EraserErase", SoundType.SoundEffect, 1f);
                                shreddy.ShredderSprite.transform.DOPunchScale(Vector3.one * 3f, 0.5f, 10, 1f);
                                levelLine.Nullify();

                                LevelLineNullificationTracker[nowIndex] = levelLine;//squares in line will update this line


                                Debug.Log("Erasure happens at t =  " + nowIndex  + " so restoration should happen at t = " + (nowIndex -1));


                            }
                        }
                    }




                }
            }



            //if we're on a blotch right now - check if it wants us
            JournalistBlotch occupiedBySink = CheckLockInForNewSquare(NewSquare);
            // DoLiveLockin starts as a coroutine and raises the input block before its first
            // yield.
            if (occupiedBySink != null)
            {
                StartCoroutine(DoLiveLockin(occupiedBySink));
            }
        }
        else
        {


            foreach(JournalistLivePieceBase livpiece in LivePieces)
            {

                if (livpiece.definition.xLoc == VacatedSquare.X && livpiece.definition.yLoc == VacatedSquare.Y)
                {
                    livpiece.SteppedOnStateChanged(false);
                }
            }


            // Vacated squares turn green whatever the mode; ResetToSnapshot restores exact colours
            // from snapshots.
            VacatedSquare.GoGreenUnderlay();

            // Returning here, after CurrentLineSquare became null, keeps UpdateNeighbours from
            // running on a null square.
            if (NewSquare == null)
            {
                return;
            }

            MovesThatHaveBeenErasedByNeutrals -= 1;

            if (AllSystemsGo)
            {
                foreach (JournalistLivePieceBase livpiece in LivePieces)
                {
                    livpiece.UpdateProgress(false);
                }


                List<int> deadkeys = new List<int>();
                foreach (KeyValuePair<int, JournalistLine> kvp in LevelLineNullificationTracker)
                {
                    // Equals the count minus one, because callers remove the vacated square only
                    // after this method returns.
                    int nowIndex = LiveLine.SquaresInLine.Count - 1;
                    Debug.Log("we do have a suspended line, current time is " + nowIndex);
                    if (kvp.Key == nowIndex +1)
                    {

                        Debug.Log("which is one below this line's erasure date - bring it back");
                        kvp.Value.UnNullify();
                        deadkeys.Add(kvp.Key);
                    }
                }

                // Keys are removed after the loop because a Dictionary cannot be changed while it
                // is being enumerated.
                foreach (int deadkey in deadkeys)
                {
                    LevelLineNullificationTracker.Remove(deadkey);
                }


            }

        }


        UpdateNeighbours();


    }

    /// <summary>
    /// Returns a blotch on the square that accepts the line's end: an empty sink, or a blotch whose
    /// occupier has identity "JonesSpecial". Returns null when the square has no such blotch.
    /// </summary>
    private JournalistBlotch CheckLockInForNewSquare(JournalistSquare newSquare)
    {
        //check if there exists a blotch on 

        List<JournalistLivePieceBase> pieces = GetPiecesOnTile(newSquare.X, newSquare.Y);

        foreach (JournalistLivePieceBase piece in pieces)
        {
            JournalistBlotch castedBlotch = piece as JournalistBlotch;
            if (castedBlotch != null)
            {
                //is this a sink 
                if(castedBlotch.IsSink && castedBlotch.Occupier == null)
                {
                    return castedBlotch;
                }
                if(castedBlotch.Occupier.Definition.Identity == "JonesSpecial")
                {
                    return castedBlotch;
                }
            }
        }

        return null; 
    }

    /// <summary>
    /// Linear scan by each piece's definition coordinates. A square can hold several pieces, and
    /// the list is empty when none match.
    /// </summary>
    private List<JournalistLivePieceBase> GetPiecesOnTile(int newSquareX, int newSquareY)
    {

        List<JournalistLivePieceBase> found = new List<JournalistLivePieceBase>();

        foreach (JournalistLivePieceBase lpb in LivePieces)
        {
            if (lpb.definition.xLoc == newSquareX && lpb.definition.yLoc == newSquareY)
            {
                found.Add(lpb);
            }
        }

        return found;
    }

    /// <summary>
    /// Adds eight evenly spaced points from the last drawn point to the target, the last one
    /// exactly on it. From (0, 0) to (0.96, 0) it adds x = 0.12, 0.24, … 0.96. Each square step
    /// therefore adds eight points, which PuzzleTime and the lock-in and retraction tween durations
    /// scale with. Does nothing without points or when the target equals the last point.
    /// </summary>
    private void DoLinePoints(Vector3 newPos)
    {
        List<Vector3> lineChildren = LiveLine.ChildPoints;

        if (lineChildren.Count == 0)
        {
            return;
        }

        

        Vector3 lastPoint = lineChildren[lineChildren.Count - 1];

        if (lastPoint == newPos)
        {
            Debug.Log("target point is home. ignoring");
            return;
        }

        LiveLine.AddPoint(Vector3.Lerp(lastPoint, newPos, 0.125f));
        LiveLine.AddPoint(Vector3.Lerp(lastPoint, newPos, 0.25f));
        LiveLine.AddPoint(Vector3.Lerp(lastPoint, newPos, 0.375f));
        LiveLine.AddPoint(Vector3.Lerp(lastPoint, newPos, 0.5f));
        LiveLine.AddPoint(Vector3.Lerp(lastPoint, newPos, 0.625f));
        LiveLine.AddPoint(Vector3.Lerp(lastPoint, newPos, 0.75f));
        LiveLine.AddPoint(Vector3.Lerp(lastPoint, newPos, 0.875f));
        LiveLine.AddPoint(newPos);
    }

    /// <summary>
    /// Returns the nearest of the current square and its neighbours to the virtual cursor; ties
    /// keep the current square.
    /// </summary>
    private JournalistSquare GetClosestSquareToActor()
    {

        JournalistSquare closestSquare = CurrentLineSquare;
        float shortestMatchDistance = Vector3.Distance(CurrentLineSquare.transform.position, VirtualCursor.transform.position);

        foreach (JournalistSquare neighbourSquare in CurrentSquareNeighbours)
        {


            float dist = Vector3.Distance(neighbourSquare.transform.position, VirtualCursor.transform.position);
            if (dist < shortestMatchDistance)
            {
                shortestMatchDistance = dist;
                closestSquare = neighbourSquare;

            }

        }

        return closestSquare;
    }

    /// <summary>
    /// Finishes a line that reached a sink: blocks input, parks the pen on the sink, waits a frame
    /// and settles the head square. A neutral sink plays the travel, erases the line and stores its
    /// moves on the after-state snapshot so the date still counts them. Any other sink keeps the
    /// line as locked and moves the actor from its source to the sink. In both cases the tentative
    /// snapshot takes the after state and CheckVictory runs.
    /// </summary>
    private IEnumerator DoLiveLockin(JournalistBlotch sinkBlotch)
    {


        InputDefender.Get().RaiseTotalBlock();

        ThePen.transform.position = sinkBlotch.transform.position;
        ThePen.JustFade();

        yield return 0;

        SeekLiveLineToPoint(sinkBlotch.transform.position, false);

         

        if(sinkBlotch.identity == JournalistPieceType.NeutralBlotch)
        {

            // Taken before the erasure, since DoNeutralShenanigans nulls LiveLine. A 6-square line
            // stores 5 moves.
            int liveSquarecount = LiveLine.SquaresInLine.Count-1;

            yield return StartCoroutine(DoLiveLockinAnimation(sinkBlotch));
            
            yield return StartCoroutine(DoNeutralShenanigans(sinkBlotch));

            JournalistStateSnapshot afterState = CreateStateSnapshot();
            afterState.MovesThatHaveHappenedButBeenRemovedByNeutrals += liveSquarecount;



            Debug.Log("upating tentative");
            TentativeState.UpdateTo(afterState);
            CheckVictory();
            yield break;
        }


        yield return StartCoroutine(DoLiveLockinAnimation(sinkBlotch));


        //add to finished LIs
        LockedLines.Add(LiveLine);
        LiveLineActor = null;

        Debug.Log("removing source from " + LiveSource.Occupier);
        // PrepareNextActor and CreateStateSnapshot read this occupier transfer to find each actor.
        sinkBlotch.Occupier = LiveSource.Occupier;
        LiveSource.Occupier = null;

        //stop  us being a live line
        LiveLine = null;

        

        JournalistStateSnapshot afterState2 = CreateStateSnapshot();
        TentativeState.UpdateTo(afterState2);

        CheckVictory();




    }

    /// <summary>
    /// After a 1 s pause, fades the line out in reverse, seats the actor on the neutral blotch and
    /// un-steps the pieces on each line square in turn, spreading 0.4 s across them (8 squares wait
    /// 0.05 s each). It then destroys the line and empties the source. LockedLines is not extended,
    /// so PrepareNextActor looks for the same Order again.
    /// </summary>
    private IEnumerator DoNeutralShenanigans(JournalistBlotch theNeutralBlotch)
    {
        yield return new WaitForSeconds(1f);

        
        InputDefender.Get().RaiseTotalBlock();


        LiveLine.DoReverseFade();
        theNeutralBlotch.Occupier = LiveSource.Occupier;

        for(int i = 0; i < LiveLine.SquaresInLine.Count; i++)
        {
            JournalistSquare sq = LiveLine.SquaresInLine[i];

            foreach (JournalistLivePieceBase livpiece in LivePieces)
            {

                if (livpiece.definition.xLoc == sq.X && livpiece.definition.yLoc == sq.Y)
                {
                    livpiece.SteppedOnStateChanged(false);
                }
            }


            float sleepTime = 0.4f / LiveLine.SquaresInLine.Count;
            yield return new WaitForSeconds(sleepTime);


        }

       

        yield return 0;
        LiveLine.KillMe();

        LiveLine = null;
        Debug.Log("Clearig source occupier source is " + LiveSource );
        LiveSource.Occupier = null;
        LiveLineActor = null;


    }


  

    /// <summary>
    /// Walks the actor along a copy of the drawn points, then plays the landing. The duration is
    /// points / 100, clamped to 0.6–1 s. A 5-step line without backtracking has 41 points (one
    /// start point plus eight per step), giving 0.41, which is raised to 0.6; 90 points give 0.9.
    /// The actor swells to 6× from 0.3 s before arrival and shrinks to 0.01 on arrival, then
    /// returns to 2×.
    /// </summary>
    private IEnumerator DoLiveLockinAnimation(JournalistBlotch sinkBlotch)
    {

        List<Vector3> blazedTrailPoints = new List<Vector3>();
        for(int i = 0; i < LiveLine.ChildPoints.Count; i++)
        {
            blazedTrailPoints.Add(LiveLine.ChildPoints[i]);
        }

        //once we've locked in we need to ditch these virtual points
        //towing line it is!

        float tweenTime = (float)blazedTrailPoints.Count / 100f;

        float timeToJump = 0.6f;
        tweenTime = Mathf.Clamp(tweenTime, timeToJump, 1); //make it shouldnt be infinite or zero 



        Debug.Log("followblazed go");

        JournalistJukebox.Get().PlayLineFootsteps(true);


        Tweener FollowBlazedTrailTweener = LiveLineActor.transform.DOPath(blazedTrailPoints.ToArray(), tweenTime, PathType.Linear, PathMode.Full3D).SetEase(Ease.OutSine).OnComplete(() =>
        {

           // Puts the actor exactly on the sink's position once the path ends.
           LiveLineActor.transform.position = sinkBlotch.transform.position;

        });



        Vector3 targetScale = (sinkBlotch.identity == JournalistPieceType.NeutralBlotch) ? Vector3.one * 0.01f : Vector3.one * 0.01f;
        LiveLineActor.transform.DOScale(Vector3.one * 6f, 0.3f).SetEase(Ease.OutSine).SetDelay(tweenTime - 0.3f);
        LiveLineActor.transform.DOScale(targetScale, 0.3f).SetEase(Ease.InSine).SetDelay(tweenTime);

        yield return new WaitForSeconds(tweenTime + 0.15f);

     
        sinkBlotch.OuterSprite.transform.DOScale(Vector3.one * 0.2f, 0.1f).SetEase(Ease.OutSine);
        yield return new WaitForSeconds(0.15f);
        //jones bonk
        if (sinkBlotch.Occupier != null && sinkBlotch.Occupier.Definition.Identity == "JonesSpecial")
        {
            SpriteRenderer jon = sinkBlotch.Occupier.MySprite;


            jon.transform.DOScale(Vector3.one * 9f, 1f).SetEase(Ease.OutElastic);
            jon.DOFade(0f, 1f).SetEase(Ease.InCirc);


            jon.transform.DOMove(Vector3.up, 1f).SetRelative();
            Shaker.Get().RequestCameraShake(Vector3.one * 1.2f, 0.2f, JuicePriority.MostImportant, 90, 70, false);
            Jukebox.Get().Play("newHit", SoundType.SoundEffect, 1f);
        }

        
        JournalistJukebox.Get().PlayLineFootsteps(false);
        Jukebox.Get().Play("JournoLockin", SoundType.SoundEffect, 1f);
        Shaker.Get().RequestCameraShake(Vector3.one * 0.15f, 0.25f, JuicePriority.OutragouslyImportant, 90, 70, false);
        Fricter.Get().RequestFriction(LockinCurve, 0.6f, JuicePriority.OutragouslyImportant);


        sinkBlotch.DoGet();


        yield return new WaitForSeconds(0.05f);
        // The sink's outer sprite, squashed to 0.2 just before impact, springs back to full size
        // with an overshoot.
        sinkBlotch.OuterSprite.transform.DOScale(Vector3.one * 1f, 0.6f).SetEase(Ease.OutBack);
        LiveLineActor.transform.DOScale(2f, 0.6f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(0f);

        // Puzzle 18 also turns the line to its final green and fires the source blotch's get
        // effect with a second lock-in sound.
        if(Get().GetDefinition().PuzzleIndex == 18)
        {
            StartCoroutine(LiveLine.GoFinalGreen());
        }
        yield return new WaitForSeconds(0.3f);

        if (Get().GetDefinition().PuzzleIndex == 18)
        {
            LiveSource.DoGet();
            Jukebox.Get().Play("JournoLockin", SoundType.SoundEffect, 1f);
        }
        yield return new WaitForSeconds(0.5f);


      

    }

    /// <summary>
    /// Wins when no blotch of the opposing identity is left: no GreenBlotch in red mode, no
    /// RedBlotch otherwise. Puzzle 18 skips every blotch, so it wins on its first check. Otherwise
    /// the next actor by Order is prepared. The OS cursor is shown again in either case.
    /// </summary>
    private void CheckVictory()
    {
        bool allBlotchesLockedIn = true;

        foreach (JournalistLivePieceBase livePiece in LivePieces)
        {
            JournalistBlotch castedBlotch = livePiece as JournalistBlotch;
            if (castedBlotch == null)
            {
                continue;
            }


            if (GetDefinition().PuzzleIndex == 18)
            {
                continue;
            }

            
            if (IsRedMode())
            {
                //green blotch still alive
                if (castedBlotch.identity == JournalistPieceType.GreenBlotch)
                {
                    allBlotchesLockedIn = false;
                }
            }
            else
            {
                //red blotch still alive
                if (castedBlotch.identity == JournalistPieceType.RedBlotch)
                {
                    allBlotchesLockedIn = false;
                }
            }
        }

        if (allBlotchesLockedIn)
        {
            ProcessVictory();

        }
        else
        {

            PrepareNextActor();


        }

        Cursor.visible = true;


    }

    /// <summary>
    /// True when any blotch has this actor as its occupier, false otherwise.
    /// </summary>
    private bool IsActorLockedIn(JournalistActor actor)
    {
        foreach (JournalistLivePieceBase livePiece in LivePieces)
        {
            JournalistBlotch castedBlotch = livePiece as JournalistBlotch;
            if (castedBlotch == null)
            {
                continue;
            }

            if (castedBlotch.Occupier != null && castedBlotch.Occupier == actor)
            {
                return true;
            }

        }

        return false;
    }





    /// <summary>
    /// Releasing while a live line exists abandons it: input is blocked, the line retracts to the
    /// source, and the tentative snapshot is dropped. Once a lock-in has nulled LiveLine, release
    /// does nothing, so the tentative snapshot keeps the after state written by DoLiveLockin.
    /// </summary>
    public override void Filtered_TouchUp(Gesture gesture)
    {
        if (LiveLine != null)
        {


            ThePen.JustFade();
            InputDefender.Get().RaiseTotalBlock();

            StartCoroutine(DoRetraction());
            SnapshotController.RemoveTentative();
        }
    }


    /// <summary>
    /// Non-null only while a retraction runs; IsRetracting reads it.
    /// </summary>
    private Tweener RetractionTweener;


    /// <summary>
    /// Rewinds the live line to the source over points / 150 seconds, at least 0.21 s; 41 points
    /// give about 0.27 s. Each tween update uses the eased progress to set tail visibility and the
    /// number of squares kept. With 5 squares and a value of 0.5, toKeep = floor(4 × 0.5) = 2, so
    /// squares 4 and 3 are vacated. Completion vacates the rest, returns the pen, destroys the line
    /// and lowers the input block.
    /// </summary>
    private IEnumerator DoRetraction()
    {

        List<Vector3> retractionPath = new List<Vector3>();

        Debug.Log("linepoints is " + LiveLine.ChildPoints.Count);

        for (int i = LiveLine.ChildPoints.Count - 1; i >= 0; i--)
        {
            retractionPath.Add(LiveLine.ChildPoints[i]);
        }

        //we use a very muff estimation and shortcut to allow us to erase lines based on then new point
        float tweenTime = (float)retractionPath.Count / 150f;

        tweenTime = Mathf.Max(0.21f, tweenTime);

        // A copy, because squares are removed from the live list while this walk is under way.
        List<JournalistSquare> originalLineList = LiveLine.SquaresInLine.ToList();
        List<JournalistSquare> removedSquares = new List<JournalistSquare>();

        // Any pinned failure visuals are cleared before the rewind begins.
        if (InTentativeFailureState)
        {
            ExitTentativeFailure();
        }

       
        // Resets the pen volume modifier so the boosts during the rewind start from the base
        // level.
        JournalistJukebox.Get().PenVolumeMod = 1f;


        RetractionTweener = VirtualCursor.transform.DOPath(retractionPath.ToArray(), tweenTime, PathType.Linear, PathMode.Full3D).SetEase(Ease.OutSine).OnUpdate(() =>
        {

            float elapsed = Curves.easeOutSine(1f, 0f, RetractionTweener.ElapsedPercentage());

            LiveLine.SetTailVisibility(elapsed);

            VirtualCursor.transform.position = CurrentActor.transform.position;

            JournalistJukebox.Get().BoostPen(0.1f);

            foreach (JournalistLivePieceBase livPiece in LivePieces)
            {
                JournalistShredder shredD = livPiece as JournalistShredder;
                if (shredD != null)
                {
                    shredD.VisualUpdate();
                }
            }

            //but we also can just work along in square terms


            int toKeep = Mathf.FloorToInt((originalLineList.Count - 1) * (elapsed));

            for (int i = originalLineList.Count - 1; i >= 0; i--)
            {

                if (toKeep < i)
                {
                    JournalistSquare sq = originalLineList[i];
                    // removedSquares keeps a square from being vacated twice across updates and
                    // the completion handler.
                    if (removedSquares.Contains(sq))
                    {
                        //shit original tween used data through a tween know
                        continue;
                    }

                    JournalistSquare newSq = null;

                    //insta kill to fight tween
                    if (i > 0)
                    {
                        newSq = originalLineList[i - 1];
                        removedSquares.Add(sq);
                        // Vacate first, then remove, the same order MoveLine uses, so level-line
                        // restoration sees the square count it expects.
                        SwitchCurrentLineSquare(newSq, sq, false);
                        if (LiveLine.SquaresInLine.Contains(sq))
                        {
                            LiveLine.SquaresInLine.Remove(sq);
                        }
                    }
                }
            }


        }).OnComplete(() =>
        {

            for (int i = originalLineList.Count - 1; i >= 0; i--)
            {
                JournalistSquare sq = originalLineList[i];
                if (removedSquares.Contains(sq))
                {
                    //shit original tween used data through a tween know
                    continue;
                }

                JournalistSquare newSq = null;
                if (i > 0)
                {
                    newSq = originalLineList[i - 1];
                    removedSquares.Add(sq);
                    SwitchCurrentLineSquare(newSq, sq, false);
                    LiveLine.SquaresInLine.Remove(sq);
                }
                else
                {
                    // The source square has no predecessor. Passing null runs only the vacate part
                    // of SwitchCurrentLineSquare, which leaves CurrentLineSquare null until the
                    // next touch sets it.
                    SwitchCurrentLineSquare(null, originalLineList[0], false);
                }
            }


            ThePen.transform.position = CurrentActorPenStartPosition;
            ThePen.FadeInWithoutShenanigans();

            LiveLine.KillMe();
            LiveLine = null;
            RetractionTweener = null;

            foreach (JournalistLivePieceBase livPiece in LivePieces)
            {
                JournalistShredder shredD = livPiece as JournalistShredder;
                if (shredD != null)
                {
                    shredD.VisualUpdate();
                    shredD.RetractionFinished();
                }
            }

            InputDefender.Get().LowerTotalBlock();
            if (!Application.isMobilePlatform)
                Cursor.visible = true;
        });

        yield return 0;
    }


    /// <summary>
    /// Returns the JournalistBlotch on the object under the touch, or null when nothing is picked
    /// or the object has no blotch.
    /// </summary>
    private JournalistBlotch GetManip(Gesture gesture)
    {

        GameObject go = gesture.GetCurrentPickedObject();
        if (go == null)
        {

            return null;
        }

        JournalistBlotch caughtManip = go.GetComponent<JournalistBlotch>();
        if (caughtManip != null)
        {
            return caughtManip;
        }

        return null;
    }


    public void OnDrawGizmos()
    {
        if (LiveLine == null)
        {
            return;
        }
    }

    /// <summary>
    /// Destroys all drawn lines, resets the snapshot history, moves the board back down the 1.2
    /// units the intro lifted it, and runs the base victory. It hides the scroller 0.1 s later.
    /// Puzzle 7 also schedules a stinger at 0.2 s, stops the music at 0.5 s and cues another track
    /// at 5 s.
    /// </summary>
    public override void ProcessVictory()
    {


        if (LiveLine != null)
            LiveLine.KillMe();

        foreach (JournalistLine line in LockedLines)
        {
            line.KillMe();
        }


        if(CurrentPuzzleDefinition.PuzzleIndex == 7)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() => 
                {
                    Jukebox.Get().CueMusic(null, true);
                }, 0.5f));

            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().Play("StingerJournalist", SoundType.Stinger, 1f);
            }, 0.2f));

            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().CueMusic(JournalistJukebox.Get().BadTrack, true);
            }, 5f));
        }




        SnapshotController.Reset();

        // An immediate translate, unlike the tweened lift in DoPuzzleAnimateIn.
        PuzzleParent.transform.Translate(0f,-1.2f, 0f);
        base.ProcessVictory();

        StartCoroutine(Helpers.CallThisMethodInSeconds(()=> {
            JournHSS.transform.parent.gameObject.SetActive(false);
        }, 0.1f));


    }

    /// <summary>
    /// Returns the cached instance, searching the scene on first use. Returns null when no such
    /// controller exists.
    /// </summary>
    public static JournalistPuzzleController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<JournalistPuzzleController>();
        }

        return instance;
    }

    /// <summary>
    /// Blocks input and retracts the current live line with DoRetraction. DoRetraction reads
    /// LiveLine, so a live line must exist when this is called.
    /// </summary>
    public void UnwindLine(JournalistLine toUnwind)
    {
        

        InputDefender.Get().RaiseTotalBlock();

        
        StartCoroutine(DoRetraction());
       
    }

    /// <summary>
    /// Relays a green activation from the piece at (senderX, senderY) to each live piece whose
    /// autoID matches. The as-cast gives null for a piece that is not an activation receiver.
    /// </summary>
    public void GoGreen(string receiverName, int senderX, int senderY)
    {
        foreach (JournalistLivePieceBase lpb in LivePieces)
        {
            if(lpb.definition.autoID == receiverName)
            {
                IJournalistActivationReceiver receiver = lpb as IJournalistActivationReceiver;

                receiver.GoGreen(senderX, senderY);


            }
        }
    }

    /// <summary>
    /// Same routing as GoGreen for the red signal, logging each matching receiver.
    /// </summary>
    public void GoRed(string receiverName, int senderX, int senderY)
    {
        foreach (JournalistLivePieceBase lpb in LivePieces)
        {
            if (lpb.definition.autoID == receiverName)
            {
                Debug.Log("found the receiver " + receiverName + " its " + lpb.name);
                IJournalistActivationReceiver receiver = lpb as IJournalistActivationReceiver;

                receiver.GoRed(senderX, senderY);


            }
        }
    }

    /// <summary>
    /// Red mode holds from puzzle index 13 upward, with 19 forced red and 20 and 21 forced not red.
    /// So 13 and 18 are red, while 12 and 20 are not. It decides the underlay tint, which blotch
    /// colour blocks movement and which colour must be cleared for victory.
    /// </summary>
    public bool IsRedMode()
    {
        bool isRMode = GetDefinition().PuzzleIndex >= 13;

        if(GetDefinition().PuzzleIndex == 19) { isRMode = true; }
        if(GetDefinition().PuzzleIndex == 20) { isRMode = false; }
        if(GetDefinition().PuzzleIndex == 21) { isRMode = false; }


        return isRMode;
    }


    /// <summary>
    /// Same rule starting at 14, so puzzle 13 is in red mode but fails this check. Used for the
    /// paper name shift and logo swap.
    /// </summary>
    public bool IsRedModePlusOne()
    {
        bool isRMode = GetDefinition().PuzzleIndex >= 14;

        if (GetDefinition().PuzzleIndex == 19) { isRMode = true; }
        if (GetDefinition().PuzzleIndex == 20) { isRMode = false; }
        if (GetDefinition().PuzzleIndex == 21) { isRMode = false; }

        return isRMode;
    }


    /// <summary>
    /// Restores the board from a snapshot: square tints, blotch identities and occupiers, proximity
    /// and activator states, shredder waypoints and stalls, locked lines and level-line live flags.
    /// Locked lines missing from the snapshot are deactivated, not destroyed, so a later snapshot
    /// can bring them back. It then prepares the actor whose Order matches the restored locked-line
    /// count.
    /// </summary>
    public void ResetToSnapshot(JournalistStateSnapshot snapshot)
    {

        Jukebox.Get().Play("QuickCrumple", SoundType.SoundEffect, 1f);

        Debug.Log("resestting to a snapshot called " + snapshot.SnapshotName);
        //restore underlays
        foreach (KeyValuePair<JournalistSquare, Color> kvp in snapshot.SquareStates)
        {
            JournalistSquare squareToJiggle = kvp.Key;
            Color colorToJiggle = kvp.Value;

            squareToJiggle.ResetUnderlayTo(colorToJiggle);

        }

        //restore blotch type
        //restore actor occupier
        foreach (KeyValuePair<JournalistBlotch, JournalistBlotchState> kvp in snapshot.BlotchStates)
        {
            JournalistBlotch triggerState = kvp.Key;
            JournalistBlotchState theState = kvp.Value;

            triggerState.SetToIdentity(theState.BlotchIdentity, false);
            triggerState.Occupier = theState.OccupyingActor;
            // Only actors in LiveActors are moved onto their blotch, so the actor left out of that
            // list is not repositioned here.
            foreach (JournalistActor actor in LiveActors)
            {
                if (actor == theState.OccupyingActor)
                {
                    actor.transform.position = triggerState.transform.position;
                }
            }


        }



        //proxes colors activations
        foreach (KeyValuePair<JournalistProximityBlotch, JournalistProximityState> kvp in snapshot.ProximityStates)
        {
            JournalistProximityBlotch triggerState = kvp.Key;
            JournalistProximityState theState = kvp.Value;


            triggerState.ForceSetActivations(theState.Activations);
            triggerState.ForceSetColors(theState.FirstIsGreen, theState.SecondIsGreen);

        }

        foreach (KeyValuePair<JournalistActivator, bool> kvp in snapshot.ActivatorStates)
        {
            JournalistActivator triggerState = kvp.Key;
            bool activatorState = kvp.Value;

            triggerState.ForceSetToState(activatorState);

        }
        //CPI
        //shredder pathers
        foreach (KeyValuePair<JournalistShredder, JournalistShredderStateSnapshot> kvp in snapshot.ShredderStates)
        {
            JournalistShredder triggerState = kvp.Key;
            JournalistShredderStateSnapshot theState = kvp.Value;

            Debug.Log("reloaded cpi to " + theState.CurrentWaypoint);
            triggerState.ForceSetWaypointTo(theState.CurrentWaypoint);
            triggerState.ForceSetStall(theState.IsStalled);

        }
        //locked lines
        foreach (JournalistLine line in LockedLines)
        {

            if (snapshot.LockedLines.Contains(line) == false)
            {
                Debug.Log("killing line");
                line.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("line exists but it supposed to nbd");
            }

        }

        // A copy of the snapshot's list, so later lock-ins do not add to the snapshot.
        LockedLines = snapshot.LockedLines.ToList();

        foreach (JournalistLine line in LockedLines)
        {
            line.gameObject.SetActive(true);
        }



        //level line nullifications
        foreach(JournalistLine line in LevelLines)
        {
            foreach (KeyValuePair<JournalistLine, bool> kvp in snapshot.LevelLineStatuses)
            {
                bool isMatch = line == kvp.Key;
                if (isMatch)
                {
                    line.ForceSetLive(kvp.Value);
                }
            }
        }



        //restart actor shenanigans


        PrepareNextActor();





    }

    /// <summary>
    /// Captures everything ResetToSnapshot restores: per-piece state for blotches, proximity
    /// blotches, activators and shredders, the underlay colour of all 30 squares, each level line's
    /// live flag and the locked-line list. The lists and dictionaries are new, but the line and
    /// piece objects in them are shared, not copied.
    /// </summary>
    public JournalistStateSnapshot CreateStateSnapshot()
    {
        JournalistStateSnapshot newSnapshot = new JournalistStateSnapshot();

        foreach (JournalistLivePieceBase livpiece in LivePieces)
        {

            JournalistBlotch asBlotch = livpiece as JournalistBlotch;
            if (asBlotch != null)
            {
                Debug.Log("creating a blotchstate for the state snapshot..");
                JournalistBlotchState blotchState = new JournalistBlotchState();
                blotchState.BlotchIdentity = asBlotch.identity;
                blotchState.OccupyingActor = asBlotch.Occupier;
                string debugName = (asBlotch.Occupier == null) ? " none " : asBlotch.Occupier.Definition.Identity;

                Debug.Log(asBlotch.name + " has occupier" + debugName);

                newSnapshot.BlotchStates[asBlotch] = blotchState;


            }

            JournalistProximityBlotch asProx = livpiece as JournalistProximityBlotch;
            if (asProx != null)
            {
                JournalistProximityState proxState = new JournalistProximityState();
                proxState.Activations = asProx.CurrentActivations;
                proxState.FirstIsGreen = asProx.GetFirstIsGreen();
                proxState.SecondIsGreen = asProx.GetSecondIsGreen();
                newSnapshot.ProximityStates[asProx] = proxState;

            }

            JournalistActivator asActivator = livpiece as JournalistActivator;
            if (asActivator != null)
            {
                newSnapshot.ActivatorStates[asActivator] = asActivator.IsActive;
            }


            JournalistShredder shredderState = livpiece as JournalistShredder;
            if (shredderState != null)
            {
                Debug.Log("creating snapshot called " + newSnapshot.SnapshotName + " with shredder at " 
                    +
                    shredderState.CurrentWaypointIndex
                    + "and stall " +  shredderState.StallActivated)

                    ;
                JournalistShredderStateSnapshot shredSnapshot = new JournalistShredderStateSnapshot();
                shredSnapshot.CurrentWaypoint = shredderState.CurrentWaypointIndex;
                shredSnapshot.IsStalled = shredderState.StallActivated;

                newSnapshot.ShredderStates[shredderState] = shredSnapshot;

                Debug.Log("ss count now " + newSnapshot.ShredderStates.Count);
            }






        }




        //tiles
        JournalistSquare square;

        // GetLength(0) is the x size (6) and GetLength(1) the y size (5). Despite the variable
        // names, arrayHack[y, x] walks [x-index, y-index] and visits each square once.
        var arrayHack = PuzzleSquareGrid;
        int rowCount = arrayHack.GetLength(0);
        int columnCount = arrayHack.GetLength(1);

        for (int y = 0; y < rowCount; y++)
            for (int x = 0; x < columnCount; x++)
            {
                square = arrayHack[y, x];
                newSnapshot.SquareStates[square] = square.UnderlaySprite.color;
            }

        //level line statuses


        foreach (JournalistLine line in LevelLines)
        {


            newSnapshot.LevelLineStatuses[line] = line.IsLive;


        }





        //great lockedlines
        Debug.Log("creating state with lockedlinecount at " + LockedLines.Count);
        // ToList copies the list, so later additions to LockedLines do not change this snapshot.
        newSnapshot.LockedLines = LockedLines.ToList();

        return newSnapshot;
    }

    /// <summary>
    /// Returns the neighbour nearest the virtual cursor. Because the starting distance is 999, the
    /// current square comes back only when there are no neighbours, unlike GetClosestSquareToActor.
    /// With no live line it logs an error and still goes on.
    /// </summary>
    public JournalistSquare GetClosestToVirtualCursor()
    {

        if (LiveLine == null)
        {
            Debug.LogError("Canny find that cap");
        }
        float shortestMatch = 999;
        JournalistSquare closestSquare = CurrentLineSquare;

        foreach (JournalistSquare sq in CurrentSquareNeighbours)
        {

            float dist = Vector3.Distance(sq.transform.position, VirtualCursor.transform.position);

            if (dist < shortestMatch)
            {

                shortestMatch = dist;
                closestSquare = sq;
            }
        }

        return closestSquare;
    }
    
    /// <summary>
    /// True from the start of DoRetraction's tween until its completion handler runs.
    /// </summary>
    public bool IsRetracting()
    {
        return RetractionTweener != null;
    }

    /// <summary>
    /// Direct grid lookup with x in 0–5 and y in 0–4; other values throw IndexOutOfRangeException.
    /// </summary>
    public JournalistSquare GetSquareAtLocation(int x, int y)
    {
        return PuzzleSquareGrid[x, y];
    }

    /// <summary>
    /// Puzzle 18 is the one CheckVictory and the lock-in animation treat specially.
    /// </summary>
    public bool IsFinalChoice()
    {
        return GetDefinition().PuzzleIndex == 18;
    }
}
