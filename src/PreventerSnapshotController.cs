/*
 * Records puzzle states as pips in a horizontal scroll snap so the player can scroll back and
 * reset the puzzle to an earlier state. Init must run first: it caches the puzzle controller, its
 * scroll snap and the snap's first child Image, which serves as the current-state indicator.
 * AddNewState appends a pip when the view is on the last page. When the player has scrolled back,
 * it instead trims pips past the next page and overwrites the last entry. The revert methods use a
 * snap page number as an index into CurrentSnapshotList, so the list must stay in step with the
 * snap's children. Reset clears both.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class PreventerSnapshotController : MonoBehaviour
{
    public static PreventerSnapshotController instance = null;

    public PreventerPuzzleController controller;

    public PreventerStateSnapshot currentSnapshot;
    public HorizontalScrollSnap snap;

    public int currentSnapshotIndex = -1;

    public Image CurrentIndicator;

    /// <summary>
    /// Counts AddNewState calls since the last Reset; indicators stay transparent until the second
    /// call.
    /// </summary>
    private int TotalStatesAddedThisReset = 0;

    public List<PreventerSnapshotIndicator> CurrentSnapshotList = new List<PreventerSnapshotIndicator>();

    public PreventerSnapshotController()
    {

    }

    public void Init()
    {
        controller = PreventerPuzzleController.Get();
        snap = controller.PrevHSS;
        CurrentIndicator = snap.transform.GetChild(0).GetComponent<Image>();
        CurrentIndicator.color = new Color(1, 1, 1, 0);
        controller = PreventerPuzzleController.Get();
    }

    public void SafetyRevert()
    {
        Debug.Log("Safety Revert");

        // Both revert paths do nothing unless the snap reports FullDragLifecycleHack.
        if (!snap.FullDragLifecycleHack)
            return;

        // The current page indexes CurrentSnapshotList directly, so the two must have matching
        // counts.
        PreventerStateSnapshot newTruth = CurrentSnapshotList[snap.CurrentPage].TheSnapshot;
        // Reference comparison: the puzzle is reset only when a different snapshot object is
        // selected.
        if (newTruth != currentSnapshot)
        {
            currentSnapshot = newTruth;
            controller.ResetToSnapshot(newTruth);

        }

    }

    public void RevertToHistoricalState(int newPage, ScrollSnapBase Caller)
    {
        if (!snap.FullDragLifecycleHack)
            return;

        // The click and pip-change event fire before the comparison, so they run on every allowed
        // page change, even one that lands on the current state.
        PreventerJukebox.Get().PlayRewinderClick();
        EventPublisher.Get().FirePipChange();

        PreventerStateSnapshot newTruth = CurrentSnapshotList[newPage].TheSnapshot;
        if (newTruth != currentSnapshot)
        {
            currentSnapshot = newTruth;
            controller.ResetToSnapshot(newTruth);

        }
    }

    public void AddNewState(PreventerStateSnapshot afterState)
    {
        TotalStatesAddedThisReset++;

        // On the second recorded state, the indicator and every existing pip fade in. A single
        // state therefore shows no visible history.
        if (TotalStatesAddedThisReset == 2)
        {
            Debug.Log("TwoSpecial");
            CurrentIndicator.DOFade(1, 0.1f);
            foreach (var indo in CurrentSnapshotList)
            {
                Image sq = indo.IndicatorObject.transform.GetChild(0).GetComponent<Image>();
                sq.DOFade(1, 0.1f);
            }
        }

        currentSnapshot = afterState;

        GameObject indicatorPip = NewPreventerBossMan.Get().IndicatorPrefab;
        // Head mode applies when the snap is empty or the last page is in view.
        if (this.snap._screens == 0 || this.snap.CurrentPage + 1 == this.snap._screens)
        {
            Debug.Log("Head mode");
            GameObject thePregnantObject = GameObject.Instantiate(indicatorPip);
            Image sq = thePregnantObject.transform.GetChild(0).GetComponent<Image>();

            thePregnantObject.transform.localPosition = Vector3.zero;
            this.snap.AddChild(thePregnantObject);
            thePregnantObject.transform.localScale = Vector3.one;
            // Jumps to the pip just added, which is now the last screen.
            this.snap.GoToScreen(this.snap._screens - 1);

            // Each new pip starts transparent and fades in only from the second state onward.
            sq.SetA(0);
            if (TotalStatesAddedThisReset >= 2)
                sq.DOFade(1, 0.1f);

            CurrentSnapshotList.Add(new PreventerSnapshotIndicator(thePregnantObject, afterState, sq));
        }
        else
        {
            Debug.Log("doing funny business - peri mode");
            int previousHighScreens = this.snap._screens;
            int currentPage = this.snap.CurrentPage;
            // Removes screens from the last one down to index currentPage + 2. With 5 screens on
            // page 1, screens 4 and 3 go and pages 0 to 2 remain. Page 2, the one after the viewed
            // state, is then reused for the new state.
            for (int i = previousHighScreens - 1; i > (currentPage + 1); i--)
            {
                GameObject removed = this.snap.RemoveChild(i);

                // Finds the list entry whose pip is the removed child and destroys that pip.
                for (int j = 0; j < CurrentSnapshotList.Count; j++)
                {
                    var thing = CurrentSnapshotList[j];
                    if (thing.IndicatorObject == removed)
                    {
                        CurrentSnapshotList.Remove(thing);
                        UnityEngine.Object.Destroy(thing.IndicatorObject);
                    }
                }
            }


            // Overwrites the state of the last remaining pip rather than adding a pip.
            CurrentSnapshotList[CurrentSnapshotList.Count - 1].TheSnapshot = afterState;

            this.snap.GoToScreen(this.snap._screens - 1);

        }
    }

    public static PreventerSnapshotController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreventerSnapshotController>();
        }
        return instance;
    }

    public void BringMeBackToTheLastSafeState()
    {
        // Last throws on an empty list, so at least one state must have been added.
        PreventerSnapshotIndicator lastSafeState = CurrentSnapshotList.Last();

        controller.ResetToSnapshot(lastSafeState.TheSnapshot);
    }

    public void Reset()
    {
        CurrentIndicator.DOFade(0, 0.05f);
        foreach (PreventerSnapshotIndicator indo in CurrentSnapshotList)
        {
            Image sq = indo.IndicatorSprite;
            sq.DOFade(0, 0.05f);

            // Destruction waits one second so the 0.05 s fade can play first.
            Destroy(indo.IndicatorObject, 1);
        }
        TotalStatesAddedThisReset = 0;

        // Empties the snap before the list so page indices and entries are cleared together.
        snap.RemoveAllChildren(out _);
        this.CurrentSnapshotList.Clear();
    }
}

/// <summary>
/// Puzzle state captured for one history pip: mana counts, the block grid and a civilian sprite
/// index.
/// </summary>
public class PreventerStateSnapshot
{
    public int JewelMana;
    public int AnnieMana;
    public int GlaceMana;
    public PreventerTileType[,] Blocks;
    public int stateCivilianSpriteIndex = 1;

    public PreventerStateSnapshot()
    {

    }

    public void UpdateTo(PreventerStateSnapshot newOne)
    {
        // Copies only the grid reference, so both snapshots share one array; mana values are not
        // copied.
        this.Blocks = newOne.Blocks;
    }
}
