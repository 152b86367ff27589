/*
 * Base for the per-diorama puzzle controllers. Init copies scene references from the dependency
 * provider. LoadPuzzle builds a new container under this object as PuzzleParent and blocks input.
 * ResetToNew looks up the current puzzle definition from the diorama state. ProcessVictory plays
 * the win flash, destroys the puzzle objects, then either hands off to the pre-credit runner or
 * reveals the real photo and starts narration. The gesture handlers are empty hooks for
 * subclasses. LoadPuzzle must run before ProcessVictory, which uses PuzzleParent and
 * NonParentedToKill.
 */
using System.Collections.Generic;
using Assets.Scripts;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class PuzzleControllerBase : MonoBehaviour
{
	public SpriteRenderer PhotoBackgroundDarkener;
	public SpriteRenderer CameraFlash;
	public List<SpriteRenderer> PendingPhotographs;
	public SpriteRenderer ScreenFlash;
	public SpriteRenderer RealPhoto;
	public SpriteRenderer PhotoFrame;
	public PuzzleDefinitionBase CurrentPuzzleDefinition;
	public Transform PuzzleParent;
	public Canvas WorldSpaceCanvas;
	/// <summary>
	/// Puzzle objects that sit outside PuzzleParent; ProcessVictory destroys them with it, and each
	/// LoadPuzzle starts a new list.
	/// </summary>
	protected List<GameObject> NonParentedToKill;
	public NarrationController NarrationController;

	/// <summary>
	/// When true, ProcessVictory neither starts narration nor lowers the input block.
	/// </summary>
	public bool HandlingNarrationProgressInCode = false;

	public virtual void Init()
	{
		// Supplies ScreenFlash, RealPhoto, PhotoFrame and the other references, so Init must run
		// before the methods that use them.
		FindObjectOfType<PuzzleControllerDependencyProvider>().FillMeUp(this);
		Debug.Log("set narration controller");
		// Replaces the controller FillMeUp just copied with the one from
		// NarrationController.Get().
		NarrationController = global::NarrationController.Get();
	}

	public virtual void LoadPuzzle(bool fast = false)
	{
		Debug.Log("loading base puzzle");
		var container = new GameObject();
		var container2 = container.transform;
		container2.parent = transform;
		// Placed at the camera's height, at z -2, with a small 0.01 offset.
		container2.localPosition =
			new Vector3(0.01f, -0.01f + Camera.main.transform.position.y, -2f);
		// Replaces the PuzzleParent that FillMeUp assigned.
		PuzzleParent = container2;
		NonParentedToKill = new List<GameObject>();
		StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
		{
			// After 1s the frame moves with the puzzle; ProcessVictory moves it back to the camera
			// before destroying this container.
			PhotoFrame.transform.parent = PuzzleParent;
		}, 1f));
		// The lowering call in this class is in ProcessVictory's 4-second callback.
		InputDefender.Get().RaiseTotalBlock();
	}

	public virtual void SetTentativeSwipe(Vector3 delta, float asPercentageOfMaximumPossible)
	{
	}

	public virtual void HandleInPuzzleSwipe(Gesture gesture)
	{
	}

	public virtual void ResetToNew()
	{
		if (NarrationController != null)
		{
			NarrationController.ResetToNew();
		}
		RealPhoto.enabled = false;
		PhotoBackgroundDarkener.enabled = false;
		// The null check lets the controller run without a game state controller, keeping the
		// current definition.
		if (GameStateController.Get() != null)
		{
			var index = GameStateController.Get().DioramaTransitionController.CurrentState;
			CurrentPuzzleDefinition = GameStateController.Get().DefinitionProvider.GetPuzzleDefinition(index);
		}
	}

	public virtual void ProcessVictory()
	{
		Debug.Log("winner");
		ScreenFlash.enabled = true;
		ScreenFlash.color = Color.white;
		ScreenFlash.SetA(0f);
		// ExtendedFlash stretches the fade from 2.6s to 7.5s; both use the same easing curve.
		if (CurrentPuzzleDefinition.ExtendedFlash)
		{
			ScreenFlash.DOFade(1f, 7.5f).SetEase(BossMan.Get().ScreenFlashCurve).OnComplete(() =>
			{
				ScreenFlash.enabled = false;
			});
		}
		else
		{
			ScreenFlash.DOFade(1f, 2.6f).SetEase(BossMan.Get().ScreenFlashCurve).OnComplete(() =>
			{
				ScreenFlash.enabled = false;
			});
		}
		// Moving the frame to the camera keeps it alive when PuzzleParent is destroyed.
		PhotoFrame.transform.parent = Camera.main.transform;
		var mrc = MirrorRoomController.Get();
		// Pre-credit path: teardown after 0.1s, then the next puzzle, with no photo reveal,
		// narration or extra input block.
		if (mrc != null && mrc.PreCreditRunner.gameObject.activeInHierarchy)
		{
			StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
			{
				Debug.Log("at apex");
				Jukebox.Get().Play("FlashNoProcess");
				Destroy(PuzzleParent.gameObject);
				foreach (var noParented in NonParentedToKill)
				{
					Destroy(noParented);
				}
				mrc.PreCreditRunner.ProgressToNextPuzzleOrCreditRun();
			}, 0.1f));
		}
		else
		{
			Debug.Log("playing bigflash");
			Jukebox.Get().Play("BigFlash");
			StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
			{
				Debug.Log("at apex");
				Destroy(PuzzleParent.gameObject);
				foreach (var noParented in NonParentedToKill)
				{
					Destroy(noParented);
				}
				RealPhoto.sprite =
					SpriteLocator.Get().GetSpriteByName(CurrentPuzzleDefinition.RealPhotoSpriteName);
				RealPhoto.enabled = true;
				PhotoFrame.SetA(1f);
				RealPhoto.SetA(1f);
				CameraFlash.enabled = true;
				CameraFlash.SetA(1f);
				// Stays fully opaque for 2.3s, then fades linearly over 3s.
				CameraFlash.DOFade(0f, 3f).SetEase(Ease.Linear).SetDelay(2.3f);
			}, 0.1f));
			InputDefender.Get().RaiseTotalBlock();
			if (!HandlingNarrationProgressInCode)
			{
				// Timeline from victory: teardown at 0.1s, first narration line at 3s, input
				// unblocked at 4s.
				StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
				{
					// Requires at least one entry in NarrationTexts and in NarrationClips; the two
					// are paired by index.
					NarrationController.CurrentIndex = 0;
					NarrationController.GoWith(CurrentPuzzleDefinition.NarrationTexts[0],
						CurrentPuzzleDefinition.NarrationClips[0]);
					GameStateController.Get().CurrentState = GameState.ReadingNarration;
				}, 3f));
				StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
				{
					InputDefender.Get().LowerTotalBlock();
				}, 4));
			}
		}
	}

	public void TransitionToSolving()
	{
		if (GameStateController.Get() != null)
		{
			GameStateController.Get().TransitionToState(GameState.PuzzleSolving);
		}
	}

	public void FinishPhotoReveal()
	{
		if (GameStateController.Get() != null)
		{
			GameStateController.Get().TransitionToState(GameState.AwaitingPhotographDeposit);
		}
	}

	/// <summary>
	/// Gesture hooks that subclasses override; the base versions do nothing.
	/// </summary>
	public virtual void Filtered_Touchdown(Gesture gesture)
	{
	}

	public virtual void Filtered_TouchUp(Gesture gesture)
	{
	}

	public virtual void Filtered_SimpleTap(Gesture gesture)
	{
	}

	public virtual void Filtered_StartSwipe(Gesture gesture)
	{
	}

	public virtual void Filtered_Swipe(Gesture gesture)
	{
	}

	public virtual void Filtered_EndSwipe(Gesture gesture)
	{
	}

	public virtual void Filtered_TouchStart(Gesture gesture)
	{
	}
}
