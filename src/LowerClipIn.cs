using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Reveals a hidden sprite from its bottom edge upward under a white flash, then hops it once so it
/// lands where it started. ClipFollower reads how much of the sprite is revealed.
/// </summary>
public class LowerClipIn : EntryEffectBase
{
    /// <summary>
    /// Fraction of the sprite's height revealed, from the bottom: 0 hidden, 1 whole.
    /// </summary>
    public float ClipIn = 1f;

    public float GetCurrentClipIn()
    {
        return ClipIn;
    }

    /// <summary>
    /// The sprite is hidden at once and starts clipping in after the delay. A null clip plays no
    /// sound.
    /// </summary>
    public void Go(float delay, LowerClipInParams settings, string audioClip)
    {
        OriginalSprite = GetComponent<SpriteRenderer>();
        OriginalSprite.enabled = false;
        ClipIn = 0f;
        StartCoroutine(ReallyGo(delay, settings, audioClip));
    }

    /// <summary>
    /// The end state with no animation or sound: shown and fully revealed.
    /// </summary>
    public void ShowAtOnce()
    {
        OriginalSprite = GetComponent<SpriteRenderer>();
        ClipIn = 1f;
        OriginalSprite.enabled = true;
    }

    IEnumerator ReallyGo(float delay, LowerClipInParams settings, string audioClip)
    {
        yield return new WaitForSeconds(delay);

        if (audioClip != null)
        {
            Jukebox.Get().Play(audioClip, SoundType.SoundEffect);
        }

        OriginalSprite.enabled = true;
        DOTween.To(() => ClipIn, v => ClipIn = v, 1f, settings.ClipInTime).SetEase(Ease.OutSine);

        SpriteRenderer FlashSprite = TransitionController.MakeWhiteout(OriginalSprite, Color.white);
        var flashSeq = DOTween.Sequence();
        flashSeq.Append(FlashSprite.DOFade(1f, settings.FadeInTime).SetEase(Ease.OutSine));
        flashSeq.AppendInterval(settings.FlashHoldTime);
        flashSeq.Append(FlashSprite.DOFade(0f, settings.FadeOutTime).SetEase(Ease.OutSine))
            .OnComplete(() =>
            {
                Destroy(FlashSprite.gameObject);
            });

        // The hop starts once the sprite is whole and lands on the position it started from.
        Vector3 home = transform.localPosition;
        var jumpSeq = DOTween.Sequence();
        jumpSeq.AppendInterval(settings.ClipInTime);
        jumpSeq.Append(transform.DOLocalJump(home, settings.JumpHeight, 1, settings.JumpTime));
    }

    public override void DoIt() {}
}
