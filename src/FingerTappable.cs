using UnityEngine;

/// <summary>
/// Marks an object that reacts to a finger tap. Only used as a field type (AthleteFirer.FireButton).
/// </summary>
public class FingerTappable : MonoBehaviour
{
}
