/*
 * Lazily finds a JournalistPointPool in the scene on the first Get call and caches it in the
 * static instance field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JournalistPointPool : MonoBehaviour
{
    public static JournalistPointPool instance = null;

    public static JournalistPointPool Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<JournalistPointPool>();
        }

        return instance;
    }
}
