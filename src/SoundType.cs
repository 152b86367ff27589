/// <summary>
/// Lists three sound categories: SoundEffect at 0, NarrativeClip at 1 and Stinger at 2.
/// </summary>
public enum SoundType
{
    SoundEffect,
    NarrativeClip,
    Stinger
}
