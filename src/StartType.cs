/// <summary>
/// Lists three start kinds: InstantPhoto at 0, DelayedPhoto at 1 and StartSearching at 2.
/// </summary>
public enum StartType
{
    InstantPhoto,
    DelayedPhoto,
    StartSearching
}
