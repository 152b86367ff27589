/*
 * Runs a two-piece sliding puzzle on a 5 by 5 grid. One swipe or key press moves the Alchemist in
 * that direction and Cleo either the same way or, when the definition sets HasReversedCleo, the
 * opposite way, and both keep stepping until neither can move. DoNewMove first works out the whole
 * slide by calling TryToMove repeatedly: that call changes the pieces' grid coordinates at once,
 * queues one HistoricalMove per step and stores a StateSnapshot, and DoVisualMovements then
 * replays the queue as tweens, one step at a time. movingSemaphore is held from RequestMove until
 * those tweens, or the bump animation of a blocked move, finish, and input is ignored in the
 * meantime. LoadPuzzle must build the tile grid before walls, gates and pieces, because they and
 * GetExitFor all read PuzzleSquareGrid; victory is declared once both exit tiles report their
 * piece locked in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;

using UnityEngine.UI.Extensions;

using UnityEngine.EventSystems;

public class AlchemistPuzzleController : PuzzleControllerBase
{

    /// <summary>
    /// Get fills this on its first call by searching the scene and returns the cached value
    /// afterwards.
    /// </summary>
    public static AlchemistPuzzleController instance = null;
    public AlchemistSnapshotController SnapshotController;
    public EventHandler<EventArgs> OnMovePerformed;
    public HorizontalScrollSnap AlchHSS;

    /// <summary>
    /// Cleared on victory and again in ResetToNew.
    /// </summary>
    public eeStack<HistoricalMove> HistoricalMoves = new eeStack<HistoricalMove>();


    /// <summary>
    /// Raised by RequestMove and held until the slide's animations end in DoVisualMovements or both
    /// bump callbacks have fired; while it is true, move requests are dropped and SetTentativeSwipe
    /// stops previewing pieces.
    /// </summary>
    private bool movingSemaphore = false;

    /// <summary>
    /// Handle of the running DoVisualMovements coroutine, kept so AbortCurrentMovements can stop
    /// it; the coroutine sets it back to null when it finishes.
    /// </summary>
    public Coroutine ActiveMovement;

    /// <summary>
    /// Indexed [x, y], with x growing rightward and y growing upward, because Up adds one to y;
    /// LoadPuzzleSquares always builds it 5 by 5.
    /// </summary>
    public PuzzleTileBase[,] PuzzleSquareGrid;

    private float moveSpeed = 10f;
    private bool ReleaseHandled = false;
    /// <summary>
    /// Seconds per one-square tween; DoVisualMovements overwrites it for each slide, 0.2 on puzzle
    /// 1 and 0.15 elsewhere.
    /// </summary>
    private float timePerSquare = .15f;
    /// <summary>
    /// Tile (x, y) sits at GridOrigin + TileSize * (x, y) in PuzzleParent space; tiles and pieces
    /// use the same formula, so pieces land on tile centres.
    /// </summary>
    private Vector2 GridOrigin = new Vector2(-2f, -1.7f);
    private float TileSize = .99f;
    public AnimationCurve PuzzleSquareAppearCurve;
    public AnimationCurve LandTimeCurve;

    private List<PuzzleWall> PuzzleWalls;
    private List<PuzzleGate> PuzzleGates;
    public GridPiece AlchemistPiece;
    public GridPiece CleoPiece;

    /// <summary>
    /// Working sets for the diagonal tile reveal in GetNextTiles: ClosedTiles holds tiles already
    /// revealed and TilesRemaining the rest.
    /// </summary>
    public List<PuzzleTileBase> TilesRemaining;
    public List<PuzzleTileBase> ClosedTiles;

    /// <summary>
    /// Stays false until the first GetNextTiles call of a load seeds the reveal; ResetToNew clears
    /// it again for the next load.
    /// </summary>
    private bool InitedTileTransitionList = false;

    /// <summary>
    /// Latched by CheckVictory; while set, it blocks moves, drag previews and a repeat victory
    /// until ResetToNew clears it.
    /// </summary>
    private bool Victory = false;

    /// <summary>
    /// Clamped preview offset from the latest Filtered_Touchdown, each axis in [-1, 1];
    /// Filtered_TouchUp turns it into a move direction.
    /// </summary>
    private Vector2 LastNormalizedPeturber;

    public AlchemistPuzzleDefinition GetDefinition()
    {
        return CurrentPuzzleDefinition as AlchemistPuzzleDefinition;
    }

    public override void Init()
    {
        // The dependency provider fills this controller's references before base.Init runs, so the
        // base setup already sees them.
        FindObjectOfType<PuzzleControllerDependencyProvider>().FillMeUp(this);

        if (CameraLoader.Get().IsLandscape())
        {
            // In landscape the scroll-snap's parent is resized to 400 by 200.
            AlchHSS.transform.parent.rectTransform().sizeDelta = new Vector2(400, 200);
        }

        base.Init();
        // SnapshotController is fetched and initialised after base.Init; LoadPuzzle later adds the
        // first snapshot to it.
        SnapshotController = AlchemistSnapshotController.Get();
        SnapshotController.Init();
        Debug.Log("done init");
    }

    public void RequestMove(MoveDirection direction)
    {
        // After victory, every move request is dropped until ResetToNew clears the flag.
        if (Victory)
        {
            return;
        }

        // The semaphore is raised before DoNewMove runs, so a second request during the same slide
        // is ignored; only the animation callbacks lower it again.
        if (!movingSemaphore)
        {
            movingSemaphore = true;
            DoNewMove(direction);
        }
        else
        {
            return;
        }
    }

    public void DoNewMove(MoveDirection m)
    {
        // Raised again here so that direct callers of DoNewMove also hold the lock.
        movingSemaphore = true;

        int AlchemistInitX = AlchemistPiece.CurrentX;
        int AlchemistInitY = AlchemistPiece.CurrentY;
        int CleoInitX = CleoPiece.CurrentX;
        int CleoInitY = CleoPiece.CurrentY;


        HistoricalMove RandomPathGuideMove = new HistoricalMove();
        RandomPathGuideMove.AlchemistPreviousPos = new Tuple<int, int>(AlchemistInitX, AlchemistInitY);
        RandomPathGuideMove.CleoPreviousPos = new Tuple<int, int>(CleoInitX, CleoInitY);
        int safetyLoopInt = 0;
        int totalMoves = 0;
        eeQueue<HistoricalMove> moves = new eeQueue<HistoricalMove>();
        // Each pass moves each piece at most one square, and looping until a pass moves nothing
        // makes both pieces slide until blocked. Positions change inside TryToMove, so the whole
        // slide is queued before any animation starts. Example: the Alchemist at (0,2) with an
        // open row and Cleo walled in gives passes that move only the Alchemist to (1,2), (2,2),
        // (3,2) and (4,2); the fifth pass returns zero moves, leaving four queued steps.
        while (true)
        {
            HistoricalMove move = TryToMove(m);
            int returned = move.GetTotalMoves();
            if (returned == 0)
                break;

            moves.Enqueue(move);

            totalMoves++;
            safetyLoopInt++;
            // Hard cap of 100 steps; on reaching it, Debug.Break pauses the editor and the slide
            // keeps only the steps queued so far.
            if (safetyLoopInt >= 100)
            {
                Debug.Log("infinite loop protection kicked in yo");
                Debug.DebugBreak();
                Debug.Break();
                break;
            }
        }


        if (totalMoves > 0)
        {
            // Returns the board to (0, 0, 10) over 0.1 s, removing the nudge that
            // SetTentativeSwipe gives it during a strong drag.
            transform.DOMove(new Vector3(0f, 0f, 10f), .1f).SetEase(Ease.OutSine);
            // When Cleo is marked perished after the slide, no snapshot is recorded, so the
            // snapshot list only gains states in which Cleo is not perished.
            if (CleoPiece.perished)
            {
                ActiveMovement = StartCoroutine(DoVisualMovements(moves, m, null));
            }
            else
            {
                // The snapshot holds the final positions, because TryToMove has already moved the
                // pieces logically; it is stored before the animation plays.
                StateSnapshot afterState = CreateStateSnapshot();
                SnapshotController.AddNewState(afterState);
                ActiveMovement = StartCoroutine(DoVisualMovements(moves, m, afterState));

            }

        }
        else
        {
            // Nothing moved, so both pieces bump toward their own grid cell. The semaphore is
            // released only inside whichever of the two callbacks runs second, in either order.
            bool AlchemistTotalFailureComplete = false;
            bool CleoTotalFailureComplete = false;
            DoFailedGridPieceMove(AlchemistPiece, AlchemistInitX, AlchemistInitY, () => { AlchemistTotalFailureComplete = true; if (CleoTotalFailureComplete) { movingSemaphore = false; } });
            DoFailedGridPieceMove(CleoPiece, CleoInitX, CleoInitY, () => { CleoTotalFailureComplete = true; if (AlchemistTotalFailureComplete) { movingSemaphore = false; } });


            // power is fixed at 2, so the wall-hit punch uses an offset of 0.05 along the move
            // direction, 0.2 s and vibrato 30, and starts 0.01 s later.
            int power = 2;
            Jukebox.Get().Play("WallHit", SoundType.SoundEffect);
            float f = power == 2 ? .05f : .01f;
            float t = power == 2 ? .2f : .2f;
            int V = power == 2 ? 30 : 5;
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Vector3 actualDirection = MoveDirectionToVector(m);
                Shaker.Get().RequestObjectPunch(this.gameObject, actualDirection * f, t, JuicePriority.VeryImportant, V, .5f);
            }, 0.01f));
        }


        var tiles = PuzzleSquareGrid;

        {
            // Every tile is told a new turn has begun once per request, whether or not anything
            // moved.
            foreach (var tile in tiles)
            {
                tile.OnNewTurn();
            }
        }



    }

    void AbortCurrentMovements()
    {
        // Stops the replay coroutine and the pieces' tweens so that a restore can place the pieces
        // directly; the semaphore is released here, so input resumes even though the interrupted
        // slide never finished.
        if (ActiveMovement != null)
            StopCoroutine(ActiveMovement);
        DOTween.KillAll(AlchemistPiece);
        DOTween.KillAll(CleoPiece);
        Debug.Log("semaphore killed");
        movingSemaphore = false;
    }

    IEnumerator DoVisualMovements(eeQueue<HistoricalMove> moves, MoveDirection m, StateSnapshot afterState)
    {
        // Slower steps of 0.2 s on puzzle 1, 0.15 s elsewhere.
        timePerSquare = CurrentPuzzleDefinition.PuzzleIndex == 1 ? .2f : .15f;
        HistoricalMove move = null;
        int failedMoves = 0;
        // Replays the queued steps in order; the loop ends when Dequeue gives null, which is taken
        // to mean the queue is empty.
        while ((move = moves.Dequeue()) != null)
        {
            bool AlchemistAnimationComplete = false;
            bool CleoAnimationComplete = false;
            // A piece that moved in this step tweens to the square recorded in the move; a piece
            // that did not moves partway toward the square it would have entered and back.
            if (move.AlchemistDidMove())
            {
                EventPublisher.Get().FireAlchemistMoved(m);
                DoSuccessfulGridPieceMove(AlchemistPiece, move, () => { AlchemistAnimationComplete = true; }, false);
            }
            else
            {
                Tuple<int, int> newPosition = GetNewPosition(AlchemistPiece, m);
                DoFailedGridPieceMove(AlchemistPiece, newPosition.First, newPosition.Second, () => { AlchemistAnimationComplete = true; });
                failedMoves++;
            }
            if (move.CleoDidMove())
            {
                EventPublisher.Get().FireAlchemistMoved(m);
                DoSuccessfulGridPieceMove(CleoPiece, move, () => { CleoAnimationComplete = true; }, false);
            }
            else
            {                
                // Cleo's bump follows the reversed direction when the puzzle reverses her,
                // matching the direction TryToMove used.
                MoveDirection cleoDir = (CurrentPuzzleDefinition as AlchemistPuzzleDefinition).HasReversedCleo ? ReverseDirection(m) : m;
                Tuple<int, int> newPosition = GetNewPosition(CleoPiece, cleoDir);
                DoFailedGridPieceMove(CleoPiece, newPosition.First, newPosition.Second, () => { CleoAnimationComplete = true; });
                failedMoves++;
            }
            // failedMoves counts over the whole slide, not per step, so once two bumps have
            // happened in total, later steps play no footstep. Example: Cleo blocked from the
            // first step onward gives 1 after step one, which still plays a footstep, and 2 after
            // step two, which is silent.
            if (failedMoves < 2)
            {
                AlchemistJukebox.Get().PlayGrassFootstep();
            }
            // Waits frame by frame until both pieces' callbacks have fired, so steps never
            // overlap.
            while (!AlchemistAnimationComplete || !CleoAnimationComplete)
            {
                yield return 0;
            }
        }
        // With all steps done, the handle is cleared and input released, then victory is tested on
        // the final positions.
        ActiveMovement = null;
        movingSemaphore = false;
        CheckVictory();
    }


    private HistoricalMove TryToMove(MoveDirection m)
    {
        HistoricalMove move = new HistoricalMove();
        move.AlchemistPreviousPos = new Tuple<int, int>(AlchemistPiece.CurrentX, AlchemistPiece.CurrentY);
        move.CleoPreviousPos = new Tuple<int, int>(CleoPiece.CurrentX, CleoPiece.CurrentY);


        MoveDirection AlchemistDir = m;
        // With HasReversedCleo, Cleo steps opposite to the input, so Up becomes Down for her.
        MoveDirection CleoDir = (CurrentPuzzleDefinition as AlchemistPuzzleDefinition).HasReversedCleo ? ReverseDirection(m) : m;

        int numberOfMoves = 0;

        // Pieces that cannot move this step under the static rules become obstacles for the other
        // piece. A piece that can move is not an obstacle, so two pieces in a line can both
        // advance in the same step.
        List<GridPiece> BlockingPieces = new List<GridPiece>();

        bool AlchemistStaticMove = CheckStatics(AlchemistPiece, AlchemistDir);
        bool CleoStaticMove = CheckStatics(CleoPiece, CleoDir);

        if (!AlchemistStaticMove) BlockingPieces.Add(AlchemistPiece);
        if (!CleoStaticMove) BlockingPieces.Add(CleoPiece);

        //HOST: moving Alchemist
        bool AlchemistDynamicMove = CheckDynamics(AlchemistPiece, AlchemistDir, BlockingPieces);
        AlchemistDynamicMove |= GetExitFor(GridPieceIdentity.Alchemist).HasLockedThemIn();

        var result = GetNewPosition(AlchemistPiece, AlchemistDir);
        // The Alchemist moves first and its new coordinates are written before Cleo is checked;
        // Cleo's check only consults BlockingPieces, which was built before that move.
        if (AlchemistStaticMove && AlchemistDynamicMove)
        {
            numberOfMoves++;
            AlchemistPiece.CurrentX = result.First;
            AlchemistPiece.CurrentY = result.Second;
            move.AlchemistSubsequentPos = new Tuple<int, int>(AlchemistPiece.CurrentX, AlchemistPiece.CurrentY);
            // The destination tile is notified now, during the logical pass, well before the
            // replay shows the piece arriving there.
            PuzzleSquareGrid[AlchemistPiece.CurrentX, AlchemistPiece.CurrentY].GridPieceIncoming(AlchemistPiece, move, false);
        }





        //HOST: moving cleo
        bool CleoDynamicMove = CheckDynamics(CleoPiece, CleoDir, BlockingPieces);
        CleoDynamicMove |= GetExitFor(GridPieceIdentity.Cleo).HasLockedThemIn();

        var cleoResult = GetNewPosition(CleoPiece, CleoDir);
        if (CleoStaticMove && CleoDynamicMove)
        {
            numberOfMoves++;
            CleoPiece.CurrentX = cleoResult.First;
            CleoPiece.CurrentY = cleoResult.Second;
            move.CleoSubsequentPos = new Tuple<int, int>(CleoPiece.CurrentX, CleoPiece.CurrentY);
            PuzzleSquareGrid[CleoPiece.CurrentX, CleoPiece.CurrentY].GridPieceIncoming(CleoPiece, move, false);
        }

        return move;//to keep track of if we actually moved or not.
    }

    private MoveDirection ReverseDirection(MoveDirection moveDirection)
    {
        switch (moveDirection)
        {
            case MoveDirection.Up:
                return MoveDirection.Down;
            case MoveDirection.Down:
                return MoveDirection.Up;
            case MoveDirection.Left:
                return MoveDirection.Right;
            case MoveDirection.Right:
                return MoveDirection.Left;
            case MoveDirection.None:
                return MoveDirection.None;
            default:
                // Any value outside the five named directions throws.
                throw new ArgumentOutOfRangeException("moveDirection", moveDirection, null);
        }
    }

    private bool CheckStatics(GridPiece pieceToMove, MoveDirection moveDirection)
    {
        // A piece already locked in at its exit, a perished piece, or a piece on a tile that
        // cannot be left never moves.
        bool LockedIn = GetExitFor(pieceToMove.Identity).HasLockedThemIn();
        if (LockedIn)
        {
            return false;
        }

        if (pieceToMove.perished)
            return false;

        PuzzleTileBase currentTile = PuzzleSquareGrid[pieceToMove.CurrentX, pieceToMove.CurrentY];
        if (!currentTile.IsLeavable())
        {
            return false;
        }

        var result = GetNewPosition(pieceToMove, moveDirection);
        int newX = result.First;
        int newY = result.Second;

        // Bounds are hard-coded to the 5 by 5 grid, indices 0 to 4.
        if (newX > 4 || newX < 0 || newY > 4 || newY < 0)
            return false;

        PuzzleTileBase destinationTile = PuzzleSquareGrid[newX, newY];
        if (!destinationTile.IsPassable())
        {
            return false;
        }

        // A wall between the current and target squares blocks the step.
        foreach (var wall in PuzzleWalls)
        {            
            if (wall.Definition.IsBetween(pieceToMove.CurrentX, pieceToMove.CurrentY, newX, newY))
                return false;
        }

        // A gate between the squares lets the piece through only when moving in the gate's
        // Orientation. Example: with Orientation Right, a step made with Right passes, while a
        // step across it made with Left is refused because Left differs from Right.
        foreach (var gate in PuzzleGates)
        {
            if (gate.Definition.IsBetween(pieceToMove.CurrentX, pieceToMove.CurrentY, newX, newY))
            {
                if (gate.Definition.Orientation == moveDirection)
                    continue;
                else
                    return false;
            }
        }

        return true;
    }

    private Tuple<int, int> GetNewPosition(GridPiece pieceToMove, MoveDirection moveDirection)
    {
        // None leaves the coordinates unchanged. There is no bounds check here, so (0,0) moved
        // Left gives (-1,0), which CheckStatics then rejects.
        int newX = pieceToMove.CurrentX;
        int newY = pieceToMove.CurrentY;
        if (moveDirection == MoveDirection.Up) newY++;
        if (moveDirection == MoveDirection.Right) newX++;
        if (moveDirection == MoveDirection.Down) newY--;
        if (moveDirection == MoveDirection.Left) newX--;
        return new Tuple<int, int>(newX, newY);
    }

    private bool CheckDynamics(GridPiece pieceToMove, MoveDirection moveDirection, List<GridPiece> BlockingDynamics)
    {
        var result = GetNewPosition(pieceToMove, moveDirection);
        int newX = result.First;
        int newY = result.Second;

        // Only compares the target square with the current squares of the listed pieces.
        foreach (var piece in BlockingDynamics)
        {
            if (piece.CurrentX == newX && piece.CurrentY == newY)
            {
                return false;
            }
        }
        return true;
    }

    private void DoFailedGridPieceMove(GridPiece pieceToMove, int newX, int newY, Action AnimationCompleteCallback)
    {
        // A locked-in piece does not animate, and its callback fires at once, synchronously, so
        // any code waiting on it is released.
        if (GetExitFor(pieceToMove.Identity).HasLockedThemIn())
        {
            AnimationCompleteCallback();
            return;
        }
        // The piece travels 15% (Alchemist) or 30% (Cleo) of the way from where it is drawn toward
        // newX, newY, then returns, taking 0.07 s each way and 0.14 s in total. Example: Cleo
        // drawn at (-2, -1.7) bumping right toward (-1.01, -1.7) overshoots to (-1.703, -1.7).
        float travelPercent = pieceToMove == AlchemistPiece ? .15f : .3f;

        Vector3 goal = GetPositionForLocation(newX, newY);
        Vector3 overShoot = Vector3.Lerp(pieceToMove.transform.localPosition, goal, travelPercent);
        // The pullback targets the piece's logical cell rather than where it started, so any
        // preview offset left by a drag is removed.
        Vector3 pullback = GetPositionForLocation(pieceToMove.CurrentX, pieceToMove.CurrentY);
        Sequence s = DOTween.Sequence();
        s.Append(pieceToMove.transform.DOLocalMove(overShoot, .07f).SetEase(Ease.InSine));
        s.Append(pieceToMove.transform.DOLocalMove(pullback, .07f).SetEase(Ease.InSine));
        s.OnComplete(() => { AnimationCompleteCallback(); });
    }

    private void DoSuccessfulGridPieceMove(GridPiece pieceToMove, HistoricalMove historyRef, Action MovementFinishedCallback, bool InReverse = false)
    {

        // Positions come from the history entry rather than CurrentX and CurrentY, because by
        // replay time those coordinates already hold the end of the whole slide.
        var tuple = pieceToMove.Identity == GridPieceIdentity.Alchemist ? historyRef.AlchemistSubsequentPos : historyRef.CleoSubsequentPos;
        PuzzleTileBase newTile = PuzzleSquareGrid[tuple.First, tuple.Second];

        var previousTuple = pieceToMove.Identity == GridPieceIdentity.Alchemist ? historyRef.AlchemistPreviousPos : historyRef.CleoPreviousPos;
        PuzzleTileBase previousTile = PuzzleSquareGrid[previousTuple.First, previousTuple.Second];

        Vector3 newPosition = GetPositionForLocation(newTile.X, newTile.Y);

        // Gates crossed in this step start their pass animation with half the step duration, for
        // example 0.075 s at 0.15 s per square.
        foreach (var gate in PuzzleGates)
        {
            if (gate.Definition.IsBetween(previousTile.X, previousTile.Y, newTile.X, newTile.Y))
                gate.ComingThroughLadyWithABaby(timePerSquare / 2);
        }

        // Leaving is reported when the tween starts and arrival when it ends, with this step's
        // history entry and the reverse flag.
        previousTile.GridPieceLeaving(pieceToMove);
        pieceToMove.transform.DOLocalMove(newPosition, timePerSquare).SetEase(Ease.InOutSine).OnComplete(
            () =>
            {
                newTile.GridPieceArrival(pieceToMove, historyRef, InReverse);                              
                // The step callback fires before the death check, so DoVisualMovements can
                // continue while the flash runs.
                MovementFinishedCallback();

                if (newTile.TileType == PuzzleSquareType.DeathTile)
                {
                    PuzzleDeathTile deathTile = newTile as PuzzleDeathTile;
                    // Only a death tile that is not neutered harms Cleo; the Alchemist is
                    // unaffected. The red flash fades in over 2.6 s, and one second after arrival
                    // the last safe state is restored.
                    if (!deathTile.IsNeutered && pieceToMove.Identity == GridPieceIdentity.Cleo)
                    {
                        Jukebox.Get().Play("CleoScreamEcho", SoundType.SoundEffect);
                        ScreenFlash.enabled = true;
                        ScreenFlash.color = Color.red;
                        ScreenFlash.SetA(0);
                        ScreenFlash.DOFade(1f, 2.6f).SetEase(BossMan.Get().ScreenFlashCurve);

                        StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
                        {
                            SnapshotController.BringMeBackToTheLastSafeState();
                        },1.0f));
                    }
                }
            });             
    }

    private void CheckVictory()
    {
        // Victory needs both exits locked in. The Victory flag makes the rest run once: input is
        // blocked and ProcessVictory is deferred by 0.01 s.
        if (GetExitFor(GridPieceIdentity.Cleo).HasLockedThemIn() && GetExitFor(GridPieceIdentity.Alchemist).HasLockedThemIn())
        {
            if (Victory)
                return;
            else
            {
                Victory = true;
                InputDefender.Get().RaiseTotalBlock();
                StartCoroutine(Helpers.CallThisMethodInSeconds(ProcessVictory, .01f));
            }
        }
    }

    public override void ProcessVictory()
    {
        // Puzzle 5 adds a music sequence: the stinger at 0.2 s, CueMusic with null at 0.5 s, and
        // BadTrack cued at 5 s.
        if(CurrentPuzzleDefinition.PuzzleIndex == 5)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
                Jukebox.Get().CueMusic(null, true),.5f));
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
                Jukebox.Get().Play("StingerAlchemist", SoundType.Stinger),.2f));
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
                Jukebox.Get().CueMusic(AlchemistJukebox.Get().BadTrack, true),5f));

        }
        // Snapshots are reset before the base handling runs; 0.1 s later the scroll-snap is hidden
        // and the move history cleared.
        SnapshotController.Reset();
        base.ProcessVictory();
        StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
             {
                 AlchHSS.transform.parent.gameObject.SetActive(false);
                 HistoricalMoves.Clear();
             }, 0.1f));


    }

    public override void LoadPuzzle(bool fast = false)
    {
        Debug.Log("loading puzzle " + CurrentPuzzleDefinition.PuzzleIndex);
        // Order matters: squares come first, because walls, gates, pieces and the exit lookups all
        // read PuzzleSquareGrid.
        base.LoadPuzzle(false);
        LoadPuzzleSquares(fast);
        LoadPuzzleWalls(fast);
        LoadPuzzleGates(fast);
        LoadPuzzlePieces(fast);

        AlchHSS.transform.parent.gameObject.SetActive(true);



        // On puzzle 1 the scroll-snap is shifted 1000 units sideways; elsewhere it sits at x 0.
        if (CurrentPuzzleDefinition.PuzzleIndex == 1)
        {
            AlchHSS.transform.SetLocalX(1000);
        }
        else
        {
            AlchHSS.transform.SetLocalX(0);
        }

        // The starting layout is added as the first snapshot, so one exists before any move.
        StateSnapshot initialSnapShot = CreateStateSnapshot();
        SnapshotController.AddNewState(initialSnapShot);
    }

    public override void SetTentativeSwipe(Vector3 delta, float asPercentageOfMaximumPossible)
    {
        var pieces = new GridPiece[] { AlchemistPiece, CleoPiece };
        foreach (var piece in pieces)
        {
            // The preview applies only to pieces that are not locked in and only while no slide is
            // animating. The piece is drawn at its cell plus 10% of delta, so a delta of (1, 0)
            // offsets it by 0.1 units.
            if (!GetExitFor(piece.Identity).HasLockedThemIn() && !movingSemaphore)
            {
                // Cleo's preview is mirrored when she moves reversed.
                if (piece.Identity == GridPieceIdentity.Cleo && GetDefinition().HasReversedCleo)
                {
                    delta *= -1;
                }


                piece.transform.localPosition = GetPositionForLocation(piece.CurrentX, piece.CurrentY) + (delta * .1f);

            }

            // Beyond 70% of the maximum drag, the whole board is also pushed along delta, by an
            // amount eased from 0 at 0.7 up to 0.02 at 1.0.
            if (asPercentageOfMaximumPossible > .7f)
            {
                float amount = Curves.easeInSine(0f, .02f, ((asPercentageOfMaximumPossible - .7f) / .3f));
                transform.position = new Vector3(0f, 0f, 10f) + delta * amount;

            }
        }
    }

    public override void Filtered_TouchUp(Gesture gesture)
    {
        // One move per touch: ReleaseHandled is set here or by Filtered_EndSwipe and cleared in
        // Filtered_Touchdown.
        if (ReleaseHandled)
        {
            return;
        }
        MoveDirection m = MoveDirection.None;
        // Each axis must pass 0.1 in the clamped preview. Filtered_Touchdown sets the weaker axis
        // to zero, so at most one of these checks can pass.
        if (LastNormalizedPeturber.x < -.1f)
        {
            m = MoveDirection.Left;
        }
        if (LastNormalizedPeturber.x > .1f)
        {
            m = MoveDirection.Right;
        }
        if (LastNormalizedPeturber.y < -.1f)
        {
            m = MoveDirection.Down;
        }
        if (LastNormalizedPeturber.y > .1f)
        {
            m = MoveDirection.Up;
        }
        if (m != MoveDirection.None)
        {

            Debug.Log("handled by up");
            ReleaseHandled = true;
            RequestMove(m);
        }
    }

    public override void Filtered_EndSwipe(Gesture gesture)
    {
        if (ReleaseHandled)
        {
            return;
        }

        // Each EasyTouch swipe direction maps to the matching move; any other SwipeDirection value
        // leaves ReleaseHandled false and does nothing.
        if (gesture.swipe == HedgehogTeam.EasyTouch.EasyTouch.SwipeDirection.Up)
        {
            RequestMove(MoveDirection.Up);
            ReleaseHandled = true;
        }
        if (gesture.swipe == HedgehogTeam.EasyTouch.EasyTouch.SwipeDirection.Right)
        {
            RequestMove(MoveDirection.Right);
            ReleaseHandled = true;
        }
        if (gesture.swipe == HedgehogTeam.EasyTouch.EasyTouch.SwipeDirection.Down)
        {
            RequestMove(MoveDirection.Down);
            ReleaseHandled = true;
        }
        if (gesture.swipe == HedgehogTeam.EasyTouch.EasyTouch.SwipeDirection.Left)
        {
            RequestMove(MoveDirection.Left);
            ReleaseHandled = true;
        }

    }

    public StateSnapshot CreateStateSnapshot()
    {
        StateSnapshot newSnapshot = new StateSnapshot();
        newSnapshot.AlchemistPosition = new Tuple<int, int>(AlchemistPiece.CurrentX, AlchemistPiece.CurrentY);
        newSnapshot.CleoPosition = new Tuple<int, int>(CleoPiece.CurrentX, CleoPiece.CurrentY);
        // Exit lock states are stored with the positions, because they decide whether pieces can
        // move and whether victory holds.
        newSnapshot.AlchemistExitLockState = GetExitFor(GridPieceIdentity.Alchemist).HasLockedThemIn();
        newSnapshot.CleoExitLockState = GetExitFor(GridPieceIdentity.Cleo).HasLockedThemIn();

        var tiles = PuzzleSquareGrid;
        // Only one-time blocks and death tiles have their state saved, keyed by the tile object
        // itself.
        foreach (var tile in tiles)
        {
            if (tile.TileType == PuzzleSquareType.OnetimeBlock)
            {
                PuzzleOnetimeTile otb = tile as PuzzleOnetimeTile;
                newSnapshot.OnetimeStates[otb] = otb.HasActivated;
            }
            if (tile.TileType == PuzzleSquareType.DeathTile)
            {

                PuzzleDeathTile dt = tile as PuzzleDeathTile;
                newSnapshot.DeathTileStates[dt] = dt.IsNeutered;
            }
        }

        return newSnapshot;
    }


    public void ResetToSnapshot(StateSnapshot s)
    {
        Debug.Log("Reset, aborting current movements....");
        // Running tweens and the replay coroutine are stopped first, so they cannot pull the
        // pieces away from the restored cells.
        AbortCurrentMovements();

        var alchX = s.AlchemistPosition.First;
        var alchY = s.AlchemistPosition.Second;
        var cleoX = s.CleoPosition.First;
        var cleoY = s.CleoPosition.Second;
        AlchemistPiece.EnableParticles(true);
        CleoPiece.EnableParticles(true);


        // Pieces jump straight to their cell positions. Cleo's perished flag is cleared whatever
        // the snapshot holds, since the snapshot does not store it.
        AlchemistPiece.CurrentX = alchX;
        AlchemistPiece.CurrentY = alchY;
        AlchemistPiece.transform.localPosition = GetPositionForLocation(alchX, alchY);
        CleoPiece.CurrentX = cleoX;
        CleoPiece.CurrentY = cleoY;
        CleoPiece.transform.localPosition = GetPositionForLocation(cleoX, cleoY);
        CleoPiece.perished = false;
        GetExitFor(GridPieceIdentity.Alchemist).SetLockedInState(s.AlchemistExitLockState);
        GetExitFor(GridPieceIdentity.Cleo).SetLockedInState(s.CleoExitLockState);

        var tiles = PuzzleSquareGrid;
        // Tiles are looked up by object, so a snapshot only matches the grid it was taken from;
        // LoadPuzzleSquares builds new tile objects each load.
        foreach (var tile in tiles)
        {
            if (tile.TileType == PuzzleSquareType.OnetimeBlock)
            {
                PuzzleOnetimeTile otb = tile as PuzzleOnetimeTile;
                otb.ForceSet(s.OnetimeStates[otb]);
            }
            if (tile.TileType == PuzzleSquareType.DeathTile)
            {

                PuzzleDeathTile dt = tile as PuzzleDeathTile;
                dt.ForceSet(s.DeathTileStates[dt]);
            }
        }

        AlchemistPiece.EnableParticles(false);
        CleoPiece.EnableParticles(false);

        // A restored state with both exits locked in counts as a win.
        CheckVictory();
    }

    void Update()
    {
        // Keys move pieces only while a board is laid out: before the first load, or once victory
        // has removed the board, there are no pieces to move.
        if (AlchemistPiece != null)
        {
            CheckInputKeys();
        }
    }
    /// <summary>
    /// Arrow keys and WASD give the same directions. Several keys in one frame each call
    /// RequestMove, but the semaphore raised by the first turns the rest away unless that move
    /// finished synchronously.
    /// </summary>
    private void CheckInputKeys()
    {
        // W
        if (Input.GetKeyDown(KeyCode.UpArrow) ||
            Input.GetKeyDown(KeyCode.W))
        {
            RequestMove(MoveDirection.Up);
        }
        // D
        if (Input.GetKeyDown(KeyCode.RightArrow) ||
            Input.GetKeyDown(KeyCode.D))
        {
            RequestMove(MoveDirection.Right);
        }
        // S
        if (Input.GetKeyDown(KeyCode.DownArrow) ||
            Input.GetKeyDown(KeyCode.S))
        {
            RequestMove(MoveDirection.Down);
        }
        // A
        if (Input.GetKeyDown(KeyCode.LeftArrow) ||
            Input.GetKeyDown(KeyCode.A))
        {
            RequestMove(MoveDirection.Left);
        }
    }

    public void LoadPuzzleSquares(bool fast)
    {

        // Each load replaces the array with a fresh grid; tiles are created column by column, with
        // x in the outer loop and y in the inner.
        PuzzleSquareGrid = new PuzzleTileBase[5, 5];
        bool c_toggle = true;
        // With fast, tiles start fully visible at scale 3, the size TransitionInTile would settle
        // on; otherwise they start tiny and transparent for the intro.
        float showAmount = fast ? 1f : 0f;
        Vector3 showScale = fast ? new Vector3(3f, 3f, 1f) : new Vector3(.1f, .1f, .1f);

        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 5; y++)
            {

                var TypeDefinition = GetDefinition().GridTiles[x, y];
                var newSquare = Instantiate(GetPrefabForDefinition(TypeDefinition));
                newSquare.transform.parent = PuzzleParent;

                float fx = GridOrigin.x + (TileSize * x);
                float fy = GridOrigin.y + (TileSize * y);

                newSquare.transform.localPosition = new Vector3(fx, fy, 0f);
                newSquare.transform.localScale = showScale;
                // Lower rows get higher sorting orders: y 0 gives 1000 and y 4 gives 600.
                newSquare.TileBack.sortingOrder = 1000 - (y * 100);
                newSquare.X = x;
                newSquare.Y = y;
                newSquare.name = "PuzzleSquare@ " + x + " , " + y;
                // c_toggle flips on every tile and carries over between columns, and with five
                // tiles per column this makes a checkerboard. Trace: (0,0) keeps its colour, (0,1)
                // is greyed, (0,4) keeps, (1,0) is greyed; tiles with odd x+y get grey 0.7, or
                // white if they are a Block.
                if (c_toggle)
                {
                    c_toggle = false;
                    newSquare.TileBack.SetA(showAmount);
                }
                else
                {
                    c_toggle = true;
                    newSquare.TileBack.color = new Color(.7f, .7f, .7f, showAmount);
                    if (newSquare.TileType == PuzzleSquareType.Block)
                    {
                        newSquare.TileBack.color = new Color(1f, 1f, 1f, showAmount);
                    }
                }

                PuzzleSquareGrid[x, y] = newSquare;

            }


        // Tiles appear in diagonal waves from the top-left tile (0,4), each batch delayed 0.12 s
        // more than the last, so the nine batches start at 0.12 s through 1.08 s. A footstep plays
        // 0.7 s after each batch except on puzzle 1, and it is scheduled on fast loads too.
        var dt = 0f;
        while (true)
        {
            var results = GetNextTiles();
            if (results.Count == 0)
            {
                break;
            }
            dt += .12f;


            if (GetDefinition().PuzzleIndex != 1)
            {
                StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
                {
                    AlchemistJukebox.Get().PlayGrassFootstep();
                }, dt + .7f));
            }

            results.ForEach(t => TransitionInTile(t, dt, results.Count, fast));
        }

    }

    private PuzzleTileBase GetPrefabForDefinition(PuzzleSquareType definition)
    {
        switch (definition)
        {
            case PuzzleSquareType.Normal:
                return AlchemistBossMan.Get().PuzzleNormalTile;
            case PuzzleSquareType.Block:
                return AlchemistBossMan.Get().PuzzleBlockTile;
            case PuzzleSquareType.AlchExit:
                return AlchemistBossMan.Get().AlchPuzzleExitTile;
            case PuzzleSquareType.CleoExit:
                return AlchemistBossMan.Get().CleoPuzzleExitTile;
            case PuzzleSquareType.OnetimeBlock:
                return AlchemistBossMan.Get().OnetimeBlockPrefab;
            case PuzzleSquareType.DeathTile:
                return AlchemistBossMan.Get().DeathTilePrefab;
            case PuzzleSquareType.MudTile:
                return AlchemistBossMan.Get().MudTilePrefab;
            default:
                // Any tile type without a prefab case throws, stopping the load.
                throw new ArgumentOutOfRangeException("definition", definition, null);
        }
    }

    private void LoadPuzzleWalls(bool skipAnim)
    {
        PuzzleWalls = new List<PuzzleWall>();
        float dt = 0f;
        foreach (var wallDef in GetDefinition().Walls)
        {
            // Left/Right walls get the sprite named PuzzleWallVertical and Up/Down walls the one
            // named PuzzleWallHorizontal.
            bool horizontal = wallDef.Orientation == MoveDirection.Right || wallDef.Orientation == MoveDirection.Left;
            var wall = Instantiate(AlchemistBossMan.Get().PuzzleWallSprite);
            wall.Definition = wallDef;
            PuzzleWalls.Add(wall);
            if (!horizontal)
                wall.WallSprite.sprite = SpriteLocator.Get().GetSpriteByName("PuzzleWallHorizontal");
            else
                wall.WallSprite.sprite = SpriteLocator.Get().GetSpriteByName("PuzzleWallVertical");
            wall.transform.parent = PuzzleParent;
            // Each wall is placed at the midpoint of the two tiles it separates.
            wall.transform.localPosition = CalculateWallPosition(wallDef);
            // Sorting is 10 above the lower of the two rows' tiles: rows 2 and 3 give 1000 - 200 +
            // 10 = 810, which draws over row 2's 800.
            var sortVal = Mathf.Min(wallDef.BetweenBeta.y, wallDef.BetweenAlpha.y);
            wall.WallSprite.sortingOrder = 1000 - (sortVal * 100) + 10;
            // Each wall starts 0.08 s after the one before, plus the 1.5 s offset added in
            // TransitionInWall.
            dt += .08f;
            if (!skipAnim)
                TransitionInWall(wall, dt);
        }
    }

    private void LoadPuzzleGates(bool skipAnim = false)
    {
        PuzzleGates = new List<PuzzleGate>();
        float dt = 0f;
        foreach (var wallDef in GetDefinition().Gates)
        {
            var gate = Instantiate(AlchemistBossMan.Get().PuzzleGatePrefab);
            gate.Definition = wallDef;
            PuzzleGates.Add(gate);
            gate.InitSprite();


            // Gates are made children of their BetweenBeta tile, placed at its origin, so they
            // follow that tile's intro motion and scale.
            var parentTile = PuzzleSquareGrid[gate.Definition.BetweenBeta.x, gate.Definition.BetweenBeta.y];
            gate.transform.parent = parentTile.transform;
            gate.transform.localPosition = Vector3.zero;
            gate.transform.localScale = Vector3.one;

            var sortVal = Mathf.Min(wallDef.BetweenBeta.y, wallDef.BetweenAlpha.y);
            gate.GateSprite.sortingOrder = 1000 - (sortVal * 100) + 10;
            dt += .08f;
            if (!skipAnim)
                TransitionInGate(gate, dt);
        }
    }

    private void LoadPuzzlePieces(bool skipAnim = false)
    {
        float dt = 0f;
        AlchemistPiece = Instantiate(AlchemistBossMan.Get().AlchemistGridPiece);
        AlchemistPiece.transform.parent = PuzzleParent;
        CleoPiece = Instantiate(AlchemistBossMan.Get().CleoGridPiece);
        CleoPiece.transform.parent = PuzzleParent;
        AlchemistPiece.CurrentX = GetDefinition().AlchemistStartX;
        AlchemistPiece.CurrentY = GetDefinition().AlchemistStartY;
        CleoPiece.CurrentX = GetDefinition().CleoStartX;
        CleoPiece.CurrentY = GetDefinition().CleoStartY;

        if (CleoIsRed())
        {
            CleoPiece.PieceSprite.sprite = SpriteLocator.Get().GetSpriteByName("CleoGridPieceRed");
        }

        AlchemistPiece.transform.localPosition = GetPositionForLocation(AlchemistPiece.CurrentX, AlchemistPiece.CurrentY);
        CleoPiece.transform.localPosition = GetPositionForLocation(CleoPiece.CurrentX, CleoPiece.CurrentY);

        // The Alchemist fades in at 3.0 s and Cleo at 3.4 s, after the tile waves and walls.
        // Cleo's 0.2 s rise ends at 3.6 s, just before input is released at 3.61 s, or at 0.01 s
        // when the animation is skipped.
        if (!skipAnim)
        {
            TransitionInGridPieces(AlchemistPiece, 3.0f);
        }
        if (!skipAnim)
        {
            TransitionInGridPieces(CleoPiece, 3.4f);
        }
        var finalSelectDelay = skipAnim ? .01f : 3.61f;
        StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
        {
            if (GetDefinition().PuzzleIndex == 1)
            {
                Instantiate(AlchemistBossMan.Get().AlchTutor1Prefab);
            }

            // Input is unblocked and solving begins only once the pieces are in place.
            InputDefender.Get().LowerTotalBlock();
            TransitionToSolving();

        }, finalSelectDelay));

    }

    private bool CleoIsRed()
    {
        // Red for puzzles 6 to 10 and 16; 14 and 15 are set to not red.
        bool isRed = CurrentPuzzleDefinition.PuzzleIndex >= 6 && CurrentPuzzleDefinition.PuzzleIndex < 11;
        if (CurrentPuzzleDefinition.PuzzleIndex == 14 || CurrentPuzzleDefinition.PuzzleIndex == 15)
        {
            isRed = false;
        }
        if (CurrentPuzzleDefinition.PuzzleIndex == 16)
        {
            isRed = true;
        }

        return isRed;
    }

    private void TransitionInGridPieces(GridPiece piece, float timeIndex)
    {
        piece.PieceSprite.SetA(0);
        piece.PieceSprite.DOFade(1f, .1f).SetEase(Ease.OutSine).SetDelay(timeIndex).OnStart(() =>
        {
            if (GetDefinition().PuzzleIndex != 1)
            {
                Jukebox.Get().Play("smooth_rollover02", SoundType.SoundEffect);
            }
        });
        // The piece is dropped 0.1 units, then raised 0.1 relative along the appear curve,
        // starting together with the fade; the sound plays when the fade starts, except on puzzle
        // 1.
        piece.transform.Translate(0, -.1f, 0f, Space.World);
        piece.transform.DOLocalMoveY(.1f, .2f)
            .SetEase(PuzzleSquareAppearCurve).SetRelative(true).SetDelay(timeIndex);
    }

    private Vector3 GetPositionForLocation(int x, int y)
    {
        // Example: (4, 4) gives (-2 + 3.96, -1.7 + 3.96) = (1.96, 2.26).
        var retVal = new Vector3(GridOrigin.x + (x * TileSize), GridOrigin.y + (y * TileSize), 0f);
        return retVal;
    }

    private Vector3 CalculateWallPosition(PuzzleWallDefinition wallDefinition)
    {

        PuzzleTileBase first = PuzzleSquareGrid[wallDefinition.BetweenAlpha.x, wallDefinition.BetweenAlpha.y];
        PuzzleTileBase second = PuzzleSquareGrid[wallDefinition.BetweenBeta.x, wallDefinition.BetweenBeta.y];
        Vector3 a = GetPositionForLocation(first.X, first.Y);
        Vector3 b = GetPositionForLocation(second.X, second.Y);
        // Example: tiles (1,2) and (2,2) sit at (-1.01, 0.28) and (-0.02, 0.28), so the wall goes
        // at (-0.515, 0.28).
        Vector3 c = (a + b) / 2f;
        return c;
    }

    private void TransitionInWall(PuzzleWall newWall, float timeIndex)
    {
        // Walls appear 1.5 s after their stagger, once the tile waves are mostly in; the click
        // plays 0.2 s later, when the rise ends.
        timeIndex += 1.50f;
        newWall.WallSprite.SetA(0);
        newWall.WallSprite.DOFade(1f, .1f).SetEase(Ease.OutSine).SetDelay(timeIndex);
        newWall.transform.Translate(0, -.1f, 0f, Space.World);
        newWall.transform.DOLocalMoveY(.1f, .2f)
            .SetEase(PuzzleSquareAppearCurve).SetRelative(true).SetDelay(timeIndex);

        if (GetDefinition().PuzzleIndex != 1)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                Jukebox.Get().Play("QuietDeeperClick", SoundType.SoundEffect);
            }, timeIndex + .2f));
        }
    }

    private void TransitionInGate(PuzzleGate newGate, float timeIndex)
    {
        // Gates only fade in over 0.1 s after the same 1.5 s offset; their position comes from the
        // parent tile.
        timeIndex += 1.50f;
        newGate.GateSprite.SetA(0);
        newGate.GateSprite.DOFade(1f, .1f).SetEase(Ease.OutSine).SetDelay(timeIndex);

    }
    private void TransitionInTile(PuzzleTileBase newSquare, float timeIndex, int batchtotal, bool skipAnim)
    {
        // On fast loads the tile keeps the final scale and alpha that LoadPuzzleSquares gave it.
        if (skipAnim)
        {
            return;
        }
        // The tile drops 0.8 units and rises back over 0.7 s while fading in; on landing, the
        // board gets a small downward punch.
        newSquare.transform.Translate(0, -.8f, 0f);
        newSquare.TileBack.DOFade(1f, .6f).SetEase(Ease.OutSine).SetDelay(timeIndex);
        newSquare.transform.DOLocalMoveY(.8f, .7f)
            .SetEase(PuzzleSquareAppearCurve).SetRelative(true).SetDelay(timeIndex).OnComplete(() =>
            {
                Shaker.Get().RequestObjectPunch(this.gameObject, new Vector3(0f, -0.04f, 0f), .1f, JuicePriority.Important, 0, .3f);
            });

        // Starting at the same delay, the scale pops to 3.5 over 0.4 s, then settles to 3 over 0.2
        // s.
        Sequence twitchSequence = DOTween.Sequence();
        twitchSequence.PrependInterval(timeIndex);
        twitchSequence.Append(newSquare.transform.DOScale(3.5f, .4f).SetEase(Ease.OutSine));
        twitchSequence.Append(newSquare.transform.DOScale(3, .2f).SetEase(Ease.InCirc));


    }

    private List<PuzzleTileBase> GetNextTiles()
    {
        List<PuzzleTileBase> retval = new List<PuzzleTileBase>();

        // The first call of a load seeds the reveal with tile (0,4) alone; this needs
        // InitedTileTransitionList to be false at load start, which ResetToNew provides.
        if (!InitedTileTransitionList)
        {
            TilesRemaining = PuzzleSquareGrid.Cast<PuzzleTileBase>().Select(t => t).ToList();
            ClosedTiles = new List<PuzzleTileBase>();
            ClosedTiles.Add(PuzzleSquareGrid[0, 4]);
            TilesRemaining.Remove(PuzzleSquareGrid[0, 4]);
            retval.Add(PuzzleSquareGrid[0, 4]);
            InitedTileTransitionList = true;
            return retval;

        }
        // Each later call adds every unrevealed right neighbour (x+1) and lower neighbour (y-1) of
        // the revealed tiles, so batch k holds the tiles where x + (4 - y) = k. Example: the
        // second batch is (1,4) and (0,3).
        var interlope = new List<PuzzleTileBase>();
        foreach (var tile in ClosedTiles)
        {
            if (tile.X < 4)
            {
                var s = PuzzleSquareGrid[tile.X + 1, tile.Y];
                if (!ClosedTiles.Contains(s) && !interlope.Contains(s))
                    interlope.Add(s);
            }
            if (tile.Y > 0)
            {
                var s = PuzzleSquareGrid[tile.X, tile.Y - 1];
                if (!ClosedTiles.Contains(s) && !interlope.Contains(s))
                    interlope.Add(s);
            }
        }
        foreach (var tile in interlope)
        {
            ClosedTiles.Add(tile);
            TilesRemaining.Remove(tile);

        }
        // An empty batch means the grid is fully revealed and ends the caller's loop.
        retval.AddRange(interlope);
        return retval;
    }

    public PuzzleExitTile GetExitFor(GridPieceIdentity identity)
    {
        var tiles = PuzzleSquareGrid;
        // A linear scan that returns the first matching exit tile; a grid with no exit of the
        // requested kind throws.
        foreach (var tile in tiles)
        {
            if (tile.TileType == PuzzleSquareType.AlchExit && identity == GridPieceIdentity.Alchemist)
            {
                return tile as PuzzleExitTile;
            }
            if (tile.TileType == PuzzleSquareType.CleoExit && identity == GridPieceIdentity.Cleo)
            {
                return tile as PuzzleExitTile;
            }
        }
        throw new Exception("cest impossible!");
    }

    /// <summary>
    /// Turns a direction into a unit vector for the wall-hit punch.
    /// </summary>
    Vector3 MoveDirectionToVector(MoveDirection moveDirection)
    {
        if (moveDirection == MoveDirection.Up)
            return Vector3.up;
        if (moveDirection == MoveDirection.Right)
            return Vector3.right;
        if (moveDirection == MoveDirection.Down)
            return Vector3.down;
        if (moveDirection == MoveDirection.Left)
            return Vector3.left;
        return Vector3.one;
    }

    /// <summary>
    /// Clears the per-puzzle flags so the next LoadPuzzle can accept moves and run the tile reveal
    /// again.
    /// </summary>
    public override void ResetToNew()
    {
        base.ResetToNew();
        Victory = false;
        HistoricalMoves.Clear();
        InitedTileTransitionList = false;
    }

    public override void Filtered_Touchdown(Gesture gesture)
    {
        // Clearing ReleaseHandled here lets the next release or swipe issue a move.
        ReleaseHandled = false;

        // Drag distance is measured in hundredths of screen height, so the feel is the same at any
        // resolution: on a 1000-pixel-tall screen, an 80-pixel drag becomes 8.
        var step1 = gesture.position - gesture.startPosition;
        float ratio = Screen.height / 100f;
        step1 /= ratio;


        // The tiny offset keeps the divisors below from being zero for a touch that has not moved.
        var xDistance = Mathf.Abs(step1.x + .00001f);
        var yDistance = Mathf.Abs(step1.y + .00001f);

        float distanceUsed = 0f;
        // The dominant axis is kept and the other set to zero, and the kept axis shrinks the more
        // diagonal the drag is. Example: (8, 2) gives a ratio of 0.25, which is eased, and x is
        // scaled by one minus the eased value.
        if (xDistance >= yDistance)
        {
            float v = yDistance / xDistance;
            v = Curves.easeInOutCirc(0f, 1f, v);
            step1 = new Vector2(step1.x * (1f - v), 0f);
            // Strength rises along a curve from 0 to 0.2 as the dominant distance goes from 0 to
            // 10, and stays capped beyond 10.
            distanceUsed = Curves.easeInOutSine(0f, .2f, Mathf.Clamp((xDistance), 0f, 10f) / 10f);


        }
        else
        {
            float g = xDistance / yDistance;
            g = Curves.easeInOutCirc(0f, 1f, g);
            step1 = new Vector2(0f, step1.y * (1f - g));
            distanceUsed = Curves.easeInOutQuad(0f, .2f, Mathf.Clamp((yDistance), 0f, 10f) / 10f);
        }


        // The final offset is clamped to [-1, 1] on each axis; SetTentativeSwipe receives
        // distanceUsed / 0.2, a fraction from 0 to 1.
        var fakeFinal = step1 * distanceUsed;
        fakeFinal = new Vector2(Mathf.Clamp(fakeFinal.x, -1f, 1f), Mathf.Clamp(fakeFinal.y, -1f, 1f));
        LastNormalizedPeturber = fakeFinal;

        if (!Victory)
            SetTentativeSwipe(fakeFinal, distanceUsed / .2f);
    }

    public static new AlchemistPuzzleController Get()
    {
        // Searches the scene only while no instance is cached.
        if (instance == null)
        {
            instance = FindObjectOfType<AlchemistPuzzleController>();
        }
        return instance;
    }

}
