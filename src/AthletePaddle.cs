/*
 * Holds a paddle's configuration: its movement type, from static through linear to four curve
 * directions, plus optional links to a curved slider and to rotation- or position-controlled
 * objects; it has no behaviour of its own.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Data;

public class AthletePaddle : MonoBehaviour
{
    public AthletePaddleType PaddleType;
    public AthleteCurvedSlider MySlider;
    public AthleteRotationControlled PossibleRotationControlee;
    public AthletePositionControlled PossiblePositionControlee;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public enum AthletePaddleType
    {
        Static,
        Linear,
        RightCurve,
        BottomCurve,
        LeftCurve,
        TopCurve,
    }
}
