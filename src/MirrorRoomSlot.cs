/*
 * Drives one mirror-room slot's visuals from a DioramaCompletionStatus. Hidden shows nothing.
 * Available or in-progress runs a flickering hologram and enables the search collider. Completed
 * shows the solid character sprite. LoadTo stops every running coroutine first, so a status change
 * cancels any hologram loop or beam sequence in flight. BeamIn hides the slot, then plays an
 * animator-driven beam with a sound before handing control back through a callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class MirrorRoomSlot : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void LoadTo(DioramaCompletionStatus status, bool delayHolo = false)
	{
		// Stopping coroutines here also ends the endless HoloEffect loop; without it, repeated
		// calls would stack several loops all writing the same hologram alpha.
		base.StopAllCoroutines();
		Debug.Log(base.name + " loading to " + status);
		if (status == DioramaCompletionStatus.Hidden)
		{
			this.CharacterSprite.enabled = false;
			this.HologramCharacter.enabled = false;
			this.HologramEffect.enabled = false;
			this.SearchBox.enabled = false;
		}
		if (status == DioramaCompletionStatus.Available || status == DioramaCompletionStatus.InProgress)
		{
			// The hologram renderers are not switched on here; HoloEffect enables them, after an
			// 8-second wait when delayHolo is set.
			this.CharacterSprite.enabled = false;
			base.StartCoroutine(this.HoloEffect(delayHolo));
			this.SearchBox.enabled = true;
		}
		if (status == DioramaCompletionStatus.Completed)
		{
			this.CharacterSprite.enabled = true;
			this.HologramCharacter.enabled = false;
			this.HologramEffect.enabled = false;
			this.SearchBox.enabled = false;
		}
	}

	private IEnumerator HoloEffect(bool delayHolo)
	{
		if (delayHolo)
		{
			yield return new WaitForSeconds(8f);
		}
		// The seeder is shared by every slot and created on first use, so each slot draws a
		// different seed from one random sequence.
		if (MirrorRoomSlot.HoloRandomSeeder == null)
		{
			MirrorRoomSlot.HoloRandomSeeder = new System.Random();
		}
		this.CharacterSprite.SetA(0.2f);
		// A seed from 0 to 999 offsets both the shader's time and the Perlin sample, so slots
		// flicker out of step with each other.
		int mySeed = MirrorRoomSlot.HoloRandomSeeder.Next(0, 1000);
		this.HologramCharacter.enabled = true;
		this.HologramEffect.enabled = true;
		float rampUpMulti = 0f;
		this.HologramCharacter.material.SetFloat("_TimeSeed", mySeed);
		for (;;)
		{
			// Alpha is the Perlin value times 0.8, scaled by elapsed seconds during the first
			// second; e.g. 0.5 s in, a noise value of 0.6 gives 0.6 * 0.8 * 0.5 = 0.24.
			rampUpMulti += Time.deltaTime;
			this.HologramEffect._Alpha = Mathf.PerlinNoise(mySeed + Time.timeSinceLevelLoad, 0f) * 0.8f;
			if (rampUpMulti < 1f)
			{
				this.HologramEffect._Alpha *= rampUpMulti;
			}
			// The loop never exits on its own; only StopAllCoroutines, as in LoadTo, ends it.
			yield return 0;
		}
	}

	public void BeamIn(Action AfterBeamCallback)
	{
		// LoadTo runs before DoBeam starts because LoadTo stops all coroutines; in the other order
		// the beam would be cancelled at once.
		this.LoadTo(DioramaCompletionStatus.Hidden, false);
		base.StartCoroutine(this.DoBeam(AfterBeamCallback));
	}

	private IEnumerator DoBeam(Action AfterBeamCallback)
	{
		// Timeline: the animator starts at 1 s, the sound plays at 3 s, and at 9 s the animator
		// stops and the callback runs.
		yield return new WaitForSeconds(1f);
		base.GetComponent<Animator>().enabled = true;
		yield return new WaitForSeconds(2f);
		Jukebox.Get().Play("BeamAppear", SoundType.SoundEffect, 1f);
		yield return new WaitForSeconds(6f);
		base.GetComponent<Animator>().enabled = false;
		AfterBeamCallback();
		yield break;
	}

	public DioramaType Identity;

	public SpriteRenderer CharacterSprite;

	public SpriteRenderer HologramCharacter;

	public _2dxFX_Hologram3 HologramEffect;

	public BoxCollider2D SearchBox;

	public SpriteRenderer Pedestal;

	public static System.Random HoloRandomSeeder;
}
