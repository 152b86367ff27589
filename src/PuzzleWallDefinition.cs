/*
 * Describes a barrier between two grid cells, records the direction from the first cell to the
 * second, and tells whether a step between two cells crosses it either way.
 */
using UnityEngine.EventSystems;

public class PuzzleWallDefinition
{
    public IntVector2   BetweenAlpha;
    
    public IntVector2 BetweenBeta;
    
    public MoveDirection Orientation;
    
    public PuzzleWallDefinition( int firstX, int firstY, int secondX, int secondY)
    {
        BetweenAlpha = new IntVector2( firstX, firstY );
        BetweenBeta = new IntVector2( secondX, secondY );

        // X differences are checked first, so (1,1) to (2,1) gives Right; identical cells fall
        // through to Down.
        if( secondX > firstX )
        {
            Orientation = MoveDirection.Right;
        }
        else if( secondX < firstX )
        {
            Orientation = MoveDirection.Left;
        }
        else if( secondY > firstY )
        {
            Orientation = MoveDirection.Up;
        }
        else
        {
            Orientation = MoveDirection.Down;
        }
    }

    public bool IsBetween(int currentX, int currentY, int newX, int newY)
    {
        if (BetweenAlpha.x == currentX && BetweenAlpha.y == currentY && BetweenBeta.x == newX && BetweenBeta.y == newY)
        {
            return true;
        }

        // The reverse order matches too, so the step is caught whichever cell it starts from.
        if (BetweenBeta.x == currentX && BetweenBeta.y == currentY && BetweenAlpha.x == newX && BetweenAlpha.y == newY)
        {
            return true;
        }

        return false;
    }
}
