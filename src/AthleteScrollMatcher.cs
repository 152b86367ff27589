/*
 * Draws a hint line through the given points and fades it in with a short alpha sweep. It can also
 * pulse the line's colour on request. AnimateIn sets the points and starts the sweep. BoostFlash
 * starts or restarts a pulse, and FlashRoutine decays that pulse back to RegularColor.
 */
using System.Collections;
using UnityEngine;

public class AthleteScrollMatcher : MonoBehaviour {
	public LineRenderer HintLine;
	public Color RegularColor;
	public Color PulseColor;
	bool flashing;

	/// <summary>
	/// Pulse strength runs from 0 to 1, and a value above zero also means a FlashRoutine is
	/// running.
	/// </summary>
	public float CurrentFlashAmount;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AnimateIn(Vector3[] positions) {
		HintLine.positionCount = positions.Length;
		HintLine.SetPositions(positions);


		StartCoroutine(DoInitialSwish());
	}

	public IEnumerator DoInitialSwish() {
		Debug.Log("go final green");

		Gradient swishGradient = new Gradient();

		GradientColorKey[] colorKeys = new GradientColorKey[2] {
			new GradientColorKey(this.RegularColor, 0.0f),
			new GradientColorKey(this.RegularColor, 1.0f),
		};

		// Alpha is 0.1 up to the sweep point and drops to 0 within 0.01 after it, so the line
		// seems to draw itself from start to end.
		GradientAlphaKey[] alphaKeys = new GradientAlphaKey[4] {
			new GradientAlphaKey(0.1f, 0.0f),
			new GradientAlphaKey(0.1f, 0.0f),
			new GradientAlphaKey(0.0f, 0.01f),
			new GradientAlphaKey(0.0f, 1.0f),
		};

		// After about 0.2 seconds the whole line is left at a uniform alpha of 0.1.
		float timeToSwish = 0.2f;
		float timeSwishing = 0.0f;
		while(timeSwishing < timeToSwish) {
			timeSwishing += Time.deltaTime;
			float progress = timeSwishing / timeToSwish;
			alphaKeys[1].time = progress;
			alphaKeys[2].time = Mathf.Min(progress + 0.01f, 1.0f);
			swishGradient.SetKeys(colorKeys, alphaKeys);
			HintLine.colorGradient = swishGradient;
			yield return 0;
		}

		GradientAlphaKey[] finalAlphaKeys = new GradientAlphaKey[2] {
			new GradientAlphaKey(0.1f, 0.0f),
			new GradientAlphaKey(0.1f, 1.0f),
		};
		swishGradient.SetKeys(colorKeys, finalAlphaKeys);
		HintLine.colorGradient = swishGradient;
	}

	public void BoostFlash() {
		// Only one pulse coroutine runs at a time; a boost during a pulse just resets its strength
		// to 1.
		if (CurrentFlashAmount <= 0.0f) {
			CurrentFlashAmount = 1.0f;
			StartCoroutine(FlashRoutine());
		} else {
			this.CurrentFlashAmount = 1.0f;
		}
	}

	private IEnumerator FlashRoutine() {
		
		GradientColorKey[] FlashKey = new GradientColorKey[2];
		FlashKey[0].time = 0.0f;
		FlashKey[1].time = 1.0f;

		while(true) {
			// Decays at 6 per second, so a full pulse fades in about a sixth of a second.
			CurrentFlashAmount -= Time.deltaTime * 6.0f;
			CurrentFlashAmount = Mathf.Clamp01(CurrentFlashAmount);
			Color currentColor = Color.Lerp(this.RegularColor, this.PulseColor, CurrentFlashAmount);
			FlashKey[0].color = currentColor;
			FlashKey[1].color = currentColor;

			this.HintLine.startColor = currentColor;
			this.HintLine.endColor = currentColor;

			if (CurrentFlashAmount <= 0.0f) {
				yield break;
			}
			yield return 0;
		}
	}
}
