/*
 * Plain data that describes one puzzle piece: its type, float and integer positions, id and sprite
 * names. The shredder subclass adds its waypoint path and an optional receiver cell with a facing.
 */
using UnityEngine;

public class JournalistPuzzlePieceDefinition
{
    public JournalistPieceType identity;
    public float xPos;
    public float yPos;
    public int xLoc;
    public int yLoc;
    public string autoID = "Unset";
    public string MySprite = "Unset";
    public string Target;
    public string TemplateName;

    #region Don't Touch Me!!!
    private void Start()
    {
    }

    private void Update()
    {
    }

    #endregion
}
/// <summary>
/// Shredder data that JournalistShredder.InitTo reads to build its waypoint visuals and receiver.
/// </summary>
public class JournalistShredderDefinition : JournalistPuzzlePieceDefinition
{
    public Vector3 PathEndPosition;
    public float StartProgress;
    public System.Collections.Generic.List<JournalistShredderWaypointDefinition> Waypoints;

    /// <summary>
    /// When this is null, no receiver sprite is built; First and Second are read as grid x and y.
    /// </summary>
    public Tuple<int, int> ReceiverLocation;
    public Direction ReceiverDirection;
}
