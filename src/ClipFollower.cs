/*
 * Keeps this sprite riding on the moving clip edge of another renderer that carries a LowerClipIn.
 * Go caches the renderer and the run time, and the coroutine waits the delay. It then moves the
 * sprite's Y once per frame until the time is used up.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ClipFollower : MonoBehaviour
{
	public SpriteRenderer myRenderer;
	public float TimeLeft = -1;

	public void Go(float delay, float TimeToOperate,  SpriteRenderer toFollow)
	{
		myRenderer = GetComponent<SpriteRenderer>();
		TimeLeft = TimeToOperate;
		StartCoroutine(DoTheFollow(delay, toFollow));
	}

	private IEnumerator DoTheFollow(float delay, SpriteRenderer toFollow)
	{
		yield return new WaitForSeconds(delay);
		Debug.Log("doing the follow");

		// toFollow must carry a LowerClipIn.
		LowerClipIn followerLowerClipIn = toFollow.GetComponent<LowerClipIn>();
		while (true)
		{
			float highestYPointOnTarget = toFollow.bounds.min.y;
			float IdealYSize = toFollow.bounds.size.y;
			float currentClipAmountOnThatSize = followerLowerClipIn.GetCurrentClipIn();

			// The edge sits at the target's bottom plus its height times the clip fraction. Adding
			// this sprite's half-height rests its bottom on that edge, then 0.06 is taken off.
			// Example: bottom 0, height 2, clip 0.5 and extents 0.25 give 1.25 - 0.06 = 1.19.
			float massagedYSize = highestYPointOnTarget + (IdealYSize * currentClipAmountOnThatSize);
			massagedYSize += myRenderer.bounds.extents.y;
			
			float fudgeFactor = 0.06f;

			massagedYSize -= fudgeFactor;
			
			myRenderer.transform.position = new Vector3( myRenderer.transform.position.x, massagedYSize, myRenderer.transform.position.z);
			
			TimeLeft -= Time.deltaTime;

			// The position is set before this check, so even a time of zero or less moves the
			// sprite once.
			if (TimeLeft <= 0)
			{
				yield break;
			}

			yield return 0;

		}
		
		
		
		
		
	}
}
