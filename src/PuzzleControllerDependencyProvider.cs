/*
 * Holds scene references set in the scene and copies them into a puzzle controller through
 * FillMeUp. It also adds the scroll strip that matches the controller's subclass. Get caches the
 * first instance found in a static field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PuzzleControllerDependencyProvider : MonoBehaviour
{
	public SpriteRenderer PhotoBackgroundDarkener;
	public SpriteRenderer CameraFlash;
	public SpriteRenderer ScreenFlash;
	public SpriteRenderer RealPhoto;
	public SpriteRenderer PhotoFrame;
	public Transform PuzzleParent;
	public Canvas WorldSpaceCanvas;
	public NarrationController NarrationController;

	//Alchemist
	public HorizontalScrollSnap AlchHSS;

	//Journalist
	public HorizontalScrollSnap JournHSS;

	//Preventer
	public HorizontalScrollSnap PrevHSS;

	public static PuzzleControllerDependencyProvider instance = null;

	public void FillMeUp(PuzzleControllerBase b)
	{
		b.PhotoBackgroundDarkener = PhotoBackgroundDarkener;
		b.CameraFlash = CameraFlash;
		b.ScreenFlash = ScreenFlash;
		b.RealPhoto = RealPhoto;
		b.PhotoFrame = PhotoFrame;
		b.PuzzleParent = PuzzleParent;
		b.WorldSpaceCanvas = WorldSpaceCanvas;
		b.NarrationController = NarrationController;
		// The type checks are independent, so a controller receives every strip whose type it
		// matches.
		if (b is AlchemistPuzzleController)
		{
			(b as AlchemistPuzzleController).AlchHSS = AlchHSS;
		}
		if (b is JournalistPuzzleController)
		{
			(b as JournalistPuzzleController).JournHSS = JournHSS;
		}
		if (b is PreventerPuzzleController)
		{
			(b as PreventerPuzzleController).PrevHSS = PrevHSS;
		}
	}

	public static PuzzleControllerDependencyProvider Get()
	{
		// The search runs only while the cache is null, so if no provider exists, every call
		// searches again.
		if (instance == null)
		{
			instance = FindObjectOfType<PuzzleControllerDependencyProvider>();
		}
		return instance;
	}
}
