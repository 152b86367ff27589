// The Athlete's parts of the Diorama scene: the puzzle controller's own fields (the board-16 caption, the ending's zoom
// curve and cinematic target). Its board pieces come from the boss man's prefabs (AthletePrefabs.cs).
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AthleteParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera)
        {
            AthletePuzzleController athlete = controller.GetComponent<AthletePuzzleController>();
            athlete.disgraceText = Text("DisgraceText", overlay, "AthleteDisgraceCaption", 0, -300, 0f);
            athlete.disgraceText.gameObject.SetActive(false);
            athlete.ZoomCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            athlete.CinematicTargetGameobject = Obj("AthleteCinematicTarget");
        }
    }
}
