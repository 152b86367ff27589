/// <summary>
/// Lists square kinds, numbered implicitly from Normal at 0 to MudTile at 6.
/// </summary>
public enum PuzzleSquareType 
{
    Normal,
    Block,
    OnetimeBlock,
    AlchExit,
    CleoExit,
    DeathTile,
    MudTile
}
