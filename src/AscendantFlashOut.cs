/*
 * Flashes a white copy of the sprite over itself while the object swells, and the original is
 * hidden at the flash peak. Go stores the sound and delay and starts ReallyGo, which plays the
 * clip if it is non-null. ReallyGo then makes an overlay child with the same sprite and flip,
 * sorted one above the original. The fade sequence and the scale tween start together.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class AscendantFlashOut : EntryEffectBase
{
	
	float startDelay;

	public bool ExtraApex = false;
	
	string clipToPlay;
	public float FadeOutBonusTime;
	float clipVolume =1;
	public float BaseScale = 1;
	public Ease FadeType = Ease.OutSine;
	public Ease ScaleType = Ease.OutSine;
	
	
	// Start is called before the first frame update
	void Start()
	{
		
	}


	public void Go(float delay, string audioClip, float volumeScale)
	{
		clipToPlay = audioClip;
		clipVolume = volumeScale;
		startDelay = delay;
		StartCoroutine(ReallyGo());
	}

	IEnumerator ReallyGo()
	{

		OriginalSprite = GetComponent<SpriteRenderer>();
		OriginalSprite.enabled = true;
		yield return new WaitForSeconds(startDelay);
		
		if (clipToPlay != null)
		{
			Jukebox.Get().Play(clipToPlay, SoundType.SoundEffect, clipVolume);
		}
		
		SpriteRenderer FlashSprite = Instantiate(BossMan.Get().BasicWhiteoutSprite);
		
		FlashSprite.gameObject.transform.parent = transform;
		
		FlashSprite.sprite = OriginalSprite.sprite;

		FlashSprite.flipX = OriginalSprite.flipX;

		FlashSprite.transform.localPosition = Vector3.zero; 
		FlashSprite.transform.localScale = Vector3.one;

		FlashSprite.enabled = true; 
		FlashSprite.SetA(0);

		FlashSprite.sortingLayerName = OriginalSprite.sortingLayerName;
		FlashSprite.sortingOrder = OriginalSprite.sortingOrder + 1;
		float flashHold = 0.1f;
		float fadeout = 0;
		
		var flashSeq = DOTween.Sequence();
		
		
		// The fade-in takes 0.1s and the holds take 0.05s each, so the apex comes at 0.15s,
		// partway through the 0.3s growth.
		flashSeq.Append(FlashSprite.DOFade(1, 0.1f).SetEase(FadeType));
		
		flashSeq.AppendInterval(flashHold / 2);
		
		flashSeq.AppendCallback(WhiteApexHit);
		
		flashSeq.AppendInterval(flashHold / 2);
		
		// The fade-out lasts 0.2s plus FadeOutBonusTime, because fadeout is 0.
		flashSeq.Append(FlashSprite.DOFade(0, 0.2f + fadeout + FadeOutBonusTime).SetEase(FadeType))
		.OnComplete(() =>
		{
			Destroy(FlashSprite.gameObject, 0.2f);
		});

		var scaleSeq = DOTween.Sequence();
		// The overlay is a child of this same transform, so it grows with the original. With
		// BaseScale 1 and no bonus time, the scale reaches 3 in 0.3s.
		scaleSeq.Append(OriginalSprite.transform.DOScale(BaseScale * 3, 0.30f + FadeOutBonusTime).SetEase(ScaleType));
	}
	
	
	
	
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Unlike the base version, this hides the original, so only the fading overlay remains after
	/// the apex.
	/// </summary>
	public override void WhiteApexHit()
	{
		OriginalSprite.enabled = false;
	}
	
	public override void DoIt() {}
}
