/*
 * Holds the restorable puzzle state for one history step. It keeps per-piece dictionaries for
 * blotches, proximity blotches, activators, shredders, square colours and line statuses, plus
 * counters and actor data. The snapshot controller stores one per pip and passes it to the puzzle
 * controller's ResetToSnapshot. The small classes below are the per-piece value records.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class JournalistStateSnapshot
{
    public string SnapshotName;
    public Dictionary<JournalistBlotch, JournalistBlotchState> BlotchStates=new Dictionary<JournalistBlotch, JournalistBlotchState>();
    public Dictionary<JournalistProximityBlotch,JournalistProximityState> ProximityStates=new Dictionary<JournalistProximityBlotch, JournalistProximityState>();
    public Dictionary<JournalistActivator,bool> ActivatorStates=new Dictionary<JournalistActivator, bool>();
   

    public Dictionary<JournalistShredder, JournalistShredderStateSnapshot> ShredderStates =
        new Dictionary<JournalistShredder, JournalistShredderStateSnapshot>();

    /// <summary>
    /// Has no initializer, so it stays null unless it is assigned; the same holds for
    /// ActorLocation.
    /// </summary>
    public List<JournalistLine> LockedLines;
    
    public Dictionary<JournalistSquare, Color> SquareStates = new Dictionary<JournalistSquare, Color>();
    public int MovesThatHaveHappenedButBeenRemovedByNeutrals = 0;
    
    public int CurrentActorInOrder=1;
    public Dictionary<string, Tuple<int, int>> ActorLocation;
    
    public Dictionary<JournalistLine, bool> LevelLineStatuses = new Dictionary<JournalistLine, bool>();

    /// <summary>
    /// Assigns six collection references and one counter, so afterwards both snapshots share the
    /// same dictionaries and list. SnapshotName, SquareStates, CurrentActorInOrder and
    /// ActorLocation keep their own values.
    /// </summary>
    public void UpdateTo(JournalistStateSnapshot newOne)
    {
        BlotchStates = newOne.BlotchStates;
        ProximityStates = newOne.ProximityStates;
        ActivatorStates = newOne.ActivatorStates;
        LockedLines = newOne.LockedLines;
        MovesThatHaveHappenedButBeenRemovedByNeutrals = newOne.MovesThatHaveHappenedButBeenRemovedByNeutrals;
        LevelLineStatuses = newOne.LevelLineStatuses;
        ShredderStates = newOne.ShredderStates;
    }
}

public class JournalistProximityState
{
    public int Activations;
    public bool FirstIsGreen = false;
    public bool SecondIsGreen = false;
}

public class JournalistShredderStateSnapshot
{
    public int CurrentWaypoint;
    public bool IsStalled;
}

public class JournalistBlotchState
{
    public JournalistActor OccupyingActor;
    public JournalistPieceType BlotchIdentity;

}
