/*
 * Plays the Preventer story's spell boards by building drag gestures from two tables. Layout gives
 * each board's casters and the spell count of each caster, and Solutions lists the casts that
 * solve it. Drag turns a caster, a spell and a steer offset into screen coordinates on the scroll,
 * Cast adds a settle wait, and Solve chains one board's casts. StartAt and the Mana, Ices and Save
 * helpers read state for tests that cover the tutorials, block pooling, mana and undo, the finale
 * as the choice's winner, and a full play-through to the final choice.
 */
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class PreventerTests
    {
        static readonly string DebugPanel = "wait 3\nclick OptionsButton\nwait 1\n" + string.Concat(Enumerable.Repeat("click SoundButton\n", 10)) + "click OKButton\nwait 1\n";
        static readonly string DebugPreventer = DebugPanel + "click DebugPreventerButton\nwait 15\n";
        /// <summary>
        /// Holding the centre for 4 seconds, then waiting 6, comes before the casts on every board
        /// here.
        /// </summary>
        const string FindPhoto = "hold 960 540 4\nwait 6\n";
        /// <summary>
        /// A short swipe across the bottom strip pages back one step. The undo test checks that
        /// this restores the board and the mana.
        /// </summary>
        const string Undo = "drag 960 970 1000 970 0.3\nwait 2\n";

        // Spells per caster on each board (key = puzzle index - 1), as the levels define them.
        static readonly int[][] Layout =
        {
            new[] { 1 }, new[] { 2 }, new[] { 1 }, new[] { 1 }, new[] { 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1 },
            new[] { 1 }, new[] { 2 }, new[] { 1 }, new[] { 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1, 1, 1 },
            new[] { 1 }, new[] { 1 }, new[] { 1, 1 },
        };

        // Each board's solution: caster, spell, and the cells the ghost block is steered right and up from where it appears.
        static readonly int[][][] Solutions =
        {
            new[] { new[] { 0, 0, 0, 1 } },
            new[] { new[] { 0, 0, -1, 0 } },
            new[] { new[] { 0, 0, 0, 0 } },
            new[] { new[] { 0, 0, -1, 0 }, new[] { 0, 0, -1, 0 } },
            new[] { new[] { 0, 0, -1, 1 } },
            new[] { new[] { 0, 0, 0, 0 } },
            new[] { new[] { 0, 0, 1, 0 }, new[] { 1, 0, -1, 1 } },
            new[] { new[] { 0, 0, 1, 0 } },
            Enumerable.Repeat(new[] { 0, 0, 0, 4 }, 4).Concat(Enumerable.Repeat(new[] { 0, 0, -1, 4 }, 5)).Append(new[] { 0, 0, 1, 4 }).ToArray(),
            new[] { new[] { 0, 0, -1, 2 } },
            new[] { new[] { 0, 0, 1, 1 }, new[] { 0, 1, 1, 0 } },
            new[] { new[] { 0, 0, 0, 0 }, new[] { 0, 0, 2, 0 } },
            new[] { new[] { 0, 0, -1, 2 }, new[] { 0, 0, 1, 2 }, new[] { 0, 0, 0, 3 } },
            new[] { new[] { 0, 0, 1, 1 }, new[] { 0, 0, 3, 0 }, new[] { 1, 0, -3, 1 } },
            new[] { new[] { 0, 0, 1, 0 }, new[] { 1, 0, 1, 2 } },
            new[] { new[] { 0, 0, -1, 0 }, new[] { 1, 0, 1, 0 }, new[] { 2, 0, 1, 0 } },
            new[] { new[] { 0, 0, 1, 0 } },
            new[] { new[] { 0, 0, 2, 3 } },
            new[] { new[] { 0, 0, -1, 0 }, new[] { 1, 0, -1, 0 } },
        };

        /// <summary>A drag from the spell's button on the scroll below the board, steering the ghost block one cell per 100 px
        /// (across, then up) before the release; with no steering it wiggles to aim at the cell where it appeared.</summary>
        static string Cast(int key, int caster, int spell, int right, int up) => Drag(key, caster, spell, right, up) + "wait 5\n";

        /// <summary>
        /// Finds the spell button's x in world units, then converts it to pixels at 108 per unit
        /// around 960. For example, key 0 has one caster with one spell: x = 0.01 - 1 + 0.40 =
        /// -0.59, so sx = round(960 - 63.72) = 896.
        /// </summary>
        static string Drag(int key, int caster, int spell, int right, int up)
        {
            int[] casters = Layout[key];
            // Base offset is -1 for one caster and -2.3 for more, plus 2.7 per caster index. Key
            // 15 is shifted a further -1.01.
            double x = 0.01 + (casters.Length == 1 ? -1 : -2.3) + (key == 15 ? -1.01 : 0) + 2.7 * caster;
            // A single-spell caster's button is at +0.40. Otherwise buttons start at +0.25 and
            // step 0.33, so key 1, spell 1 gives x = -0.41 and sx = 916.
            x += casters[caster] == 1 ? 0.40 : 0.25 + 0.33 * spell;
            int sx = (int)System.Math.Round(960 + 108 * x), sy = 107;
            var drag = new StringBuilder("drag " + sx + " " + sy);
            // With no steering, the drag is only a 20 px nudge over 0.2 seconds.
            if (right == 0 && up == 0) return drag + " " + sx + " " + (sy + 20) + " 0.2\n";
            // The path goes across first, then up from the shifted x, at 100 px per cell. Cast(1,
            // 0, 1, -1, 0) drags from 916 107 to 816 107.
            if (right != 0) drag.Append(" " + (sx + 100 * right) + " " + sy);
            if (up != 0) drag.Append(" " + (sx + 100 * right) + " " + (sy + 100 * up));
            // A two-leg drag takes 0.6 seconds and a one-leg drag 0.3.
            return drag + (right != 0 && up != 0 ? " 0.6\n" : " 0.3\n");
        }

        /// <summary>
        /// Each Solutions row is caster, spell, right, up, cast in order. Key 8's ten rows come
        /// from Enumerable.Repeat.
        /// </summary>
        static string Solve(int key) => string.Concat(Solutions[key].Select(m => Cast(key, m[0], m[1], m[2], m[3])));

        /// <summary>Starts the Preventer from a profile saved at a diorama state, at its puzzle.</summary>
        static string StartAt(GameRun run, int state)
        {
            // Creates the Preventer profile through the debug button, raises its progress from 0
            // to the given state by text replace, then starts again and continues to that board.
            // Single throws unless there is exactly one save.
            run.Play(DebugPreventer);
            string file = Directory.GetFiles(run.SaveDir, "save_*.json").Single();
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"PreventerLatestUnlocked\": 0", "\"PreventerLatestUnlocked\": " + state));
            return run.Play("wait 3\nclick ContinueButton\nwait 15\n" + FindPhoto);
        }

        static string[] Lines(string output, string part) => output.Split('\n').Where(l => l.Contains(part)).ToArray();
        /// <summary>
        /// Counts the dumped mana sprites on the caster scroll.
        /// </summary>
        static int Mana(string output) => Lines(output, "PreventerMagicScrollCaster(Clone)/BasicSprite(Clone) ").Length;
        /// <summary>
        /// Counts ice-block renderer lines whose path is a board block under New Game Object.
        /// </summary>
        static int Ices(string output) => Lines(output, "SpriteRenderer(PreventerIceBlock").Count(l => l.Contains("New Game Object/PreventerBlock-"));
        static JObject Save(GameRun run) => JObject.Parse(File.ReadAllText(Directory.GetFiles(run.SaveDir, "save_*.json").Single()));

        [Fact]
        public void TheFirstPuzzleShowsTheDragTutorialUntilAValidDrop()
        {
            using var run = new GameRun();
            // The tutorial is dumped right after a first drag with no wait, and Solve(0) then
            // completes the board and records Prev1.
            string output = run.Play(DebugPreventer + FindPhoto + Drag(0, 0, 0, 1, 0) + "dump PreventerTutorial1(Clone)\n" + Solve(0) + "wait 3\n");
            Assert.Contains("PreventerTutorial1(Clone)/Finger", output);
            Assert.Contains("winner", output);
            Assert.Contains("Prev1", Save(run)["TutorialsDone"].ToString());
        }

        [Fact]
        public void ASquareMatchAndARescueReturnEachBlockToThePoolOnce()
        {
            using var run = new GameRun();
            // The debug run sets up the controller. The test then swaps in its own definition
            // before More shows the board.
            run.Play(DebugPreventer);
            // A rock dropped on (1,1) closes a square of four rocks under a civilian: two of its blocks reach (0,0) in one pass.
            var square = new PreventerPuzzleDefinition { PuzzleIndex = 3, RealPhotoSpriteName = "Photo" };
            square.NarrationTexts.Add("Line");
            square.NarrationClips.Add("Clip");
            square.GridTiles[0, 0] = square.GridTiles[1, 0] = square.GridTiles[0, 1] = PreventerTileType.Rock;
            square.GridTiles[0, 2] = PreventerTileType.Civilan1;
            square.Casters.Add(new CasterDefinition { id = "Jewel", Mana = 1, Spells = { new CasterSpellDefinition { SpellType = PreventerTileType.Rock, ManaCost = 1 } } });
            PreventerPuzzleController.Get().CurrentPuzzleDefinition = square;
            // Cast with key 0 uses a one-caster, one-spell layout, which matches the single caster
            // defined here.
            string output = run.More(FindPhoto + Cast(0, 0, 0, -1, 1) + "wait 1\n");
            Assert.Contains("winner", output);
            // The pool starts with 30: the board's four blocks, the ghost, and the rescued civilian are all back, once each.
            Assert.Equal(30, PreventerBlockPool.Get().ThePool.Count);
        }

        [Fact]
        public void ACastWithTooLittleManaIsRefusedAndPagingBackTheUndoStripRestoresTheBoardAndMana()
        {
            using var run = new GameRun();
            StartAt(run, 1);
            const string look = "dump PreventerPuzzleController\n";
            // On key 1, spell 1 leaves one mana and two ice blocks.
            string ice = run.More(Cast(1, 0, 1, -1, 0) + look);
            Assert.Equal(1, Mana(ice));
            Assert.Equal(2, Ices(ice));
            // Spell 0 with one mana left is refused: no targetter validity log, and the mana stays
            // 1.
            string refused = run.More(Cast(1, 0, 0, 1, 0) + look);
            Assert.DoesNotContain("targetter validity", refused);
            Assert.Equal(1, Mana(refused));
            // Paging back plays Rewinder and returns the board to 2 mana and 1 ice block.
            string undone = run.More(Undo + look);
            Assert.Contains("[audio] Rewinder", undone);
            Assert.Equal(2, Mana(undone));
            Assert.Equal(1, Ices(undone));

            // Spending the last mana without a win shows the undo hint; paging back completes it.
            string spent = run.More(Cast(1, 0, 0, -2, 0) + "dump PreventerTutorial2(Clone)\n");
            Assert.Contains("PreventerTutorial2(Clone)/Finger", spent);
            run.More(Undo);
            Assert.Contains("Prev2", Save(run)["TutorialsDone"].ToString());
            // From the restored board, Solve(1) still wins.
            Assert.Contains("winner", run.More(Solve(1)));
        }

        [Fact]
        public void AsTheChoicesWinnerThePreventerWinsItsThreeFinaleBoardsInTheMirrorRoomThenItsCreditsAndPopupReturnToTheRoom()
        {
            using var run = new GameRun();
            // Three rounds won by the Preventer (the stepper's right column), then keys 16 to 18 solved as the diorama's boards are.
            string output = run.Play(DebugPanel + "click DebugChoice\nwait 4\ntapw 6 -2.5\nwait 8\ntapw 6 -1.5\nwait 8\ntapw 6 -0.5\nwait 20\n" +
                string.Concat(Enumerable.Range(16, 3).Select(key => Solve(key) + "wait 6\n")) +
                "wait 54\ndump LiveDiorama/CellBG@53\nwait 175\ndump EndgameAlert(Clone)/SavedID\nclick DismissButton\nwait 5\ndump PreventerSlot\n");
            // One winner line per finale board, and one FlashNoProcess cue for each.
            Assert.Equal(3, output.Split('\n').Count(l => l.Trim() == "winner"));
            Assert.Equal(3, output.Split('\n').Count(l => l.Trim() == "[audio] FlashNoProcess"));
            Assert.Contains("[audio] Preventer61IShouldHaveConfessed", output);
            Assert.Contains("Loaded the Preventer diorama", output);
            Assert.Contains("SpriteRenderer(CellBG@53 a=1)", output);
            Assert.Contains("TextMeshProUGUI(\"The Preventer\"", output);
            Assert.EndsWith("BoxCollider2D", output.Split('\n').First(l => l.StartsWith("PreventerSlot (")).TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
            // FullCompletion is written to the debug template's save, the profile DebugChoice
            // plays.
            Assert.True((bool)JObject.Parse(File.ReadAllText(Path.Combine(run.SaveDir, "save_Debug_Preventer_Complete.json")))["FullCompletion"]);
        }

        [Fact]
        public void TheStoryPlaysFromTheDebugTemplateThroughEveryPuzzleAndTransitionToTheEnderAndItsReturnGoesOnToTheFinalChoice()
        {
            using var run = new GameRun();
            var commands = new StringBuilder(DebugPreventer);
            // Keys 0 to 15 are the story's boards, played in order.
            for (int key = 0; key < 16; key++)
            {
                // Find the photo, cast the solution, then wait 11 for the win to play out.
                commands.Append(FindPhoto + Solve(key) + "wait 11\n");
                // Narration taps: two at 3-second gaps, or six at 6-second gaps after key 7.
                for (int line = 0; line < (key == 7 ? 6 : 2); line++) commands.Append("tap 960 540\nwait " + (key == 7 ? 6 : 3) + "\n");
                // A downward swipe finishes the board, then the diorama state is printed, which
                // should name keys 1 to 15.
                commands.Append("drag 960 540 960 1000 0.5\nwait 12\nstate\n");
            }
            string output = run.Play(commands + "wait 26\ndump LiveDiorama/Podium@12\ndump LiveDiorama/Jewel@12d\ndump StandardFinishMirrorToken\n" +
                "wait 40\ndump PreventerStatue\ndump QuestionText\n");
            Assert.DoesNotContain("EXCEPTION", output);
            // An exact line match, with no trim: sixteen wins, one per key.
            Assert.Equal(16, output.Split('\n').Count(l => l == "winner"));
            Assert.Contains("allfire", output);
            for (int key = 1; key <= 15; key++) Assert.Contains("[state] diorama Preventer, puzzle key " + key + "\n", output.Replace("\r", ""));
            Assert.Contains("[audio] PreventerHappyTrack", output);
            Assert.Contains("[audio] PreventerBadTrack", output);
            Assert.Contains("SpriteRenderer(Podium@12 a=1) |", output);
            Assert.Contains("SpriteRenderer(Jewel@12d a=1) |", output);
            Assert.Contains("StandardFinishMirrorToken (", output);
            // The mirror room takes the token of the last story: its statue beams in, then the stepper's first round.
            Assert.Contains("[scene] MirrorRoom", output);
            Assert.Contains("[audio] BeamAppear", output);
            Assert.Contains("PreventerStatue (6, -2.5, 0)", output);
            Assert.Contains("TextMeshPro(\"x_choice_0\"", output);
            var save = JObject.Parse(File.ReadAllText(Directory.GetFiles(run.SaveDir, "save_*.json").Single()));
            // After the return to the room, the save records Preventer progress as 99.
            Assert.Equal(99, (int)save["PreventerLatestUnlocked"]);
        }
    }
}
