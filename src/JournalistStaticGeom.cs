using UnityEngine;


public class JournalistStaticGeom : JournalistLivePieceBase
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Swaps in the named sprite unless it is "Unset", then rebuilds the collider to fit it.
    /// </summary>
    public override void InitTo(JournalistPuzzlePieceDefinition pieceToBuild)
    {
        base.InitTo(pieceToBuild);
        
        if (definition.MySprite != "Unset")
        {
            this.GetComponent<SpriteRenderer>().sprite=SpriteLocator.Get().GetSpriteByName(definition.MySprite);
            
            // The box collider is removed so the polygon collider added next can take its outline
            // from the new sprite.
            Destroy(this.GetComponent<BoxCollider2D>());
            
           var polyCollider= this.gameObject.AddComponent<PolygonCollider2D>();
        }
       
    }
}
