/// <summary>
/// Holds two float times and a loop clip name. As a struct, it is copied on assignment.
/// </summary>
public struct TrackInfo
{
    public float CutoffTime;
    public float ReturnTime;
    public string LoopClipName;
}
