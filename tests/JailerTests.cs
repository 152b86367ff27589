/*
 * Plays the Jailer story through the host and checks log lines and the saved unlock counter. Most
 * runs open the options menu, click Sound ten times, close it and click the debug Jailer button.
 * Fixed command strings solve puzzles one and two. ResumeAt edits that template's save to continue
 * at a later puzzle key, and Place builds the tap-and-drag steps for each piece. The tests cover
 * normal solves, a rejected drop, turning pieces on puzzle ten, the in-between hold of puzzle
 * twelve, the choice finale and the ending.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Jailer story played through the host: pentominoes are dragged from the palette (world y -4) by their
    /// character onto the 4x4 field; a piece locks in where its bottom-left cell lands on a free cell.
    /// </summary>
    public class JailerTests
    {
        /// <summary>
        /// Added to each run that opens a debug button, before OK closes the options menu.
        /// </summary>
        static readonly string TenSoundTaps = string.Concat(Enumerable.Repeat("click SoundButton\n", 10));
        /// <summary>
        /// Ends with a 15-second wait, so the diorama is loaded before the commands that follow.
        /// </summary>
        static readonly string JailerTemplate = "wait 3\nclick OptionsButton\nwait 1\n" + TenSoundTaps + "click OKButton\nwait 1\nclick DebugJailerButton\nwait 15\n";
        // Puzzle 1: the 2x3 piece with its bottom-left on cell (1, 0), which joins the source and the sink below the field.
        const string SolveOne = "holdw 0 0 4\nwait 6\ndragw 0 -4 0 -2.395 0.5\nwait 14\ntap 960 540\nwait 3\ntap 960 540\nwait 3\ndrag 960 540 960 1000 0.5\nwait 16\n";
        /// <summary>
        /// Drops one piece from each end of the palette (x -1.85 and 1.85) at field points mirrored
        /// about x 0, 0.6 s apart. Only one narration tap follows, where puzzle one needs two.
        /// </summary>
        const string SolveTwo = "holdw 1.2 -0.27 4\nwait 6\ndragw -1.85 -4 -0.645 -1.105 0.5\nwait 0.6\ndragw 1.85 -4 0.645 -1.105 0.5\nwait 14\ntap 960 540\nwait 3\ndrag 960 540 960 1000 0.5\nwait 16\n";

        /// <summary>
        /// Single() throws unless the run's folder holds exactly one save file.
        /// </summary>
        static JObject Save(GameRun run) => JObject.Parse(File.ReadAllText(Directory.GetFiles(run.SaveDir, "save_*.json").Single()));

        /// <summary>Loads the Jailer template, saves its profile at the given diorama state and continues it.</summary>
        static string ResumeAt(GameRun run, int state, string commands)
        {
            // The first Play writes the template profile's save. The second Play restarts the
            // game, so Continue loads the edited counter.
            run.Play(JailerTemplate);
            string file = Directory.GetFiles(run.SaveDir, "save_*.json").Single();
            // The state becomes the puzzle key that Continue opens. For example, writing 11
            // resumes at puzzle key 11, which the tests call puzzle twelve.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"JailerLatestUnlocked\": 0", "\"JailerLatestUnlocked\": " + state));
            return run.Play("wait 3\nclick ContinueButton\nwait 15\n" + commands);
        }

        [Fact]
        public void TheJailerTemplateSolvesPuzzlesOneAndTwoAndTheDioramaMovesOn()
        {
            using var run = new GameRun();
            // The two sprite dumps between the puzzles put their state after puzzle one into the
            // log, and the asserts check it is not switched off.
            string output = run.Play(JailerTemplate + SolveOne + "state\ndump LiveDiorama/Atami@1\ndump LiveDiorama/Plants1@1\n" + SolveTwo + "state\n");
            Assert.Contains("[audio] JailerHappyTrack", output);
            // Splitting on the phrase gives one more piece than there are occurrences, so Length -
            // 1 counts the messages: exactly two, one per solved puzzle.
            Assert.Equal(2, output.Split("All sources are connected").Length - 1);
            Assert.Contains("[audio] JailerCropGrow", output);
            Assert.Contains("[audio] JailerNarration2", output);
            Assert.Contains("[state] diorama Jailer, puzzle key 1", output);
            Assert.Contains("LiveDiorama/Atami@1 (", output);
            Assert.DoesNotContain("SpriteRenderer(Atami@1 a=1 off)", output);
            Assert.DoesNotContain("SpriteRenderer(Plants1@1 a=1 off)", output);
            Assert.Contains("[audio] JailerNarration3", output);
            Assert.Contains("[state] diorama Jailer, puzzle key 2", output);
            Assert.DoesNotContain("EXCEPTION", output);
            // After two solves the counter reads 2, the same value as the last printed puzzle key.
            Assert.Equal(2, (int)Save(run)["JailerLatestUnlocked"]);
        }

        [Fact]
        public void BeforePuzzleTenATapTurnsNothingAndAPieceDroppedWhereItDoesNotFitGoesBack()
        {
            using var run = new GameRun();
            // The tap leaves the piece as it was; the drop puts its bottom-left on the blocked cell (0, 0).
            string output = run.Play(JailerTemplate + "holdw 0 0 4\nwait 6\ntapw 0 -4\nwait 0.5\ndragw 0 -4 -1.29 -2.395 0.5\nwait 1\ndump LivePent 0\nwait 2\nstate\n");
            // The test takes the QuickIn sound as the sign of a turn, so its absence shows that
            // the tap before puzzle ten turned nothing.
            Assert.DoesNotContain("[audio] QuickIn", output);
            Assert.Contains("[audio] ZoomOut", output);
            // A second after the rejected drop, the piece is back at its palette point, world (0,
            // -4).
            Assert.Contains("LivePent 0 (0, -4, 0)", output);
            Assert.DoesNotContain("All sources are connected", output);
            // The game is still solving, so the failed drop did not end the puzzle.
            Assert.Contains("[state] game state PuzzleSolving", output);
        }

        [Fact]
        public void OnPuzzleTenTapsTurnThePiecesAndTheHungryTakeDamageUnderARedFlashAsTheMusicTurns()
        {
            using var run = new GameRun();
            // Both 3x1 pieces lie flat in the palette; a tap stands each upright for the field's two columns.
            string output = ResumeAt(run, 9, "holdw 2.2 -0.7 4\nwait 6\ntapw -1.85 -4\nwait 0.5\ndragw -1.85 -4 -1.935 -1.105 0.5\nwait 0.6\n" +
                "tapw 1.85 -4\nwait 0.5\ndragw 1.85 -4 1.935 -2.395 0.5\nwait 1.35\ndump FullscreenFlash(Clone)/FlashSprite\nwait 14\n");
            Assert.Contains("GameState PuzzleSolving -> ReadingNarration", output);
            // The newHit sound marks the damage to the hungry.
            Assert.Contains("[audio] newHit", output);
            // The prefix "a=0." matches only a fractional alpha, so the flash is caught part way
            // through its fade, neither full nor at a whole-number zero.
            Assert.Contains("FullscreenFlash(Clone)/FlashSprite (0, 0, -2) px(960, 540) | SpriteRenderer(FlashSprite a=0.", output);
            // Puzzle ten takes the damage path, so no crop grows.
            Assert.DoesNotContain("[audio] JailerCropGrow", output);
            Assert.Contains("[audio] StingerJailer", output);
            Assert.Contains("[audio] JailerBadTrack", output);
            Assert.Contains("[audio] JailerNarration17", output);
        }

        [Fact]
        public void PuzzleTwelveIsWonByHoldingThePieceBetweenTwoCellsAndItsLinkedPuzzleFollows()
        {
            using var run = new GameRun();
            // The 1x1 piece held so its cell is half way between field cells (2, 1) and (2, 2), with no water on the field.
            string output = ResumeAt(run, 11, "holdw -2.1 4 4\nwait 6\ndragw 0 -4 0.645 -1.75 0.6\nwait 14\ntap 960 540\nwait 3\ntap 960 540\nwait 3\n" +
                "drag 960 540 960 1000 0.5\nwait 16\nstate\n");
            Assert.Contains("[audio] JailerBadTrack", output);
            // No connection message is printed, yet the next assert shows that the puzzle still
            // ended.
            Assert.DoesNotContain("All sources are connected", output);
            Assert.Contains("GameState PuzzleSolving -> ReadingNarration", output);
            // After normalising line endings, puzzle key 12 shows that the linked puzzle follows
            // at once.
            Assert.Contains("[state] game state SearchingForPhotograph\n[state] diorama Jailer, puzzle key 12", output.Replace("\r", ""));
        }

        /// <summary>Turns a palette piece (at world x, y -4) by taps, then drags it to a world point.</summary>
        static string Place(string x, int turns, string to) =>
            string.Concat(Enumerable.Repeat("tapw " + x + " -4\nwait 0.5\n", turns)) + "dragw " + x + " -4 " + to + " 0.5\nwait 0.6\n";

        [Fact]
        public void AsTheChoicesWinnerTheJailerPlaysItsThreeFinalePuzzlesThenItsCreditsAndThePopupReturnsToTheRoom()
        {
            using var run = new GameRun();
            // Three rounds won by the Jailer (the stepper's middle column); puzzle 18 fills the field with six pieces, 19 also
            // runs the water to its sinks, and 20 is won by holding the single piece between two cells.
            string output = run.Play("wait 3\nclick OptionsButton\nwait 1\n" + TenSoundTaps + "click OKButton\nwait 1\nclick DebugChoice\nwait 4\n" +
                "tapw 0 -2.5\nwait 8\ntapw 0 -1.5\nwait 8\ntapw 0 -0.5\nwait 20\n" +
                Place("-3.7", 2, "1.29 0.19") + Place("-2.15", 1, "0 -0.46") + Place("-0.925", 3, "0.65 -1.75") +
                Place("0.925", 0, "1.29 -3.04") + Place("2.35", 2, "-1.29 -3.04") + Place("3.7", 2, "-1.93 -1.1") + "wait 20\n" +
                Place("-3.75", 2, "-1.29 -0.46") + Place("-1.85", 1, "-1.29 -2.39") + Place("0", 3, "0 -2.39") +
                Place("1.85", 0, "1.29 -2.39") + Place("3.75", 2, "1.29 -0.46") + "wait 20\n" +
                "dragw 0 -4 0.645 -1.75 0.6\nwait 46\ndump LiveDiorama/Atami@51\nwait 194\ndump EndgameAlert(Clone)/SavedID\n" +
                "click DismissButton\nwait 5\ndump JailerSlot\n");
            // Keeps only whole log lines equal to a puzzle number; they must appear once each, in
            // this order.
            Assert.Equal(new[] { "18", "19", "20" }, output.Replace("\r", "").Split('\n').Where(l => l is "18" or "19" or "20"));
            Assert.Contains("[audio] JailerNarration42", output);
            Assert.Contains("SpriteRenderer(Atami@51 a=1)", output);
            Assert.Contains("TextMeshProUGUI(\"The Jailer\"", output);
            // The first dumped JailerSlot line, taken after the popup is dismissed, must end with
            // BoxCollider2D once trailing whitespace is trimmed.
            Assert.EndsWith("BoxCollider2D", output.Split('\n').First(l => l.StartsWith("JailerSlot (")).TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
            // The finale writes its own save file, and that file's FullCompletion flag must be
            // true.
            Assert.True((bool)JObject.Parse(File.ReadAllText(Path.Combine(run.SaveDir, "save_Debug_Preventer_Complete.json")))["FullCompletion"]);
        }

        [Fact]
        public void TheLastPuzzleRunsTheEndingThenTheMirrorRoomRevealsItsPoemLineBeamsInItsStatueAndUnlocksTheJournalist()
        {
            using var run = new GameRun();
            // State 16 opens the story's last puzzle. The River@12 dump before solving lets the
            // test check that this sprite is shown.
            string output = ResumeAt(run, 16, "dump LiveDiorama/River@12\nholdw -1.14 -1.04 4\nwait 6\n" +
                "tapw -3.75 -4\nwait 0.5\ndragw -3.75 -4 -1.29 -0.46 0.5\nwait 0.6\n" +
                "tapw -1.85 -4\nwait 0.5\ntapw -1.85 -4\nwait 0.5\ntapw -1.85 -4\nwait 0.5\ndragw -1.85 -4 0.645 -3.04 0.5\nwait 0.6\n" +
                "tapw 0 -4\nwait 0.5\ntapw 0 -4\nwait 0.5\ndragw 0 -4 0 -0.46 0.5\nwait 0.6\n" +
                "tapw 1.85 -4\nwait 0.5\ndragw 1.85 -4 -1.29 -3.04 0.5\nwait 0.6\n" +
                "tapw 3.75 -4\nwait 0.5\ndragw 3.75 -4 1.29 -1.105 0.5\nwait 14\n" +
                "tap 960 540\nwait 3\ntap 960 540\nwait 3\ntap 960 540\nwait 3\ndrag 960 540 960 1000 0.5\nwait 100\n" +   // the ending
                "dump PoemText\nwait 8\ndump JailerSlot\nwait 8\ndump JailerSlot\ndump JournalistSlot\n");
            Assert.Contains("SpriteRenderer(River@12 a=1)", output);
            // The absence of this message shows that every sprite the diorama asked for was found
            // by name.
            Assert.DoesNotContain("no sprite named", output);
            Assert.Contains("[audio] JailerEpilogue", output);
            Assert.Contains("[audio] JailerNarration42", output);
            Assert.Contains("[scene] MirrorRoom", output);
            Assert.Contains("<#FFFFFFFF>x_poem 3<#00000000>", output);
            // JailerSlot is dumped twice, eight seconds apart: its Animator must be on in the
            // first dump and off in the second.
            string[] jailer = output.Split('\n').Where(l => l.StartsWith("JailerSlot (")).ToArray();
            Assert.DoesNotContain("Animator( off)", jailer[0]);
            Assert.Contains("Animator( off)", jailer[1]);
            // After normalising line endings, the statue must sit at world (0, -1), screen (960,
            // 432), fully opaque.
            Assert.Contains("JailerSlot/JailerStatue (0, -1, 0) px(960, 432) | SpriteRenderer(JailerStatue a=1)\n", output.Replace("\r", ""));
            Assert.EndsWith("BoxCollider2D", output.Split('\n').First(l => l.StartsWith("JournalistSlot (")).TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
            // After the ending the counter is 99, the value the Journalist tests' profile writes
            // for finished stories.
            Assert.Equal(99, (int)Save(run)["JailerLatestUnlocked"]);
        }
    }
}
