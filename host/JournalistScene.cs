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

            // The undo strip, found by name by the tutorial. It sits above the paper, clear of the pen below it.
            var snapshots = controller.AddComponent<JournalistSnapshotController>();
            deps.JournHSS = UndoStrip("JournHSS", camCanvas, 450, 600, 80, new Vector2(130, 50), new Vector2(120, 40),
                snapshots.RevertToHistoricalState, snapshots.SafetyRevert);
        }
    }
}
