/// <summary>
/// Lists North to West at 0 to 3, Central at 4 and Invalid at 5.
/// </summary>
public enum WaterLocation
{
    North,
    East,
    South,
    West,
    Central,
    Invalid
}
