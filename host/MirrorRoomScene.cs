// The MirrorRoom scene, the hub between stories: the five story slots on their pedestals, the viewfinder that picks one, the
// poem shown on a story's return, the stepper of the final choice with the webcam view, the finale puzzles (one controller
// pack a story, as in the Diorama scene) and the inactive pre-credit and credit runners.
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The slots' x positions: the viewfinder spreads the screen's width over -3.2..3.2 with an ease-in-out sine,
        /// so these sit under the touch columns at 1/6, 2/6 .. 5/6 of the screen (x = 320, 640, 960, 1280, 1600).</summary>
        static readonly float[] SlotX = { -2.771f, -1.6f, 0f, 1.6f, 2.771f };
        /// <summary>The slots' y: the viewfinder spreads the screen's height over -4..4, so y = -1 is at 3/8 (y = 405).</summary>
        const float SlotY = -1f;

        static void MirrorRoom()
        {
            // This is the first step of the method, so the diorama prefab registrations are made
            // before anything else in the scene is built.
            DioramaPrefabs.Register();
            Camera cam = MainCamera();
            // The camera at z -100 looks down +z in Unity's default orientation. The background at
            // z 20 and the webcam quad at 15 therefore sit far behind the base photograph at -2
            // and the searcher sprites at -1.
            cam.transform.position = new Vector3(0, 0, -100);
            ProCamera2D proCamera = cam.gameObject.AddComponent<ProCamera2D>();
            cam.gameObject.AddComponent<DioramaCameraBlurrer>();
            Persistent();
            Common(cam);
            // CameraLoader is looked up here, not built, so it must exist once Persistent and
            // Common have run. If none is found, FindObjectOfType returns null and the next line
            // throws.
            CameraLoader loader = Object.FindObjectOfType<CameraLoader>();
            // All screen-space images of the viewfinder, the exposure bar and the settings button
            // are parented under this unblurred canvas.
            Transform overlay = loader.UnblurredCanvas.transform;
            Canvas camCanvas = Canvas("MainCameraCanvas", cam);

            GameObject dioramaLoader = Obj("DioramaLoader");
            PerlinWobble wobble = dioramaLoader.AddComponent<PerlinWobble>();
            wobble.perlinMagnitude = 0.1f;
            DioramaLoader dioramas = dioramaLoader.AddComponent<DioramaLoader>();
            Obj("FinalChoiceProvider").AddComponent<FinalChoiceProvider>();

            var mrc = Obj("MirrorRoomController").AddComponent<MirrorRoomController>();
            mrc.MainCameraCanvas = camCanvas;
            // Order -100 and z 20 put the room behind everything else. Its object also carries the
            // mirror Animator, which starts disabled.
            mrc.MainBackground = Sprite("MirrorRoomBackground", null, 0, 0, 20, order: -100);
            GameObject room = mrc.MainBackground.gameObject;
            mrc.MirrorAnim = room.AddComponent<Animator>();
            mrc.MirrorAnim.enabled = false;
            mrc.ViewfinderBlackBitsParent = Obj("ViewfinderBlackBits", cam.transform, 0, 0, 1);
            mrc.FadeInBlacker = FullScreenSprite("FadeInBlacker", -20, 900, Color.black);
            // Passing false to SetParent keeps the local values, and the next line sets local z 5,
            // so the blacker rides 5 units in front of the camera wherever it moves.
            mrc.FadeInBlacker.transform.SetParent(cam.transform, false);
            mrc.FadeInBlacker.transform.localPosition = new Vector3(0, 0, 5);

            // Array position fixes each story's slot x. Alchemist is index 0 and gets -2.771, and
            // Journalist is index 3 and gets 1.6. The five fields below must take the slots in
            // this same order.
            DioramaType[] order = { DioramaType.Alchemist, DioramaType.Athlete, DioramaType.Jailer, DioramaType.Journalist, DioramaType.Preventer };
            var slots = new MirrorRoomSlot[5];
            for (int i = 0; i < 5; i++) slots[i] = Slot(order[i], SlotX[i]);
            mrc.AlchemistSlot = slots[0];
            mrc.AthleteSlot = slots[1];
            mrc.JailerSlot = slots[2];
            mrc.JournalistSlot = slots[3];
            mrc.PreventerSlot = slots[4];
            // The stepper: each character's steps 0..3 rise from the floor in its own column.
            mrc.AlchemistPositions = Steps(-6f);
            mrc.AthletePositions = Steps(-3f);
            mrc.JailerPositions = Steps(0f);
            mrc.JournalistPositions = Steps(3f);
            mrc.PreventerPositions = Steps(6f);

            // The poem text sits at z -3, nearer the camera than the room, and stays inactive
            // until it is shown.
            mrc.TaleText = WorldText("PoemText", null, "", 0, 2.5f, -3, 0f);
            mrc.TaleText.gameObject.SetActive(false);
            mrc.ExposureBar = Rect("ExposureBar", overlay, 0, -480, 600, 30).gameObject;
            // The hider is 620 by 40 over a 600 by 30 bar, 10 pixels wider and 5 taller on each
            // side. Its colour is then set to fully transparent black.
            mrc.ExposureHider = Image("ExposureHider", mrc.ExposureBar.transform, 0, 0, 620, 40, 0f);
            mrc.ExposureHider.color = new Color(0, 0, 0, 0);
            mrc.ViewfinderFramer = Image("ViewfinderFramer", overlay, 0, 0, 1800, 1000);
            mrc.FinalChoicePrefab = MirrorRoomPrefabs.FinalChoice();

            // The webcam view behind the stepper; its glitch material shows what the webcam code picks.
            var webcam = Obj("WebcamShower").AddComponent<WebcamShower>();
            webcam.QuadObject = Sprite("WebcamQuad", null, 0, 0.7f, 15, order: -50).gameObject;
            webcam.QuadObject.transform.localScale = new Vector3(8, 6, 1);
            // The same placeholder material is put on the quad's renderer as sharedMaterial on the
            // next line, so WebcamShower's GlitchMaterial and the quad's material are one object.
            webcam.GlitchMaterial = Placeholder.Make(typeof(Material), "GlitchMaterial") as Material;
            webcam.QuadObject.GetComponent<SpriteRenderer>().sharedMaterial = webcam.GlitchMaterial;
            webcam.FallbackTexture = Placeholder.Make(typeof(Texture), "WebcamFallback") as Texture;
            webcam.QuadObject.SetActive(false);

            // The viewfinder is built before the photograph and puzzle parts. Its handler is
            // needed again at the end, where the settings button calls GoSettings.
            MirrorRoomInputHandler handler = Viewfinder(cam, loader, overlay, camCanvas, proCamera);
            mrc.BasePhotograph = Sprite("BasePhotograph", null, 0, 0, -2, order: 110);
            // The base photograph starts fully transparent and inactive, at order 110, above the
            // room.
            mrc.BasePhotograph.SetA(0f);
            mrc.BasePhotograph.gameObject.SetActive(false);
            PuzzleControllerDependencyProvider deps = PuzzleParts(cam, mrc.BasePhotograph);
            // Real photo rendering from the puzzle parts is switched off in this scene.
            deps.RealPhoto.enabled = false;

            // The finale puzzles: each story's controller with its level data, switched on by the pre-credit runner.
            (mrc.AlchemistControllerPack, mrc.AthleteControllerPack, mrc.JailerControllerPack, mrc.JournalistControllerPack,
                mrc.PreventerControllerPack) = StoryPacks(deps, camCanvas, overlay, proCamera);

            mrc.PreCreditRunner = PreCredits(deps.NarrationController);
            mrc.CreditRunner = Credits(cam, dioramas);

            GameObject helpers = Obj("SceneHelpers");
            // The five helper components are added by type onto one shared SceneHelpers object. No
            // reference to them is kept here.
            foreach (System.Type t in new[] { typeof(EventPublisher), typeof(SpriteLocator), typeof(LutController), typeof(Shaker), typeof(Fricter) })
                helpers.AddComponent(t);
            Button settings = Button("SettingsInvoker", overlay, 880, 480, "Settings");
            settings.gameObject.AddComponent<SettingsInvoker>();
            settings.onClick.AddListener(handler.GoSettings);
        }

        /// <summary>A story's slot: its pedestal, the statue (the character) and its hologram, the search box the viewfinder
        /// rests on and the Animator that beams the statue in.</summary>
        static MirrorRoomSlot Slot(DioramaType story, float x)
        {
            // The object name uses the enum's name, for example "JournalistSlot". Every slot
            // shares the same y, SlotY = -1.
            GameObject go = Obj(story + "Slot", null, x, SlotY, 0);
            MirrorRoomSlot slot = go.AddComponent<MirrorRoomSlot>();
            slot.Identity = story;
            // The Animator that beams the statue in is added disabled.
            go.AddComponent<Animator>().enabled = false;
            // The pedestal sits 0.9 below the slot's centre, behind the figures, at order 5
            // against their 10 and 11.
            slot.Pedestal = Sprite("Pedestal", go.transform, 0, -0.9f, 0.1f, story + "Pedestal", 5);
            slot.Pedestal.transform.localScale = new Vector3(0.9f, 0.2f, 1);
            slot.CharacterSprite = Character(story + "Statue", go.transform, 10);
            // A scale of 3 on the 0.3 by 0.6 blank figure makes the statue 0.9 by 1.8 units, which
            // fits inside the 1 by 2 search box set below.
            slot.CharacterSprite.transform.localScale = Vector3.one * 3;
            slot.HologramCharacter = Character(story + "Hologram", go.transform, 11);
            slot.HologramCharacter.transform.localScale = Vector3.one * 3;
            // The hologram effect goes on the hologram figure's own object, not on the statue.
            slot.HologramEffect = slot.HologramCharacter.gameObject.AddComponent<_2dxFX_Hologram3>();
            // The box sits on the slot root, so it is centred on the slot at (x, -1).
            slot.SearchBox = go.AddComponent<BoxCollider2D>();
            slot.SearchBox.size = new Vector2(1f, 2f);
            return slot;
        }

        /// <summary>A character's figure: a blank sprite 0.3 by 0.6 units, so that the stepper's scale of 5 makes it 1.5 by 3.</summary>
        static SpriteRenderer Character(string name, Transform parent, int order)
        {
            SpriteRenderer sr = Obj(name, parent).AddComponent<SpriteRenderer>();
            // Each call makes a new 30 by 60 texture named after the figure. With the centre
            // pivot, the figure is centred on its parent.
            var tex = new Texture2D(30, 60) { name = name };
            sr.sprite = UnityEngine.Sprite.Create(tex, new Rect(0, 0, 30, 60), new Vector2(0.5f, 0.5f), 100f);
            sr.sprite.name = name;
            sr.sortingOrder = order;
            return sr;
        }

        /// <summary>
        /// The list holds four positions, indices 0 to 3, one unit apart from y -2.5 up to 0.5.
        /// </summary>
        static List<Vector3> Steps(float x) => new List<Vector3>
        {
            new Vector3(x, -2.5f, 0), new Vector3(x, -1.5f, 0), new Vector3(x, -0.5f, 0), new Vector3(x, 0.5f, 0),
        };

        /// <summary>The viewfinder over the room: the zoom target between the four helpers, the ring that fills on a slot, the
        /// overlay corners, the iris and the tale title shown when a story is picked.</summary>
        static MirrorRoomInputHandler Viewfinder(Camera cam, CameraLoader loader, Transform overlay, Canvas camCanvas, ProCamera2D proCamera)
        {
            var handler = Obj("MirrorRoomInputHandler").AddComponent<MirrorRoomInputHandler>();
            handler.zoomedCameraTarget = Obj("ZoomedCameraTarget");
            // Adding this object as a ProCamera2D target lets moving it steer the main camera.
            proCamera.AddCameraTarget(handler.zoomedCameraTarget.transform);
            handler.MainCamera = cam;
            Camera zoomed = Obj("ZoomedCamera", null, 0, 0, -100).AddComponent<Camera>();
            // The viewport rect covers the middle fifth of the screen, from 0.4 to 0.6 on both
            // axes. The camera stays disabled until its controller uses it.
            zoomed.rect = new Rect(0.4f, 0.4f, 0.2f, 0.2f);
            zoomed.enabled = false;
            handler.tempCamera = zoomed.gameObject.AddComponent<ZoomedCameraController>();
            // The handler and the CameraLoader are given the very same four helper objects. Left
            // and right sit at ±5.2, but top and bottom are uneven, at 5 and -4.
            handler.LandscapeHelperL = loader.HelperL = Obj("LandscapeHelperL", null, -5.2f, 0);
            handler.LandscapeHelperR = loader.HelperR = Obj("LandscapeHelperR", null, 5.2f, 0);
            handler.LandscapeHelperT = loader.HelperT = Obj("LandscapeHelperT", null, 0, 5f);
            handler.LandscapeHelperB = loader.HelperB = Obj("LandscapeHelperB", null, 0, -4f);
            handler.PortraitWindowCurve = Linear01();
            handler.TakerScaleCurve = Linear01();
            handler.LookAtHelper = Obj("LookAtHelper").transform;
            handler.SearcherFrameSprite = Sprite("SearcherFrame", null, 0, 0, -1, order: 150);
            // The frame is hidden by deactivating its object, while the clipped searcher only has
            // its renderer disabled, so that object stays active.
            handler.SearcherFrameSprite.gameObject.SetActive(false);
            handler.ClippedSearcherSprite = Sprite("ClippedSearcher", null, 0, 0, -1, order: 150);
            handler.ClippedSearcherSprite.enabled = false;

            handler.FullDioramaViewfinder = Image("FullDioramaViewfinder", overlay, 0, 0, 1800, 1000);
            handler.FullDioramaRecSign = Image("FullDioramaRecSign", overlay, -800, 450, 80, 40);
            handler.ZoomedDioramaViewfinder = Image("ZoomedDioramaViewfinder", overlay, 0, 0, 1800, 1000);
            // Screen.width and Screen.height are read once, when the scene is built, so this image
            // matches the screen size at that moment.
            handler.WholeFrameScreenObject = Image("WholeFrameScreenObject", overlay, 0, 0, Screen.width, Screen.height, 0f);
            handler.ViewFinderObject = Image("ViewFinderObject", overlay, 0, 0, 300, 300);
            handler.FrameObject = Image("FrameObject", overlay, 0, 0, 320, 320, 0f);
            handler.PhotoTaker = Image("PhotoTaker", overlay, 0, 0, 200, 200);
            handler.PhotoTaker.enabled = false;
            handler.ZoomCanvas = Rect("ZoomCanvas", overlay, 0, 0, 600, 600);
            handler.LandscapeSubs = Rect("LandscapeSubs", overlay, 0, 0, 1920, 1080).gameObject;
            // This viewfinder image is stored on the loader, not the handler, though it sits under
            // the handler's LandscapeSubs.
            loader.LandscapeViewfinder = Image("LandscapeViewfinder", handler.LandscapeSubs.transform, 0, 0, 400, 400, 0.5f).gameObject;
            handler.LandscapeTaker = Image("LandscapeTaker", handler.LandscapeSubs.transform, 0, 0, 200, 200);
            // A fill amount of 0 starts the taker ring empty, and the image is also disabled.
            handler.LandscapeTaker.fillAmount = 0f;
            handler.LandscapeTaker.enabled = false;
            handler.LandscapeHintPointer = Image("LandscapeHintPointer", handler.LandscapeSubs.transform, 0, 0, 360, 60);
            handler.LandscapeHintPointer.enabled = false;
            handler.SearchHintPointer = Image("SearchHintPointer", overlay, 0, 0, 180, 30);
            handler.SearchHintPointer.enabled = false;
            // The four corner marks sit at ±880 and ±480 on the overlay canvas.
            handler.OverlayCameraTL = Image("OverlayCameraTL", overlay, -880, 480, 60, 60);
            handler.OverlayCameraTR = Image("OverlayCameraTR", overlay, 880, 480, 60, 60);
            handler.OverlayCameraBL = Image("OverlayCameraBL", overlay, -880, -480, 60, 60);
            handler.OverlayCameraBR = Image("OverlayCameraBR", overlay, 880, -480, 60, 60);
            handler.ViewfinderChromeParent = ViewfinderChrome(loader, overlay, camCanvas).gameObject;
            handler.UnblurredCanvasParent = Canvas("UnblurredCameraCanvas", cam).gameObject;
            handler.UnblurredCamera = cam;
            // The exposure watcher is added to its own rect, and no reference to it is kept.
            Rect("ExposureWatcher", overlay, 0, 150, 300, 40).gameObject.AddComponent<ExposureWatcher>();
            var hinter = Obj("MangifierHinter", null, 0, -4, -1).AddComponent<MangifierHinter>();
            hinter.mySprite = Sprite("MagnifierHint", hinter.transform, order: 150);

            handler.iris = Iris();
            handler.TaleBackground = Sprite("TaleBackground", cam.transform, 0, 0, 4, order: 50);
            // Local z 4 and a scale of 40 put a large backdrop just in front of the camera. The
            // tale text at local z 3 sits between the camera and that backdrop.
            handler.TaleBackground.transform.localScale = new Vector3(40, 40, 1);
            handler.TaleBackground.enabled = false;
            handler.TaleText = WorldText("TaleText", cam.transform, "", 0, 0, 3, 0f);
            handler.TaleText.gameObject.SetActive(false);
            return handler;
        }

        /// <summary>The pre-credit runner (switched off until the choice has a winner): its backdrop, the narration bubble
        /// and the ender indicator with one particle a solved finale puzzle.</summary>
        static PreCreditRunner PreCredits(NarrationController narration)
        {
            GameObject go = Obj("PreCreditRunner");
            // The object is deactivated before its component is added, so the runner's Awake and
            // OnEnable do not run until the object is switched on.
            go.SetActive(false);
            PreCreditRunner runner = go.AddComponent<PreCreditRunner>();
            runner.PreCreditBG = FullScreenSprite("PreCreditBG", 10, -40, Color.black);
            // Passing true to SetParent keeps the backdrop's world position and adjusts its local
            // one.
            runner.PreCreditBG.transform.SetParent(go.transform, true);
            runner.MyNarrationController = narration;
            runner.EnderIndicatorParent = Obj("EnderIndicatorParent", null, 0, 4.2f, 0);
            runner.EnderParticles = new ParticleSystem[3];
            for (int i = 0; i < 3; i++)
            {
                // The three particles sit at x (i - 1) × 0.6, that is -0.6, 0 and 0.6, under a
                // parent at y 4.2. Each starts inactive.
                runner.EnderParticles[i] = Obj("EnderParticle" + i, runner.EnderIndicatorParent.transform, (i - 1) * 0.6f, 0).AddComponent<ParticleSystem>();
                runner.EnderParticles[i].gameObject.SetActive(false);
            }
            return runner;
        }

        /// <summary>The credit runner (switched off: switching it on starts the credits): the black backdrop, the credit text,
        /// the subtitle, four outro photos in one group, the rising scroll, the ding and the end popup.</summary>
        static CreditRunner Credits(Camera cam, DioramaLoader dioramas)
        {
            GameObject go = Obj("CreditRunner");
            // As with the pre-credit runner, the object is inactive before the component is added.
            go.SetActive(false);
            CreditRunner runner = go.AddComponent<CreditRunner>();
            Canvas canvas = Canvas("CreditCanvas", cam);
            runner.TheCanvas = canvas;
            // Both canvas fields refer to the same CreditCanvas.
            runner.UnblurredCanvasParent = canvas;
            // Order 200 and a scale of 40 make a large backdrop above the other sprites. It starts
            // inactive.
            runner.bg = Sprite("CreditBackground", go.transform, 0, 0, 0, order: 200);
            runner.bg.transform.localScale = new Vector3(40, 40, 1);
            runner.bg.gameObject.SetActive(false);
            runner.text = Text("CreditText", canvas.transform, "", 0, 0, 0f);
            runner.SubtitleTMP = Text("SubtitleText", canvas.transform, "", 0, -450, 0f);
            Transform photos = Rect("OutroPhotos", canvas.transform, 0, 0, 800, 600);
            runner.Photos = new Image[4];
            // The integer division i / 2 picks the row and i % 2 picks the column. For i = 0 to 3
            // the positions are (-150, 110), (150, 110), (-150, -110) and (150, -110), a
            // two-by-two grid filled left to right and top row first.
            for (int i = 0; i < 4; i++) runner.Photos[i] = Image("OutroPhoto" + (i + 1), photos, (i % 2 - 0.5f) * 300, (0.5f - i / 2) * 220, 280, 200);
            runner.ScrollParent = Obj("CreditScroll", go.transform);
            runner.EndGameTheme = AudioClip.Make("EndGameTheme", 180f);
            runner.loader = dioramas;
            runner.DingParticle = Obj("DingParticle", go.transform).AddComponent<ParticleSystem>();
            runner.DingParticle.gameObject.SetActive(false);
            runner.EnderMaterial = Placeholder.Make(typeof(Material), "EnderMaterial") as Material;
            // The end popup comes from the Once-backed template in MirrorRoomPrefabs.
            runner.EndgameAlertPrefab = MirrorRoomPrefabs.EndgameAlert();
            return runner;
        }
    }
}
