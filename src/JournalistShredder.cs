/*
 * Drives a shredder that steps around a looping list of grid waypoints as the player's line moves
 * forward or back, and draws both the shredder and its channel visuals. InitTo builds one waypoint
 * visual per definition and an optional receiver sprite, and sets the starting stall state from
 * red mode. UpdateProgress changes an unwrapped step count, wraps it into a list index and calls
 * PlaceShredder. PlaceShredder leans the sprite toward the next or previous waypoint by the
 * virtual cursor's distance and passes that amount to every waypoint's animation. GoGreen and
 * GoRed toggle the stall and spread a colour change outward from the receiver cell. A
 * tentative-failure state freezes placement while a shake tween runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class JournalistShredder : JournalistLivePieceBase, IJournalistActivationReceiver
{
    private bool GoForwardBasedOnProximity = true;
    public JournalistPuzzleController jpc;
    /// <summary>
    /// Lerp fraction from the current waypoint toward the target waypoint; it is recomputed on
    /// every PlaceShredder call.
    /// </summary>
    private float CurrentHintAmount;

    public SpriteRenderer Receiver;

    /// <summary>
    /// While true the shredder does not move: UpdateProgress returns early, PlaceShredder pins it
    /// to its waypoint, and GetNextShredderLocation reports the current cell.
    /// </summary>
    public bool StallActivated;
    public float CurrentTime;
    public SpriteRenderer ShredderSprite;

    /// <summary>
    /// pc is found in InitTo and used for grid positions and squares; jpc comes from Get and
    /// supplies the live line, cursor and retract state.
    /// </summary>
    public JournalistPuzzleController pc;

    /// <summary>
    /// Always TotalWaypointIndex wrapped into 0..Waypoints.Count-1, so it is safe to use for
    /// indexing Waypoints and WaypointVises.
    /// </summary>
    public int CurrentWaypointIndex;
    /// <summary>
    /// Unwrapped step count that can go below zero or past the list length; for example, with 4
    /// waypoints, 5 steps forward give 5 here and 1 in CurrentWaypointIndex.
    /// </summary>
    private int TotalWaypointIndex;
    public List<JournalistShredderWaypoint> WaypointVises;

    private Tuple<int, int> CurrentWaypoint;
    /// <summary>
    /// Time of the last click sound, used so that the colour spread plays at most one click per
    /// distinct timeSinceLevelLoad value.
    /// </summary>
    private float lastSoundTime;
    /// <summary>
    /// While set, PlaceShredder leaves the sprite where EnterTentativeFailure put it.
    /// </summary>
    private bool InTentativeFailure;

    private void Start()
    {
        jpc = JournalistPuzzleController.Get();
    }

    public void VisualUpdate()
    {
        PlaceShredder();
    }

    public override void InitTo(JournalistPuzzlePieceDefinition pieceToBuild)
    {
        definition = pieceToBuild as JournalistShredderDefinition;

        pc = FindObjectOfType<JournalistPuzzleController>();

        // Moves the sprite up to the same grandparent that the waypoint visuals get below.
        ShredderSprite.transform.parent = transform.parent.parent;
        WaypointVises = new List<JournalistShredderWaypoint>();
        foreach (JournalistShredderWaypointDefinition waypoint in GetDef().Waypoints)
        {
            if(string.IsNullOrEmpty(waypoint.ChannelSpriteName))
            {
                // A null placeholder keeps WaypointVises index-aligned with the Waypoints
                // definitions, so every later loop has to skip nulls.
                WaypointVises.Add(null);
                continue;
            }
            JournalistShredderWaypoint wayPrefab = JournalistBossMan.Get().StraightShredderWaypoint;

            // Corner is checked last, so a name that contains both Terminal and Corner gets the
            // corner prefab.
            if (waypoint.ChannelSpriteName.Contains("Terminal"))
            {
                wayPrefab = JournalistBossMan.Get().TerminalShredderWaypoint;
            }

            if (waypoint.ChannelSpriteName.Contains("Corner"))
            {
                wayPrefab = JournalistBossMan.Get().CornerShredderWaypoint;
            }

            JournalistShredderWaypoint newWaypoint = Instantiate(wayPrefab);
            newWaypoint.def = waypoint;
            newWaypoint.Init();

            newWaypoint.transform.parent = transform.parent.parent;
            WaypointVises.Add(newWaypoint);
            var posHolder = pc.GetPositionForGridLoc(waypoint.x, waypoint.y);
            newWaypoint.transform.position = posHolder;
        }

        var receiverPos = GetDef().ReceiverLocation;
        if (receiverPos != null)
        {
            Receiver = Instantiate(BossMan.Get().BasicSprite);
            Receiver.transform.localScale = Vector3.one * 3;
            Receiver.transform.parent = this.transform;
            // The receiver starts green in red mode and red otherwise, which matches the stall
            // state chosen further down.
            if(!pc.IsRedMode())
            {
                Receiver.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverRed");
            }
            else
            {
                Receiver.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverGreen");
            }
            var squareAt = pc.GetSquareAtLocation(receiverPos.First, receiverPos.Second);
            Receiver.transform.position = squareAt.transform.position;

            Direction dir = GetDef().ReceiverDirection;
            if (dir == Direction.East)
            {
                Receiver.transform.rotation = Quaternion.Euler(0, 0, 180);
                Receiver.flipX = false;
                Receiver.flipY = true;
            }
            if (dir == Direction.South)
            {
                Receiver.transform.rotation = Quaternion.Euler(0, 0, 90);
                Receiver.flipX = false;
                Receiver.flipY = true;
            }
            if (dir == Direction.West)
            {
            }
            if (dir == Direction.North)
            {
                Receiver.transform.rotation = Quaternion.Euler(0, 0, 270);
                Receiver.flipX = false;
                Receiver.flipY = true;
            }
        }

        // In red mode the shredder starts stalled with green channels, unless its autoID contains
        // "Force".
        if(pc.IsRedMode() && !definition.autoID.Contains("Force"))
        {
            StallActivated = true;
            ShredderSprite.sprite = SpriteLocator.Get().GetSpriteByName("GreyscaleShredder");
            foreach (JournalistShredderWaypoint waypoint in WaypointVises)
            {
                if(waypoint == null)
                {
                    continue;
                }
                waypoint.ChannelSprite.color = Color.green;
            }
        }
        else
        {
            ShredderSprite.sprite = SpriteLocator.Get().GetSpriteByName("ShredderSprite");
            StallActivated = false;
            foreach (JournalistShredderWaypoint waypoint in WaypointVises)
            {
                if (waypoint == null)
                {
                    continue;
                }
                waypoint.ChannelSprite.color = Color.red;
            }
        }

        
        // Positions the sprite at its starting waypoint. This has to run after StallActivated is
        // set, because a stalled shredder is pinned to its waypoint.
        PlaceShredder();

        foreach(JournalistShredderWaypoint way in WaypointVises)
        {
            if(way == null)
            {
                continue;
            }
        }
    }

    public override void UpdateProgress(bool forward)
    {
        if(StallActivated)
        {
            return;
        }
        // The index from before the step is kept, because a backward step must check the waypoint
        // it leaves, not the one it lands on.
        var oldWayPointIndex = CurrentWaypointIndex;
        if (forward)
        {
            TotalWaypointIndex++;
        }
        else
        {
            TotalWaypointIndex--;
        }

        CurrentWaypointIndex = WrapWaypointIndex(TotalWaypointIndex);
        PlaceShredder();

        // Every flip state toggles when a step arrives at a terminal waypoint going forward or
        // leaves one going back, so a forward step followed by a backward step leaves the flips
        // unchanged.
        if (forward)
        {
            var ourWaypointPiece = WaypointVises[CurrentWaypointIndex];
            if (ourWaypointPiece != null && ourWaypointPiece.def.ChannelSpriteName.Contains("Terminal"))
            {
                foreach (JournalistShredderWaypoint w in WaypointVises)
                {
                    if (w == null)
                    {
                        continue;
                    }
                    w.CurrentFlipState = !w.CurrentFlipState;
                }
                }
            }
        else
        {
            var ourWaypointPiece = WaypointVises[oldWayPointIndex];
            if (ourWaypointPiece != null && ourWaypointPiece.def.ChannelSpriteName.Contains("Terminal"))
            {
                foreach (JournalistShredderWaypoint w in WaypointVises)
                {
                    if (w == null)
                    {
                        continue;
                    }
                    w.CurrentFlipState = !w.CurrentFlipState;
                }
            }
        }
    }

    private void PlaceShredder()
    {
        // Returning here keeps the failure position and the shake tween from being overwritten.
        if(InTentativeFailure)
        {
            return;
        }
        if (jpc == null)
        {
            jpc = JournalistPuzzleController.Get();
        }
        var def = GetDef().Waypoints[CurrentWaypointIndex];
        // By default the shredder leans toward the next waypoint; the cursor check below can
        // switch it to the previous one.
        var nextIdx = WrapWaypointIndex(TotalWaypointIndex + 1);
        var nextDef = GetDef().Waypoints[nextIdx];

        var currentHintProgress = 0f;

        float currentDist = 999;
        if (StallActivated)
        {
            // A stalled shredder sits exactly on its current waypoint with no lean.
            var initPosition = pc.GetPositionForGridLoc(def.x, def.y);
            ShredderSprite.transform.localPosition = initPosition;
            return;
        }

        var switchedbasedonproximity = false;
        if (jpc.LiveLine != null)
        {
            // This branch only applies when the line has a previous square and the shredder has
            // taken at least one step.
            if (jpc.LiveLine.SquaresInLine.Count > 1 && TotalWaypointIndex > 0)
            {
                var prevSquare = jpc.LiveLine.SquaresInLine[jpc.LiveLine.SquaresInLine.Count - 2];
                var myClosestSquare = jpc.GetClosestToVirtualCursor();
                // The cursor being nearest the line's second-to-last square means the player is
                // backing up, so the shredder leans toward the previous waypoint instead.
                if(myClosestSquare == prevSquare)
                {
                    GoForwardBasedOnProximity = false;
                    switchedbasedonproximity = true;
                    // Because the guard above ensures TotalWaypointIndex > 0, this stays
                    // non-negative and plain % is enough.
                    nextIdx = (TotalWaypointIndex - 1) % GetDef().Waypoints.Count;
                    nextDef = GetDef().Waypoints[nextIdx];
                    currentDist = Vector3.Distance(jpc.VirtualCursor.transform.position, prevSquare.transform.position);
                    // The lean grows as the cursor nears the previous square: for example, a
                    // distance of 0.8 becomes 0.2.
                    currentDist = Mathf.Abs(currentDist - 1);
                }
                else
                {
                    // Going forward, the lean grows with the cursor's distance from the current
                    // line square.
                    currentDist = Vector3.Distance(jpc.VirtualCursor.transform.position, jpc.CurrentLineSquare.transform.position);
                }
            }
            else
            {
                currentDist = Vector3.Distance(jpc.VirtualCursor.transform.position, jpc.CurrentLineSquare.transform.position);
            }
        }
        else
        {
            currentDist = 0;
            CurrentHintAmount = 0;
        }

        // While retracting, the lean is cleared so the shredder rests on its waypoint.
        if (jpc.IsRetracting())
        {
            CurrentHintAmount = 0f;
            currentDist = 0;
        }

        var _closeFar = 0.44f;
        // Distance is scaled so that 0.44 units gives full progress; for example, 0.22 gives 0.5,
        // and anything past 0.44 clamps to 1.
        currentHintProgress = Mathf.Clamp((currentDist / _closeFar), 0, 1f);

        // The result is the lerp fraction toward the target waypoint and the value every waypoint
        // animation is driven by.
        CurrentHintAmount = Curves.easeInSine(0, .5f, currentHintProgress);

        var fromPos = pc.GetPositionForGridLoc(def.x, def.y);
        var toPos = pc.GetPositionForGridLoc(nextDef.x, nextDef.y);

        float perlinHint = Mathf.PerlinNoise(TotalWaypointIndex + (CurrentHintAmount * 15.5f), 0);
        perlinHint -= 0.5f;
        perlinHint = perlinHint * 0.6f;
        perlinHint = 0;

        float diffxp = Mathf.Abs(toPos.x - fromPos.x);
        if (diffxp > 0.1f)
        {
            toPos += Vector3.right * perlinHint;
        }
        else
        {
            toPos += Vector3.up * perlinHint;
        }

        var finalPositionForMe = Vector3.Lerp(fromPos, toPos, CurrentHintAmount);
        ShredderSprite.transform.localPosition = finalPositionForMe;

        // A current waypoint whose channel sprite's object name contains "Terminal" cancels the
        // reverse flag before the animations are updated.
        if(switchedbasedonproximity && WaypointVises[CurrentWaypointIndex] != null)
        {
            if(WaypointVises[CurrentWaypointIndex].ChannelSprite.name.Contains("Terminal"))
            {
                switchedbasedonproximity = !switchedbasedonproximity;
            }
        }

        foreach (JournalistShredderWaypoint w in WaypointVises)
        {
            if (w == null)
            {
                continue; ;
            }
            w.SetAnimationProgress(CurrentHintAmount, switchedbasedonproximity);
        }

        var debugShredderDisplay = ((TotalWaypointIndex * 100) + (CurrentHintAmount * 600f));
    }

    public JournalistShredderDefinition GetDef()
    {
        return definition as JournalistShredderDefinition;
    }

    /// <summary>
    /// Called as an activation receiver. It stalls the shredder at once, then runs the visual
    /// spread.
    /// </summary>
    public void GoGreen(int senderX, int senderY)
    {
        StallActivated = true;
        ShredderSprite.sprite = SpriteLocator.Get().GetSpriteByName("GreyscaleShredder");
        StartCoroutine(ReallyGo(senderX, senderY, true));
    }

    IEnumerator ReallyGo(int senderX, int senderY, bool green)
    {
        // Green spreads start high and fall by 0.05 per click, and red spreads do the opposite:
        // for example, green clicks at 1.2, then 1.15, then 1.1.
        float pitchMod = green ? 1.2f : 0.8f;
        float pitchStep = green ? -0.05f : 0.05f;
        if(green)
        {
            Jukebox.Get().Play("Swipe Deactivate 01", SoundType.SoundEffect);
        }
        else
        {
            Jukebox.Get().Play("Swipe Activate 01", SoundType.SoundEffect);
        }
        Debug.Log("starting at " + pitchMod + "and increaseing by " + pitchStep);
        yield return new WaitForSeconds(.1f);
        // Only one click can play per timeSinceLevelLoad value, so waypoints coloured in the same
        // frame share a single click.
        if (Time.timeSinceLevelLoad > lastSoundTime)
        {
            lastSoundTime = Time.timeSinceLevelLoad;
            Jukebox.Get().PlayWithPitch("QuietDeeperClick", pitchMod);
            pitchMod = pitchMod + pitchStep;
        }
        SetReceiverColor(Receiver, green);
        Receiver.transform.DOPunchScale(Vector3.one * 1.5f, 0.2f);
        yield return new WaitForSeconds(0.05f);
        // The spread starts at the waypoint visual on the receiver's cell, so it relies on a
        // receiver location and a waypoint there.
        var PatientZeroWaypoint = GetWaypointAt(GetDef().ReceiverLocation.First, GetDef().ReceiverLocation.Second);
        var SploshedList = new List<JournalistShredderWaypoint>();
        SploshedList.Add(PatientZeroWaypoint);
        PatientZeroWaypoint.GoColor(green);
        yield return new WaitForSeconds(0.05f);
        var unSploshedList = WaypointVises.Where(w => w != null).ToList();
        unSploshedList.Remove(PatientZeroWaypoint);

        // Breadth-first spread: each pass colours every unvisited waypoint one step up, down, left
        // or right of any waypoint already coloured. It stops when a pass finds none, so waypoints
        // not connected to the receiver keep their old colour.
        while (true)
        {
            var ToSplosh = new List<JournalistShredderWaypoint>();
            foreach (JournalistShredderWaypoint splosh in SploshedList)
            {
                for (int i = 0; i < unSploshedList.Count; i++)
                {
                    var iterWaypoint = unSploshedList[i];
                    var iterXDistanceFromSplosh = Mathf.Abs(iterWaypoint.def.x - splosh.def.x);
                    var iterYDistanceFromSplosh = Mathf.Abs(iterWaypoint.def.y - splosh.def.y);
                    var shouldSplosh = (iterXDistanceFromSplosh == 1 && iterYDistanceFromSplosh == 0) || (iterXDistanceFromSplosh == 0 && iterYDistanceFromSplosh == 1);
                    if (shouldSplosh)
                    {
                        // A waypoint next to two coloured waypoints is queued only once.
                        if(!ToSplosh.Contains(unSploshedList[i]))
                        {
                            ToSplosh.Add(unSploshedList[i]);
                        }
                    }
                }
            }
            if (ToSplosh.Count > 0)
            {
                foreach (JournalistShredderWaypoint toSplosh in ToSplosh)
                {
                    toSplosh.GoColor(green);
                    if (Time.timeSinceLevelLoad > lastSoundTime)
                    {
                        lastSoundTime = Time.timeSinceLevelLoad;
                        Jukebox.Get().PlayWithPitch("QuietDeeperClick", pitchMod);
                        pitchMod = pitchMod + pitchStep;
                    }
                    unSploshedList.Remove(toSplosh);
                    SploshedList.Add(toSplosh);
                }
                // The pause between waves makes the colour visibly travel along the channel.
                yield return new WaitForSeconds(0.05f);
            }
            else
            {
                break;
            }
            yield return 0;
        }
    }

    private JournalistShredderWaypoint GetWaypointAt(int x, int y)
    {
        // Returns the first non-null visual on that grid cell, or null if there is none.
        return WaypointVises.Where(w => w != null).Where(w => w.def.x == x && w.def.y == y).FirstOrDefault();
    }

    /// <summary>
    /// Clears the stall so the shredder moves again, then runs the red spread.
    /// </summary>
    public void GoRed(int senderX, int senderY)
    {
        Debug.Log("going red, stall deactivated");
        StallActivated = false;
        ShredderSprite.sprite = SpriteLocator.Get().GetSpriteByName("ShredderSprite");
        StartCoroutine(ReallyGo(senderX, senderY, false));
    }
    void SetReceiverColor(SpriteRenderer rec, bool toGreen)
    {
        if(toGreen)
        {
            rec.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverGreen");
            return;
        }
        rec.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverRed");
    }

    /// <summary>
    /// C# % keeps the sign (e.g. -1 % 4 is -1), so the count is added back to keep a step count
    /// below zero on the waypoint list.
    /// </summary>
    private int WrapWaypointIndex(int totalIndex)
    {
        // With no waypoints this divides by zero. For example, with 5 waypoints, -6 gives (-1 + 5)
        // % 5 = 4.
        int count = GetDef().Waypoints.Count;
        return (totalIndex % count + count) % count;
    }

    /// <summary>
    /// The value is stored unwrapped as the step count, so later forward and backward steps
    /// continue from it.
    /// </summary>
    public void ForceSetWaypointTo(int newWaypointIndex)
    {
        TotalWaypointIndex = newWaypointIndex;
        CurrentWaypointIndex = WrapWaypointIndex(TotalWaypointIndex);
        PlaceShredder();
    }

    public Tuple<int,int> GetCurrentShredderLocation()
    {
        var roundtripped = GetDef().Waypoints[CurrentWaypointIndex];
        return new Tuple<int, int>(roundtripped.x, roundtripped.y);
    }

    /// <summary>
    /// A stalled shredder will not move, so its next location is its current one.
    /// </summary>
    public Tuple<int,int> GetNextShredderLocation()
    {
        if(StallActivated)
        {
            return GetCurrentShredderLocation();
        }
        int nextIdx = WrapWaypointIndex(TotalWaypointIndex + 1);
        var roundtripped = GetDef().Waypoints[nextIdx];
        return new Tuple<int, int>(roundtripped.x, roundtripped.y);
    }

    public void EnterTentativeFailure(Vector3 failPosition)
    {
        InTentativeFailure = true;
        ShredderSprite.transform.position = failPosition;

        // The shake is tagged "ShredderShake" so that ExitTentativeFailureState can kill it by id,
        // and the erase sound plays when it starts.
        ShredderSprite.transform.DOPunchPosition(Vector3.right * 0.25f , 2, 10, 1, false).SetLoops(99).SetId("ShredderShake").OnStart(() =>
        {
            Jukebox.Get().Play("EraserErase", SoundType.SoundEffect);
        });


        ShredderSprite.transform.DOPunchScale(Vector3.one * 2, 0.1f, 0, 0).SetId("RealHitTween").SetEase(Ease.Linear);
    }

    public void ExitTentativeFailureState()
    {
        // The flag has to be cleared before ForceSetWaypointTo runs, or PlaceShredder would return
        // without moving the sprite.
        InTentativeFailure = false;
        // Passing true completes the shake before it is killed, so the punch offset is finished
        // before the sprite is re-placed.
        DG.Tweening.DOTween.Kill("ShredderShake", true);
        ForceSetWaypointTo(TotalWaypointIndex); //< re-position ourselves back
    }
    
    /// <summary>
    /// Applies the same sprite and colour scheme as InitTo: stalled means a greyscale shredder with
    /// green channels and receiver, and moving means a red scheme.
    /// </summary>
    public void ForceSetStall(bool isStalled)
    {
        StallActivated = isStalled;
        if(isStalled)
        {
            ShredderSprite.sprite = SpriteLocator.Get().GetSpriteByName("GreyscaleShredder");
        }
        else
        {
            ShredderSprite.sprite = SpriteLocator.Get().GetSpriteByName("ShredderSprite");
        }
        foreach (JournalistShredderWaypoint waypoint in WaypointVises)
        {
            if (waypoint == null)
            {
                continue;
            }
            waypoint.ChannelSprite.color = StallActivated ? Color.green : Color.red;
        }
        if (Receiver != null)
        {
            var spriteToSwitchTo = StallActivated ? "ProximityReceiverGreen" : "ProximityReceiverRed";
            Receiver.sprite = SpriteLocator.Get().GetSpriteByName(spriteToSwitchTo);
        }
    }

    public void RetractionFinished()
    {
    }
}
