// The prefabs the game instantiates, built once per run as inactive templates with blank art.
using System;
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Caches the game's templates by string key for one run, so every scene that asks for the same
    /// key gets the same object instead of a fresh copy; Clear empties the cache so the next run
    /// rebuilds everything.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Holds GameObjects, components and the mixer together as object, so one key must always
        /// be asked for with the same type T or the cast in Once throws.
        /// </summary>
        static readonly Dictionary<string, object> made = new Dictionary<string, object>();

        /// <summary>
        /// Scenes.RegisterAll calls this first in each run, so templates left over from an earlier
        /// run are never handed out again.
        /// </summary>
        public static void Clear() => made.Clear();

        /// <summary>Builds a template once per run.</summary>
        public static T Once<T>(string key, Func<T> build) where T : class
        {
            // Builds when the key is missing, or when the stored value is a Unity object that
            // tests false because it was destroyed; && binds tighter than ||, so a stored value
            // that is not a Unity object is always reused.
            if (!made.TryGetValue(key, out object o) || o is UnityEngine.Object u && !u)
                made[key] = o = build();
            return (T)o;
        }

        /// <summary>A template root outside every scene.</summary>
        public static GameObject Root(string name, bool rect = false) => Engine.NewPrefab(name, rect);

        /// <summary>
        /// LoadPackage in every scene and the settings menu both receive this one mixer through the
        /// shared key.
        /// </summary>
        public static AudioMixer Mixer() => Once("Mixer", () => new AudioMixer { name = "MainMixer" });

        /// <summary>
        /// Only the cached templates are shared across scenes; the three curves, CinematicHint and
        /// EnderViewfinder are made on every call, and the last two are children of the boss, so
        /// they belong to the scene being built.
        /// </summary>
        public static void FillBossMan(BossMan boss)
        {
            boss.SettingsMenu = SettingsMenu();
            boss.BasicSprite = Once("BasicSprite", () => SpriteTemplate("BasicSprite"));
            boss.BasicWhiteoutSprite = Once("BasicWhiteoutSprite", () => SpriteTemplate("BasicWhiteoutSprite"));
            // The cache holds the SpriteRenderer's GameObject under this key, not the renderer
            // itself, because the field takes a GameObject.
            boss.TapFingerNotifier = Once("TapFingerNotifier", () => SpriteTemplate("TapFingerNotifier").gameObject);
            boss.TouchdownParticles = Once("TouchdownParticles", () => Root("TouchdownParticles").AddComponent<ParticleSystem>());
            boss.FullscreenflashPrefab = Once("FullscreenFlash", () =>
            {
                GameObject root = Root("FullscreenFlash");
                FullscreenFlash flash = root.AddComponent<FullscreenFlash>();
                // The flash sprite is a child of the template root, so it comes along with every
                // copy of the flash.
                flash.FlashSprite = Sprite("FlashSprite", root.transform, order: 100);
                return flash;
            });
            boss.ScreenFlashCurve = Bump();
            boss.LockinCurve = Bump();
            boss.QuickLockinCurve = Bump();
            boss.CinematicHint = Obj("CinematicHint", boss.transform);
            boss.EnderViewfinder = Sprite("EnderViewfinder", boss.transform, 0, 0, -1, order: 40);
        }

        /// <summary>
        /// Gives the template placeholder art under its own name, so each blank sprite can still be
        /// told apart by name.
        /// </summary>
        static SpriteRenderer SpriteTemplate(string name)
        {
            SpriteRenderer sr = Root(name).AddComponent<SpriteRenderer>();
            sr.sprite = Placeholder.Sprite(name);
            return sr;
        }

        /// <summary>The settings, pause and profile screen: four tabs, the load list and the version text.</summary>
        public static SettingsMenu SettingsMenu() => Once("SettingsMenu", () =>
        {
            // Passing true gives the root a RectTransform, which the next line's cast relies on;
            // 900 by 700 matches the background image.
            GameObject root = Root("SettingsMenu", true);
            ((RectTransform)root.transform).sizeDelta = new Vector2(900, 700);
            SettingsMenu menu = root.AddComponent<SettingsMenu>();
            Transform t = root.transform;
            Image(("Background"), t, 0, 0, 900, 700);
            // The four tab buttons sit 200 apart along y 300, at x -300, -100, 100 and 300; the
            // 170 by 50 ActiveBracket starts over the first of them, at -300.
            menu.DisplayButton = Button("DisplayButton", t, -300, 300, "Display");
            menu.SoundButton = Button("SoundButton", t, -100, 300, "Sound");
            menu.GameplayButton = Button("GameplayButton", t, 100, 300, "Gameplay");
            menu.DebugButton = Button("DebugButton", t, 300, 300, "Profile");
            menu.ActiveBracket = Image("ActiveBracket", t, -300, 300, 170, 50);
            menu.OKButton = Button("OKButton", t, 0, -300, "OK");
            menu.VersionText = Text("VersionText", t, "", 350, -320);
            menu.VersionPrefab = Obj("Version", t).AddComponent<VersionPrefab>();
            menu.MainMixer = Mixer();
            // Starts empty; nothing here fills it.
            menu.LanguageOptions = new List<string>();

            // Each tab parent is 800 by 500 and centred, so all the tabs overlap on the same area.
            Transform display = Rect("DisplayParent", t, 0, 0, 800, 500);
            menu.DisplayParent = display.gameObject;
            menu.ResolutionBox = Dropdown("ResolutionBox", display, 0, 100);
            menu.FullscreenBox = Dropdown("FullscreenBox", display, 0, 0);
            menu.ApplyButton = Button("ApplyButton", display, -100, -150, "Apply");
            menu.CancelButton = Button("CancelButton", display, 100, -150, "Cancel");

            Transform sound = Rect("SoundParent", t, 0, 0, 800, 500);
            menu.SoundParent = sound.gameObject;
            menu.MusicSlider = Slider("MusicSlider", sound, 0, 100);
            menu.SFXSlider = Slider("SFXSlider", sound, 0, 0);
            menu.SpeechSlider = Slider("SpeechSlider", sound, 0, -100);

            Transform gameplay = Rect("GameplayParent", t, 0, 0, 800, 500);
            menu.GameplayParent = gameplay.gameObject;
            menu.TutorialToggle = Toggle("TutorialToggle", gameplay, 0, 100);
            menu.LanguageLeftButton = Button("LanguageLeftButton", gameplay, -200, 0, "<");
            menu.LangaugeLabel = Text("LanguageLabel", gameplay, "", 0, 0);
            menu.LanguageRightButton = Button("LanguageRightButton", gameplay, 200, 0, ">");

            Transform profile = Rect("DebugParent", t, 0, 0, 800, 500);
            menu.DebugParent = profile.gameObject;
            menu.QuitToMenuButton = Button("QuitToMenuButton", profile, 0, 150, "Quit to menu");
            menu.QuitToDesktopButton = Button("QuitToDesktopButton", profile, 0, 75, "Quit to desktop");
            menu.LoadGameButton = Button("LoadGameButton", profile, 0, 0, "Load game");
            menu.DebugClearButton = Button("DebugClearButton", profile, 0, -75, "Clear all saves");

            // Made before LoadModeParent, so as an earlier sibling it draws beneath that panel; it
            // starts inactive.
            menu.LoadmodeBack = Image("LoadmodeBack", t, 0, 0, 850, 650);
            menu.LoadmodeBack.gameObject.SetActive(false);
            Transform load = Rect("LoadModeParent", t, 0, 0, 800, 500);
            menu.LoadModeParent = load.gameObject;
            menu.ScrollableContentParent = Rect("ScrollableContentParent", load, 0, 0, 700, 400).gameObject;
            menu.LoadCancelButton = Button("LoadCancelButton", load, 0, -250, "Cancel");
            // The row template is a child of the load panel, and it stays hidden because LoadPanel
            // deactivates it.
            menu.TemplatePanel = LoadPanel(load);
            load.gameObject.SetActive(false);
            // Made last and parented to the root, not to any tab, so switching tabs leaves it
            // alone.
            menu.StartNewGameButton = Button("StartNewGameButton", t, 0, -200, "Start new profile");
            // The four tab panels start shown, one over the other (the profile tab on top): Start hides Display itself,
            // and the portrait layout reads the load button's label after moving it under Gameplay.
            return menu;
        });

        /// <summary>The save list's row template, an inactive child of the settings screen.</summary>
        static LoadGamePanel LoadPanel(Transform parent)
        {
            // The row's 700 width matches the 700-wide ScrollableContentParent it is meant to
            // fill.
            Image back = Image("LoadGamePanel", parent, 0, 0, 700, 60);
            LoadGamePanel panel = back.gameObject.AddComponent<LoadGamePanel>();
            panel.NameText = Text("NameText", back.transform, "", -200, 0);
            panel.ProgressText = Text("ProgressText", back.transform, "", 150, 0);
            panel.LoadButton = Button("LoadButton", back.transform, 280, 0, "Load");
            panel.CurrentMarker = Image("CurrentMarker", back.transform, -330, 0, 20, 20).gameObject;
            // Deactivated so that the template row itself never shows in the list.
            back.gameObject.SetActive(false);
            return panel;
        }
    }
}
