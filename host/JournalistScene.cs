// The Journalist's parts of the Diorama scene: the puzzle controller's curves, its undo strip (a scroll snap at the top of
// the screen whose pages are dated pips, wired to the snapshot controller) and the snapshot controller itself.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static partial void JournalistParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera)
        {
            var journalist = controller.GetComponent<JournalistPuzzleController>();
            journalist.LockinCurve = Bump();
            journalist.PuzzleSquareAppearCurve = Linear01();
            journalist.LandTimeCurve = Linear01();

            // The undo strip, found by name by the tutorial: its first child is the current-page marker, its content
            // holds one pip a move. It sits above the paper, clear of the pen below it.
            Transform stripParent = Rect("JournHSSParent", camCanvas, 0, 450, 600, 160);
            RectTransform strip = Rect("JournHSS", stripParent, 0, 0, 600, 80);
            Image("CurrentIndicator", strip, 0, 0, 130, 50);
            ScrollRect scroll = strip.gameObject.AddComponent<ScrollRect>();
            scroll.content = Rect("Content", strip, 0, 0, 120, 40);
            HorizontalScrollSnap snap = strip.gameObject.AddComponent<HorizontalScrollSnap>();
            deps.JournHSS = snap;
            stripParent.gameObject.SetActive(false);

            var snapshots = controller.AddComponent<JournalistSnapshotController>();
            snap.OnSelectionPageChangedEvent.AddListener(snapshots.RevertToHistoricalState);
            snap.OnSelectionChangeEndEvent.AddListener(page => snapshots.SafetyRevert());
        }
    }
}
