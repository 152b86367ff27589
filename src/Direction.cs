/// <summary>
/// Four compass directions, clockwise from North, backed by 0 to 3.
/// </summary>
public enum Direction
{
    North,
    East,
    South,
    West
}
