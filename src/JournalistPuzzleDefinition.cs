/*
 * Data for one Journalist puzzle: a fixed 7 by 7 tile grid, a layout string, pieces, actors, days
 * per move, a headline and a date.
 */
using System;
using System.Collections.Generic;

public class JournalistPuzzleDefinition : PuzzleDefinitionBase
{
    public JournalistBaseTileType [,] GridTiles = new JournalistBaseTileType[7,7];
    public string GridLayout;
    public List<JournalistPuzzlePieceDefinition> PuzzlePieces;
    public List<JournalistActorDefinition> Actors;
    public int DaysPerMove = 1;
    public string PaperHeadline;
    public DateTime PaperDate; 
}
