/*
 * A base for touchable Jailer objects with empty overridable touch hooks, plus a component that
 * points to one such object.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class JailerManiplable : MonoBehaviour
{
    public bool Untouchable;

    public virtual void OnTouchDown(Gesture g)
    {

    }

    public virtual void OnTouchUp(Gesture g)
    {

    }

    public virtual void OnTouchStart(Gesture g)
    {

    }

}

public class JailerManipReferer : MonoBehaviour
{
    public JailerManiplable Referee;
}
