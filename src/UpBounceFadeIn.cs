using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Brings in a hidden sprite: after the delay a white flash rises over it, the sprite is shown at
/// the flash peak, and it springs up from squashed to its target scale.
/// </summary>
public class UpBounceFadeIn : EntryEffectBase
{
    float startDelay;
    string clipToPlay;
    float clipVolume = 1;
    public float TargetXScale = 1;
    public float TargetYScale = 1;
    /// <summary>
    /// When not -1, the sprite takes this sorting order as the effect starts. It is read after the
    /// delay, so it may be set just after Go.
    /// </summary>
    public int SortingOrderOverride = -1;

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

        if (SortingOrderOverride != -1)
        {
            OriginalSprite.sortingOrder = SortingOrderOverride;
        }
        if (clipToPlay != null)
        {
            Jukebox.Get().Play(clipToPlay, SoundType.SoundEffect, clipVolume);
        }

        SpriteRenderer FlashSprite = TransitionController.MakeWhiteout(OriginalSprite, Color.white);

        // The apex, where the sprite appears, comes at 0.1 + 0.05 = 0.15s; the flash ends at 0.35s.
        var flashSeq = DOTween.Sequence();
        flashSeq.Append(FlashSprite.DOFade(1, 0.1f).SetEase(Ease.OutSine));
        flashSeq.AppendInterval(0.05f);
        flashSeq.AppendCallback(WhiteApexHit);
        flashSeq.AppendInterval(0.05f);
        flashSeq.Append(FlashSprite.DOFade(0, 0.15f).SetEase(Ease.OutSine))
            .OnComplete(() =>
            {
                Destroy(FlashSprite.gameObject);
            });

        // Squashed to 0.3 of the target height, up to 1.25x, back to 0.9x, then settled at the target
        // over 0.35s in all.
        float z = transform.localScale.z;
        transform.localScale = new Vector3(TargetXScale * 0.9f, TargetYScale * 0.3f, z);
        var scaleSeq = DOTween.Sequence();
        scaleSeq.Append(transform.DOScale(new Vector3(TargetXScale, TargetYScale * 1.25f, z), 0.15f).SetEase(Ease.OutSine));
        scaleSeq.Append(transform.DOScale(new Vector3(TargetXScale, TargetYScale * 0.9f, z), 0.12f).SetEase(Ease.InOutSine));
        scaleSeq.Append(transform.DOScale(new Vector3(TargetXScale, TargetYScale, z), 0.08f).SetEase(Ease.InSine));
    }

    public override void DoIt() {}
}
