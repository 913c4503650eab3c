/*
 * Checks the first launch and the boot scene. A fresh TestHost.Boot lands on the main menu with
 * the starter pack panel over it, and Back closes that panel. Loading scene 0 again keeps the one
 * existing GameController, and a relaunch shows the gold and level that were written to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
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

        [Fact]
        public void TheBootSceneAgainOrANewLaunchKeepsTheSavedProgress()
        {
            var host = TestHost.Menu();
            GameController controller = GameController.instance;
            PlayerPrefs.SetInt("Gold", 500);
            PlayerPrefs.SetInt("Level", 5);
            // Read before the reload, so the comparison below shows that the second boot does not
            // rewrite this key.
            int list = PlayerPrefs.GetInt("IndexBlackList");

            // The boot scene loaded again: its second controller goes before it reads the prefs.
            SceneManager.LoadScene(0);
            host.Wait(2);
            Assert.Same(controller, GameController.instance);
            Assert.Single(Object.FindObjectsOfType<GameController>());
            Assert.Equal(list, PlayerPrefs.GetInt("IndexBlackList"));

            // The relaunch must show the 500 gold and level 5 set above, so these values can only
            // come from the saved prefs.
            host.Relaunch();
            string screen = host.Show();
            Assert.Contains("GoldText: 500", screen);
            Assert.Contains("LevelText: Level 5", screen);
        }
    }
}
