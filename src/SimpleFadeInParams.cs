using UnityEngine;

/// <summary>
/// Timings and flash colour for TransitionController.SimpleFadeIn, built fluently:
/// SimpleFadeInParams.Create() gives a quick white flash and each With* call replaces one value.
/// </summary>
public class SimpleFadeInParams
{
    /// <summary>
    /// Seconds for the flash over the sprite to reach full strength; the sprite appears then.
    /// </summary>
    public float FadeInTime = 0.3f;
    /// <summary>
    /// Seconds the flash is held at full strength.
    /// </summary>
    public float FlashHoldTime = 0.3f;
    /// <summary>
    /// Seconds for the flash to fade away.
    /// </summary>
    public float FadeOutTime = 0.4f;
    public Color FlashColor = Color.white;

    public static SimpleFadeInParams Create()
    {
        return new SimpleFadeInParams();
    }

    public SimpleFadeInParams WithFadeInTime(float time)
    {
        FadeInTime = time;
        return this;
    }

    public SimpleFadeInParams WithFlashHoldTime(float time)
    {
        FlashHoldTime = time;
        return this;
    }

    public SimpleFadeInParams WithFadeOutTime(float time)
    {
        FadeOutTime = time;
        return this;
    }

    public SimpleFadeInParams WithColor(Color color)
    {
        FlashColor = color;
        return this;
    }
}
