/*
 * Level data for a line piece, with the grid points that make it up.
 */
using System.Collections.Generic;

public class JournalistLevelLineDefinition : JournalistPuzzlePieceDefinition
{
    public List<IntVector2> ChildPoints;
}
