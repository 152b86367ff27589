/*
 * Holds one puzzle's layout: start cells for the Alchemist and Cleo, a flag, a fixed 5-by-5 tile
 * grid, and separate wall and gate lists.
 */
using System.Collections.Generic;

public class AlchemistPuzzleDefinition : PuzzleDefinitionBase
{
    public int AlchemistStartX;
    
    public int AlchemistStartY;

    public int CleoStartX;

    public int CleoStartY;

    public bool HasReversedCleo;
    
    public PuzzleSquareType[,] GridTiles = new PuzzleSquareType[5, 5];
    
    public List<PuzzleWallDefinition> Walls = new List<PuzzleWallDefinition>();

    public List<PuzzleWallDefinition> Gates = new List<PuzzleWallDefinition>();
}
