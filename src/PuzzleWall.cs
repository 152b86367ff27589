using UnityEngine;

/// <summary>
/// A wall drawn on the edge between two board squares; Definition says which edge.
/// </summary>
public class PuzzleWall : MonoBehaviour
{
    public PuzzleWallDefinition Definition;
    public SpriteRenderer WallSprite;
}
