using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class MirrorRoomTests
    {
        // The viewfinder's touch columns over the slots (see host/MirrorRoomScene.cs): Alchemist 320, Athlete 640, Jailer 960.
        const string OnAlchemist = "320 405", OnAthlete = "640 405", OnJailer = "960 405";

        static void Profile(GameRun run, int alchemist, int athlete = -1, bool full = false)
        {
            File.WriteAllText(Path.Combine(run.SaveDir, "save_Profile_1.json"),
                "{\"id\":\"Profile_1\",\"FriendlyName\":\"Profile 1\",\"AlchemistLatestUnlocked\":" + alchemist + ",\"AthleteLatestUnlocked\":" + athlete +
                ",\"JailerLatestUnlocked\":-1,\"JournalistLatestUnlocked\":-1,\"PreventerLatestUnlocked\":-1,\"FullCompletion\":" + (full ? "true" : "false") +
                ",\"FinalChoices\":[],\"TutorialsDone\":[],\"LastSaved\":1}");
        }

        static string Line(string output, string start) => output.Split('\n').First(l => l.StartsWith(start));

        [Fact]
        public void ContinueAfterTheAlchemistShowsItsStatueAndOnlyTheAthleteCanBePicked()
        {
            using var run = new GameRun();
            Profile(run, 99);
            string output = run.Play("wait 3\nclick ContinueButton\nwait 12\nstate\ndump AlchemistSlot\ndump AthleteSlot\ndump JailerSlot\n" +
                                     "hold " + OnAlchemist + " 4\nhold " + OnJailer + " 4\nwait 1\n");
            Assert.Contains("[state] scene MirrorRoom", output);
            Assert.Contains("AlchemistSlot/AlchemistStatue (-2.77, -1, 0) px(661, 432) | SpriteRenderer(AlchemistStatue a=1)\n", output.Replace("\r", ""));
            Assert.Contains("AthleteSlot/AthleteHologram (-1.6, -1, 0) px(787, 432) | SpriteRenderer(AthleteHologram a=1)\n", output.Replace("\r", ""));
            Assert.Contains("JailerSlot/JailerHologram (0, -1, 0) px(960, 432) | SpriteRenderer(JailerHologram a=1 off)", output);
            Assert.DoesNotContain("[audio] ShutterTrack", output);

            output = run.More("hold " + OnAthlete + " 4\nwait 2\ndump TaleText\nwait 8\n");
            Assert.Contains("[audio] ShutterTrack", output);
            Assert.Contains("TextMeshPro(\"The Athlete's Tale\"", output);
            Assert.Contains("[scene] Diorama", output);
        }

        [Fact]
        public void AfterFullCompletionAFinishedStoryIsPickedAgainAndEscapeOpensTheSettings()
        {
            using var run = new GameRun();
            Profile(run, 99, 99, true);
            string output = run.Play("wait 3\nclick ContinueButton\nwait 12\nkey Escape\nwait 1\ndump SettingsMenu(Clone)/OKButton\nclick OKButton\nwait 1\n" +
                                     "hold " + OnAlchemist + " 4\nwait 12\nstate\n");
            Assert.Contains("UnblurredCameraCanvas/SettingsMenu(Clone)/OKButton", output);
            Assert.Contains("[state] diorama Alchemist, puzzle key 0", output);
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void FinishingTheAlchemistRevealsItsPoemLineBeamsInItsStatueAndUnlocksTheAthlete()
        {
            using var run = new GameRun();
            Profile(run, 12);
            string keys = string.Concat("Down Up Left Up Right Down Left".Split(' ').Select(k => "key " + k + "Arrow\nwait 1.5\n"));
            string output = run.Play("wait 3\nclick ContinueButton\nwait 15\nhold 1013 471 4\nwait 5\n" + keys + "wait 8\n" +   // the last puzzle
                                     "tap 960 540\nwait 1\ntap 960 540\ndrag 960 540 960 1000 0.5\nwait 64\nstate\n" +            // narration, deposit, ending
                                     "wait 7\ndump PoemText\nwait 8\ndump AlchemistSlot\nwait 8\ndump AlchemistSlot\ndump AthleteSlot\n");
            Assert.Contains("[state] scene MirrorRoom", output);
            Assert.Contains("TextMeshPro(\"<#FFFFFFFF>x_poem 1<#00000000>\nx_poem 2", output.Replace("\r", ""));
            string[] alchemist = output.Split('\n').Where(l => l.StartsWith("AlchemistSlot (")).ToArray();
            Assert.Contains("Animator(", alchemist[0]);
            Assert.DoesNotContain("Animator( off)", alchemist[0]);
            Assert.Contains("Animator( off)", alchemist[1]);
            Assert.Contains("AlchemistSlot/AlchemistStatue (-2.77, -1, 0) px(661, 432) | SpriteRenderer(AlchemistStatue a=1)\n", output.Replace("\r", ""));
            Assert.EndsWith("BoxCollider2D", Line(output, "AthleteSlot (").TrimEnd());
            Assert.DoesNotContain("EXCEPTION", output);
        }

        [Fact]
        public void AllStoriesCompleteGoesToTheChoiceWhereTheWebcamViewFallsBack()
        {
            using var run = new GameRun();
            string unlock = "wait 3\nclick OptionsButton\nwait 1\n" + string.Concat(Enumerable.Repeat("click SoundButton\n", 10)) + "click OKButton\nwait 1\n";
            string output = run.Play(unlock + "click DebugChoice\nwait 10\ndump WebcamQuad\ndump QuestionText\n");
            Assert.Contains("[scene] MirrorRoom", output);
            Assert.Contains("Camera permission denied", output);
            Assert.Contains("all options failed, falling back to default", output);
            Assert.Contains("WebcamQuad (0, 0.7, 15)", output);
            Assert.Contains("TextMeshPro(\"x_choice_0\"", output);
        }
    }
}
