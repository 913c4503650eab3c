using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void BootsToTheMainMenuWithTheStarterPackOpen()
        {
            var host = TestHost.Boot();
            string screen = host.Show();
            Assert.Contains("panel: MainPanel", screen);
            Assert.Contains("panel: BeginnerPackPanel", screen);
            Assert.Contains("GoldText: 0", screen);
            Assert.Contains("LevelText: Level 1", screen);

            host.Press("UIManager.PressedBackBtnBeginnerPack");
            Assert.DoesNotContain("BeginnerPackPanel", host.Show());
        }
    }
}
