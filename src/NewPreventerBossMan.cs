/*
 * Scene-wide holder of references for the preventer puzzle, all assigned from outside this class.
 * They cover particle systems, sprite renderers, and prefabs for blocks, spell buttons, scroll
 * casters, targetters, portal outfalls, indicators and flashes, plus two tutorial objects. Get
 * finds the first instance in the scene and caches it.
 */
using System;
using TMPro;
using UnityEngine;

public class NewPreventerBossMan : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public static NewPreventerBossMan Get()
	{
		// Unity's overloaded == treats a destroyed object as null, so Get searches again after the
		// cached instance is destroyed.
		if (NewPreventerBossMan.instance == null)
		{
			NewPreventerBossMan.instance = UnityEngine.Object.FindObjectOfType<NewPreventerBossMan>();
		}
		return NewPreventerBossMan.instance;
	}

	public static NewPreventerBossMan instance = null;

	public ParticleSystem CrystalBallParticles;

	public ParticleSystem CrystalBallPhotoObscurer;

	public SpriteRenderer PreventerPuzzleBase;

	public PreventerBlock BlockPrefab;

	public SpriteRenderer MagicScrollBack;

	public PreventerSpellButton SpellButtonPrefab;

	public PreventerMagicScrollCaster MagicScrollCasterPrefab;

	public PreventerGridTargetter TargetterPrefab;

	public ParticleSystem PreventerBurnParticles;

	public ParticleSystem PreventerBoilParticles;

	public ParticleSystem PreventerMeltParticles;

	public ParticleSystem PreventerGrowParticles;

	public ParticleSystem PreventerLoveParticles;

	public ParticleSystem PreventLeafSpreadParticles;

	public PuzzleWall PreventerSplitter;

	public PreventerPortalOutfall PreveterPortalOutfallPrefab;

	public TextMeshPro PreventerCombineTextMesh;

	public GameObject IndicatorPrefab;

	public SpriteRenderer PreventerTouchdownEffect;

	public PreventerBasicFlash PreventerBasicFlashPrefab;

	public ParticleSystem PreventerBackgroundParticles;

	public PreventerTutorial1 PreventerTutorial1;

	public PreventerTutorial2 PreventerTutorial2;
}
