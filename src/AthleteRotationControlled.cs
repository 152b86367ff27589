/*
 * Sets the object's Z rotation from a 0–1 value by interpolating between MinRotation and
 * MaxRotation, both taken relative to StartRotation.
 */
using UnityEngine;

public class AthleteRotationControlled : AthleteControlledObject {
	public float StartRotation;
	public float MinRotation;
	public float MaxRotation;
	bool inverse;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public override void SetTo(float percent) {
		// Lerp clamps percent to 0–1. When inverse is set, the start is shifted by 180, which
		// turns the whole range by 180 degrees.
		this.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(this.MinRotation - this.StartRotation, this.MaxRotation - this.StartRotation, percent));
		if (inverse) {
			float modifiedStartRotation = this.StartRotation - 180;
			this.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Lerp(this.MinRotation - modifiedStartRotation, this.MaxRotation - modifiedStartRotation, percent));
		}
	}

	public override void SetInverse(bool newValue) {
		inverse = newValue;
	}
}
