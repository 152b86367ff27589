/*
 * Mud tile that can always be entered but holds a piece for the rest of the turn: entering sets a
 * flag that blocks leaving until OnNewTurn clears it.
 */
using DG.Tweening;
using UnityEngine;

public class PuzzleMudTile : PuzzleTileBase {
    public bool SteppedOnThisTurn;
    public SpriteRenderer DeathOverlaySprite;

    public override bool IsLeavable() {
        return !SteppedOnThisTurn;
    }

    public override void OnNewTurn() {
        SteppedOnThisTurn = false;
    }

    public override bool IsPassable() {
        return true;
    }

    public override void GridPieceIncoming(GridPiece g, HistoricalMove historyRef, bool inReverse) {
        SteppedOnThisTurn = true;
    }

    public override void GridPieceArrival(GridPiece g, HistoricalMove historyRef, bool inReverse) {
        // The integer Range leaves out its upper bound, giving 1 to 99: 51 to 99 plays the first
        // clip and 1 to 50 the second.
        int mudNumber = Random.Range(1, 100);
        if(mudNumber > 50) {
            Jukebox.Get().Play("MudFiltered", SoundType.SoundEffect, .3f);
        } else {
            Jukebox.Get().Play("MudFiltered2", SoundType.SoundEffect, .3f);
        }
    }
}
