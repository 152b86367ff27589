using UnityEngine;

/// <summary>
/// Carried over a scene change on a DontDestroyOnLoad object: tells the diorama scene which story to open.
/// </summary>
public class DioramaLoadToken : MonoBehaviour
{
    public DioramaType DioramaToLoad;

    static int tokensMade;

    /// <summary>
    /// Counts up as tokens are made, so the diorama scene can tell the newest from a stale one.
    /// </summary>
    public int Order;

    void Awake()
    {
        Order = ++tokensMade;
    }
}
