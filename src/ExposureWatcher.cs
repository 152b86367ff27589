using UnityEngine;

/// <summary>
/// The exposure readout on the diorama's interface. The narration bubble reads its position to
/// keep clear of it, and it is switched off when a diorama is chosen.
/// </summary>
public class ExposureWatcher : MonoBehaviour
{
}
