/// <summary>
/// Lists reactions, with Rotate at 0, Punch at 1 and None at 2.
/// </summary>
public enum ReactionType
{
    Rotate = 0,
    Punch,
    None
}
