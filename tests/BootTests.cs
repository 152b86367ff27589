/*
 * Boots a fresh game, waits three seconds and dumps the scene, then checks the printed log for the
 * menu scene, its music and its buttons.
 */
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void DesktopBootReachesTheMainMenuAndAFreshProfileHidesContinue()
        {
            using var run = new GameRun();
            string output = run.Play("wait 3\ndump\n");
            Assert.Contains("[scene] MainMenu", output);
            Assert.Contains("[audio] MenuTheme", output);
            // The trailing space matches this path as a whole name, not as the start of a longer
            // one.
            Assert.Contains("MainCameraCanvas/NewButton ", output);
            Assert.DoesNotContain("MainCameraCanvas/ContinueButton", output);
            Assert.DoesNotContain("EXCEPTION", output);
        }
    }
}
