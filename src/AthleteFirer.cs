/*
 * Acts as a fire button: pressing swaps in the pressed sprite, and releasing restores the normal
 * sprite and, unless a live indirect slider's scroll view is still moving, puts the puzzle
 * controller live and launches the scene's ball launcher.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Data;
using Balls;
using Team.VertScroller;

public class AthleteFirer : AthleteManiplable
{
    public FingerTappable FireButton;
    public AthleteBallLauncher TheLauncher;
    public Vector2 StartPos = Vector2.zero;
    SpriteRenderer MySprite;
    public Vector3 HomePosition;
    /// <summary>
    /// Passed to Launch; nothing in this class changes it from -1.
    /// </summary>
    float fireSequence = -1;
    bool fireSequenceActivated = false;
    // Use this for initialization
    void Start()
    {
        MySprite = GetComponent<SpriteRenderer>();
    }

    public override void OnTouchStart(Gesture g)
    {
        MySprite.sprite = SpriteLocator.Get().GetSpriteByName("AthleteFireButtonDown");
    }

    public override void OnTouchUp(Gesture g)
    {
        MySprite.sprite = SpriteLocator.Get().GetSpriteByName("AthleteFireButton");

        List<GameObject> sliders = AthletePuzzleController.Get().LiveIndirectSliders;

        if (sliders != null)
        {
            foreach (GameObject GO in sliders)
            {
                AthleteIndirectSlider ins = GO.GetComponent<AthleteIndirectSlider>();

                if (ins != null)
                {
                    float velocity = ins.vss.GetComponent<ScrollRect>().velocity.magnitude;
                    // A scroll speed above 1 means a slider is still moving, so the release fires
                    // nothing; the sprite has already been restored.
                    if (velocity > 1)
                    {
                        return;
                    }
                }
            }
        }
        AthletePuzzleController.Get().GoLive();
        // Launches whichever AthleteBallLauncher the scene search returns, not the TheLauncher
        // field.
        FindObjectOfType<AthleteBallLauncher>().Launch(fireSequence);
    }
}
