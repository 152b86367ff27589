using UnityEngine;

/// <summary>
/// The build's version numbers, shown by the settings screen as major.minor.build.
/// </summary>
public class VersionPrefab : MonoBehaviour
{
    public int versionMajor = 1;
    public int versionMinor = 0;
    public int BuildNumber = 0;
}
