using UnityEngine;

/// <summary>
/// How much of the debug surface is unlocked. It sits on the persistent LoadPackage object, so the
/// unlock holds across scenes.
/// </summary>
public class DebugKeys : MonoBehaviour
{
    public static DebugKeys instance = null;

    public DebugKeyState DebugState { get; set; }

    public static DebugKeys Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<DebugKeys>();
        }
        return instance;
    }
}
