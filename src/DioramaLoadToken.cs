using UnityEngine;

/// <summary>
/// Carried over a scene change on a DontDestroyOnLoad object: tells the diorama scene which story to open.
/// </summary>
public class DioramaLoadToken : MonoBehaviour
{
    public DioramaType DioramaToLoad;
}
