/*
 * Data types that describe a Jailer puzzle level: its tiles, its real and fake pentominoes, and
 * its water points.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class JailerPuzzleDefinition : PuzzleDefinitionBase
{
    public JailerPuzzleDefinition()
    {
    }


    public string levelString;
    /// <summary>
    /// This grid is excluded from serialization and is sized 4 by 4 by default, so saved data does
    /// not restore it.
    /// </summary>
    [NonSerialized]
    public JailerBaseTileType[,] GridTiles = new JailerBaseTileType[4, 4];
    public string TileDefinition;

    public List<JailerPentominoDefinition> PentominoDefinitions;
    public List<JailerPentominoDefinition> FakePentominos;
    public List<JailerWaterPoint> WaterPoints;
}

public class JailerWaterPoint
{
    public int gridX;
    public int gridY;
    public WaterLocation loc;
    public bool isSource;
}

public class JailerPentominoDefinition
{
    public string character;
    public string BlockType;
    public int StartRotations;
    public List<Vector3> FoodLocs;
    public int StartHalfHearts;
    public int EndHalfHearts;
    public int DamageTaken;

    public int StolenByStartHearts;
    public string StolenByCharacter = string.Empty;
    public Tuple<int, int> StartGridLoc;

    /// <summary>
    /// These defaults match JailerGrowingFoodBlock, where an end time of 99 lets growth run for 99
    /// loops and white leaves the sprite untinted.
    /// </summary>
    public float CropGrowthEndTime = 99f;
    public Color CropGrowthColor = Color.white;
}
