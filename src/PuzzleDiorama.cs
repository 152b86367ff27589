/*
 * Records which diorama this is and maps its DioramaType to per-diorama settings: start type,
 * scale and background sprite name. Any unlisted type makes those mappings throw
 * ArgumentOutOfRangeException. GuessDioramaTypeFromAssetName sets the type from a path. DupeMainBG
 * surrounds the main background with four mirrored copies.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PuzzleDiorama : MonoBehaviour
{
	public DioramaType DioramaType;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public bool IsFirstDio()
	{
		// Only the Alchemist diorama counts as first.
		return DioramaType == DioramaType.Alchemist;
	}

	public StartType GetStartType()
	{
		switch (DioramaType)
		{
			case DioramaType.Alchemist:
				// Alchemist alone starts with an instant photo; every other type is delayed.
				return StartType.InstantPhoto;
			case DioramaType.Athlete:
				return StartType.DelayedPhoto;
			case DioramaType.Jailer:
				return StartType.DelayedPhoto;
			case DioramaType.Journalist:
				return StartType.DelayedPhoto;
			case DioramaType.Preventer:
				return StartType.DelayedPhoto;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	public static float GetScale(DioramaType dt)
	{
		switch (dt)
		{
			case DioramaType.Alchemist:
				return 1.212f;
			case DioramaType.Athlete:
				return 1.39f;
			case DioramaType.Jailer:
				return 1.2647059f;
			case DioramaType.Journalist:
				return 1.44f;
			case DioramaType.Preventer:
				return 1.374f;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	public void GuessDioramaTypeFromAssetName(string assetPathToDocument)
	{
		// The checks are not exclusive, so the last match wins; a path containing both "Alchemist"
		// and "Preventer" gives Preventer. If nothing matches, the type is unchanged.
		if (assetPathToDocument.Contains("Alchemist"))
		{
			DioramaType = DioramaType.Alchemist;
		}
		if (assetPathToDocument.Contains("Athlete"))
		{
			DioramaType = DioramaType.Athlete;
		}
		if (assetPathToDocument.Contains("Jailer"))
		{
			DioramaType = DioramaType.Jailer;
		}
		if (assetPathToDocument.Contains("Journalist"))
		{
			DioramaType = DioramaType.Journalist;
		}
		if (assetPathToDocument.Contains("Preventer"))
		{
			DioramaType = DioramaType.Preventer;
		}
	}

	public void DupeMainBG()
	{
		// Horizontal copies sit 3.4 units out, or 3.2 for Preventer and Alchemist; vertical copies
		// always sit 4.6 units out.
		var bgTweak = 3.4f;
		if (DioramaType == DioramaType.Preventer || DioramaType == DioramaType.Alchemist)
		{
			bgTweak = 3.2f;
		}
		var bgName = GetBGName(DioramaType);
		// The main background must be a direct child with the name from GetBGName.
		var mainbg = transform.Find(bgName);
		var bgLeft = Instantiate(mainbg);
		bgLeft.transform.parent = mainbg.parent;
		bgLeft.transform.localPosition = new Vector3(-bgTweak, 0f, 0f);
		var sprl = bgLeft.GetComponent<SpriteRenderer>();
		// Left and right copies are mirrored horizontally; top and bottom copies are mirrored
		// vertically.
		sprl.flipX = true;
		bgLeft.name = bgName + "-LEFT";
		var bgRight = Instantiate(mainbg);
		bgRight.transform.parent = mainbg.parent;
		bgRight.transform.localPosition = new Vector3(bgTweak, 0f, 0f);
		var sprr = bgRight.GetComponent<SpriteRenderer>();
		sprr.flipX = true;
		bgRight.name = bgName + "-RIGHT";
		var bgTop = Instantiate(mainbg);
		bgTop.transform.parent = mainbg.parent;
		bgTop.transform.localPosition = new Vector3(0f, 4.6f, 0f);
		var sprt = bgTop.GetComponent<SpriteRenderer>();
		sprt.flipY = true;
		bgTop.name = bgName + "-TOP";
		var bgBottom = Instantiate(mainbg);
		bgBottom.transform.parent = mainbg.parent;
		bgBottom.transform.localPosition = new Vector3(0f, -4.6f, 0f);
		var sprb = bgBottom.GetComponent<SpriteRenderer>();
		sprb.flipY = true;
		bgBottom.name = bgName + "-BOTTOM";
	}

	/// <summary>
	/// Jailer, Journalist and Preventer share "Background@0".
	/// </summary>
	public static string GetBGName(DioramaType dt)
	{
		switch (dt)
		{
			case DioramaType.Alchemist:
				return "forest@0";
			case DioramaType.Athlete:
				return "BaseBackground@0";
			case DioramaType.Jailer:
				return "Background@0";
			case DioramaType.Journalist:
				return "Background@0";
			case DioramaType.Preventer:
				return "Background@0";
			default:
				throw new ArgumentOutOfRangeException();
		}
	}
}
