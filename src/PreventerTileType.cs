/// <summary>
/// Lists tile kinds in numbered bands: Fire to Portal at 0 to 13, Civilan1 to Civilan5 at 30 to 34,
/// ErrantFlak at 50, and None at 99.
/// </summary>
public enum PreventerTileType
{
    Fire,
    Ice,
    Water,
    Rock,
    Leaf,
    Air,

    LeftHeart,
    RightHeart,
    FullHeart,
    Killer,
    Gabriel,
    Annie,
    Jewel,
    Portal,

    Civilan1 = 30,
    Civilan2,
    Civilan3,
    Civilan4,
    Civilan5,

    ErrantFlak = 50,

    None = 99
}
