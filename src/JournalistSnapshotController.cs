/*
 * Keeps an undo history of puzzle states. Each state is paired with a pip on a horizontal
 * scroll-snap strip, and paging the strip to an earlier pip hands that pip's snapshot to the
 * puzzle controller's ResetToSnapshot. AddNewState appends a pip when the strip is empty or on its
 * last page. Otherwise it trims pips beyond the next page and overwrites the last entry's
 * snapshot. CurrentSnapshotList is read by page index, so it has to stay in the same order as the
 * strip's children. Init must run first, because it sets snap and CurrentIndicator.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class JournalistSnapshotController : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by Get through FindObjectOfType and stays null until then.
    /// </summary>
    public static JournalistSnapshotController instance = null;
    public JournalistPuzzleController controller;

    public int currentSnapshotIndex = -1;
    public JournalistStateSnapshot currentSnapshot;
    public HorizontalScrollSnap snap;
    public Image CurrentIndicator;

    /// <summary>
    /// Entries are added in the same order as the strip's children, so RevertToHistoricalState and
    /// SafetyRevert can look up a page's snapshot by page number.
    /// </summary>
    public List<JournalistSnapshotIndicator> CurrentSnapshotList=new List<JournalistSnapshotIndicator>();
    /// <summary>
    /// Counts AddNewState calls since the last Reset. When DoTwoSpecial is set, reaching 2 reveals
    /// the current indicator and all labels.
    /// </summary>
    private int TotalStatesAddedThisReset;
    public bool DoTwoSpecial = true;

    public void Init()
    {
        controller = JournalistPuzzleController.Get();
        snap = controller.JournHSS;
        // The current indicator is the strip's first child. It starts fully transparent and is
        // faded in later by the second added state or by InitialFadeIn.
        CurrentIndicator = snap.transform.GetChild(0).GetComponent<Image>();
        CurrentIndicator.color=new Color(1,1,1,0);
        controller = FindObjectOfType<JournalistPuzzleController>();
    }

    /// <summary>
    /// Called with the newly settled page. It plays the click and fires the pip-change event on
    /// every call past the guard, even when the page's snapshot is already current.
    /// </summary>
    public void RevertToHistoricalState(int newPage, ScrollSnapBase Caller)
    {
        // While FullDragLifecycleHack is false, the page change is dropped completely, with no
        // sound, no event and no reset.
        if (snap.FullDragLifecycleHack == false)
        {
            return;
        }

        JournalistJukebox.Get().PlayRewinderClick();
        EventPublisher.Get().FirePipChange();
        
        var stateUnderThisChange = CurrentSnapshotList[newPage].TheSnapshot;

        // The check is by reference, so landing on the pip already shown does not reset the puzzle
        // again.
        if (stateUnderThisChange != currentSnapshot)
        {
            currentSnapshot = stateUnderThisChange;
            controller.ResetToSnapshot(stateUnderThisChange);
        }
    }

    /// <summary>
    /// Does the same lookup as RevertToHistoricalState but takes the page from snap.CurrentPage,
    /// and plays no sound and fires no event.
    /// </summary>
    public void SafetyRevert()
    {
        Debug.Log("Safety Revert");
        if(snap.FullDragLifecycleHack==false)
        {
            return;
        }
        
        var stateUnderThisChange = CurrentSnapshotList[snap.CurrentPage].TheSnapshot;
        if (stateUnderThisChange != currentSnapshot)
        {
            currentSnapshot= stateUnderThisChange;
            controller.ResetToSnapshot(stateUnderThisChange);
        }
    }

    /// <summary>
    /// Registers an empty snapshot as the newest state and returns it so the caller can fill it in.
    /// RemoveTentative takes the last entry back off.
    /// </summary>
    public JournalistStateSnapshot AddNewTentativeState()
    {
        var blankSnapshot=new JournalistStateSnapshot();
        AddNewState(blankSnapshot);
        return blankSnapshot;
    }

    public void AddNewState(JournalistStateSnapshot afterState)
    {
        Debug.Log("adding state current snap status is settled:"+snap._settled+" current page:"+snap.CurrentPage+" children: "+snap.ChildObjects.Count());
        TotalStatesAddedThisReset++;

        if (DoTwoSpecial)
        {
            // Example: the first add after Reset sets the counter to 1 and reveals nothing. The
            // second add sets it to 2 and fades in the indicator and every existing label over
            // 0.1s. Later adds skip this step.
            if (TotalStatesAddedThisReset == 2)
            {
                Debug.Log("TwoSpecial");
                CurrentIndicator.DOFade(1, 0.1f);

                foreach (var indicator in CurrentSnapshotList)
                {
                    var label = indicator.IndicatorObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                    label.DOFade(1, 0.1f);
                }
            }
        }
        
        currentSnapshot = afterState;

        Debug.Log("creating new pip");
        var pf = JournalistBossMan.Get().IndicatorPrefab;
        
        // Append case. For example, with _screens 3 and CurrentPage 2 the strip is on its last
        // page, so a fresh pip is added.
        if (snap._screens == 0 || snap.CurrentPage + 1 == snap._screens)
        {
            var newPip = Instantiate(pf);
            var text = newPip.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            
            newPip.transform.localPosition = Vector3.zero;
            
            snap.AddChild(newPip.gameObject);
            newPip.transform.localScale = Vector3.one;
            
            // Jumps the strip to its last screen so the new pip becomes the current one.
            snap.GoToScreen(snap._screens-1);

            // The label starts transparent. With DoTwoSpecial it fades in only from the second add
            // onward; otherwise it always fades in.
            text.SetA(0f);
            if (DoTwoSpecial)
            {
                if (TotalStatesAddedThisReset >= 2)
                {
                    text.DOFade(1,0.1f);
                }
            }
            else
            {
                text.DOFade(1,0.1f);
            }
            
            CurrentSnapshotList.Add(new JournalistSnapshotIndicator(newPip,afterState,text));
            
        }
        else
        {
            // Reached when the strip is paged back. Example: with _screens 5 and CurrentPage 1,
            // the loop removes children 4 and 3, leaving pages 0 to 2, and the last list entry
            // then takes afterState.
            Debug.Log("doing funny business - peri mode");
            // This mode takes care of the scenario when time travelling backwards causes pips to eventually not get used
            // And instead get replaced by new states.
            
            var totalScreens = snap._screens;
            Debug.Log("total screens" + snap._screens);
            var curScreen = snap.CurrentPage;
            Debug.Log("currently at " +snap.CurrentPage);

            // Runs from the highest index down, so each removal leaves the lower indices still to
            // be visited unchanged.
            for (var i = totalScreens - 1; i > (curScreen + 1); i--)
            {
                Debug.Log("removing physical pip");
                var removedPip=snap.RemoveChild(i);
                for (int t = 0; t < CurrentSnapshotList.Count; t++)
                {
                    var ss = CurrentSnapshotList[t];
                    Debug.Log("scanning cssl@"+t+"indicator object is "+ss.IndicatorObject.name);
                   
                    
                    // The list entry is found by comparing its pip's GameObject with the child
                    // just removed from the strip, then dropped and destroyed.
                    if (ss.IndicatorObject.gameObject == removedPip)
                    {
                        Debug.Log("got s state matching that physical pip @ "+t);
                        CurrentSnapshotList.Remove(ss);
                        Destroy(ss.IndicatorObject);
                        
                    }
                }

            }
            
            Debug.Log("replacing new list which is "+CurrentSnapshotList[CurrentSnapshotList.Count-1].TheSnapshot.SnapshotName);
            // Rather than creating a new pip, the surviving pip after the current page is reused
            // by swapping in the new snapshot.
            CurrentSnapshotList[CurrentSnapshotList.Count-1].TheSnapshot=afterState;
            
            snap.GoToScreen(snap._screens - 1);
        }
    }

    public static JournalistSnapshotController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<JournalistSnapshotController>();
        }

        return instance;
       
    }

    public void BringMeBackToTheLastSafeState()
    {
       
    }

    /// <summary>
    /// Drops the newest entry right away and pages to the second-to-last screen while its label
    /// fades over 0.2s. The strip child is removed after 0.2s and destroyed 0.3s after that.
    /// </summary>
    public void RemoveTentative()
    {
        CurrentSnapshotList[CurrentSnapshotList.Count - 1].IndicatorObject.SuspendSelfColoring = true;
        CurrentSnapshotList[CurrentSnapshotList.Count - 1].IndicatorObject.TheText.DOFade(0, 0.2f);
        CurrentSnapshotList.RemoveAt(CurrentSnapshotList.Count - 1);
        snap.GoToScreen(snap._screens - 2);
        
        StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
        {
            var obj=snap.RemoveChild(snap._screens - 1);
            Destroy(obj.gameObject,0.3f);
        },0.2f));
    }

    /// <summary>
    /// Returns null when no states exist; otherwise returns the newest entry's pip.
    /// </summary>
    public JournalistPipFader GetIndicatorHead()
    {
        if (CurrentSnapshotList.Count == 0)
        {
            return null;
        }

        return CurrentSnapshotList[CurrentSnapshotList.Count - 1].IndicatorObject;
    }

    /// <summary>
    /// Needs at least one entry. It fades the first label from 0 to 1 and the current indicator in
    /// over 0.2s, then clears SuspendSelfColoring once that time has passed.
    /// </summary>
    public void InitialFadeIn()
    {
        JournalistPipFader initialObject = CurrentSnapshotList[0].IndicatorObject;
        initialObject.SuspendSelfColoring = true;
        initialObject.TheText.SetA(0);
        initialObject.TheText.DOFade(1, 0.2f);
        this.CurrentIndicator.DOFade(1, 0.2f);
        StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
        {
            initialObject.SuspendSelfColoring = false;
        },0.2f));
    }

    /// <summary>
    /// Fades the indicator and labels out over 0.05s and destroys each pip after 1s, so the fade
    /// has time to play. It then zeroes the add counter and empties both the strip and the list.
    /// </summary>
    public void Reset()
    {
        CurrentIndicator.DOFade(0, 0.05f);
        foreach (var state in CurrentSnapshotList)
        {
            var text = state.IndicatorSprite;
            text.DOFade(0, 0.05f);
            Destroy(state.IndicatorObject, 1f);
        }

        TotalStatesAddedThisReset = 0;
        snap.RemoveAllChildren(out _);
        CurrentSnapshotList.Clear();
    }

    
}
