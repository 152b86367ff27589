using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

// Dumber of the past moves
public class AlchemistSnapshotController : MonoBehaviour
{
	// backwards "Pointer" 
	public int currentSnapshotIndex = -1;

	// Global instance
	public static AlchemistSnapshotController instance = null;

	// The controller we are saving positions of
	public AlchemistPuzzleController controller;

	/// <summary>
	/// Always the snapshot matching the visible page; compared by reference to skip redundant
	/// resets.
	/// </summary>
	public StateSnapshot            currentSnapshot;

	public HorizontalScrollSnap snap;
	
	public List<SnapshotIndicator> CurrentSnapshotList = new List<SnapshotIndicator>();
	
	public Image CurrentIndicator;

	// Literally used to keep track of how many pips we
	// created this reset.
	private int TotalStatesAddedThisReset = 0;

	private void Update()
	{
	}

	public void Init()
	{
		controller = AlchemistPuzzleController.Get();   
		snap       = controller.AlchHSS;
		CurrentIndicator = snap.transform.GetChild(0).GetComponent<Image>();
		CurrentIndicator.color = new Color(1f,1f,1f,0f);
	}


	// We have a custom event that you have to restore the state
	// if you take one of those pesky drags, that confuses the
	// code when handling drags (and you don't know if you're
	// going to be dragging right away or try to pick a state)
	public void SafetyRevert()
	{
		// Nothing to revert
		if (!snap.FullDragLifecycleHack)
		{
			return;
		}

		// The snapshot we need to revert to.
		var newSnapshot = CurrentSnapshotList[snap.CurrentPage].TheSnapshot;
		// Reference comparison, so a drag that lands back on the same page does not reset the
		// board.
		if (newSnapshot != currentSnapshot)
		{
			currentSnapshot = newSnapshot;
			controller.ResetToSnapshot(newSnapshot);
		}
	}
	
	// Main function that performs a "rewind" when the page has
	// changed.
	public void RevertToHistoricalState(int newPage, ScrollSnapBase Caller)
	{
		// Only rewind once a full drag has happened
		if (!snap.FullDragLifecycleHack)
		{
			// Page-change events without a completed drag must not rewind the board.
			return;
		}
			
		// Play the "CaSsHeE" sound.
		AlchemistJukebox.Get().PlayRewinderClick();
		EventPublisher.Get().FirePipChange();
		
		
		// Get the snapshot assigned to us by the UI element
		var newSnapshot = CurrentSnapshotList[newPage].TheSnapshot;
		
		// You would think this wasn't necessary
		// but this controls some of the looping
		// logic, so we don't miss a "rewind" tick
		if (newSnapshot != currentSnapshot)
		{
			currentSnapshot = newSnapshot;
			controller.ResetToSnapshot(newSnapshot);
		}
	}
	
	// Are you surprised you can guess what this does?
	public void AddNewState( StateSnapshot afterState )
	{
		TotalStatesAddedThisReset++;
		
		// Uber hack to get the entire goddamn cursor to fade in
		// when we have added a new state.
		// Unity UI isn't too bad, but it's quickly devolving into massive
		// truck of mediocre patchwork to make this immensely simple
		// task work.
		if (TotalStatesAddedThisReset == 2)
		{
			// From DOTween.
			CurrentIndicator.DOFade(1, 0.1f);
			
			foreach (var currIndicator in CurrentSnapshotList)
			{
				var currSprite = currIndicator.IndicatorObject.transform.GetChild(0).GetComponent<Image>();
				currSprite.DOFade(1, 0.1f);
			}
		}

		
		this.currentSnapshot = afterState;
		
		// Get the magic indicator prefab from a global singleton.
		// For some reason, this made the most sense at the time to
		// store this.
		var thePrefab = AlchemistBossMan.Get().IndicatorPrefab;

		// If we are at the far right of the undo queue (or pip queue)
		// then we need to add a new element, otherwise we need
		// to destroy everything to the right (performing the "pip"
		// logic of when you undo, then make a new move after the undo,
		// you _destroy_ all states ahead of you the timeline forever
		if ((snap._screens == 0) || snap.CurrentPage + 1 == snap._screens )
		{
			// Outbound frontier
			
			// Create a pip on the UI
			var newIndicatorObject = Object.Instantiate(thePrefab);
			
			// Get the sprite out of the pip, we need this
			// to fade it in
			var newIndicatorSprite = newIndicatorObject.transform.GetChild(0).GetComponent<Image>(); 
			
			// Transform
			newIndicatorObject.transform.localPosition = Vector3.zero;

			// Insert it into the scrolling box
			snap.AddChild(newIndicatorObject);
			
			newIndicatorObject.transform.localScale = Vector3.one;

			// Go to the last screen (the one we just made)
			snap.GoToScreen(snap._screens - 1);

			// Starts transparent, so the first pip after a reset stays invisible.
			newIndicatorSprite.SetA(0);

			// fade it in
			if (TotalStatesAddedThisReset >= 2)
			{
				newIndicatorSprite.DOFade(1, 0.1f);
			}


			// Keep track of the global state list, associating
			// this page with this state (but only when we are
			// in outbound mode)
			CurrentSnapshotList.Add( new SnapshotIndicator(newIndicatorObject, afterState,newIndicatorSprite) );
		}
		else
		{
			Debug.Log("doing funny business - peri mode");
			// Inbound mode, we need to destroy everything
			int screens = snap._screens;
			// Iterates downward so that removing a child does not shift the indices still to
			// visit.
			for (int i = screens - 1; i > snap.CurrentPage + 1; i-- )
			{
				// Effects a destroy
				var theIndicator = snap.RemoveChild(i);

				// The layer underground from that, we need to kill
				// the state in that aswell (if we have one).
				for (int j = 0; j < CurrentSnapshotList.Count; j++)
				{
					var currSnapshotIndicator = CurrentSnapshotList[j];
					if (currSnapshotIndicator.IndicatorObject == theIndicator)
					{
						// Removing while iterating forward skips the next element; each indicator
						// object appears once, so this only matters if it repeats.
						CurrentSnapshotList.Remove(currSnapshotIndicator);
						Object.Destroy(currSnapshotIndicator.IndicatorObject);
					}
				}
			}
			
			// Looks up, sees last gameobject, assigns it the state
			// we have just made.
			CurrentSnapshotList[CurrentSnapshotList.Count -1].TheSnapshot = afterState;

			// Go to the screen we have decided upon.
			snap.GoToScreen(snap._screens - 1);
		}
		
	}

	public static AlchemistSnapshotController Get()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<AlchemistSnapshotController>();
		}

		return instance;
	}

	// Resets the puzzle to the snapshot of the page
	// the scroll snap is currently on.
	public void BringMeBackToTheLastSafeState()
	{
		// Assumes the list and the scroll snap pages share the same order and count.
		var newSnapshot = CurrentSnapshotList[controller.AlchHSS.CurrentPage].TheSnapshot;
		controller.ResetToSnapshot(newSnapshot);
	}

	
	// Can you guess what this does?
	public void Reset()
	{
		CurrentIndicator.DOFade(0, 0.05f );
		
		// Make all the pips disappear, and destroy them
		foreach( var currSnapshot in CurrentSnapshotList )
		{

			
			var newIndicatorSprite = currSnapshot.IndicatorSprite;
			
			// fade it out
			newIndicatorSprite.DOFade(0, 0.05f);
			// The one-second delay lets the 0.05s fade finish before the object is destroyed.
			Object.Destroy( currSnapshot.IndicatorObject, 1f );
		}


		// Go through all the pips and destroy
		TotalStatesAddedThisReset = 0;
		// The pages are removed at once, while the objects stay alive until the delayed Destroy
		// runs.
		snap.RemoveAllChildren(out _);
		CurrentSnapshotList.Clear();

	}
}
