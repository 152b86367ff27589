using UnityEngine;

/// <summary>
/// A waypoint of a dive path. Only used as a field type (AthleteBossMan.WaypointPrefab).
/// </summary>
public class DiveWaypoint : MonoBehaviour
{
}
