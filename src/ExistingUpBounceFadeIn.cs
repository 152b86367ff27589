/*
 * Plays a short entry on a sprite that is already visible: a white flash, a small hop and a
 * vertical squash and stretch. Go takes an optional delay and starts ReallyGo. After the delay, an
 * overlay child with the same sprite fades in over 0.1s. The inherited WhiteApexHit then enables
 * the original at 0.175s, and the overlay fades out over 0.1s and is destroyed. The hop and scale
 * tweens run alongside the flash.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ExistingUpBounceFadeIn : EntryEffectBase
{
	
	float startDelay;
	/// <summary>
	/// Only TargetYScale feeds the tweens below.
	/// </summary>
	public float TargetXScale = 1;
	public float TargetYScale = 1;
	
	// Start is called before the first frame update
	void Start()
	{
		
	}


	public void Go(float delay = 0)
	{
		startDelay = delay;
		StartCoroutine(ReallyGo());
	}

	IEnumerator ReallyGo()
	{

		
		OriginalSprite = GetComponent<SpriteRenderer>();
		yield return new WaitForSeconds(startDelay);
		
		SpriteRenderer FlashSprite = Instantiate(BossMan.Get().BasicWhiteoutSprite);
		Debug.Log("whiteoutcreated");
		FlashSprite.gameObject.transform.parent = transform;
		
		FlashSprite.sprite = OriginalSprite.sprite;
	
		FlashSprite.transform.localPosition = Vector3.zero; 
		FlashSprite.transform.localScale = Vector3.one;

		FlashSprite.enabled = true; 
		FlashSprite.SetA(0);

		FlashSprite.sortingLayerName = OriginalSprite.sortingLayerName;
		FlashSprite.sortingOrder = OriginalSprite.sortingOrder + 1;
		
		float flashHold = 0.15f;
		
		var flashSeq = DOTween.Sequence();
		
		
		flashSeq.Append(FlashSprite.DOFade(1, 0.1f).SetEase(Ease.OutSine));
		
		flashSeq.AppendInterval(flashHold / 2);
		
		flashSeq.AppendCallback(WhiteApexHit);
		
		flashSeq.AppendInterval(flashHold / 2);
		
		 flashSeq.Append(FlashSprite.DOFade(0, 0.1f).SetEase(Ease.OutSine))
			.OnComplete(() =>
			{
				Destroy(FlashSprite.gameObject, 0.2f);
			});

		 // The jump ends where it started, 0.03 high, with one bounce over 0.25s.
		 Vector3 returnPosition = OriginalSprite.transform.localPosition;
		 
		 OriginalSprite.transform.DOLocalJump(returnPosition, 0.03f, 1, 0.25f);

		var scaleSeq = DOTween.Sequence();
		// Y scale goes to 1.4, then 0.8, then 1 times TargetYScale, over 0.15, 0.10 and 0.05s, or
		// 0.3s in all. With TargetYScale 2, that is 2.8, 1.6 and 2.
		scaleSeq.Append(OriginalSprite.transform.DOScaleY(1.4f * TargetYScale, 0.15f).SetEase(Ease.OutSine))
			.Append(OriginalSprite.transform.DOScaleY(0.8f * TargetYScale, 0.10f).SetEase(Ease.InOutSine));

		Debug.Log("final scale target is " + 1f * TargetYScale);
		scaleSeq.Append(OriginalSprite.transform.DOScaleY(1f * TargetYScale, 0.05f).SetEase(Ease.InSine));
	}
	
	
	
	
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public override void DoIt() {}
}
