/*
 * Shows narration in a speech bubble. GoWith pops the bubble open when collapsed, or bounces it if
 * it is already shown, then starts RevealText. RevealText translates the term, plays an optional
 * voice clip and fades the words in one by one. MyState goes from Collapsed to Narrating on
 * GoWith, to Idle when the reveal and its bonus time end, and back to Collapsed on Disappear;
 * IsCurrentlyAnimating reports the Narrating state. ForceFinishAnimation jumps straight to the
 * translated final text.
 */
using System;
using System.Collections;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NarrationController : MonoBehaviour
{
		private void Start()
		{
			this.SpeechBubbleImage.gameObject.SetActive(false);
			this.NarrationTextMesh.SetText(string.Empty);
			if (CameraLoader.Get().IsLandscape())
			{
				base.transform.Translate(0f, 0.6f, 0f);
			}
			if (Application.loadedLevelName == "Diorama")
			{
				ExposureWatcher exposureWatcher = UnityEngine.Object.FindObjectOfType<ExposureWatcher>();
				if (exposureWatcher != null)
				{
					if (exposureWatcher.rectTransform().anchoredPosition.y > 160f)
					{
						base.transform.Translate(0f, 50f, 0f);
					}
				}
			}
		}

		public void GoWith(string narrationText, string narrationClip, float bonusTime = 0f)
		{
			float delay = 0f;
			// From Collapsed, the bubble grows from 0.01 to 3 times scale over 0.5 s and fades in
			// over 0.2 s; the text waits 0.6 s so it starts after the bubble has opened.
			if (this.MyState == NarrationControllerState.Collapsed)
			{
				this.SpeechBubbleImage.DOKill(false);
				this.SpeechBubbleImage.gameObject.SetActive(true);
				this.NarrationTextMesh.SetText(string.Empty);
				this.SpeechBubbleImage.transform.localScale = Vector3.one * 0.01f;
				// The bubble may be a UI Image or a SpriteRenderer; whichever is present gets the
				// same fade.
				Image component = this.SpeechBubbleImage.GetComponent<Image>();
				if (component != null)
				{
					component.DOKill(false);
					component.SetA(0f);
					component.DOFade(1f, 0.2f);
				}
				else
				{
					SpriteRenderer component2 = this.SpeechBubbleImage.GetComponent<SpriteRenderer>();
					component2.DOKill(false);
					component2.SetA(0f);
					component2.DOFade(1f, 0.2f);
				}
				// DOKill on the transform above also kills a running Disappear shrink, so that
				// tween's deactivate callback never fires.
				this.SpeechBubbleImage.transform.DOScale(Vector3.one * 3f, 0.5f).SetEase(Ease.OutBack);
				delay = 0.6f;
			}
			else
			{
				this.NarrationTextMesh.SetText(string.Empty);
				this.SpeechBubbleImage.DOJump(this.SpeechBubbleImage.transform.position, 0.4f, 1, 0.3f, false).SetEase(Ease.OutSine);
			}
			this.MyState = NarrationControllerState.Narrating;
			base.StartCoroutine(this.RevealText(narrationText, narrationClip, bonusTime, delay));
		}

		private IEnumerator Bleh()
		{
			yield return 0;
			yield return new WaitForSeconds(0.5f);
			yield return new WaitForSeconds(0.4f);
			yield return new WaitForSeconds(2f);
			this.NarrationTextMesh.DOFade(0f, 0.15f);
			yield return new WaitForSeconds(0.15f);
			base.StartCoroutine(this.RevealText("It's a fulfilling life", string.Empty, 0f, 0f));
			yield return new WaitForSeconds(2f);
		}

		private IEnumerator RevealText(string text, string NarrationClip, float NarrationBonusTime = 0f, float delay = 0f)
		{
			yield return new WaitForSeconds(delay);
			Debug.Log("translating " + text);
			// The incoming text is treated as a localization term; the mesh receives both the term
			// and the translated string, and the translation drives all timing below.
			string actualText = LocalizationManager.GetTermTranslation(text, true, 0, true, false, null, null);
			Debug.Log("got translsation>" + actualText);
			this.NarrationTextMesh.SetTerm(text);
			this.NarrationTextMesh.SetA(1f);
			this.NarrationTextMesh.enabled = true;
			text = actualText;
			this.NarrationTextMesh.SetText(actualText);
			// Voice volume depends on the winning diorama during pre-credits and on the current
			// diorama otherwise: Athlete 0.5, Jailer 0.4, Journalist 0.3, any other 1.
			if (NarrationClip != null)
			{
				float volume = 1f;
				PreCreditRunner preCreditRunner = PreCreditRunner.Get();
				DioramaType dioramaType;
				if (preCreditRunner != null)
				{
					dioramaType = preCreditRunner.WinnerID;
				}
				else
				{
					dioramaType = GameStateController.Get().CurrentDiorama.DioramaType;
				}
				if (dioramaType == DioramaType.Athlete)
				{
					volume = 0.5f;
				}
				if (dioramaType == DioramaType.Jailer)
				{
					volume = 0.4f;
				}
				if (dioramaType == DioramaType.Journalist)
				{
					volume = 0.3f;
				}
				Jukebox.Get().Play(NarrationClip, SoundType.NarrativeClip, volume);
			}
			string[] splitText = text.Split(new char[] { ' ' });
			// The reveal lasts 0.04 s per character, plus 0.3 s so the last words can finish; a
			// 50-character line gives 2 s, and the loop runs until 2.3 s.
			float animationTime = text.Length * 0.04f;
			float timeAnimating = 0f;
			while (timeAnimating < animationTime + 0.3f)
			{
				string outputText = string.Empty;
				int charRunningTotal = 0;
				foreach (string word in splitText)
				{
					// Each word starts at its character offset's share of the duration and fades
					// in over 0.2 s plus 0.01 s per letter; in a 50-character line, a 4-letter
					// word at offset 25 starts at 1.0 s and is fully opaque at 1.24 s.
					float startFraction = charRunningTotal / (text.Length * 1f);
					float startTime = startFraction * animationTime;
					float endTime = startTime + 0.2f + word.Length * 0.01f;
					float progress = (timeAnimating - startTime) / (endTime - startTime);
					progress = Mathf.Clamp01(progress);
					// Progress becomes a two-digit hex alpha appended to the TextMeshPro colour
					// tag, e.g. 0.5 gives 128, written "80".
					int alpha = Mathf.RoundToInt(progress * 255f);
					string alphaHex = string.Format("{0:X2}", alpha);
					outputText = outputText + "<#4F2C06" + alphaHex + ">" + word + " ";
					charRunningTotal += word.Length + 1;
				}
				timeAnimating += Time.deltaTime;
				this.NarrationTextMesh.SetText(outputText);
				yield return 0;
			}
			// State becomes Idle only after the bonus wait, so IsCurrentlyAnimating stays true
			// through it.
			yield return new WaitForSeconds(NarrationBonusTime);
			this.MyState = NarrationControllerState.Idle;
			yield break;
		}

		private void Update()
		{
		}

		public bool IsCurrentlyAnimating()
		{
			return this.MyState == NarrationControllerState.Narrating;
		}

		public void ForceFinishAnimation(string FinalText)
		{
			// Ends the reveal and any pending bonus wait, so state is set to Idle here directly.
			base.StopAllCoroutines();
			this.NarrationTextMesh.SetA(1f);
			Debug.Log("forcefinihsing to>" + FinalText + "current text is " + this.NarrationTextMesh.text);
			this.NarrationTextMesh.SetTerm(FinalText);
			this.NarrationTextMesh.SetText(LocalizationManager.GetTermTranslation(FinalText, true, 0, true, false, null, null));
			// Rebuilds the text mesh now so the final text shows in this same frame.
			this.NarrationTextMesh.ForceMeshUpdate(false);
			this.MyState = NarrationControllerState.Idle;
		}

		public void Disappear()
		{
			base.StopAllCoroutines();
			Image component = this.SpeechBubbleImage.GetComponent<Image>();
			if (component != null)
			{
				component.DOFade(0f, 0.3f);
			}
			else
			{
				SpriteRenderer component2 = this.SpeechBubbleImage.GetComponent<SpriteRenderer>();
				component2.DOFade(0f, 0.3f);
			}
			this.NarrationTextMesh.DOFade(0f, 0.2f);
			// The bubble is deactivated only when the shrink completes, but the state is Collapsed
			// at once, so the next GoWith replays the opening animation.
			this.SpeechBubbleImage.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(delegate()
			{
				this.SpeechBubbleImage.gameObject.SetActive(false);
			});
			this.MyState = NarrationControllerState.Collapsed;
		}

		public void ResetToNew()
		{
			// Hides the bubble without changing MyState.
			this.SpeechBubbleImage.gameObject.SetActive(false);
		}

		public static NarrationController Get()
		{
			// Caches the first instance found; if none exists, null is returned and the search
			// repeats on the next call.
			if (NarrationController.instance == null)
			{
				NarrationController.instance = (UnityEngine.Object.FindObjectOfType(typeof(NarrationController)) as NarrationController);
			}
			return NarrationController.instance;
		}

		public static NarrationController instance = null;

		public NarrationControllerState MyState;

		public int CurrentIndex = -1;

		public Transform SpeechBubbleImage;

		public TMP_Text NarrationTextMesh;

		public Tweener CurrentTextRevealTween;
}
