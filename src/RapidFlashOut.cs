using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Takes a shown sprite away: after the delay a quick white flash covers it, the sprite is hidden
/// at the flash peak, and it swells slightly and settles back to BaseScale while the flash fades.
/// </summary>
public class RapidFlashOut : EntryEffectBase
{
    float startDelay;
    string clipToPlay;
    float clipVolume = 1;
    /// <summary>
    /// The sprite's resting scale, which it is left at once hidden.
    /// </summary>
    public float BaseScale = 1;

    public void Go(float delay, string audioClip, float volumeScale)
    {
        startDelay = delay;
        clipToPlay = audioClip;
        clipVolume = volumeScale;
        StartCoroutine(ReallyGo());
    }

    IEnumerator ReallyGo()
    {
        OriginalSprite = GetComponent<SpriteRenderer>();
        yield return new WaitForSeconds(startDelay);

        if (clipToPlay != null)
        {
            Jukebox.Get().Play(clipToPlay, SoundType.SoundEffect, clipVolume);
        }
        // A sprite that is not showing has nothing to flash away.
        if (!OriginalSprite.enabled)
        {
            yield break;
        }

        SpriteRenderer FlashSprite = TransitionController.MakeWhiteout(OriginalSprite, Color.white);

        // The apex, where the sprite is hidden, comes at 0.08 + 0.04 = 0.12s; the flash ends at 0.36s.
        var flashSeq = DOTween.Sequence();
        flashSeq.Append(FlashSprite.DOFade(1, 0.08f).SetEase(Ease.OutSine));
        flashSeq.AppendInterval(0.04f);
        flashSeq.AppendCallback(WhiteApexHit);
        flashSeq.AppendInterval(0.04f);
        flashSeq.Append(FlashSprite.DOFade(0, 0.2f).SetEase(Ease.OutSine))
            .OnComplete(() =>
            {
                Destroy(FlashSprite.gameObject);
            });

        // Mirrored sprites keep their sign.
        Vector3 current = transform.localScale;
        Vector3 rest = new Vector3(BaseScale * Mathf.Sign(current.x), BaseScale * Mathf.Sign(current.y), current.z);
        var scaleSeq = DOTween.Sequence();
        scaleSeq.Append(transform.DOScale(new Vector3(rest.x * 1.15f, rest.y * 1.15f, rest.z), 0.12f).SetEase(Ease.OutSine));
        scaleSeq.Append(transform.DOScale(rest, 0.2f).SetEase(Ease.InSine));
    }

    /// <summary>
    /// The peak hides the sprite instead of showing it.
    /// </summary>
    public override void WhiteApexHit()
    {
        OriginalSprite.enabled = false;
    }

    public override void DoIt() {}
}
