/*
 * Maps a control value from 0 to 1 onto a gravity zone, setting its upward force and a colour that
 * runs from half-transparent red at the low end to half-transparent green at the high end;
 * SetInverse or the zone's ForcedInverse flag flips the mapping.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Security.Cryptography;

public class AthleteGravControl : AthleteControlledObject
{
    HSBColor UpColor;
    HSBColor DownColor;
    public AthleteGravzone gravzone;
    public bool ForceInverse = false;
    float inverser = 1;
    // Use this for initialization
    void Awake()
    {
        UpColor = HSBColor.FromColor(Color.green);
        UpColor.a = 0.5f;
        DownColor = HSBColor.FromColor(Color.red);
        DownColor.a = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void SetTo(float percent)
    {
        if(inverser == -1 || gravzone.ForcedInverse)
        {
            // Lerp(1, 0, p) is 1 - p, so an inverted control at 0.25 acts as 0.75.
            percent = Mathf.Lerp(1, 0, percent);
        }


        // Example: percent 0.5 gives 11; 0 gives -8, a downward pull, and 1 gives 30.
        float gravAmount = Mathf.Lerp(-8, 30f, percent);
        gravzone.SetForce(gravAmount);

        float a =  Curves.easeOutQuad(0, 1, percent);
        HSBColor color = HSBColor.Lerp(DownColor, UpColor,a);
        gravzone.SetColor(color.ToColor());
    }

    public override void SetTo(Vector2 Position)
    {
        
    }

    public override void SetInverse(bool inverse)
    {
        Debug.Log("inveerse set to " + inverse);
        if (inverse)
        {
            inverser = -1;
        }
        else
        {
            inverser = 1;
        }

    }

    public void SetVisRot(float b)
    {
        Debug.Log("set to minus");
        // Counter-rotates the zone's background by this control's own z angle.
        gravzone.backRenderer.transform.rotation = Quaternion.Euler(0, 0, -transform.eulerAngles.z);
    }
}
