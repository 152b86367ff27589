using System;
using System.Collections.Generic;

// Represents a move and the state that resulted the move. 
public class HistoricalMove
{
    // Where the Alchemist was before and after the move
    public Tuple<int, int> AlchemistPreviousPos;
    public Tuple<int, int> AlchemistSubsequentPos;
    public Boolean DidExitLockAlch;

    // Where Cleo was before and after the move
    public Tuple<int, int> CleoPreviousPos;
    public Tuple<int, int> CleoSubsequentPos;
    public Boolean DidExitLockCleo;

    /// <summary>
    /// Actions that undo this move's side effects.
    /// </summary>
    public List<Action> ReversalActions = new List<Action>();

    /// <summary>
    /// A null subsequent position means no move this turn, and CleoPreviousPos is then never read.
    /// </summary>
    public bool CleoDidMove()
    {
        // If the Cleo's subsequent position is null, thus meaning 
        // Cleo did not move this turn. 
        if (CleoSubsequentPos == null)
        {
            return false;
        }
        
        // Otherwise if her positions match, it is a move that
        // Cleo has made, but stayed in place.
        return !(CleoPreviousPos.First == CleoSubsequentPos.First && CleoPreviousPos.Second == CleoSubsequentPos.Second);
    }
    public bool AlchemistDidMove()
    {
        // If the Alchemist's subsequent position is null, thus meaning 
        // Alchemist did not move this turn. 
        if (AlchemistSubsequentPos == null)
        {
            return false;
        }

        // Otherwise if his positions match, it is a move that
        // Alchemist has made, but stayed in place.
        return !(AlchemistPreviousPos.First == AlchemistSubsequentPos.First && AlchemistPreviousPos.Second == AlchemistSubsequentPos.Second);
    }

    /// <summary>
    /// Returns 0, 1 or 2: one for each character whose position actually changed.
    /// </summary>
    public int GetTotalMoves()
    {

        var totalMoves = 0;
        
        if (CleoDidMove())
        {
            totalMoves++;
        }
        
        if (AlchemistDidMove())
        {
            totalMoves++;
        }

        return totalMoves;
    }

}
