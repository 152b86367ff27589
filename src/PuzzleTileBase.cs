using UnityEngine;

/// <summary>
/// One square of the Alchemist's 5x5 board. TileType is preset on each tile prefab; X and Y are
/// set when the board is laid out. By default a tile can be entered and left, and ignores pieces.
/// </summary>
public class PuzzleTileBase : MonoBehaviour
{
    public PuzzleSquareType TileType;
    public int X;
    public int Y;
    public SpriteRenderer TileBack;

    public virtual bool IsPassable()
    {
        return true;
    }

    public virtual bool IsLeavable()
    {
        return true;
    }

    /// <summary>
    /// Called on every tile before each move is worked out.
    /// </summary>
    public virtual void OnNewTurn()
    {
    }

    /// <summary>
    /// A piece has been moved onto this tile in the board logic; its slide has not started yet.
    /// </summary>
    public virtual void GridPieceIncoming(GridPiece g, HistoricalMove historyRef, bool inReverse)
    {
    }

    /// <summary>
    /// A piece starts sliding off this tile.
    /// </summary>
    public virtual void GridPieceLeaving(GridPiece g)
    {
    }

    /// <summary>
    /// A piece has finished sliding onto this tile.
    /// </summary>
    public virtual void GridPieceArrival(GridPiece g, HistoricalMove historyRef, bool inReverse)
    {
    }
}
