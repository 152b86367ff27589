/*
 * Plays the Journalist pen-line story through the host. Line turns a square path such as "R5 D2"
 * into one dragw gesture by simulating, with Steps, the per-frame rule that moves the cursor.
 * Puzzle builds a whole puzzle's commands from a Story entry, and Profile writes a save that
 * Continue opens at a chosen puzzle key. The tests play every puzzle from the debug template, then
 * the choice finale, then single rules: bumping and retraction, shredders, proximity blotches and
 * paging the undo strip back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class JournalistTests
    {
        static readonly string TenSoundTaps = string.Concat(Enumerable.Repeat("click SoundButton\n", 10));
        const string Continue = "wait 3\nclick ContinueButton\nwait 15\n";

        /// <summary>A pen line as a player draws it: a drag from the pen under the actor on square (x, y), moved square by
        /// square ("R5 D2 L1"). The cursor moves 0.9 (across) and 1.1 (up) times the finger and steps on past half a
        /// square, so each leg is worked out by running the same per-frame rule.</summary>
        static string Line(int x, int y, string moves)
        {
            // Converts square (x, y) to world coordinates: squares are 0.8 apart across, starting
            // at -2, and 0.58 apart up, starting at -4.5. So square (5, 4) is at world (2, -2.18).
            float fx = -2f + 0.8f * x, fy = -4.5f + 0.58f * y;
            string[] legs = moves.Split(' ');
            // Counts the squares over all legs: "R5 D2 L1" gives 8.
            int squares = legs.Sum(m => int.Parse(m.Substring(1)));
            // The gesture lasts 0.3 s per square plus 0.2 s, rounded to two places, so 8 squares
            // take 2.6 s.
            float seconds = (float)Math.Round(0.3 * squares + 0.2, 2);
            // Each leg gets an equal share of frames at 60 per second, and at least one. For 2.6 s
            // over 3 legs, that is round(52) = 52 frames.
            int frames = Math.Max(1, (int)Math.Round(seconds / legs.Length * 60));
            // rx and ry carry the cursor's leftover travel after the last step from one leg into
            // the next leg's simulation.
            float rx = 0, ry = 0;
            string points = P(fx, fy);
            foreach (string leg in legs)
            {
                int n = int.Parse(leg.Substring(1));
                int dx = leg[0] == 'R' ? 1 : leg[0] == 'L' ? -1 : 0, dy = leg[0] == 'U' ? 1 : leg[0] == 'D' ? -1 : 0;
                // The starting guess is just under 0.48 per square, because a step fires only once
                // travel passes 0.48. The loop below raises it by 0.005 until the leg makes
                // exactly n steps.
                float dist = 0.48f * n - 0.2f;
                while (Steps(ref rx, ref ry, dx, dy, dist, frames, false) != n) dist += 0.005f;
                // Goes 0.15 past the first distance found to give n steps, so the leg does not
                // stop right at a step boundary.
                dist += 0.15f;
                // Replays the leg with keep set, so its leftover travel feeds the next leg's
                // search.
                Steps(ref rx, ref ry, dx, dy, dist, frames, true);
                // Dividing by the cursor gains, 0.9 across and 1.1 up, turns cursor distance into
                // finger distance for the next drag point.
                fx += dx * dist / 0.9f;
                fy += dy * dist / 1.1f;
                points += " " + P(fx, fy);
            }
            // All points go into one dragw, with the total seconds written in invariant culture,
            // followed by a 4-second wait.
            return "dragw " + points + " " + seconds.ToString(CultureInfo.InvariantCulture) + "\nwait 4\n";
        }

        /// <summary>
        /// Simulates one leg frame by frame: each frame the cursor moves dist/frames along the leg,
        /// and a step is counted whenever travel passes 0.48. It returns the step count and writes
        /// the leftover back only when keep is set. For example, dist 1.0 over 10 frames moves 0.1
        /// per frame, giving steps on frames 5 and 10 with nothing left over.
        /// </summary>
        static int Steps(ref float rx, ref float ry, int dx, int dy, float dist, int frames, bool keep)
        {
            float px = rx, py = ry;
            int steps = 0;
            for (int i = 0; i < frames; i++)
            {
                px += dx * dist / frames;
                py += dy * dist / frames;
                // The dot product measures travel along the leg's direction only; the reset drops
                // any overshoot past 0.48 instead of carrying it.
                if (px * dx + py * dy > 0.48f) { steps++; px = py = 0; }
            }
            if (keep) { rx = px; ry = py; }
            return steps;
        }

        /// <summary>
        /// Writes at most three decimals in invariant culture, so points always use a dot.
        /// </summary>
        static string P(float x, float y) => x.ToString("0.###", CultureInfo.InvariantCulture) + " " + y.ToString("0.###", CultureInfo.InvariantCulture);

        /// <summary>A save folder holding one profile that has finished the first three stories and is at this Journalist state.</summary>
        static void Profile(GameRun run, int state) =>
            File.WriteAllText(Path.Combine(run.SaveDir, "save_Profile_1.json"), "{\"id\":\"Profile_1\",\"FriendlyName\":\"P\",\"AlchemistLatestUnlocked\":99," +
                "\"AthleteLatestUnlocked\":99,\"JailerLatestUnlocked\":99,\"JournalistLatestUnlocked\":" + state + ",\"PreventerLatestUnlocked\":-1}");

        static JObject Save(GameRun run, string file) => JObject.Parse(File.ReadAllText(Path.Combine(run.SaveDir, file)));

        /// <summary>
        /// Collects the text of every dumped PipDate line, joined with "|", so splitting on "|"
        /// gives one entry per dumped date.
        /// </summary>
        static string Dates(string output) => string.Join("|", output.Split('\n').Where(l => l.Contains("/PipDate ")).Select(l => l.Substring(l.IndexOf("TextMeshProUGUI"))));

        /// <summary>Each puzzle of the story: its narration lines, where its riddle is, then each actor's line (the actor's
        /// square and its moves) in turn.</summary>
        static readonly string[] Story =
        {
            "2|0 0|0 2 R5",
            "3|0 -4.4|5 4 L1 D1 L1 D1 L3 D1 R1 D1 R4",
            "2|-1.3 -1.8|1 1 R2 U1 L3 U1 R2 U1 R2 D1 R1 D1 L1 D1",                        // through both activators of a proximity blotch
            "4|1.7 -4|0 2 R2 D1 R1 D1|3 4 D2 R2",
            "3|2.2 -4.2|0 4 R4 D1 L1 D1 L3 D1 R1 D1 R2 U1 R2 U3",
            "2|-1.1 -3.1|5 4 D3 L1 D1 L1|0 0 U3 R1 U1 R2 D3 L1 U2",
            "3|-0.2 1.2|0 1 D1 R2 U1 L1 U3|5 0 U4",                                        // clear of the shredder's next square
            "2|-0.9 3.9|2 2 R1 D1 R2 U1 L1 U2|2 1 D1 R2|1 2 L1 D2",
            "4|2.5 -3.6|1 4 D3 R3 U1 R1|0 4 D4 R5",
            "5|0.6 0.6|5 4 D1 L1 U1 L4|3 0 L2 U1 R1 U2 L2",
            "3|-2.4 -3.6|0 0 R4|4 0 U2 R1 U2 L3 D1 L2 U1",                                 // into a neutral blotch, then on from it
            "2|-1.3 0.6|0 4 D4 R5 U1 L2 U2 R2|5 3 D2 L3 D1 L2 U2 R3 U2",
            "2|0 2.2|5 2 L5",                                                              // red from here on
            "3|-1.9 0.3|0 4 R1 D1 L1 D1 R1 D1 L1 D1 R5 U2|5 4 L2",
            "2|-0.6 -1.1|1 2 R1 D1 R2 U2 L1 D1|3 2 R1 D1 L1 D1 L3|5 2 D2|1 3 R3 U1 R1",
            "1|0.3 0.3|2 4 R1 D1 R1 D1|0 4 D2 R2 D2 R1|3 0 R1 U1 R1|0 0 U2 R2 D1 L1",
            "4|1.1 2.4|2 4 L1 D1 R3 D2 R1 D1|5 0 L1 U2 L1 U1 R2 U1|5 4 L2 D1 R1 D1 L2 D2 L2", // a shredder opens the level line round Jones
            "1|0.05 4.3|0 2 R5 D2 L5",                                                     // the final choice
        };

        /// <summary>
        /// Parses a Story entry: the first part counts narration lines, the second is the riddle's
        /// world point, held for 4 s, and each later part is an actor's square and moves for Line.
        /// For "2|0 0|0 2 R5", it holds (0, 0), draws R5 from square (0, 2), taps through two pairs
        /// of taps, then swipes down.
        /// </summary>
        static string Puzzle(string entry)
        {
            string[] parts = entry.Split('|');
            string commands = "holdw " + parts[1] + " 4\nwait 8\n";
            for (int i = 2; i < parts.Length; i++)
            {
                // The limit of 3 keeps the whole move list in w[2]: "5 4 L1 D1" splits into "5",
                // "4" and "L1 D1".
                string[] w = parts[i].Split(' ', 3);
                commands += Line(int.Parse(w[0]), int.Parse(w[1]), w[2]) + "wait 2\n";
            }
            commands += "wait 3\n" + string.Concat(Enumerable.Repeat("wait 3\ntap 960 540\nwait 1\ntap 960 540\n", int.Parse(parts[0])));
            // The swipe and 14-second wait finish the puzzle before a state line is printed.
            return commands + "wait 2\ndrag 960 540 960 1000 0.5\nwait 14\nstate\n";
        }

        [Fact]
        public void TheDebugTemplatePlaysEveryPuzzleAndDioramaStateToTheEndAndTheMirrorRoomRevealsItsPoemLineStatueAndThePreventer()
        {
            using var run = new GameRun();
            string output = run.Play("wait 3\nclick OptionsButton\nwait 1\n" + TenSoundTaps + "click OKButton\nwait 1\nclick DebugJournalistButton\nwait 15\n" +
                "holdw 0 0 4\nwait 8\ndump JournHSS\n" + string.Concat(Story.Select(Puzzle)) + "wait 30\ndump StandardFinishMirrorToken\n" +
                "wait 24\ndump PoemText\nwait 4\ndump JournalistSlot\nwait 8\ndump JournalistSlot\ndump PreventerSlot\n");   // the return to the mirror room
            Assert.Contains("TextMeshProUGUI(\"25 Sep 1955\"", Dates(output));
            // Splitting on "\nwinner" counts lines that start with winner: there are 18, one for
            // each Story entry.
            Assert.Equal(18, output.Split("\nwinner").Length - 1);
            for (int key = 1; key <= 17; key++)
                Assert.Contains("[state] diorama Journalist, puzzle key " + key + "\n", output);
            foreach (string heard in new[] { "JournalistHappyTrack", "PenScratchLoop", "LineFootsteps", "CarArrive", "JournalistBadTrack", "JournalistEpilogue", "TheExplosion" })
                Assert.Contains("[audio] " + heard + "\n", output);
            Assert.Contains("StandardFinishMirrorToken (0, 0, 0)", output);
            Assert.Contains("[scene] MirrorRoom", output);
            Assert.Contains("x_poem 3\n<#FFFFFFFF>x_poem 4\" a=1)", output.Replace("\r", ""));
            string[] journalist = output.Split('\n').Where(l => l.StartsWith("JournalistSlot (")).ToArray();
            Assert.DoesNotContain("Animator( off)", journalist[0]);
            Assert.Contains("Animator( off)", journalist[1]);
            Assert.Contains("JournalistSlot/JournalistStatue (1.6, -1, 0) px(1133, 432) | SpriteRenderer(JournalistStatue a=1)\n", output.Replace("\r", ""));
            Assert.EndsWith("BoxCollider2D", output.Split('\n').First(l => l.StartsWith("PreventerSlot (")).TrimEnd());
            // This overload fails if any log line starts with EXCEPTION or ERROR.
            Assert.DoesNotContain(output.Split('\n'), l => l.StartsWith("EXCEPTION") || l.StartsWith("ERROR"));
            // The debug template's save is named save_DL_*.json, and Single requires exactly one
            // such file.
            Assert.Equal(99, (int)Save(run, Directory.GetFiles(run.SaveDir, "save_DL_*.json").Select(Path.GetFileName).Single())["JournalistLatestUnlocked"]);
        }

        [Fact]
        public void AsTheChoicesWinnerTheJournalistPlaysItsThreeFinalePuzzlesThenItsCreditsAndThePopupReturnsToTheRoom()
        {
            using var run = new GameRun();
            // Three rounds won by the Journalist (the stepper's column at x 3). Puzzle 19 is red: Blake's first line wakes two
            // shredders on its way to the neutral blotch, which stalls them again; 20 runs one line over all four activators
            // of its two proximity blotches; in 21 each of three actors takes its own sink.
            string output = run.Play("wait 3\nclick OptionsButton\nwait 1\n" + TenSoundTaps + "click OKButton\nwait 1\nclick DebugChoice\nwait 4\n" +
                "tapw 3 -2.5\nwait 8\ntapw 3 -1.5\nwait 8\ntapw 3 -0.5\nwait 20\n" +
                Line(0, 1, "U2 R2 D1 R1 D2") + "wait 2\n" + Line(3, 0, "U1 R2 U3") + "wait 20\n" +
                Line(2, 2, "R1 D2 R2 U4 L1 D1 L2 U1 L2 D4") + "wait 20\n" +
                Line(0, 4, "D1 R2 U1 R2 D1 R1 U1") + Line(0, 0, "R4 U2 R1") + Line(0, 2, "R2 D1 R1") +
                "wait 141\ndump LiveDiorama/Man@61\nwait 80\ndump EndgameAlert(Clone)/SavedID\nclick DismissButton\nwait 5\ndump JournalistSlot\n");
            // Trim lets a winner line count even with a trailing carriage return; one is expected
            // for each of the three finale puzzles.
            Assert.Equal(3, output.Split('\n').Count(l => l.Trim() == "winner"));
            Assert.Contains("removing source from LionelAdult", output);
            Assert.Contains("[audio] Journalist54IShouldHaveLet", output);
            Assert.Contains("SpriteRenderer(Man@61 a=1)", output);
            Assert.Contains("LiveDiorama/Man@61/DingParticle", output);
            Assert.Contains("TextMeshProUGUI(\"The Journalist\"", output);
            Assert.EndsWith("BoxCollider2D", output.Split('\n').First(l => l.StartsWith("JournalistSlot (")).TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
            Assert.True((bool)Save(run, "save_Debug_Preventer_Complete.json")["FullCompletion"]);
        }

        [Fact]
        public void ALineIntoAClosedSquareBumpsAndAReleaseWithoutALockInRetractsItAndDropsItsPip()
        {
            using var run = new GameRun();
            // Key 0 resumes at the first puzzle, whose riddle is found by holding the screen
            // centre.
            Profile(run, 0);
            string output = run.Play(Continue + "hold 960 540 4\nwait 8\n" + Line(0, 2, "U2 R1") + "dump JournHSS\ndump JournalistLine(Clone)\nstate\n");
            Assert.Contains("[audio] WallHit", output);
            Assert.Contains("linepoints is 17", output);          // two squares drawn, then taken back
            Assert.Contains("[dump] no object JournalistLine(Clone)", output);
            // Only one pip date remains shown after the retracted line's pip drops.
            Assert.Single(Dates(output).Split('|'));
            Assert.Contains("[state] game state PuzzleSolving", output);
        }

        [Fact]
        public void AStepIntoTheSquareAShredderMovesToNextFailsAndTheRetractionTakesTheShredderBack()
        {
            using var run = new GameRun();
            // Key 6 opens the seventh Story entry, whose riddle is at world (-0.2, 1.2), the point
            // held next.
            Profile(run, 6);
            string output = run.Play(Continue + "holdw -0.2 1.2 4\nwait 8\ndump ShredderSprite\n" +
                Line(0, 1, "U3 R1") + "dump ShredderSprite\n");                 // the shredder's next square is on the line
            Assert.Contains("no good! raising tentative failure state", output);
            Assert.Contains("[audio] Bummer", output);
            Assert.DoesNotContain("removing source", output);
            string[] shredder = output.Split('\n').Where(l => l.Contains("/ShredderSprite ")).ToArray();
            Assert.Equal(2, shredder.Length);
            // The shredder is dumped before and after the failed line, and identical dumps show
            // that it was taken back.
            Assert.Equal(shredder[0], shredder[1]);
            // In the same game, that entry's solving line from square (0, 1) then removes the
            // source from Blake.
            Assert.Contains("removing source from Blake", run.More(Line(0, 1, "D1 R2 U1 L1 U3")));
        }

        [Fact]
        public void TheLastLockInWaitsForTheProximityBlotchToBeComplete()
        {
            using var run = new GameRun();
            // Key 2 opens the third Story entry, whose moves through both activators are replayed
            // at the end.
            Profile(run, 2);
            string output = run.Play(Continue + "holdw -1.3 -1.8 4\nwait 8\n" + Line(1, 1, "R3"));   // straight past both activators
            Assert.Contains("no good! raising tentative failure state", output);
            // The straight line fails its lock-in, so no winner is printed yet.
            Assert.DoesNotContain("winner", output);
            Assert.Contains("winner", run.More(Line(1, 1, "R2 U1 L3 U1 R2 U1 R2 D1 R1 D1 L1 D1") + "wait 1\n"));
        }

        [Fact]
        public void PagingTheUndoStripBackUndoesALockInAndThePuzzleIsThenSolvedAnotherWay()
        {
            using var run = new GameRun();
            // Key 3 opens the fourth Story entry; its solving lines are the ones drawn after the
            // undo.
            Profile(run, 3);
            string output = run.Play(Continue + "holdw 1.7 -4 4\nwait 8\n" +
                Line(0, 2, "R5") + Line(3, 4, "D2") +                     // a lock-in through the crossing leaves the other actor stuck
                "dump JournoTutor1(Clone)\ndump JournHSS\ndrag 960 990 1100 990 0.5\nwait 2\ndump TerrenceOld\n");
            Assert.Contains("JournoTutorial1", output);
            Assert.Contains("TextMeshProUGUI(\"3 May 1957\"", Dates(output));
            // The drag along the strip at screen y 990, from x 960 to 1100, pages back and resets
            // to the StartState snapshot; the message is matched as the game prints it.
            Assert.Contains("resestting to a snapshot called StartState", output);
            Assert.Contains("TerrenceOld (-2.41, 1.28, 8)", output);   // back on its own blotch
            string after = run.More(Line(0, 2, "R2 D1 R1 D1") + Line(3, 4, "D2 R2") + "wait 1\n");
            Assert.Contains("winner", after);
            // After the win, the save's TutorialsDone list includes Journ1.
            Assert.Contains("Journ1", Save(run, "save_Profile_1.json")["TutorialsDone"].ToString());
        }
    }
}
