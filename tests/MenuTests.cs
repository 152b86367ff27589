/*
 * Drives the game through scripted input and checks the main menu's paths: new game, continue,
 * load, quit, the debug tools and the options panels. Each test builds a script of commands such
 * as wait, click, key, dump and state, passes it to run.Play, and asserts on the printed text or
 * on the JSON files under run.SaveDir. Several tests call Play more than once on the same run, so
 * a later script starts from the saves and settings an earlier one wrote. Settings and Latest read
 * those files back.
 */
using System.IO;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Re-reads settings.json on every call, so a check after a later Play sees that run's
        /// writes. If the file is missing, File.ReadAllText throws and the test fails.
        /// </summary>
        static JObject Settings(GameRun run) => JObject.Parse(File.ReadAllText(Path.Combine(run.SaveDir, "settings.json")));
        /// <summary>The profile saved last.</summary>
        static JObject Latest(GameRun run) => System.Linq.Enumerable.First(System.Linq.Enumerable.OrderByDescending(
            System.Array.ConvertAll(Directory.GetFiles(run.SaveDir, "save_*.json"), f => JObject.Parse(File.ReadAllText(f))), j => (int)j["LastSaved"]));
        /// <summary>
        /// Ten SoundButton clicks in a row. The debug tests send them inside the options panel
        /// before OK, and click the debug controls only after that.
        /// </summary>
        static readonly string TenSoundTaps = string.Concat(System.Linq.Enumerable.Repeat("click SoundButton\n", 10));
        /// <summary>
        /// Waits 3 before NewButton and 15 after it, close to the 15.5 the first test needs to
        /// reach the Diorama scene, so the commands that follow run in game.
        /// </summary>
        const string NewGame = "wait 3\nclick NewButton\nwait 15\n";

        [Fact]
        public void NewGameShowsTheIrisAndTitleThenCarriesAlchemistIntoTheDiorama()
        {
            using var run = new GameRun();
            // The waits add up: Iris is dumped 1 after the click, TaleText at 11.5 and state at
            // 15.5. Changing one wait shifts what every later dump sees.
            string output = run.Play("wait 3\nclick NewButton\nwait 1\ndump Iris\nwait 10.5\ndump TaleText\nwait 4\nstate\n");
            // The Iris is expected at z -7 and at pixel (960, 540), the centre of the 1920 x 1080
            // size the display tests report as applied.
            Assert.Contains("Iris (0, 0, -7) px(960, 540) | Iriser", output);
            Assert.Contains("TextMeshPro(\"The Alchemist's Tale\" a=1)", output);
            Assert.Contains("[scene] Diorama", output);
            Assert.Contains("[state] diorama Alchemist, puzzle key 0", output);
        }

        [Fact]
        public void ContinueSendsACheckpointSaveToTheMirrorRoom()
        {
            using var run = new GameRun();
            run.Play(NewGame);
            string save = Path.Combine(run.SaveDir, "save_Profile_1.json");
            // Raises saved Alchemist progress from 0 to 99, the value these tests use for a
            // finished story. If the exact text isn't found, Replace leaves the file unchanged and
            // Continue goes somewhere else.
            File.WriteAllText(save, File.ReadAllText(save).Replace("\"AlchemistLatestUnlocked\": 0", "\"AlchemistLatestUnlocked\": 99"));
            string output = run.Play("wait 3\nclick ContinueButton\nwait 15\n");
            Assert.Contains("[scene] MirrorRoom", output);
        }

        [Fact]
        public void LoadMakesThePickedProfileCurrentAndLoadsItsScene()
        {
            using var run = new GameRun();
            run.Play(NewGame);
            run.Play(NewGame);
            // The two NewGame runs leave Profile_1 and Profile_2. Loading Profile_1 must make it
            // the save with the highest LastSaved, which is what Latest picks.
            string output = run.Play("wait 3\nclick LoadButton\nwait 1\nclick Load_Profile_1\nwait 3\nstate\n");
            Assert.Contains("[state] diorama Alchemist", output);
            Assert.Equal("Profile_1", (string)Latest(run)["id"]);
        }

        [Fact]
        public void InGameProfileTabQuitsToTheMenuThenToTheDesktop()
        {
            using var run = new GameRun();
            // Quit to Menu must bring back a ContinueButton, matched by its path followed by a
            // space. Then a new game and Quit to Desktop must leave [quit] as the last output.
            string output = run.Play(NewGame + "key Escape\nclick QuitToMenuButton\nwait 3\ndump ContinueButton\nclick NewButton\nwait 15\nkey Escape\nclick QuitToDesktopButton\n");
            Assert.Contains("MainCameraCanvas/ContinueButton ", output);
            Assert.EndsWith("[quit]", output.TrimEnd());
        }

        [Fact]
        public void ClearAllSavesInDebugLeavesOnlyAFreshProfile()
        {
            using var run = new GameRun();
            run.Play(NewGame);
            // The first Play leaves one profile. The second adds another, unlocks the debug panel
            // from the in-game settings and clears every save.
            string output = run.Play(NewGame + "key Escape\n" + TenSoundTaps + "click OKButton\nkey Escape\nclick DebugButton\nclick DebugClearButton\nwait 4\ndump\n");
            // Searching only after the Diorama line makes sure the PresceneLoader line comes from
            // the clear, not from an earlier load.
            Assert.Contains("[scene] PresceneLoader", output.Substring(output.IndexOf("[scene] Diorama")));
            // The last [dump] is the full hierarchy after the clear, and a missing ContinueButton
            // there means no profile can be continued.
            Assert.DoesNotContain("ContinueButton", output.Substring(output.LastIndexOf("[dump]")));
            // Only one save may remain, and the fresh profile takes the id Profile_1 again.
            Assert.Equal(new[] { "save_Profile_1.json" }, System.Array.ConvertAll(Directory.GetFiles(run.SaveDir, "save_*"), Path.GetFileName));
        }

        [Fact]
        public void StartNewProfileOnAPortraitPhoneBeginsASecondProfile()
        {
            using var run = new GameRun();
            // The extra arguments run the game in portrait mobile mode. There, Load is reached
            // through GameplayButton and LoadGameButton in the Escape panel, and
            // StartNewGameButton adds a second profile.
            string output = run.Play("wait 14\nkey Escape\nclick GameplayButton\nclick LoadGameButton\nwait 1\nclick StartNewGameButton\nwait 14\nstate\n", "--portrait", "--mobile");
            Assert.Contains("[scene] PreSceneLoader", output);
            JObject latest = Latest(run);
            Assert.Equal("Profile_2", (string)latest["id"]);
            // The new profile starts with Alchemist progress 0, not a copy of the first profile's
            // progress.
            Assert.Equal(0, (int)latest["AlchemistLatestUnlocked"]);
        }

        [Fact]
        public void DebugButtonsLoadTheTemplatesIntoTheirScenes()
        {
            using var run = new GameRun();
            // The debug unlock, sent before each debug click. The second Play repeats it because
            // each script starts from the menu.
            string unlock = "wait 3\nclick OptionsButton\nwait 1\n" + TenSoundTaps + "click OKButton\nwait 1\n";
            string output = run.Play(unlock + "click DebugAlchButton\nwait 3\nstate\n");
            Assert.Contains("[state] diorama Alchemist, puzzle key 0", output);
            // A debug template load leaves a save whose id starts with DL_ as the latest one.
            Assert.StartsWith("DL_", (string)Latest(run)["id"]);
            output = run.Play(unlock + "click DebugAlchCredits\nwait 1\ndump MagicSkipTokenAlchemist\n");
            Assert.Contains("[scene] MirrorRoom", output);
            Assert.Contains("MagicSkipTokenAlchemist (0, 0, 0)", output);
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            using var run = new GameRun();
            string output = run.Play("wait 3\nclick QuitButton\nwait 5\ndump\n");
            Assert.EndsWith("[quit]", output.TrimEnd());
            // No [dump] line may appear, so the program must end within the 5-second wait, before
            // the dump command runs.
            Assert.DoesNotContain("[dump]", output);
        }

        [Fact]
        public void DisplayApplyWritesThePrefsAndSettingsReloadsAndHoldsAtTheNextStart()
        {
            using var run = new GameRun();
            string output = run.Play("wait 3\nclick OptionsButton\nwait 1\ndropdown ResolutionBox 0\nclick ApplyButton\nwait 1\n");
            // Apply reloads MainMenu, so the scene line appears twice: once at start and once
            // after Apply. Split returns one more piece than there are matches.
            Assert.Equal(2, output.Split("[scene] MainMenu").Length - 1);
            Assert.Equal(1280, (int)Settings(run)["PreferredWidth"]);
            // The player prefs key is URL-encoded, with %20 for each space.
            Assert.Contains("Screenmanager%20Resolution%20Width=i1280", File.ReadAllText(Path.Combine(run.SaveDir, "playerprefs.txt")));
            // A fresh Play reads the values back, and the dropdown opens at index 0, 1280 x 720.
            output = run.Play("wait 3\nkey Escape\nwait 1\ndump ResolutionBox\n");
            Assert.Contains("Dropdown(0 \"1280 x 720\")", output);
        }

        [Fact]
        public void DisplayCancelPutsBackTheAppliedSize()
        {
            using var run = new GameRun();
            string output = run.Play("wait 3\nclick OptionsButton\nwait 1\ndropdown ResolutionBox 0\nclick CancelButton\ndump DisplayParent\n");
            // Cancel puts the dropdown back at index 2, 1920 x 1080, and leaves ApplyButton
            // inactive.
            Assert.Contains("Dropdown(2 \"1920 x 1080\")", output);
            Assert.Contains("DisplayParent/ApplyButton (inactive)", output);
        }

        [Fact]
        public void SoundSlidersSetTheMixerAndOkSavesThem()
        {
            using var run = new GameRun();
            run.Play("wait 3\nclick OptionsButton\nwait 1\nclick SoundButton\nslider MusicSlider 0.5\nslider SFXSlider 0\nclick OKButton\nwait 1\n");
            // The mixer is read in-process after Play returns, so these are the levels the last
            // script left.
            Host.Prefabs.Mixer().GetFloat("MusicVol", out float music);
            Host.Prefabs.Mixer().GetFloat("SFXVol", out float sfx);
            // Slider 0.5 maps through easeOutExpo between -80 and SettingsMenu.MusicCap, compared
            // to three decimals.
            Assert.Equal(Curves.easeOutExpo(-80, SettingsMenu.MusicCap, 0.5f), music, 3);
            Assert.Equal(-80f, sfx, 3);
            // The settings file keeps the raw slider value 0.5, not the mixer level.
            Assert.Equal(0.5, (double)Settings(run)["MusicVol"], 3);
        }

        [Fact]
        public void GameplayTutorialsAndLanguageAreSavedAndHoldAtTheNextStart()
        {
            using var run = new GameRun();
            // One TutorialToggle click turns tutorials off, and one step right from the start-up
            // language is expected to give Japanese.
            run.Play("wait 3\nkey Escape\nwait 1\nclick GameplayButton\nclick TutorialToggle\nclick LanguageRightButton\nclick OKButton\n");
            Assert.False((bool)Settings(run)["TutorialsEnabled"]);
            Assert.Equal("Japanese", (string)Settings(run)["Language"]);
            // A bare second Play only starts the game again, which must apply the saved language.
            // LocalizationManager is then read in-process.
            run.Play("wait 3\n");
            Assert.Equal("Japanese", LocalizationManager.CurrentLanguage);
        }


        [Fact]
        public void LoadListsTheSavedProfilesWithoutTheDebugTemplatesAndCancelCloses()
        {
            using var run = new GameRun();
            // Waiting 1 after NewButton is enough here to create a profile without playing into
            // it.
            run.Play("wait 3\nclick NewButton\nwait 1\n");
            run.Play("wait 3\nclick NewButton\nwait 1\n");
            string output = run.Play("wait 3\nclick LoadButton\nwait 1\ndump ScrollableContentParent\nclick LoadCancelButton\nwait 1\ndump\n");
            // Each listed profile row has a TempDeleteMe/NameText line, so counting those lines
            // counts rows.
            string[] rows = System.Array.FindAll(output.Split('\n'), l => l.Contains("TempDeleteMe/NameText"));
            Assert.Equal(2, rows.Length);
            Assert.Contains("\"Profile 1\"", rows[0] + rows[1]);
            Assert.Contains("\"Profile 2\"", rows[0] + rows[1]);
            // The final full dump must hold no SettingsMenu(Clone) once the load list is
            // cancelled.
            Assert.DoesNotContain("SettingsMenu(Clone)", output.Substring(output.LastIndexOf("[dump]")));
            // In a third profile's game, the list opened again after a cancel shows each profile once.
            output = run.Play("wait 3\nclick NewButton\nwait 15\nkey Escape\nwait 1\nclick GameplayButton\nclick LoadGameButton\nwait 1\n" +
                "click LoadCancelButton\nwait 1\nclick LoadGameButton\nwait 1\ndump ScrollableContentParent\n");
            // Three rows, not six, so reopening after a cancel must not add rows again.
            Assert.Equal(3, System.Array.FindAll(output.Split('\n'), l => l.Contains("TempDeleteMe/NameText")).Length);
        }
    }
}
