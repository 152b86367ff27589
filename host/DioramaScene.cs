// The Diorama scene, where each story is played: the camera and its search rig, the photograph, the puzzle controllers with
// their level data, the narration bubble, the undo strip, the story enders and the scene's effect helpers. The story's
// diorama, jukebox and boss man come from the prefabs in DioramaPrefabs, loaded by the game state.
using Com.LuisPedroFonseca.ProCamera2D;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static void Diorama()
        {
            DioramaPrefabs.Register();
            Camera cam = MainCamera();
            ProCamera2D proCamera = cam.gameObject.AddComponent<ProCamera2D>();
            cam.gameObject.AddComponent<DioramaCameraBlurrer>();
            Persistent();
            Common(cam);
            CameraLoader loader = Object.FindObjectOfType<CameraLoader>();
            Transform overlay = loader.UnblurredCanvas.transform;
            Canvas camCanvas = Canvas("MainCameraCanvas", cam);

            // The diorama hangs under the loader, which drifts it with a slow wobble.
            GameObject dioramaLoader = Obj("DioramaLoader");
            PerlinWobble wobble = dioramaLoader.AddComponent<PerlinWobble>();
            wobble.perlinMagnitude = 0.1f;
            dioramaLoader.AddComponent<DioramaLoader>();

            // The photo search: the camera follows the zoomed target between the four helpers at the edges of the search area.
            var handler = Obj("PuzzlePhotographsInputHandler").AddComponent<PuzzlePhotographsInputHandler>();
            handler.zoomedCameraTarget = Obj("ZoomedCameraTarget");
            proCamera.AddCameraTarget(handler.zoomedCameraTarget.transform);
            handler.MainCamera = cam;
            Camera zoomed = Obj("ZoomedCamera", null, 0, 0, -10).AddComponent<Camera>();
            zoomed.rect = new Rect(0.4f, 0.4f, 0.2f, 0.2f);
            zoomed.enabled = false;
            handler.tempCamera = zoomed.gameObject.AddComponent<ZoomedCameraController>();
            handler.DioramaSearchTarget = Obj("DioramaSearchTarget");
            handler.DioramaSearchTarget.AddComponent<BoxCollider2D>().isTrigger = true;
            handler.LandscapeHelperL = loader.HelperL = Obj("LandscapeHelperL", null, -5f, 0);
            handler.LandscapeHelperR = loader.HelperR = Obj("LandscapeHelperR", null, 5f, 0);
            handler.LandscapeHelperT = loader.HelperT = Obj("LandscapeHelperT", null, 0, 5.6f);
            handler.LandscapeHelperB = loader.HelperB = Obj("LandscapeHelperB", null, 0, -5f);
            handler.PortraitWindowCurve = Linear01();
            handler.LookAtHelper = Obj("LookAtHelper").transform;
            handler.TestObject = Obj("TestObject");
            handler.SearcherFrameSprite = Sprite("SearcherFrame", null, 0, 0, -1, order: 150);
            handler.SearcherFrameSprite.gameObject.SetActive(false);

            // The viewfinder overlay, drawn over the blur.
            handler.FullDioramaViewfinder = Image("FullDioramaViewfinder", overlay, 0, 0, 1800, 1000);
            handler.FullDioramaRecSign = Image("FullDioramaRecSign", overlay, -800, 450, 80, 40);
            handler.ZoomedDioramaViewfinder = Image("ZoomedDioramaViewfinder", overlay, 0, 0, 1800, 1000);
            handler.WholeFrameScreenObject = Image("WholeFrameScreenObject", overlay, 0, 0, Screen.width, Screen.height, 0f);
            handler.ViewFinderObject = Image("ViewFinderObject", overlay, 0, 0, 300, 300);
            handler.ZoomCanvas = Rect("ZoomCanvas", overlay, 0, 0, 600, 600);
            handler.LandscapeSubs = Rect("LandscapeSubs", overlay, 0, 0, 1920, 1080).gameObject;
            loader.LandscapeViewfinder = Image("LandscapeViewfinder", handler.LandscapeSubs.transform, 0, 0, 400, 400, 0.5f).gameObject;
            handler.LandscapeTaker = Image("LandscapeTaker", handler.LandscapeSubs.transform, 0, 0, 200, 200);
            handler.LandscapeTaker.fillAmount = 0f;
            handler.LandscapeTaker.enabled = false;
            handler.LandscapeHintPointer = Image("LandscapeHintPointer", handler.LandscapeSubs.transform, 0, 0, 360, 60);
            handler.LandscapeHintPointer.enabled = false;
            handler.SearchHintPointer = Image("SearchHintPointer", overlay, 0, 0, 180, 30);
            handler.SearchHintPointer.enabled = false;
            handler.OverlayCameraTL = Image("OverlayCameraTL", overlay, -880, 480, 60, 60);
            handler.OverlayCameraTR = Image("OverlayCameraTR", overlay, 880, 480, 60, 60);
            handler.OverlayCameraBL = Image("OverlayCameraBL", overlay, -880, -480, 60, 60);
            handler.OverlayCameraBR = Image("OverlayCameraBR", overlay, 880, -480, 60, 60);
            ViewfinderChrome(loader, overlay, camCanvas);
            Riddler riddler = Obj("LandscapeRiddler").AddComponent<Riddler>();
            riddler.RiddleText = Text("RiddleText", handler.LandscapeSubs.transform, "", 0, 400, 0f);
            handler.LandscapeRiddler = handler.TheRiddler = riddler;
            handler.UnblurredCanvasParent = Canvas("UnblurredCameraCanvas", cam).gameObject;
            Rect("ExposureWatcher", overlay, 0, 150, 300, 40).gameObject.AddComponent<ExposureWatcher>();
            var hinter = Obj("MangifierHinter", null, 0, -4, -1).AddComponent<MangifierHinter>();
            hinter.mySprite = Sprite("MagnifierHint", hinter.transform, order: 150);

            // The photograph: a blank that flies out of the diorama, the real photo, its frame and the flashes.
            handler.BasePhotograph = Sprite("BasePhotograph", null, 0, 0, -2, order: 110);
            handler.BasePhotograph.gameObject.AddComponent<BoxCollider2D>();
            handler.BasePhotograph.gameObject.SetActive(false);
            var deps = PuzzleParts(cam, handler.BasePhotograph);
            handler.RealPhoto = deps.RealPhoto;
            handler.PhotoFrame = deps.PhotoFrame;
            NarrationController narration = deps.NarrationController;

            // The five stories' puzzle controllers, each with its level data; the game state switches on the story's own.
            StoryPacks(deps, camCanvas, overlay, proCamera);

            // The enders and the cinematic helpers they use.
            AnimationCurve zoom = AnimationCurve.EaseInOut(0, 0, 1, 1);
            var alchemistEnder = Obj("AlchemistEnder").AddComponent<AlchemistEnder>();
            alchemistEnder.MainCamera = proCamera;
            alchemistEnder.ZoomCurve = zoom;
            var jailerEnder = Obj("JailerEnder").AddComponent<JailerEnder>();
            jailerEnder.ZoomCurve = zoom;
            jailerEnder.nc = narration;
            var journalistEnder = Obj("JournalistEnder").AddComponent<JournalistEnder>();
            journalistEnder.MainCamera = proCamera;
            journalistEnder.ZoomCurve = zoom;
            Obj("PreventerEnder").AddComponent<PreventerEnder>();
            var letterbox = Obj("eeLetterbox", cam.transform, 0, 0, 1).AddComponent<eeLetterbox>();
            letterbox.TopBar = Sprite("TopBar", letterbox.transform, 0, 5.5f, 0, order: 500);
            letterbox.BottomBar = Sprite("BottomBar", letterbox.transform, 0, -5.5f, 0, order: 500);
            letterbox.TopBar.transform.localScale = letterbox.BottomBar.transform.localScale = new Vector3(20, 1, 1);
            var fader = Obj("FadeToBlacker").AddComponent<FadeToBlacker>();
            fader.Blackout = Image("Blackout", overlay, 0, 0, Screen.width, Screen.height, 0f);
            fader.Blackout.color = new Color(0, 0, 0, 0);
            fader.Blackout.gameObject.SetActive(false);

            GameObject helpers = Obj("SceneHelpers");
            foreach (System.Type t in new[] { typeof(EventPublisher), typeof(SpriteLocator), typeof(LutController), typeof(Shaker), typeof(Fricter) })
                helpers.AddComponent(t);
            Button settings = Button("SettingsInvoker", overlay, 880, 480, "Settings");
            settings.gameObject.AddComponent<SettingsInvoker>();
            settings.onClick.AddListener(handler.GoSettings);

            Obj("GameStateController").AddComponent<GameStateController>();
        }

        // Each other story's scene parts (its controller's fields, its undo strip, ender and helpers) are built in a file of
        // its own (host/<Story>Scene.cs), given the story's controller object and the scene's shared parts.
        static partial void AthleteParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera);
        static partial void JailerParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera);
        static partial void JournalistParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera);
        static partial void PreventerParts(GameObject controller, PuzzleControllerDependencyProvider deps, Transform camCanvas, Transform overlay, ProCamera2D proCamera);

        /// <summary>What a puzzle shares with the scene: the real photo, its frame and the camera flash under the given blank
        /// photograph, the darkener and screen flash, the puzzle parent, the puzzle's world canvas and the narration bubble.</summary>
        static PuzzleControllerDependencyProvider PuzzleParts(Camera cam, SpriteRenderer basePhotograph)
        {
            var deps = Obj("PuzzleControllerDependencyProvider").AddComponent<PuzzleControllerDependencyProvider>();
            deps.RealPhoto = Sprite("RealPhoto", basePhotograph.transform, 0, 0, -0.01f, order: 111);
            deps.PhotoFrame = Sprite("PhotoFrame", basePhotograph.transform, 0, 0, -0.02f, order: 112);
            deps.CameraFlash = Sprite("CameraFlash", basePhotograph.transform, 0, 0, -0.03f, order: 113);
            deps.CameraFlash.enabled = false;
            deps.PhotoBackgroundDarkener = FullScreenSprite("PhotoBackgroundDarkener", -1, 100, Color.black);
            deps.ScreenFlash = FullScreenSprite("ScreenFlash", -5, 300, Color.white);
            deps.PuzzleParent = Obj("PuzzleParent").transform;
            Canvas world = Canvas("WorldSpaceCanvas", cam);
            world.renderMode = RenderMode.WorldSpace;
            world.transform.localScale = Vector3.one * 0.01f;
            deps.WorldSpaceCanvas = world;
            NarrationController narration = Obj("NarrationController", null, 0, -3.2f, -5).AddComponent<NarrationController>();
            narration.SpeechBubbleImage = Sprite("SpeechBubble", narration.transform, order: 400).transform;
            narration.NarrationTextMesh = WorldText("NarrationText", narration.transform, "", 0, 0, -0.1f);
            deps.NarrationController = narration;
            return deps;
        }

        /// <summary>The camera loader's portrait corners over the overlay and its viewfinder chrome at their home positions.</summary>
        static Transform ViewfinderChrome(CameraLoader loader, Transform overlay, Canvas camCanvas)
        {
            loader.PortraitTL = Rect("PortraitTL", overlay).gameObject;
            loader.PortraitTR = Rect("PortraitTR", overlay).gameObject;
            loader.PortraitBR = Rect("PortraitBR", overlay).gameObject;
            loader.PortraitBL = Rect("PortraitBL", overlay).gameObject;
            Transform chrome = Rect("ViewfinderChrome", camCanvas.transform, 0, 0, 1920, 1080);
            loader.ViewFinderTopLeftChrome = Rect("ChromeTL", chrome, -700, 400).gameObject;
            loader.ViewFinderTopRightChrome = Rect("ChromeTR", chrome, 700, 400).gameObject;
            loader.ViewFinderBottomLeftChrome = Rect("ChromeBL", chrome, -700, -400).gameObject;
            loader.ViewFinderBottomRightChrome = Rect("ChromeBR", chrome, 700, -400).gameObject;
            loader.ViewFinderTopLeftHomePosition = new Vector3(-700, 400);
            loader.ViewFinderTopRightHomePosition = new Vector3(700, 400);
            loader.ViewFinderBottomLeftHomePosition = new Vector3(-700, -400);
            loader.ViewFinderBottomRightHomePosition = new Vector3(700, -400);
            return chrome;
        }

        /// <summary>The Alchemist's pack, in the Diorama scene and the mirror room: the board controller, its level data, its
        /// undo history and the undo strip it pages.</summary>
        static GameObject AlchemistPack(PuzzleControllerDependencyProvider deps, Canvas camCanvas)
        {
            GameObject alchemist = StoryController<AlchemistPuzzleController>();
            alchemist.GetComponent<AlchemistPuzzleController>().PuzzleSquareAppearCurve = Linear01();
            alchemist.AddComponent<AlchemistDefinitionProvider>();
            var snapshots = alchemist.AddComponent<AlchemistSnapshotController>();
            // The undo strip, just under the board.
            deps.AlchHSS = UndoStrip("AlchHSS", camCanvas.transform, -300, 400, 100, new Vector2(44, 44), new Vector2(40, 40),
                snapshots.RevertToHistoricalState, snapshots.SafetyRevert);
            return alchemist;
        }

        /// <summary>A story's undo strip, hidden until the board uses it: a scroll snap under a parent twice its height, whose
        /// first child is the current-page marker and whose content holds one pip a move; paging to a pip reverts the board to
        /// it, and the end of a page change makes sure it did.</summary>
        static HorizontalScrollSnap UndoStrip(string name, Transform canvas, float y, float width, float height, Vector2 marker, Vector2 pip,
            UnityAction<int, ScrollSnapBase> revert, UnityAction safetyRevert)
        {
            Transform stripParent = Rect(name + "Parent", canvas, 0, y, width, 2 * height);
            RectTransform strip = Rect(name, stripParent, 0, 0, width, height);
            Image("CurrentIndicator", strip, 0, 0, marker.x, marker.y);
            ScrollRect scroll = strip.gameObject.AddComponent<ScrollRect>();
            scroll.content = Rect("Content", strip, 0, 0, pip.x, pip.y);
            HorizontalScrollSnap snap = strip.gameObject.AddComponent<HorizontalScrollSnap>();
            snap.OnSelectionPageChangedEvent.AddListener(revert);
            snap.OnSelectionChangeEndEvent.AddListener(page => safetyRevert());
            stripParent.gameObject.SetActive(false);
            return snap;
        }

        /// <summary>The five stories' controller packs, in the Diorama scene and the mirror room: each controller with its level
        /// data and its story's scene parts.</summary>
        static (AlchemistPuzzleController, AthletePuzzleController, JailerPuzzleController, JournalistPuzzleController, PreventerPuzzleController) StoryPacks(
            PuzzleControllerDependencyProvider deps, Canvas camCanvas, Transform overlay, ProCamera2D proCamera)
        {
            GameObject alchemist = AlchemistPack(deps, camCanvas);
            GameObject athlete = StoryController<AthletePuzzleController>();
            athlete.AddComponent<AthleteDefinitionProvider>();
            GameObject jailer = StoryController<JailerPuzzleController>();
            jailer.AddComponent<JailerDefinitionProvider>();
            GameObject journalist = StoryController<JournalistPuzzleController>();
            journalist.AddComponent<JournalistDefinitionProvider>();
            GameObject preventer = StoryController<PreventerPuzzleController>();
            AthleteParts(athlete, deps, camCanvas.transform, overlay, proCamera);
            JailerParts(jailer, deps, camCanvas.transform, overlay, proCamera);
            JournalistParts(journalist, deps, camCanvas.transform, overlay, proCamera);
            PreventerParts(preventer, deps, camCanvas.transform, overlay, proCamera);
            return (alchemist.GetComponent<AlchemistPuzzleController>(), athlete.GetComponent<AthletePuzzleController>(),
                jailer.GetComponent<JailerPuzzleController>(), journalist.GetComponent<JournalistPuzzleController>(),
                preventer.GetComponent<PreventerPuzzleController>());
        }

        /// <summary>A story's controller, switched off until the game state picks its story.</summary>
        static GameObject StoryController<T>() where T : PuzzleControllerBase
        {
            GameObject go = Obj(typeof(T).Name, null, 0, 0, 10);
            go.SetActive(false);
            go.AddComponent<T>();
            return go;
        }

        /// <summary>A hidden sprite over the whole view, for darkening or flashing it.</summary>
        static SpriteRenderer FullScreenSprite(string name, float z, int order, Color color)
        {
            SpriteRenderer sr = Sprite(name, null, 0, 0, z, order: order);
            sr.transform.localScale = new Vector3(40, 40, 1);
            sr.color = new Color(color.r, color.g, color.b, 0f);
            sr.enabled = false;
            return sr;
        }
    }
}
