/*
 * Checks the mirror room that sits between stories. The tests cover which story slot can be
 * picked, how finishing a story changes its slot, the final choice between characters, and the
 * finale and credits after it. Profile writes a save straight to disk so a test can start at any
 * progress, then Continue enters the room. Input comes as hold, tap, tapw and Moves commands, and
 * the assertions read dumped hierarchy lines, audio cues and save JSON. Play starts a script and
 * More carries on from where it stopped, so the waits decide what each dump sees.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class MirrorRoomTests
    {
        // The viewfinder's touch columns over the slots (see host/MirrorRoomScene.cs): Alchemist 320, Athlete 640, Jailer 960.
        const string OnAlchemist = "320 405", OnAthlete = "640 405", OnJailer = "960 405";

        /// <summary>
        /// Overwrites save_Profile_1.json with the given progress and LastSaved 1. The others
        /// argument sets Jailer, Journalist and Preventer together. The choices text goes into
        /// FinalChoices unquoted, so it must be comma-separated ints. For example, Profile(run, 99)
        /// gives Alchemist 99, all four others -1 and FullCompletion false.
        /// </summary>
        static void Profile(GameRun run, int alchemist, int athlete = -1, bool full = false, int others = -1, string choices = "")
        {
            File.WriteAllText(Path.Combine(run.SaveDir, "save_Profile_1.json"),
                "{\"id\":\"Profile_1\",\"FriendlyName\":\"Profile 1\",\"AlchemistLatestUnlocked\":" + alchemist + ",\"AthleteLatestUnlocked\":" + athlete +
                ",\"JailerLatestUnlocked\":" + others + ",\"JournalistLatestUnlocked\":" + others + ",\"PreventerLatestUnlocked\":" + others +
                ",\"FullCompletion\":" + (full ? "true" : "false") + ",\"FinalChoices\":[" + choices + "],\"TutorialsDone\":[],\"LastSaved\":1}");
        }

        /// <summary>
        /// Reads one profile's save by id. A missing file throws and fails the test.
        /// </summary>
        static JObject Save(GameRun run, string id) => JObject.Parse(File.ReadAllText(Path.Combine(run.SaveDir, "save_" + id + ".json")));

        /// <summary>
        /// The same debug unlock as the menu tests: ten SoundButton clicks in options, then OK.
        /// </summary>
        static readonly string DebugPanel = "wait 3\nclick OptionsButton\nwait 1\n" + string.Concat(Enumerable.Repeat("click SoundButton\n", 10)) + "click OKButton\nwait 1\n";

        /// <summary>Arrow keys for a board, one letter a move (U, D, L, R).</summary>
        static string Moves(string moves) => string.Concat(moves.Select(m => "key " + (m == 'U' ? "Up" : m == 'D' ? "Down" : m == 'L' ? "Left" : "Right") + "Arrow\nwait 1.5\n"));

        /// <summary>
        /// Returns the first output line that starts with start. First throws if there is none,
        /// which fails the test.
        /// </summary>
        static string Line(string output, string start) => output.Split('\n').First(l => l.StartsWith(start));

        [Fact]
        public void ContinueAfterTheAlchemistShowsItsStatueAndOnlyTheAthleteCanBePicked()
        {
            using var run = new GameRun();
            Profile(run, 99);
            // Holding 4 seconds on the finished Alchemist and on the Jailer column must not start
            // the shutter sound.
            string output = run.Play("wait 3\nclick ContinueButton\nwait 12\nstate\ndump AlchemistSlot\ndump AthleteSlot\ndump JailerSlot\n" +
                                     "hold " + OnAlchemist + " 4\nhold " + OnJailer + " 4\nwait 1\n");
            Assert.Contains("[state] scene MirrorRoom", output);
            // Carriage returns are removed so the expected trailing newline matches with either
            // line ending.
            Assert.Contains("AlchemistSlot/AlchemistStatue (-2.77, -1, 0) px(661, 432) | SpriteRenderer(AlchemistStatue a=1)\n", output.Replace("\r", ""));
            Assert.Contains("AthleteSlot/AthleteHologram (-1.6, -1, 0) px(787, 432) | SpriteRenderer(AthleteHologram a=1)\n", output.Replace("\r", ""));
            // The Jailer hologram is listed with its renderer off.
            Assert.Contains("JailerSlot/JailerHologram (0, -1, 0) px(960, 432) | SpriteRenderer(JailerHologram a=1 off)", output);
            Assert.DoesNotContain("[audio] ShutterTrack", output);

            // More continues the same session. Holding on the Athlete plays ShutterTrack, shows
            // that story's title and moves on to the Diorama.
            output = run.More("hold " + OnAthlete + " 4\nwait 2\ndump TaleText\nwait 8\n");
            Assert.Contains("[audio] ShutterTrack", output);
            Assert.Contains("TextMeshPro(\"The Athlete's Tale\"", output);
            Assert.Contains("[scene] Diorama", output);
        }

        [Fact]
        public void AfterFullCompletionAFinishedStoryIsPickedAgainAndEscapeOpensTheSettings()
        {
            using var run = new GameRun();
            // Both first stories are finished and FullCompletion is true, so the finished
            // Alchemist must be pickable again.
            Profile(run, 99, 99, true);
            // The settings opened with Escape must be closed with OK before the hold can reach the
            // slot.
            string output = run.Play("wait 3\nclick ContinueButton\nwait 12\nkey Escape\nwait 1\ndump SettingsMenu(Clone)/OKButton\nclick OKButton\nwait 1\n" +
                                     "hold " + OnAlchemist + " 4\nwait 12\nstate\n");
            // In this room the settings menu sits under UnblurredCameraCanvas.
            Assert.Contains("UnblurredCameraCanvas/SettingsMenu(Clone)/OKButton", output);
            Assert.Contains("[state] diorama Alchemist, puzzle key 0", output);
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void FinishingTheAlchemistRevealsItsPoemLineBeamsInItsStatueAndUnlocksTheAthlete()
        {
            using var run = new GameRun();
            // Progress 12 puts Continue on the Alchemist's last board. The command comments below
            // mark each stage of the script.
            Profile(run, 12);
            string output = run.Play("wait 3\nclick ContinueButton\nwait 15\nhold 1013 471 4\nwait 5\n" + Moves("DULURDL") + "wait 8\n" +   // the last puzzle
                                     "tap 960 540\nwait 1\ntap 960 540\ndrag 960 540 960 1000 0.5\nwait 64\nstate\n" +            // narration, deposit, ending
                                     "wait 7\ndump PoemText\nwait 8\ndump AlchemistSlot\nwait 8\ndump AlchemistSlot\ndump AthleteSlot\n");
            Assert.Contains("[state] scene MirrorRoom", output);
            // x_poem 1 is tagged opaque white and the text from x_poem 2 onward is tagged fully
            // transparent.
            Assert.Contains("TextMeshPro(\"<#FFFFFFFF>x_poem 1<#00000000>\nx_poem 2", output.Replace("\r", ""));
            // The two AlchemistSlot dumps 8 apart must show the slot's animator running first and
            // off afterwards.
            string[] alchemist = output.Split('\n').Where(l => l.StartsWith("AlchemistSlot (")).ToArray();
            Assert.Contains("Animator(", alchemist[0]);
            Assert.DoesNotContain("Animator( off)", alchemist[0]);
            Assert.Contains("Animator( off)", alchemist[1]);
            Assert.Contains("AlchemistSlot/AlchemistStatue (-2.77, -1, 0) px(661, 432) | SpriteRenderer(AlchemistStatue a=1)\n", output.Replace("\r", ""));
            // The Athlete slot line must end with a BoxCollider2D, the same check used wherever a
            // slot must be pickable.
            Assert.EndsWith("BoxCollider2D", Line(output, "AthleteSlot (").TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void AllStoriesCompleteGoesToTheChoiceWhereTheWebcamViewFallsBack()
        {
            using var run = new GameRun();
            // DebugChoice opens the final choice. With no camera permission, the webcam log
            // reports the fallback and WebcamQuad still sits at (0, 0.7, 15).
            string output = run.Play(DebugPanel + "click DebugChoice\nwait 10\ndump WebcamQuad\ndump QuestionText\n");
            Assert.Contains("[scene] MirrorRoom", output);
            Assert.Contains("Camera permission denied", output);
            Assert.Contains("all options failed, falling back to default", output);
            Assert.Contains("WebcamQuad (0, 0.7, 15)", output);
            Assert.Contains("TextMeshPro(\"x_choice_0\"", output);
        }

        [Fact]
        public void ATapOnACharacterClimbsItOneStepAndSavesThePickWhileATapBesideThemPicksNobody()
        {
            using var run = new GameRun();
            // tapw taps at world coordinates, and (-4.5, -2.5) hits no character, so nothing
            // ascends.
            string output = run.Play(DebugPanel + "click DebugChoice\nwait 4\ntapw -4.5 -2.5\nwait 5\n");
            Assert.DoesNotContain("ascending", output);
            // A tap at (-6, -2.5) is on the Alchemist, which climbs one step to y -1.5 while the
            // question moves on to x_choice_1.
            output = run.More("tapw -6 -2.5\nwait 8\ndump AlchemistStatue\ndump QuestionText\n");
            Assert.Contains("ascending", output);
            Assert.Contains("AlchemistStatue (-6, -1.5, 0)", output);
            Assert.Contains("TextMeshPro(\"x_choice_1\"", output);
            // The pick goes into the debug template's save as choice 0.
            Assert.Equal(new[] { 0 }, Save(run, "Debug_Preventer_Complete")["FinalChoices"].Select(c => (int)c));
        }

        [Fact]
        public void TheThirdStepPlaysTheWinnersFinalePuzzlesThenTheCreditsAndThePopupReturnsToTheRoomWithReplay()
        {
            using var run = new GameRun();
            // Two rounds already went to choice 0, so the tap at the Alchemist's third step (-6,
            // -0.5) makes it the winner.
            Profile(run, 99, 99, others: 99, choices: "0,0");
            // The three Moves strings solve the three finale boards, and each solve prints a
            // winner line. The 215-second wait covers the narration and credits before the endgame
            // popup.
            string output = run.Play("wait 3\nclick ContinueButton\nwait 16\ntapw -6 -0.5\nwait 18\n" +
                                     Moves("RDLRULURLDL") + "wait 6\n" + Moves("LRUL") + "wait 6\n" + Moves("UULDLUR") + "wait 16\n" +
                                     "dump NarrationText\nwait 215\ndump EndgameAlert(Clone)/SavedID\nclick DismissButton\nwait 3\ndump AlchemistSlot\n");
            Assert.Contains("loading puzzle 14", output);
            Assert.Equal(3, output.Split('\n').Count(l => l.Trim() == "winner"));
            Assert.Contains("I should have let her die.", output);
            Assert.Contains("TextMeshProUGUI(\"The Alchemist\"", output);
            // After the popup is dismissed, the Alchemist slot ends with a BoxCollider2D again, so
            // the story can be replayed.
            Assert.EndsWith("BoxCollider2D", Line(output, "AlchemistSlot (").TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
            Assert.True((bool)Save(run, "Profile_1")["FullCompletion"]);
        }

        [Fact]
        public void TheAlchemistCreditsButtonRunsItsCredits()
        {
            using var run = new GameRun();
            // The credits button loads the Alchemist diorama before running the credits.
            string output = run.Play(DebugPanel + "click DebugAlchCredits\nwait 12\ndump CreditText\ndump CreditBackground\n");
            Assert.Contains("Loaded the Alchemist diorama", output);
            Assert.Contains("TextMeshProUGUI(\"A Sam Fielding Game\n\"", output.Replace("\r", ""));
            Assert.Contains("SpriteRenderer(CreditBackground a=1)", output);
            Assert.DoesNotContain("EXCEPTION", output);
        }
    }
}
