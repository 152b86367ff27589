/*
 * Hides the sprite and brings it back through a white flash whose alpha-threshold sweep reveals a
 * matching ramp sprite. Go stores the sound, delay and sweep time, then starts ReallyGo. After the
 * delay, ReallyGo makes a white overlay child and sets the overlay's sprite to the one named
 * "ALPHARAMP_" plus the original sprite's name. The threshold tween and the fade sequence then run
 * side by side. At the sequence's apex, the inherited WhiteApexHit shows the original again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;


public class AlphaRampClipIn : EntryEffectBase
{
	
	float startDelay;
	float timeToDo;
	string clipToPlay;
	float clipVolume =1;
	
	
	// Start is called before the first frame update
	void Start()
	{
		
	}


	public void Go(float delay, float time, string audioClip, float volumeScale)
	{
		clipToPlay = audioClip;
		clipVolume = volumeScale;
		startDelay = delay;
		timeToDo = time;
		StartCoroutine(ReallyGo());
	}

	IEnumerator ReallyGo()
	{
		// LeftToRight is fixed at true, so the threshold always runs from 0 to 1.
		bool LeftToRight = true;

		float ThresholdStart = LeftToRight ? 0 : 1;
		float ThresholdEnd = LeftToRight ? 1 : 0;
		
		OriginalSprite = GetComponent<SpriteRenderer>(); 
		OriginalSprite.enabled = false;
		yield return new WaitForSeconds(startDelay);
		
		// A null clip skips the sound but still runs the flash.
		if (clipToPlay != null)
		{
			Jukebox.Get().Play(clipToPlay, SoundType.SoundEffect, clipVolume);
		}
		
		SpriteRenderer FlashSprite = Instantiate(BossMan.Get().BasicWhiteoutSprite);
		
		FlashSprite.gameObject.transform.parent = transform;

		// For a sprite named "Door", this looks up "ALPHARAMP_Door".
		string rampName = "ALPHARAMP_" + OriginalSprite.sprite.name;
		Debug.Log(rampName);
		FlashSprite.sprite = SpriteLocator.Get().GetSpriteByName(rampName);
		FlashSprite.transform.localPosition = Vector3.zero; 
		FlashSprite.transform.localScale = Vector3.one;

		// Same sorting layer and one above the original, so the flash draws over it.
		FlashSprite.sortingLayerID = OriginalSprite.sortingLayerID;
		FlashSprite.sortingOrder = OriginalSprite.sortingOrder + 1;

		FlashSprite.enabled = true; 
		FlashSprite.SetA(0);

		_2dxFX_AlphaThreshold alphaRampController = FlashSprite.gameObject.AddComponent<_2dxFX_AlphaThreshold>();

		
		
		alphaRampController.Threshold = ThresholdStart;


		float timeToAnimateIn = timeToDo;
		DOTween.To(()=> alphaRampController.Threshold, s=> alphaRampController.Threshold = s, ThresholdEnd, timeToAnimateIn)
			.SetEase(Ease.OutQuad);
		
		
		// The sequence fades in for 1.2s and waits 0.05s, so the apex lands at 1.25s. After
		// another 0.05s wait and a 0.2s fade-out, the overlay is clear at 1.5s and destroyed 0.2s
		// later. The threshold sweep runs on its own clock of timeToDo.
		float timeToFullAlpha = 1.2f;
		float flashHold = 0.1f;
		float fadeOutTime = 0.2f;

		
		var flashSeq = DOTween.Sequence();
		
		
		flashSeq.Append(FlashSprite.DOFade(1, timeToFullAlpha).SetEase(Ease.OutCirc));
		
		flashSeq.AppendInterval(flashHold / 2);
		
		flashSeq.AppendCallback(WhiteApexHit);
		
		flashSeq.AppendInterval(flashHold / 2);
		
		 flashSeq.Append(FlashSprite.DOFade(0, fadeOutTime).SetEase(Ease.OutSine))
			.OnComplete(() =>
			{
				Destroy(FlashSprite.gameObject, 0.2f);
			});
		
	}
	
	
	
	
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public override void DoIt() {}
}
