// The Preventer story's parts of the Diorama scene: on its controller object the level data, the match engine, the
// block pool, the recipes and the undo strip's controller (so they wake with the controller); the fire grade; the undo
// strip PrevHSS with its handlers; and Jewel's speech bubble for puzzle 9.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static partial void PreventerParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera)
        {
            var puzzle = controller.GetComponent<PreventerPuzzleController>();
            controller.AddComponent<PreventerDefinitionProvider>();
            var match = controller.AddComponent<PreventerMatchController>();
            match.JoinCurve = Bump();
            match.MatchFriction = Bump();
            controller.AddComponent<PreventerBlockPool>().defaultSpriteMaterial = new Material(Shader.Find("Sprites/Default")) { name = "SpritesDefault" };
            controller.AddComponent<PreventerRecipeController>();
            var snapshots = controller.AddComponent<PreventerSnapshotController>();
            Obj("PreventerLutacController", controller.transform).AddComponent<PreventerLutacController>().LutacMaterial =
                new Material(Shader.Find("Sprites/Default")) { name = "PreventerLutac" };

            // The undo strip, at the top so that it leaves the scroll of spells below the board free; a pip is a board state.
            deps.PrevHSS = UndoStrip("PrevHSS", camCanvas, 430, 400, 100, new Vector2(44, 44), new Vector2(40, 40),
                snapshots.RevertToHistoricalState, snapshots.SafetyRevert);

            // Jewel's speech bubble over the board (puzzle 9), hidden until she speaks.
            puzzle.JewelSpeechBubbleImage = Image("JewelSpeechBubble", camCanvas, -500, 250, 420, 120);
            puzzle.JewelNarrationTextMesh = Text("JewelNarrationText", puzzle.JewelSpeechBubbleImage.transform);
            puzzle.JewelSpeechBubbleImage.gameObject.SetActive(false);
        }
    }
}
