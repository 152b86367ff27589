// The scenes, built in code as the editor would have laid them out, with blank art: the boot scene, the main menu and the
// objects every scene carries.
using System.Collections.Generic;
using I2.Loc;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The languages of the game's localisation sources (the ones the boot's system-language switch knows).</summary>
        static readonly string[] Languages =
        {
            "English", "Japanese", "German", "French", "Korean", "Russian", "Italian", "Simplified Chinese", "Traditional Chinese", "Spanish"
        };

        /// <summary>
        /// Prefabs are cleared first, so templates are rebuilt on each run; the language list is
        /// emptied before it is refilled, so calling this twice never duplicates entries.
        /// </summary>
        public static void RegisterAll()
        {
            Prefabs.Clear();
            LocalizationManager.Languages.Clear();
            LocalizationManager.Languages.AddRange(Languages);
            // The four names here are the only ones that --scene or the default PresceneLoader can
            // load.
            Engine.RegisterScene("PresceneLoader", Prescene);
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("Diorama", Diorama);
            Engine.RegisterScene("MirrorRoom", MirrorRoom);
        }

        /// <summary>The boot scene: the logo over a background, and the first-launch intro text.</summary>
        static void Prescene()
        {
            // The boot scene gets the camera and persistent objects but skips Common, so it has no
            // boss man, input gate or flasher.
            MainCamera();
            Persistent();
            Canvas canvas = Canvas("Canvas");
            PresceneLoader loader = Obj("PresceneLoader").AddComponent<PresceneLoader>();
            // Sized from Screen when the scene is built, so the background covers the screen size
            // in force at load time.
            loader.BGImage = Image("BGImage", canvas.transform, 0, 0, Screen.width, Screen.height);
            loader.LogoImage = Image("LogoImage", canvas.transform, 0, 100, 400, 200);
            loader.Initial = Text("Initial", canvas.transform, "IntroText", 0, 0, 0f);
        }

        /// <summary>The main menu: its buttons, the hidden debug panel, the iris and the tale title.</summary>
        static void MainMenu()
        {
            Camera cam = MainCamera();
            Persistent();
            // Common needs the camera because CameraLoader copies its orthographic size.
            Common(cam);
            Canvas canvas = Canvas("MainCameraCanvas", cam);
            var menu = Obj("MainMenuController").AddComponent<MainMenuController>();
            menu.MainCameraCanvas = canvas;
            menu.MenuTheme = AudioClip.Make("MenuTheme", 120f);
            menu.ContinueButton = Button("ContinueButton", canvas.transform, 0, 150, "Continue");
            menu.NewButton = Button("NewButton", canvas.transform, 0, 75, "New");
            menu.LoadButton = Button("LoadButton", canvas.transform, 0, 0, "Load");
            menu.OptionsButton = Button("OptionsButton", canvas.transform, 0, -75, "Options");
            menu.QuitButton = Button("QuitButton", canvas.transform, 0, -150, "Quit");
            // Picks up the TextMeshProUGUI label inside the continue button, so the menu can
            // change that button's text.
            menu.NewContinueText = menu.ContinueButton.GetComponentInChildren<TextMeshProUGUI>();

            Transform debug = Rect("DebugParent", canvas.transform, 600, 0, 300, 800);
            menu.DebugParent = debug.gameObject;
            int row = 0;
            // The local function captures row and post-increments it, so the eleven buttons step
            // down 55 each from y 300: the first sits at 300, the second at 245, and the last at
            // 300 - 55 × 10 = -250.
            Button DebugButton(string name) => Button(name, debug, 0, 300 - 55 * row++);
            menu.DebugAlchButton = DebugButton("DebugAlchButton");
            menu.DebugAthleteButton = DebugButton("DebugAthleteButton");
            menu.DebugJailerButton = DebugButton("DebugJailerButton");
            menu.DebugJournalistButton = DebugButton("DebugJournalistButton");
            menu.DebugPreventerButton = DebugButton("DebugPreventerButton");
            menu.DebugChoice = DebugButton("DebugChoice");
            menu.DebugAlchCredits = DebugButton("DebugAlchCredits");
            menu.DebugAthCredits = DebugButton("DebugAthCredits");
            menu.DebugJailerCredits = DebugButton("DebugJailerCredits");
            menu.DebugJournCredits = DebugButton("DebugJournCredits");
            menu.DebugPrevCredits = DebugButton("DebugPrevCredits");
            // The whole debug column starts hidden.
            debug.gameObject.SetActive(false);

            menu.iris = Iris();
            // A null parent leaves the sprite at the scene root; scaling by 40 lets one blank
            // sprite cover a large backdrop behind the tale texts.
            menu.TaleBackground = Sprite("TaleBackground", null, 0, 0, -5, order: 50);
            menu.TaleBackground.transform.localScale = new Vector3(40, 40, 1);
            menu.TaleBackground.gameObject.SetActive(false);
            menu.TaleText = WorldText("TaleText", null, "", 0, 0, -6, 0f);
            menu.TaleText.gameObject.SetActive(false);
            menu.ExpectationText = WorldText("ExpectationText", null, "ExpectationText", 0, 1.5f, -6, 0f);
            menu.ExpectationText.gameObject.SetActive(false);
        }

        /// <summary>The persistent objects every scene carries; the copies of a later scene give way to the running ones.</summary>
        static void Persistent()
        {
            // Gets the same cached mixer the settings menu uses, so both steer one set of levels.
            Obj("LoadPackage").AddComponent<LoadPackage>().MainMixer = Prefabs.Mixer();
            Jukebox jukebox = Obj("Jukebox").AddComponent<Jukebox>();
            jukebox.MirrorRoomTone = AudioClip.Make("MirrorRoomTone", 60f);
        }

        /// <summary>The scene objects the menus and the game share: input gate, boss man, camera loader, flash.</summary>
        static void Common(Camera cam)
        {
            InputDefender defender = Obj("InputDefender").AddComponent<InputDefender>();
            // The defender is given the scene's EventSystem as its handler.
            defender.InputEventHandler = EventSystem();
            Prefabs.FillBossMan(Obj("BossMan").AddComponent<BossMan>());
            CameraLoader loader = Obj("CameraLoader").AddComponent<CameraLoader>();
            // Copies the camera's orthographic size once, at build time.
            loader.BestOrthoSize = cam.orthographicSize;
            Canvas unblurred = Canvas("UnblurredCanvas");
            loader.UnblurredCanvas = unblurred;
            Flasher flasher = Obj("Flasher").AddComponent<Flasher>();
            // Covers the whole screen; only the Image component is disabled, so the GameObject
            // stays active and the Flasher can turn the image on.
            flasher.FlashImage = Image("FlashImage", unblurred.transform, 0, 0, Screen.width, Screen.height, 0f);
            flasher.FlashImage.enabled = false;
        }

        /// <summary>The iris shutter: blades on pivots around a flash sprite, hidden until used.</summary>
        static Iriser Iris()
        {
            GameObject iris = Obj("Iris", null, 0, 0, -7);
            Iriser iriser = iris.AddComponent<Iriser>();
            var blades = new List<SpriteRenderer>();
            // Six pivots turned 60 degrees apart, at 0, 60, …, 300, spread the blades evenly
            // around the full circle.
            for (int i = 0; i < 6; i++)
            {
                GameObject pivot = Obj("BladePivot" + i, iris.transform);
                pivot.transform.localRotation = Quaternion.Euler(0, 0, i * 60);
                blades.Add(Sprite("Blade", pivot.transform, order: 60));
            }
            iriser.Blades = blades.ToArray();
            // Sorting order 61 draws the flash just above the blades at 60; the flash starts
            // disabled, and the whole iris starts inactive.
            iriser.FlashSprite = Sprite("IrisFlash", iris.transform, order: 61);
            iriser.FlashSprite.enabled = false;
            iris.SetActive(false);
            return iriser;
        }
    }
}
