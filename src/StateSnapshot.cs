using System;
using System.Collections.Generic;
using UnityEngine;

// Snapshot of the last move 
public class StateSnapshot
{
    // Alchemist position at move time
    public Tuple<int, int>  AlchemistPosition;

    // Alchemist exit state at move time
    public bool AlchemistExitLockState;
    
    // Cleo position at the moment of the move
    public Tuple<int, int>  CleoPosition;

    // Cleo Exit Logic at the moment of the move
    public bool CleoExitLockState;

    // If there are any one-time squares, store their state
    // to reset on backwards steps.
    public Dictionary<PuzzleOnetimeTile, bool > OnetimeStates = new Dictionary<PuzzleOnetimeTile, bool>();
    /// <summary>
    /// Keyed by tile instance, so restoring depends on the same tile objects still existing.
    /// </summary>
    public Dictionary<PuzzleDeathTile, bool > DeathTileStates = new Dictionary<PuzzleDeathTile, bool>();
}
