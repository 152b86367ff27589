/*
 * Plays the Alchemist diorama through typed host commands and checks the log and the save file.
 * One run goes from New Game through finding, solving and narrating puzzle one to the deposit
 * swipe. Another edits the save to resume at puzzle two and compares piece positions around a
 * blocked move. A third checks that the pause popup freezes game time.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class DioramaLoopTests
    {
        [Fact]
        public void NewGameFindSolveReadAndDepositMovesTheAlchemistDioramaToPuzzleTwo()
        {
            using var run = new GameRun();
            string output = run.Play(
                "wait 3\nclick NewButton\nwait 15\n" +
                "hold 960 540 4\nwait 6\n" +                                          // find puzzle 1's photo (screen centre)
                "key RightArrow\nwait 1.5\nkey DownArrow\nwait 1.5\nkey LeftArrow\n" + // solve it
                "wait 11\ntap 960 540\nwait 3\ntap 960 540\n" +                         // both narration lines
                "drag 960 540 960 1000 0.5\nwait 7\nstate\nhold 640 108 1\ndump RiddleText\n");
            Assert.Contains("GameState PuzzleSolving -> ReadingNarration", output);
            Assert.Contains("[audio] IMakeMyLiving_02", output);
            // Line endings are normalised first because the two state lines must appear back to
            // back.
            Assert.Contains("[state] game state SearchingForPhotograph\n[state] diorama Alchemist, puzzle key 1", output.Replace("\r", ""));
            Assert.Contains("TextMeshProUGUI(\"Cleo and Tiggy\"", output);
            Assert.DoesNotContain("EXCEPTION", output);
            // The profile save is in the run's own folder, because Play points the data directory
            // there.
            var save = JObject.Parse(File.ReadAllText(Path.Combine(run.SaveDir, "save_Profile_1.json")));
            Assert.Equal(1, (int)save["AlchemistLatestUnlocked"]);
        }

        /// <summary>
        /// Keeps only the dumped piece-sprite lines, so comparing two such arrays shows whether any
        /// piece moved.
        /// </summary>
        static string[] Pieces(string output) => System.Array.FindAll(output.Split('\n'), l => l.Contains("GridPiece(Clone)/PieceSprite "));

        [Fact]
        public void ContinueResumesAtPuzzleTwoWhereAMoveIntoAWallLeavesThePiecesWhereTheyWere()
        {
            using var run = new GameRun();
            run.Play("wait 3\nclick NewButton\nwait 15\n");
            string file = Path.Combine(run.SaveDir, "save_Profile_1.json");
            // Setting the counter from 0 to 1 lets Continue open puzzle key 1, the second puzzle;
            // the Replace needs this exact text, with one space after the colon.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"AlchemistLatestUnlocked\": 0", "\"AlchemistLatestUnlocked\": 1"));
            string pieces = "dump CleoGridPiece(Clone)/PieceSprite\ndump AlchemistGridPiece(Clone)/PieceSprite\n";
            string output = run.Play("wait 3\nclick ContinueButton\nwait 15\nstate\nhold 640 108 5\nwait 6\nkey DownArrow\nwait 1.5\n" + pieces);
            Assert.Contains("[state] diorama Alchemist, puzzle key 1", output);
            string[] before = Pieces(output);
            // More keeps the same game running, so the second DownArrow starts from where the
            // first one left the pieces.
            string after = run.More("key DownArrow\nwait 1.5\n" + pieces);
            Assert.Contains("[audio] WallHit", after);
            Assert.Equal(before, Pieces(after));
        }

        [Fact]
        public void EscapeInTheDioramaFreezesGameTimeUntilOk()
        {
            using var run = new GameRun();
            string output = run.Play("wait 3\nclick NewButton\nwait 15\nkey Escape\nwait 2\ndump GameStateController\nwait 2\ndump GameStateController\nclick OKButton\nwait 2\ndump GameStateController\n");
            // The first two dumps are taken while the popup is open and must match; the third,
            // after OK, must differ.
            string[] times = System.Array.FindAll(output.Split('\n'), l => l.StartsWith("[dump]"));
            Assert.Equal(times[0], times[1]);
            Assert.NotEqual(times[1], times[2]);
        }
    }
}
