/*
 * Plays a hit sound when a non-fake ball hits this geometry, at most once per 0.1 seconds, with
 * pitch and volume rising with closing speed.
 */
using UnityEngine;

public class AthleteStaticGeom : MonoBehaviour {
	float timeSinceLast = 0.0f;

	public void OnCollisionEnter2D(Collision2D c) {
		var ball = c.gameObject.GetComponent<AthleteBall>();
		if (ball == null) { return; }

		var playHitSound = !ball.Fake;

		if (playHitSound && timeSinceLast > 0.1f) {
			timeSinceLast = 0.0f;
			float closingSpeed = c.relativeVelocity.magnitude;
			// A speed of 3 or less gives pitch 0.1, and 15 or more gives 0.5, because Lerp clamps.
			float pitch = Mathf.Lerp(0.1f, 0.5f, (closingSpeed - 3f) / 12f);
			float volume = Mathf.Lerp(0.9f, 1.1f, (closingSpeed - 3f) / 12f);

			Jukebox.Get().PlayWithPitch("hollowhit12mod", pitch, volume);
		}
	}
	
	// Update is called once per frame
	void Update () {
		timeSinceLast += Time.deltaTime;
	}
}
