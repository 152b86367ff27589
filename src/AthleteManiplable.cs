/*
 * Base for touch-driven controls: the touch handlers and SetPercentageThrough do nothing here and
 * are overridden by subclasses, while the fields hold shared settings such as division count,
 * angle range, inversion and progress.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;
using System.Security.Cryptography;

public class AthleteManiplable : MonoBehaviour
{
    public int Divisions = -1;
    public float startAngle;
    public float maxAngleRange;
    
    public bool MobileMode = true;
    public bool IsInverse = false;
    public float CurrentProgress = 1;
    public float StartProgress = 0;

    public virtual void OnTouchDown(Gesture g)
    {
    }


    public virtual void OnTouchUp(Gesture g)
    {
    }

    public virtual void OnTouchStart(Gesture g)
    {

    }

    public virtual void SetPercentageThrough(float newPercent)
    {

    }

}
