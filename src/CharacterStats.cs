/*
 * Plain mutable record of per-character values; every field starts at its type's default.
 */
using System;

public class CharacterStats
{
    public AthleteCharacterIdentity Identity;
    public Tuple<int, int> Location;
    public float StartPower;
    public float GetScore;
    public int Order;
    public int FrictionLevel;
    public bool ReplaceMode;
}
