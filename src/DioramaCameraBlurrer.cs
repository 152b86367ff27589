using DG.Tweening;
using UnityEngine;

/// <summary>
/// The blur on the diorama camera while the player searches a photo: a blur strength that eases
/// in and out, and the viewfinder's own blur effect switched on or off.
/// </summary>
public class DioramaCameraBlurrer : MonoBehaviour
{
    public float BlurAmount;
    public bool ViewfinderEffectsBlur;

    private float fadeOutTime;
    private Tween blurFade;

    /// <summary>
    /// Eases the blur up to amount over fadeInTime; StopBlur later eases it away over fadeOutTime.
    /// </summary>
    public void StartBlur(float amount, float fadeInTime, float fadeOutTime)
    {
        this.fadeOutTime = fadeOutTime;
        FadeBlur(amount, fadeInTime);
    }

    public void StopBlur()
    {
        FadeBlur(0f, fadeOutTime);
    }

    public void StartViewfinderEffectsBlur()
    {
        ViewfinderEffectsBlur = true;
    }

    public void StopViewfinderEffectsBlur()
    {
        ViewfinderEffectsBlur = false;
    }

    void FadeBlur(float amount, float time)
    {
        if (blurFade != null)
        {
            blurFade.Kill();
        }
        blurFade = DOTween.To(() => BlurAmount, b => BlurAmount = b, amount, time);
    }
}
