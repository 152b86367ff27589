using UnityEngine;
/// <summary>
/// Marks a portal outfall; holds a grid position for other components.
/// </summary>
public class PreventerPortalOutfall : MonoBehaviour
{
    /// <summary>
    /// Grid cell of the outfall, read by other code.
    /// </summary>
    public IntVector2 loc;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
