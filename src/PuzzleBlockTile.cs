/*
 * A tile that pieces can never move onto, because it always reports itself impassable.
 */
using UnityEngine;

public class PuzzleBlockTile : PuzzleTileBase
{
	public override bool IsPassable()
	{
		return false;
	}
}
