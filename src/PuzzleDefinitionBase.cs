/*
 * Plain data for one puzzle. ProcessVictory reads ExtendedFlash and RealPhotoSpriteName, plus the
 * first entries of NarrationTexts and NarrationClips, which it pairs by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleDefinitionBase
{
	public int PuzzleIndex;
	public float NarrationBonusTime;
	public string RealPhotoSpriteName;
	public string RiddleText;
	public Vector3 RiddleLocation;
	public bool IsFinal;
	public Action<bool> LutAction;
	public bool ExtendedFlash;
	/// <summary>
	/// Excluded from serialization.
	/// </summary>
	[NonSerialized] public List<int> LinkedPuzzles;

	public float SearchBoxX = 3f;
	public float SearchBoxY = 3f;

	public List<string> NarrationTexts = new List<string>();
	public List<string> NarrationClips = new List<string>();

	public float BonusSearchRadius = 1f;
}
