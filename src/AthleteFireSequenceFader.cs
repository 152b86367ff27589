/*
 * Eases a sprite's alpha each frame toward a target of full opacity or 0.1, rising at 10 per
 * second and falling at 2, so brightening is five times faster than dimming.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using Data;
using Balls;

public class AthleteFireSequenceFader : MonoBehaviour
{
    public SpriteRenderer MySprite;
    float CurrentAlpha = 1;
    float TargetAlpha = 1;
    float FadeOutSpeed = 2;
    float FadeInSpeed = 10;
    // Use this for initialization
    public void Start()
    {
        MySprite = GetComponent<SpriteRenderer>();
    }

    public void Fade(bool FadingIn, bool instant = false)
    {
        // Fading out stops at 0.1, so the sprite never vanishes; instant skips the per-frame
        // easing.
        TargetAlpha = FadingIn ? 1 : 0.1f;
        if (instant)
        {
            CurrentAlpha = TargetAlpha;
            MySprite.SetA(TargetAlpha);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentAlpha < TargetAlpha)
        {
            CurrentAlpha += FadeInSpeed * Time.deltaTime;
            // Clamping stops overshoot: from 0.1 with a 0.1 second frame the sum is 1.1, held to
            // 1.
            CurrentAlpha = Mathf.Min(CurrentAlpha, TargetAlpha);
            MySprite.SetA(CurrentAlpha);
        }
        else if (CurrentAlpha > TargetAlpha)
        {
            CurrentAlpha -= FadeOutSpeed * Time.deltaTime;
            CurrentAlpha = Mathf.Max(CurrentAlpha, TargetAlpha);
            MySprite.SetA(CurrentAlpha);
        }
    }
}
