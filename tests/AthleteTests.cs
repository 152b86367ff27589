/*
 * Plays the Athlete diorama through GameRun scripts, and also reads game objects directly in the
 * test process, such as the photograph's search target and the live AudioSource components. A test
 * starts either from the debug entry reached by DebugAthlete or DebugPanel, or from a profile
 * written by WriteProfile and resumed with ContinueButton. FindPhoto then holds on the photograph
 * and waits for the board. After run.Play, further steps go through run.More, and the text each
 * call returns is searched for audio cues, state lines and dumps; Saved reads JSON profiles from
 * run.SaveDir.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class AthleteTests
    {
        /// <summary>
        /// SoundButton is pressed ten times in the options before OK and DebugAthleteButton;
        /// DebugPanel below repeats the same prefix without that last button.
        /// </summary>
        static readonly string DebugAthlete = "wait 3\nclick OptionsButton\nwait 1\n" +
            string.Concat(Enumerable.Repeat("click SoundButton\n", 10)) + "click OKButton\nwait 1\nclick DebugAthleteButton\nwait 15\n";
        // Board 1's dial (below the board's left side) and the fire button (on the sim box, right).
        const string Fire = "tapw 2.4 -3.57\n";

        /// <summary>Holds on the photograph where the riddle points until the viewfinder locks, and waits for the board.</summary>
        static string FindPhoto(GameRun run)
        {
            // Reads the target's world position straight from the game's handler in the test
            // process, not from dump text.
            UnityEngine.Vector3 t = PuzzlePhotographsInputHandler.Get().DioramaSearchTarget.transform.position;
            // InvariantCulture keeps '.' as the decimal point in the coordinates whatever the
            // machine's locale.
            return run.More(string.Format(CultureInfo.InvariantCulture, "holdw {0} {1} 4\nwait 14\n", t.x, t.y));
        }

        static string Saved(GameRun run, string file) => File.ReadAllText(Path.Combine(run.SaveDir, file));

        [Fact]
        public void BoardOneIsWonByTurningTheDialAndFiringThenBoardTwo()
        {
            using var run = new GameRun();
            run.Play(DebugAthlete);
            FindPhoto(run);
            // Six pages down turns the launcher from 22.5 to 67.5 degrees: through Jane's bubble, into the pool.
            string board1 = run.More("dragw -2.6 -3.26 -2.6 -5.66 0.5\nwait 1\n" + Fire + "wait 7\nstate\n");
            // Checked against the whole run's output, not just this step's text.
            Assert.Contains("[audio] AthleteHappyTrack", run.Output);
            Assert.Contains("[audio] BubbleGet", board1);
            // If Splash is missing, its index is -1 and the check fails.
            Assert.True(board1.IndexOf("[audio] Splash") > board1.IndexOf("[audio] BubbleGet"));
            Assert.Contains("GameState PuzzleSolving -> ReadingNarration", board1);
            // Two taps read the narration, and the upward drag deposits the photograph.
            run.More("wait 5\ntap 960 540\nwait 3\ntap 960 540\nwait 2\ndrag 960 540 960 1000 0.5\nwait 12\n");
            // Single requires exactly one profile matching save_DL_*.json; none or several make it
            // throw.
            JObject save = JObject.Parse(Saved(run, Directory.GetFiles(run.SaveDir, "save_DL_*.json").Select(Path.GetFileName).Single()));
            Assert.Equal(1, (int)save["AthleteLatestUnlocked"]);
            Assert.Contains("Athlete1", save["TutorialsDone"].Select(t => (string)t));
            FindPhoto(run);
            // Board 2: one page up (75 degrees), through the bubble onto the bouncer, which kicks the ball back up into the pool.
            string board2 = run.More("dragw -2.6 -3.26 -2.6 -2.86 0.5\nwait 1\n" + Fire + "wait 8\nstate\n");
            Assert.Contains("[audio] BumperHit1", board2);
            Assert.Contains("LAST COMPETITOR WIN", board2);
            Assert.Contains("[state] diorama Athlete, puzzle key 1", board2);
            Assert.DoesNotContain("EXCEPTION", run.Output + board1 + board2);
        }

        [Fact]
        public void AShotThatMissesOnBoardOneResetsTheBallAndLeavesTheBoardAsItWas()
        {
            using var run = new GameRun();
            run.Play(DebugAthlete);
            FindPhoto(run);
            // Nine pages down: straight up (90 degrees); the ball falls back past the launcher and off the board.
            string before = run.More("dragw -2.6 -3.26 -2.6 -6.86 0.5\nwait 1\ndump RealBall\ndump AthleteCharacterIndicator(Clone)\n");
            string shot = run.More(Fire + "wait 5\nstate\ndump RealBall\ndump AthleteCharacterIndicator(Clone)\n");
            Assert.Contains("[audio] BallFire", shot);
            Assert.DoesNotContain("BubbleGet", shot);
            Assert.DoesNotContain("Splash", shot);
            Assert.Contains("[state] game state PuzzleSolving", shot);
            // First throws if no "/RealBall " line was dumped; the ball after the miss must match
            // its line from before the shot exactly, the disabled collider included.
            string ball = before.Split('\n').First(l => l.Contains("/RealBall "));
            Assert.Contains("CircleCollider2D(off)", ball);
            Assert.Equal(ball, shot.Split('\n').First(l => l.Contains("/RealBall ")));
            // Last picks the final indicator line in each text, so the indicator after the miss
            // must match the one from before.
            Assert.Equal(before.Split('\n').Last(l => l.Contains("AthleteCharacterIndicator(Clone) ")), shot.Split('\n').Last(l => l.Contains("AthleteCharacterIndicator(Clone) ")));
        }

        /// <summary>
        /// The file name and the id both carry the board key, so WriteProfile(run, 9) writes
        /// save_Athlete9.json with AthleteLatestUnlocked 9 and AlchemistLatestUnlocked 99, every
        /// other diorama at -1 and TutorialsDone empty.
        /// </summary>
        static void WriteProfile(GameRun run, int athlete) => File.WriteAllText(Path.Combine(run.SaveDir, "save_Athlete" + athlete + ".json"),
            "{\"id\":\"Athlete" + athlete + "\",\"FriendlyName\":\"Athlete\",\"AlchemistLatestUnlocked\":99,\"AthleteLatestUnlocked\":" + athlete + "," +
            "\"JailerLatestUnlocked\":-1,\"JournalistLatestUnlocked\":-1,\"PreventerLatestUnlocked\":-1,\"FullCompletion\":false," +
            "\"FinalChoices\":[],\"TutorialsDone\":[],\"LastSaved\":5}");

        [Fact]
        public void AfterBoardNineTheStoryPlaysItsBadTrack()
        {
            using var run = new GameRun();
            WriteProfile(run, 9);
            // The continue resumes at the key that was written, 9 here, as the state line
            // confirms.
            string output = run.Play("wait 3\nclick ContinueButton\nwait 12\nstate\n");
            Assert.Contains("[state] diorama Athlete, puzzle key 9", output);
            Assert.Contains("[audio] AthleteBadTrack", output);
        }

        [Fact]
        public void AHardHitOnBoardFoursBarsPlaysTheHollowHitLowAtAboutFullVolume()
        {
            using var run = new GameRun();
            WriteProfile(run, 3);
            run.Play("wait 3\nclick ContinueButton\nwait 15\n");
            FindPhoto(run);
            // The same tap as Fire.
            string shot = run.More("tapw 2.4 -3.57\nwait 3\n");
            Assert.Contains("[audio] hollowhit12mod", shot);
            // Searches every AudioSource in the running game for the one holding hollowhit12mod;
            // First throws if there is none, and the pitch and volume ranges are checked on that
            // source.
            var hit = UnityEngine.Object.FindObjectsOfType<UnityEngine.AudioSource>().First(s => s.clip != null && s.clip.name == "hollowhit12mod");
            Assert.InRange(hit.pitch, 0.1f, 0.5f);
            Assert.InRange(hit.volume, 0.9f, 1.1f);
        }

        [Fact]
        public void FromBoardSixteenTheLastTwoBoardsPlayThemselvesAndTheMirrorRoomRevealsItsPoemLineBeamsInItsStatueAndUnlocksTheJailer()
        {
            using var run = new GameRun();
            // Key 16; after the first board is won the profile moves to 17, and after the second
            // to 99.
            WriteProfile(run, 16);
            run.Play("wait 3\nclick ContinueButton\nwait 15\n");
            FindPhoto(run);
            // No dial is turned, so the wait alone has to bring the win.
            string board17 = run.More("wait 30\nstate\n");
            Assert.Contains("LAST COMPETITOR WIN", board17);
            // Three taps for this board's narration, then the deposit drag.
            run.More("wait 8\ntap 960 540\nwait 3\ntap 960 540\nwait 3\ntap 960 540\nwait 2\ndrag 960 540 960 1000 0.5\nwait 12\n");
            // The file is still save_Athlete16.json, because its name comes from WriteProfile and
            // not from the current key.
            Assert.Equal(17, (int)JObject.Parse(Saved(run, "save_Athlete16.json"))["AthleteLatestUnlocked"]);
            FindPhoto(run);
            string board18 = run.More("wait 30\n");
            Assert.Contains("LAST COMPETITOR WIN", board18);

            Assert.Equal(99, (int)JObject.Parse(Saved(run, "save_Athlete16.json"))["AthleteLatestUnlocked"]);
            // The ending, then the mirror room's return: the Athlete's poem line, its statue beamed in and the Jailer unlocked.
            string end = run.More("wait 34\ndump PoemText\nwait 8\ndump AthleteSlot\nwait 8\ndump AthleteSlot\ndump JailerSlot\n");
            Assert.Contains("AthleteNarration40", end);
            Assert.Contains("[audio] AthleteEpilogue", board18 + end);
            Assert.Contains("[scene] MirrorRoom", end);
            Assert.Contains("<#FFFFFFFF>x_poem 2<#00000000>", end);
            // Two AthleteSlot dumps taken 8 apart: the first must have its Animator running, the
            // second switched off.
            string[] slot = end.Split('\n').Where(l => l.StartsWith("AthleteSlot (")).ToArray();
            Assert.DoesNotContain("Animator( off)", slot[0]);
            Assert.Contains("Animator( off)", slot[1]);
            // Removing '\r' lets this exact '\n'-terminated line match output with CRLF line
            // endings.
            Assert.Contains("AthleteSlot/AthleteStatue (-1.6, -1, 0) px(787, 432) | SpriteRenderer(AthleteStatue a=1)\n", end.Replace("\r", ""));
            // TrimEnd drops trailing spaces and '\r' before the suffix is checked.
            Assert.EndsWith("BoxCollider2D", end.Split('\n').First(l => l.StartsWith("JailerSlot (")).TrimEnd());
            Assert.DoesNotContain("EXCEPTION", run.Output + board17 + board18 + end);
        }

        [Fact]
        public void BoardFourteenHandsTheLauncherToEachOfItsThreeDiversInTurnAndIsWonAfterTheLast()
        {
            using var run = new GameRun();
            WriteProfile(run, 13);
            string resumed = run.Play("wait 3\nclick ContinueButton\nwait 15\ndump LiveDiorama/Podium@6\ndump LiveDiorama/Podium@10\n");
            // The rebuilt diorama has the level-10 podium in place of level 6's.
            Assert.Contains("SpriteRenderer(Podium@6 a=1 off)", resumed);
            Assert.Contains("SpriteRenderer(Podium@10 a=1) |", resumed);
            FindPhoto(run);
            // The three dials (x -2.8, -0.93, 0.93) start on pages 8, 2 and 12; a page is 0.4 units of drag, and a dial that
            // keeps its page is left alone.
            static string Dials(params int[] moves) => string.Concat(moves.Select((d, i) => d == 0 ? "" : string.Format(CultureInfo.InvariantCulture,
                "dragw {0} -3.26 {0} {1} 0.7\nwait 1\n", new[] { -2.8, -0.93, 0.93 }[i], -3.26 + 0.4 * d))) + "tapw 2.6 -3.57\nwait 12\nstate\n";
            // Dials(1, -2, -10) drags the dial at x -2.8 to -2.86, the one at -0.93 to -4.06 and
            // the one at 0.93 to -7.26, then taps fire at 2.6 -3.57 and waits 12; a 0 emits no
            // drag, as for the second call's first dial.
            string cynthia = run.More(Dials(1, -2, -10));
            string claire = run.More(Dials(0, 3, -1));
            string jane = run.More(Dials(-6, -3, -1));
            foreach (string shot in new[] { cynthia, claire, jane })
                Assert.True(shot.IndexOf("[audio] Splash") > shot.IndexOf("[audio] BubbleGet") && shot.Contains("BubbleGet"));
            Assert.Contains("[state] game state PuzzleSolving", claire);
            // Neither of the first two shots may win; the second still leaves the game in
            // PuzzleSolving.
            Assert.DoesNotContain("LAST COMPETITOR WIN", cynthia + claire);
            Assert.Contains("LAST COMPETITOR WIN", jane);
            Assert.Contains("[state] game state ReadingNarration", jane);
            Assert.DoesNotContain("EXCEPTION", run.Output + cynthia + claire + jane);
        }

        [Fact]
        public void OnBoardSixteenAFallThroughThePoolOnlyShakesJanesHeadAndTheBallComingBackUpIntoItAfterHerBubbleWins()
        {
            using var run = new GameRun();
            WriteProfile(run, 15);
            run.Play("wait 3\nclick ContinueButton\nwait 15\n");
            FindPhoto(run);
            // Ten pages down: the ball drops through the pool, round the bottom rounder through Jane's bubble under it, and up in.
            string shot = run.More("dragw -2.6 -3.26 -2.6 -7.26 0.8\nwait 1\n" + Fire + "wait 8\nstate\n");
            string[] order = { "[audio] Splash", "[audio] Bummer", "[audio] BubbleGet", "[audio] Splash", "LAST COMPETITOR WIN" };
            int at = 0;
            // Each step is searched from just past the previous match, which enforces the order
            // and makes the second Splash come after BubbleGet; a missing step gives -1 + 1 = 0
            // and fails with that step as the message.
            foreach (string step in order)
                Assert.True((at = shot.IndexOf(step, at) + 1) > 0, step);
            Assert.Contains("[state] game state ReadingNarration", shot);
            Assert.DoesNotContain("EXCEPTION", run.Output + shot);
        }

        /// <summary>
        /// The DebugAthlete prefix without the final DebugAthleteButton click and its wait.
        /// </summary>
        static readonly string DebugPanel = "wait 3\nclick OptionsButton\nwait 1\n" + string.Concat(Enumerable.Repeat("click SoundButton\n", 10)) + "click OKButton\nwait 1\n";

        [Fact]
        public void AsTheChoicesWinnerTheAthleteWinsItsThreeFinaleBoardsByItsDialsThenItsCreditsAndThePopupReturnsToTheRoom()
        {
            using var run = new GameRun();
            // Three rounds won by the Athlete (the stepper's column at x -3). Finale board key 18: the launcher two pages down
            // and the gravity zone eight down; key 19: the paddle one page down, the gravity zone four down, the launcher two down;
            // key 20: the launcher nine pages down, over Jane above the cup and down the steps into the pool.
            string output = run.Play(DebugPanel + "click DebugChoice\nwait 4\ntapw -3 -2.5\nwait 8\ntapw -3 -1.5\nwait 8\ntapw -3 -0.5\nwait 20\n" +
                "dragw -2.8 -3.26 -2.8 -4.06 0.5\nwait 1\ndragw 0 -3.26 0 -6.46 0.8\nwait 1\ntapw 2.6 -3.57\nwait 30\n" +
                "dragw -2.8 -3.26 -2.8 -3.66 0.5\nwait 1\ndragw 0.93 -3.26 0.93 -4.06 0.5\nwait 1\ndragw -0.93 -3.26 -0.93 -4.86 0.5\nwait 1\n" +
                "tapw 2.6 -3.57\nwait 30\ndump PieceAnchor\ndragw -2.6 -3.26 -2.6 -6.86 0.8\nwait 1\ntapw 2.6 -3.57\nwait 40\n" +
                "wait 200\ndump EndgameAlert(Clone)/SavedID\nclick DismissButton\nwait 5\ndump AthleteSlot\n");
            // Splitting on the phrase gives one more piece than there are occurrences, so this
            // counts exactly three wins.
            Assert.Equal(3, output.Split("LAST COMPETITOR WIN").Length - 1);
            Assert.Contains("PieceAnchor/AthleteCup(Clone) (-0.08, 1.95, 8)", output);
            Assert.Contains("[audio] AthleteNarration40", output);
            Assert.Contains("TextMeshProUGUI(\"The Athlete\"", output);
            Assert.EndsWith("BoxCollider2D", output.Split('\n').First(l => l.StartsWith("AthleteSlot (")).TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
            // Completion is read from save_Debug_Preventer_Complete.json, the profile this debug
            // path leaves in the save folder.
            Assert.True((bool)JObject.Parse(Saved(run, "save_Debug_Preventer_Complete.json"))["FullCompletion"]);
        }

        [Fact]
        public void TheAthleteCreditsButtonRunsItsCreditsAndThePopupReturnsToTheRoomWithReplay()
        {
            using var run = new GameRun();
            // CreditBackground is dumped 12 after the credits button is clicked, and the popup's
            // SavedID after a further 200.
            string output = run.Play(DebugPanel + "click DebugAthCredits\nwait 12\ndump CreditBackground\nwait 200\ndump EndgameAlert(Clone)/SavedID\n" +
                "click DismissButton\nwait 5\ndump AthleteSlot\n");
            Assert.Contains("Loaded the Athlete diorama", output);
            Assert.Contains("SpriteRenderer(CreditBackground a=1)", output);
            Assert.Contains("TextMeshProUGUI(\"The Athlete\"", output);
            // As after the full finale above, the slot's dump line must end in BoxCollider2D once
            // the popup is dismissed.
            Assert.EndsWith("BoxCollider2D", output.Split('\n').First(l => l.StartsWith("AthleteSlot (")).TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
        }
    }
}
