using UnityEngine;

/// <summary>
/// Builds a story's diorama under itself. The PerlinWobble on the same object drifts the loader, and
/// with it the diorama; callers add its Offset to diorama positions.
/// </summary>
public class DioramaLoader : MonoBehaviour
{
    public static DioramaLoader instance = null;

    public static DioramaLoader Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<DioramaLoader>();
        }
        return instance;
    }

    void Awake()
    {
        if (GetComponent<PerlinWobble>() == null)
        {
            gameObject.AddComponent<PerlinWobble>();
        }
    }

    /// <summary>
    /// Instantiates the prefab at Resources "Dioramas/&lt;Story&gt;" as a child of this object, named
    /// "LiveDiorama" (photographs pinned to the diorama are parented to it by that name), and adds
    /// the mirrored copies around its main background.
    /// </summary>
    public PuzzleDiorama LoadDiorama(DioramaType type)
    {
        PuzzleDiorama prefab = Resources.Load<PuzzleDiorama>("Dioramas/" + type);
        PuzzleDiorama diorama = Instantiate(prefab, transform);
        diorama.name = "LiveDiorama";
        diorama.DioramaType = type;
        if (diorama.transform.Find(PuzzleDiorama.GetBGName(type)) != null)
        {
            diorama.DupeMainBG();
        }
        Debug.Log("Loaded the " + type + " diorama");
        return diorama;
    }
}
