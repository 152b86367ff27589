using TMPro;
using UnityEngine;

/// <summary>
/// Holds the sprite and definition for an actor; no behaviour of its own.
/// </summary>
public class JournalistActor : MonoBehaviour
{
    public SpriteRenderer MySprite;
    public JournalistActorDefinition Definition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
