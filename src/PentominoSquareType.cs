/// <summary>
/// Enumerates square states in numbered bands. The half-included variants take 0 to 7, the
/// full-included ones 10 to 13, the included ones 100 to 103, and Empty is 500.
/// </summary>
public enum PentominoSquareType
{
    // correct rotation/visible half square set
    HalfIncludedTopRight,
    HalfIncludedBottomRight,
    HalfIncludedBottomLeft,
    HalfIncludedTopLeft,
    HalfIncludedTopRightWithHorizontalVis,
    HalfIncludedBottomRightWithHorizontalVis,
    HalfIncludedBottomLeftWithHorizontalVis,
    HalfIncludedTopLeftWithHorizontalVis,
    /// <summary>
    /// The explicit 10 starts a new band, so 8 and 9 have no member.
    /// </summary>
    FullIncludedWithTopRightVis = 10,
    FullIncludedWithBottomRightVis,
    FullIncludedWithBottomLeftVis,
    FullIncludedWithTopLeftVis,

    // correct things
    Included = 100,
    IncludedHome,
    /// <summary>
    /// Set to 103, so 102 has no member.
    /// </summary>
    IncludedHorizontal = 103,

    Empty = 500
}
