/*
 * Shows a one-time hint for a drag gesture. A finger, or a mouse icon on non-mobile platforms,
 * wiggles right, left, up and down around a fixed point. When the first move is reported, a square
 * is placed at the reported grid position inside the puzzle parent and pulses. DroppedOnValid
 * completes the tutorial and Cancel tears it down. bugOutFlag stops the wiggle coroutine, and
 * lifecycle lets only the first NotifyMoved call set up the square.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PreventerTutorial1 : MonoBehaviour
{
	public SpriteRenderer FingerSprite;
	public SpriteRenderer SquareSprite;
	public bool bugOutFlag;
	private Sequence FlashSeq;
	/// <summary>
	/// 1 means waiting for the first move, 2 means the square is shown, 3 means after a valid drop
	/// and 10 means after Cancel; only 1 lets NotifyMoved act.
	/// </summary>
	public int lifecycle = 1;
	// Start is called before the first frame update
	private void Start()
	{
		if (!Application.isMobilePlatform)
		{
			FingerSprite.sprite = SpriteLocator.Get().GetSpriteByName("MouseNotifier");
		}
		// Starts invisible; the coroutine fades it in.
		FingerSprite.SetA(0f);
		if (ThePlayer.Get().HasDoneTutorial("Prev1"))
		{
			// Destroying at once and returning means the wiggle never starts for a player who
			// already finished this tutorial.
			DestroyImmediate(gameObject);
			return;
		}
		StartCoroutine(DoTheWiggle());
	}

	private IEnumerator DoTheWiggle()
	{
		yield return new WaitForSeconds(0.0f);
		FingerSprite.DOFade(1f, 0.05f);
		// Each pass chains delayed tweens: right by 0.25s, left by 0.75s, middle by 1.0s, up by
		// 1.25s, down by 1.75s and middle by 2.0s, which matches the 2-second wait below.
		while (true)
		{
			var midPosition = new Vector3(0.0f, -0.3f, 0.0f);
			FingerSprite.transform.position = midPosition;
			FingerSprite.transform.DOMove(midPosition + Vector3.right, 0.25f).SetEase(Ease.InOutSine);
			FingerSprite.transform.DOMove(midPosition + Vector3.left, 0.5f).SetEase(Ease.InOutSine)
				.SetDelay(0.25f);
			FingerSprite.transform.DOMove(midPosition, 0.25f).SetEase(Ease.InOutSine).SetDelay(0.75f);
			FingerSprite.transform.DOMove(midPosition + Vector3.up, 0.25f).SetEase(Ease.InOutSine)
				.SetDelay(1f);
			FingerSprite.transform.DOMove(midPosition + Vector3.down, 0.5f).SetEase(Ease.InOutSine)
				.SetDelay(1.25f);
			FingerSprite.transform.DOMove(midPosition, 0.25f).SetEase(Ease.InOutSine).SetDelay(1.75f);
			var timeToWait = 2.0f;
			var timeWaiting = 0.0f;
			// Polls every frame instead of one long wait, so the hint fades within a frame of
			// bugOutFlag being set.
			while (timeWaiting < timeToWait)
			{
				if (bugOutFlag)
				{
					FingerSprite.DOFade(0f, 0.1f);
					yield break;
				}
				timeWaiting += Time.deltaTime;
				yield return 0;
			}
		}
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void NotifyMoved(Vector3 newGridPos)
	{
		if (lifecycle == 1)
		{
			lifecycle = 2;
			bugOutFlag = true;
			// Parenting to the puzzle parent makes newGridPos a puzzle-local position.
			SquareSprite.transform.parent = PreventerPuzzleController.Get().PuzzleParent;
			SquareSprite.transform.localPosition = newGridPos;
			// Starts at scale 5 and shrinks to 3 over 0.1s as a pop-in.
			SquareSprite.transform.localScale = Vector3.one * 5.0f;
			SquareSprite.transform.DOScale(Vector3.one * 3.0f, 0.1f);
			SquareSprite.DOFade(1f, 0.1f);
			FlashSeq = DOTween.Sequence();
			FlashSeq.Append(SquareSprite.DOFade(0.8f, 0.1f).SetEase(Ease.InSine));
			FlashSeq.AppendInterval(0.1f);
			FlashSeq.Append(SquareSprite.DOFade(1f, 0.1f).SetEase(Ease.OutSine));
			FlashSeq.AppendInterval(0.1f);
			// Loops forever, about 0.4s per cycle: fade to 0.8, hold, back to 1, hold. Only Kill
			// in Cancel or DroppedOnValid stops it.
			FlashSeq.SetDelay(0.1f).SetLoops(-1);
		}
	}

	public void Cancel()
	{
		if (FlashSeq != null)
		{
			FlashSeq.Kill();
		}
		lifecycle = 10;
		bugOutFlag = true;
		SquareSprite.DOFade(0f, 0.1f);
		// The square now lives under the puzzle parent, so it is destroyed separately, after its
		// 0.1s fade.
		Destroy(SquareSprite.gameObject, 0.9f);
		Destroy(gameObject, 1f);
	}

	/// <summary>
	/// The first valid drop completes the tutorial, so it is not shown again.
	/// </summary>
	public void DroppedOnValid()
	{
		// Recorded first, so Start destroys this tutorial on later loads.
		ThePlayer.Get().SetTutorialDone("Prev1");
		if (FlashSeq != null)
		{
			FlashSeq.Kill();
		}
		lifecycle = 3;
		SquareSprite.DOFade(0f, 0.1f);
		Destroy(gameObject, 1f);
	}
}
