/*
 * Holds a link from this object to an AthleteManiplable.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Data;

public class AthleteManipReferer : MonoBehaviour
{
    public AthleteManiplable Referee;
}
