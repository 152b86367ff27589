using DG.Tweening;
using UnityEngine;

public class JailerHeart : MonoBehaviour
{
    public SpriteRenderer HeartSprite;

    public Vector3 HomePosition = Vector3.one;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetHomePosition(float x, bool animate)
    {
        // If the target is unchanged, this returns early and does not restart a tween on a heart
        // that is already in place.
        if (this.HomePosition.x == x)
        {
            return;
        }

        // Only x is taken from the argument. The Y and Z of the home position are always reset to
        // zero.
        this.HomePosition = new Vector3(x, 0f, 0f);

        if (animate)
        {
            // The move is a 0.1 s tween toward the new home in local space.
            transform.DOLocalMove(HomePosition, 0.1f);
        } else 
        {
            transform.localPosition = HomePosition;
        }
    }
}
