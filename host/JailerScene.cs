// The Jailer's scene parts in the Diorama scene.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void JailerParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera)
        {
        }
    }
}
