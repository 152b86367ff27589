/*
 * Plays a one-shot sprite flash configured by a FlashParams object built with chained setters. Go
 * sets the colour, zeroes alpha and runs a DOTween sequence: an optional start delay, a fade up to
 * the apex alpha, a hold, then a fade out.
 */
using DG.Tweening;
using UnityEngine;

public class PreventerBasicFlash : MonoBehaviour
{
    public SpriteRenderer FlashSprite;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// After the fade-in, the sprite rests at apex alpha for TimeToApex plus FlashHold. With
    /// DestroyAfter set, the object is destroyed 3 s after Go, independent of how long the sequence
    /// runs.
    /// </summary>
    public void Go(FlashParams flashParams)
    {
        FlashSprite.color = flashParams.Color;
        FlashSprite.SetA(0f);
        Sequence mySeq = DOTween.Sequence();
        mySeq.AppendInterval(flashParams.StartDelay);
        
        mySeq.Append(FlashSprite.DOFade(flashParams.ApexAlpha, flashParams.TimeToApex));
        mySeq.AppendInterval(flashParams.TimeToApex);
        mySeq.AppendInterval(flashParams.FlashHold);
        mySeq.Append(FlashSprite.DOFade(0f, flashParams.TimeToFadeout));
        if (flashParams.DestroyAfter)
        {
            Destroy(this.gameObject, 3.0f);
        }
    }
}

/// <summary>
/// Each With method changes this instance and returns it, so new
/// FlashParams().WithColor(c).WithStartDelay(0.5f) configures one object. Fields not set keep the
/// defaults below.
/// </summary>
public class FlashParams
{
    public Color Color = Color.white;
    public float TimeToApex = 0.1f;
    public float ApexAlpha = 1f;
    public float TimeToFadeout = 0.2f;
    public float StartDelay = 0f;
    public bool DestroyAfter = true;
    public float FlashHold = 0.016f;

    public FlashParams WithColor(Color c)
    {
        this.Color = c;
        return this;
    }

    public FlashParams WithTimeToApex(float c)
    {
        this.TimeToApex = c;
        return this;
    }

    public FlashParams WithApexAlpha(float c)
    {
        this.ApexAlpha = c;
        return this;
    }

    public FlashParams WithTimeToFadeout(float c)
    {
        this.TimeToFadeout = c;
        return this;
    }

    public FlashParams WithStartDelay(float c)
    {
        this.StartDelay = c;
        return this;
    }

    public FlashParams WithDestroyAfter(bool c)
    {
        this.DestroyAfter = c;
        return this;
    }

    public FlashParams WithFlashHold(float c)
    {
        this.FlashHold = c;
        return this;
    }
    
}
