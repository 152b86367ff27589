/*
 * Drives the Alchemist diorama through GameRun scripts. Each test builds a command string with one
 * command per line, passes it to run.Play, and checks the text that comes back and the JSON
 * profile left in run.SaveDir. The Puzzles table feeds the helpers: Find turns a row's first two
 * fields into a hold command, ReadAndDeposit repeats a tap once per narration count, and the move
 * letters go through Arrow, Wasd or Swipe. ContinueAt rewrites the saved AlchemistLatestUnlocked
 * value between a new game and a continue, so a test can start at any puzzle. DioramaSprites and
 * Lines pull the matching lines out of dump output so they can be compared.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class AlchemistTests
    {
        /// <summary>
        /// Every test in this class starts a session with this prefix, ContinueAt included.
        /// </summary>
        const string NewGame = "wait 3\nclick NewButton\nwait 15\n";

        /// <summary>Each Alchemist puzzle (keys 0-12): where its photo is found on screen, its narration lines, and a
        /// solution (Up, Down, Left, Right).</summary>
        static readonly string[] Puzzles =
        {
            "960 562 2 RDL", "639 34 3 RDLRU", "1434 45 1 URDL", "858 232 1 RLDRD", "410 43 4 RDRULULD",
            "693 594 1 RULDLUDRU", "1027 1024 3 RDRLU", "795 782 1 ULDLRULDR", "347 61 1 RURDLURD",
            "1038 624 1 DRDLURUL", "1304 394 1 RULDURD", "980 416 1 RDRUDLULDLUR", "1013 471 1 DULURDL",
        };

        /// <summary>
        /// Find(0) gives "hold 960 562 5\nwait 6\n": fields 0 and 1 of the row, then a fixed 5 and
        /// a fixed wait of 6.
        /// </summary>
        static string Find(int key)
        {
            string[] p = Puzzles[key].Split(' ');
            return "hold " + p[0] + " " + p[1] + " 5\nwait 6\n";
        }

        /// <summary>
        /// Any letter other than U, D or L falls through to Right, so an unexpected letter still
        /// gives "key RightArrow".
        /// </summary>
        static string Arrow(char move) => "key " + (move == 'U' ? "Up" : move == 'D' ? "Down" : move == 'L' ? "Left" : "Right") + "Arrow\nwait 1.5\n";
        /// <summary>
        /// The move's index in "UDLR" picks the key from "WSAD", so L (index 2) gives "key A"; a
        /// letter outside UDLR gives index -1, and the indexer throws IndexOutOfRangeException
        /// while the script is being built.
        /// </summary>
        static string Wasd(char move) => "key " + "WSAD"["UDLR".IndexOf(move)] + "\nwait 1.5\n";
        /// <summary>
        /// Every swipe starts at 960 540; R ends at 1300 540, L at 600 540, U at 960 880, and any
        /// other letter, D included, at 960 200, so up means a larger y here.
        /// </summary>
        static string Swipe(char move) => "drag 960 540 " + (move == 'R' ? "1300 540" : move == 'L' ? "600 540" : move == 'U' ? "960 880" : "960 200") + " 0.3\nwait 1.5\n";

        /// <summary>Reads every narration line, then drags the photograph up into the diorama.</summary>
        static string ReadAndDeposit(int key) =>
            "wait 10\n" + string.Concat(Enumerable.Repeat("tap 960 540\nwait 3\n", int.Parse(Puzzles[key].Split(' ')[2]))) + "drag 960 540 960 1000 0.5\nwait 12\n";

        /// <summary>
        /// ContinueAt and the first test both rely on the new game having written this one profile
        /// file.
        /// </summary>
        static string SavePath(GameRun run) => Path.Combine(run.SaveDir, "save_Profile_1.json");

        /// <summary>Saves the new game's profile at the given diorama state, then continues it with the commands.</summary>
        static string ContinueAt(GameRun run, int state, string commands)
        {
            // This first session only produces a fresh profile; its output is dropped, and only
            // the continue session's text is returned.
            run.Play(NewGame);
            // The pattern matches any integer, negative ones included, but needs the exact spacing
            // after the colon; if the profile used other spacing, nothing would change and the
            // continue would resume wherever the new game left off. For example, state 9 turns the
            // saved value into 9.
            File.WriteAllText(SavePath(run), Regex.Replace(File.ReadAllText(SavePath(run)), "\"AlchemistLatestUnlocked\": -?\\d+", "\"AlchemistLatestUnlocked\": " + state));
            return run.Play("wait 3\nclick ContinueButton\nwait 15\n" + commands);
        }

        /// <summary>
        /// Each match takes the path under LiveDiorama/ up to the first space, plus the first
        /// SpriteRenderer(...) later on the same line (. does not cross a newline); a line with no
        /// SpriteRenderer yields nothing.
        /// </summary>
        static string[] DioramaSprites(string output) =>
            Regex.Matches(output, @"LiveDiorama/(\S+) .*?(SpriteRenderer\([^)]*\))").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToArray();

        /// <summary>
        /// Splits on '\n' only, so a line can keep a trailing '\r'; callers that compare exact text
        /// trim it.
        /// </summary>
        static string[] Lines(string output, string part) => output.Split('\n').Where(l => l.Contains(part)).ToArray();

        [Fact]
        public void NewGamePlaysAllThirteenPuzzlesToTheEnderAndAResumeRebuildsTheSameDioramaSilently()
        {
            using var run = new GameRun();
            var commands = new StringBuilder(NewGame);
            for (int key = 0; key < Puzzles.Length; key++)
            {
                // The LiveDiorama dump is taken before puzzle 13 is found, so it shows the diorama
                // after twelve solved puzzles, the same state the resume below loads from a
                // profile set to 12.
                if (key == 12) commands.Append("dump LiveDiorama\n");
                commands.Append(Find(key));
                // The first tutorial is dumped right after the first photo is found, before any
                // move.
                if (key == 0) commands.Append("dump AlchTutor1(Clone)\n");
                foreach (char move in Puzzles[key].Split(' ')[3])
                    commands.Append(key == 0 ? Swipe(move) : key == 1 ? Wasd(move) : Arrow(move));
                // For puzzle 1 only, a dump of the second tutorial is spliced in just before the
                // drag that deposits the photograph.
                commands.Append(ReadAndDeposit(key).Replace("drag", key == 0 ? "dump AlchTutor2(Clone)\ndrag" : "drag"));
            }
            string played = run.Play(commands + "wait 64\n");

            Assert.DoesNotContain("EXCEPTION", played);
            Assert.DoesNotContain("The diorama has no sprite named", played);
            Assert.Contains("AlchTutor1(Clone) (", played);
            Assert.Contains("AlchTutor2(Clone) (", played);
            // All thirteen puzzles are solved in turn, the linked 5-6 and 8-10 each taking their photographs before the diorama moves on.
            Assert.Equal(Enumerable.Range(1, 13).Select(i => "loading puzzle " + i), Lines(played, "loading puzzle ").Select(l => l.Trim()));
            // The happy track plays until puzzle 5 is solved, then the stinger and the bad track.
            int stinger = played.IndexOf("[audio] StingerAlchemist");
            // The range 0 to the stinger's index fails if the happy track is missing, and also if
            // the stinger is missing, because the range then ends at -1.
            Assert.InRange(played.IndexOf("[audio] AlchemistHappyTrack"), 0, stinger);
            // If both cues are missing, both indices are -1 and this check fails as well.
            Assert.True(played.IndexOf("[audio] AlchemistBadTrack") > stinger);
            Assert.Contains("[audio] ShouldHaveLetHerDie", played);
            Assert.Contains("[scene] MirrorRoom", played);
            JObject save = JObject.Parse(File.ReadAllText(SavePath(run)));
            // The string replacement below needs exactly this value of 99 in the file to put 12
            // back.
            Assert.Equal(99, (int)save["AlchemistLatestUnlocked"]);
            Assert.Equal(new[] { "Alch1", "Alch2" }, save["TutorialsDone"].ToObject<string[]>());

            // A profile saved at state 12 rebuilds the diorama as the played game left it, with only the music playing.
            File.WriteAllText(SavePath(run), File.ReadAllText(SavePath(run)).Replace("\"AlchemistLatestUnlocked\": 99", "\"AlchemistLatestUnlocked\": 12"));
            string resumed = run.Play("wait 3\nclick ContinueButton\nwait 15\ndump LiveDiorama\n");
            // Without this check, two empty arrays would pass the equality below.
            Assert.NotEmpty(DioramaSprites(played));
            Assert.Equal(DioramaSprites(played), DioramaSprites(resumed));
            // Substring starts at the diorama scene's load, so audio from the menu is not counted;
            // if "[scene] Diorama" is absent, IndexOf gives -1 and Substring throws.
            Assert.Equal(new[] { "[audio] AlchemistBadTrack" }, Lines(resumed.Substring(resumed.IndexOf("[scene] Diorama")), "[audio]"));
        }

        [Fact]
        public void ACleoDeathRollsTheBoardBackAndAGateStopsAPieceGoingAgainstIt()
        {
            // Each dump's text begins with "[dump] scene", so splitting on that phrase and
            // skipping the first piece leaves one entry per dump command, in order.
            string pieces = "dump CleoGridPiece(Clone)\ndump AlchemistGridPiece(Clone)\n";
            using (var run = new GameRun())
            {
                // Puzzle 10: Right slides Cleo onto a death tile while the Alchemist locks into his exit.
                string output = ContinueAt(run, 9, Find(9) + pieces + "key RightArrow\nwait 0.7\n" + pieces + "wait 3\n" + pieces);
                // Entries 0-1 come before the move, 2-3 after waiting 0.7, and 4-5 after a further
                // 3; only lines containing "| GridPiece" are kept.
                string[] dumps = output.Split("[dump] scene").Skip(1).Select(d => string.Join("\n", Lines(d, "| GridPiece"))).ToArray();
                Assert.NotEqual(dumps[0] + dumps[1], dumps[2] + dumps[3]);
                Assert.Contains("[audio] CleoScreamEcho", output);
                // The board after the longer wait matches the board before the move, which shows
                // the death rolled it back.
                Assert.Equal(dumps[0] + dumps[1], dumps[4] + dumps[5]);
            }
            using (var run = new GameRun())
            {
                // Puzzle 4: Right takes the Alchemist through the right-facing gate; Left stops him at it, a third of the way back.
                string output = ContinueAt(run, 3, Find(3) + "key RightArrow\nwait 1.5\nkey LeftArrow\nwait 1.5\ndump AlchemistGridPiece(Clone)\n");
                // Matches the exact coordinate text of the dump, so a change in its number
                // formatting also fails this check.
                Assert.Contains("AlchemistGridPiece(Clone) (-0.01, 2.25, 8)", output);
            }
        }

        [Fact]
        public void AnUndoRestoresTheBoardEndsThePipTutorialAndAMoveFromThereDropsTheLaterState()
        {
            using var run = new GameRun();
            string strip = "dump AlchHSS\n";
            // Puzzle 2: Up locks the Alchemist in before Cleo, which brings up the pip strip's tutorial.
            string output = ContinueAt(run, 1, Find(1) + "dump AlchemistGridPiece(Clone)\nkey UpArrow\nwait 2\ndump AlchTutor3(Clone)\n" + strip +
                "drag 960 240 1000 240 0.3\nwait 2\ndump AlchTutor3(Clone)\ndump AlchemistGridPiece(Clone)\nkey RightArrow\nwait 2\n" + strip);
            // The six dump commands give six entries: 0 the piece, 1 the tutorial, 2 the strip, 3
            // the tutorial after the drag, 4 the piece and 5 the strip.
            string[] dumps = output.Split("[dump] scene").Skip(1).ToArray();
            Assert.Contains("AlchTutor3(Clone) (", dumps[1]);
            Assert.Equal(2, Lines(dumps[2], "SnapshotPip(Clone)/PipImage").Length);
            Assert.Contains("[dump] no object AlchTutor3(Clone)", output);
            // The board after the drag on the strip equals the board before the Up move.
            Assert.Equal(Lines(dumps[0], "| GridPiece"), Lines(dumps[4], "| GridPiece"));
            Assert.Contains("HorizontalScrollSnap(page 1)", dumps[5]);
            // After the Right move, the strip is on page 1 and still shows two pips, not three.
            Assert.Equal(2, Lines(dumps[5], "SnapshotPip(Clone)/PipImage").Length);
            Assert.Contains("Alch3", JObject.Parse(File.ReadAllText(SavePath(run)))["TutorialsDone"].ToObject<string[]>());
        }

        [Fact]
        public void WithTutorialsOffInTheSettingsPuzzleOneShowsNoHint()
        {
            using var run = new GameRun();
            // The setting is changed after the new game has started and before the first photo is
            // found.
            string output = run.Play(NewGame + "key Escape\nclick GameplayButton\nclick TutorialToggle\nclick OKButton\nwait 1\n" + Find(0) + "wait 5\ndump AlchTutor1(Clone)\n");
            Assert.Contains("loading puzzle 1", output);
            Assert.Contains("[dump] no object AlchTutor1(Clone)", output);
        }

        [Fact]
        public void AnArrowKeyPressedWhileSearchingLeavesTheFirstPuzzlePlayable()
        {
            using var run = new GameRun();
            // The first arrow press comes before Find(0), while the photo is still being searched
            // for; puzzle 1's R, D, L then follow as arrow keys.
            string output = run.Play(NewGame + "key RightArrow\nwait 1\n" + Find(0) + "key RightArrow\nwait 1.5\nkey DownArrow\nwait 1.5\nkey LeftArrow\nwait 6\n");
            Assert.DoesNotContain("EXCEPTION", output);
            Assert.Contains("GameState PuzzleSolving -> ReadingNarration", output);
        }
    }
}
