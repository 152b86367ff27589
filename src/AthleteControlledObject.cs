/*
 * Base for objects a slider drives; each virtual setter does nothing until a subclass overrides
 * it.
 */
using Assets.Scripts;
using UnityEngine;

public class AthleteControlledObject : MonoBehaviour
{
    public virtual void SetTo(float percent)
    {
        
    }
    public virtual void SetTo(Vector2 Position)
    {
        
    }
    public virtual void SetInverse(bool inverse)
    {

    }



}
