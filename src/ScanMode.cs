/// <summary>
/// Selects between two scan kinds, Combos at 0 and Matches at 1.
/// </summary>
public enum ScanMode
{
    Combos,
    Matches
}
