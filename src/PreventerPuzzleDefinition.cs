using System.Collections.Generic;

/// <summary>
/// One spell-drop board: a 5x5 grid of starting blocks indexed [x, y] with y = 0 the bottom row,
/// the walls between cells, an optional portal exit cell, and the casters with their spells.
/// </summary>
public class PreventerPuzzleDefinition : PuzzleDefinitionBase
{
    /// <summary>
    /// Every cell starts as None (empty); a level sets the cells that hold a block.
    /// </summary>
    public PreventerTileType[,] GridTiles = new PreventerTileType[5, 5];
    public List<PuzzleWallDefinition> Walls = new List<PuzzleWallDefinition>();
    /// <summary>
    /// The cell a portal spell sends its target block to; a level with a portal spell must set it.
    /// </summary>
    public IntVector2? PortalOutfall;
    public List<CasterDefinition> Casters = new List<CasterDefinition>();

    public PreventerPuzzleDefinition()
    {
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                GridTiles[x, y] = PreventerTileType.None;
            }
        }
    }
}
