/*
 * A serializable pair of whole-number grid coordinates that compares by value, so equal x and y
 * match under Equals, == and hashed keys.
 */
using System;

/// <summary>
/// A grid cell or step: two whole-number coordinates.
/// </summary>
[Serializable]
public struct IntVector2 : IEquatable<IntVector2>
{
    public int x;
    public int y;

    public IntVector2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Pins both coordinates into min..max, in place.
    /// </summary>
    public void ClampAll(int min, int max)
    {
        // Max then Min: with min 0 and max 4, -2 becomes 0 and 7 becomes 4; if min exceeds max,
        // both end up max.
        x = Math.Min(Math.Max(x, min), max);
        y = Math.Min(Math.Max(y, min), max);
    }

    public bool Equals(IntVector2 other)
    {
        return x == other.x && y == other.y;
    }

    public override bool Equals(object obj)
    {
        return obj is IntVector2 && Equals((IntVector2)obj);
    }

    public override int GetHashCode()
    {
        // Scaling x by 397 keeps mirrored cells apart: (1, 2) hashes to 399, (2, 1) to 795.
        return x * 397 ^ y;
    }

    public static bool operator ==(IntVector2 a, IntVector2 b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(IntVector2 a, IntVector2 b)
    {
        return !a.Equals(b);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
