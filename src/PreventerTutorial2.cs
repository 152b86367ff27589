/*
 * Shows a one-time hint for swiping the "PrevHSS" strip. After half a second the strip's parent
 * punches in scale and slides up into view, and the finger sweeps back and forth beneath it. The
 * first PipChange event marks "Prev2" done, unsubscribes and sets bugOutFlag. The coroutine then
 * fades the finger and schedules this object's destruction.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PreventerTutorial2 : MonoBehaviour
{
	public SpriteRenderer FingerSprite;
	public bool bugOutFlag;
	// Start is called before the first frame update
	private void Start()
	{
		if (!Application.isMobilePlatform)
		{
			FingerSprite.sprite =
				SpriteLocator.Get().GetSpriteByName("MouseNotifier");
		}
		// Hidden until the loop fades it in.
		FingerSprite.SetA(0f);
		if (ThePlayer.Get().HasDoneTutorial("Prev2"))
		{
			DestroyImmediate(gameObject);
			return;
		}
		Debug.Log("Waking up i am " + name);
		StartCoroutine(DoTheWiggle());
		// Subscribed only after the done check, so a finished tutorial never listens.
		EventPublisher.Get().PipChange += PreventerTutorialPipChange;
	}

	private void PreventerTutorialPipChange(object sender, System.EventArgs e)
	{
		Debug.Log("setting Tute done on prev2");
		ThePlayer.Get().SetTutorialDone("Prev2");
		bugOutFlag = true;
		// Unsubscribing inside the handler makes it run only once.
		EventPublisher.Get().PipChange -= PreventerTutorialPipChange;
	}

	private IEnumerator DoTheWiggle()
	{
		yield return new WaitForSeconds(0.5f);
		var hss = GameObject.Find("PrevHSS");
		// The sweep centres 1.8 units below the strip and reaches 1 unit to each side.
		var pipCenter = hss.transform.position + new Vector3(0f, -1.8f, 0f);
		var right = pipCenter + new Vector3(1f, 0, 0f);
		var left = pipCenter + new Vector3(-1f, 0, 0f);
		hss.transform.parent.DOPunchScale(
			new Vector3(16f, 16f, 16f), 1f, 6, 0f);
		// Dropped 4 units, then moved up 4 units relative over 0.5s, so it ends where it began.
		hss.transform.parent.position += new Vector3(0f, -4f, 0f);
		hss.transform.parent.DOMove(Vector3.up * 4f, 0.5f).SetRelative();
		FingerSprite.transform.localScale *= 1.5f;
		FingerSprite.transform.DOPunchScale(
			new Vector3(30f, 30f, 30f), 0.6f, 6, 0f);
		while (true)
		{
			// Each 3-second pass goes left to right, back to left and right again, ending at 2.25s
			// when the fade-out starts.
			FingerSprite.transform.position = left;
			FingerSprite.DOFade(1f, 0.1f);
			FingerSprite.transform.DOMove(right, 0.75f).SetEase(Ease.InOutSine);
			FingerSprite.transform.DOMove(left, 0.75f).SetEase(Ease.InOutSine).SetDelay(0.75f);
			FingerSprite.transform.DOMove(right, 0.75f).SetEase(Ease.InOutSine).SetDelay(1.5f);
			FingerSprite.DOFade(0f, 0.1f).SetDelay(2.25f);
			var timeToWait = 3.0f;
			var timeWaiting = 0.0f;
			while (timeWaiting < timeToWait)
			{
				if (bugOutFlag)
				{
					FingerSprite.DOFade(0f, 0.3f);
					Destroy(gameObject, 1f);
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
}
