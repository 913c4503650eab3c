/*
 * Tests the character shop by booting the host, setting gold and diamonds, and opening the shop
 * from the main menu. The list is moved with touch drags and the shop handlers are pressed by
 * name. Results are checked on the screen text, on GameController and UpgradeManager, and in
 * PlayerPrefs. Some tests then start a round to confirm that an equipped skin or an upgrade
 * reaches the player's bow damage and hp. StoreStandIn.StorePays decides whether a real-money
 * purchase succeeds.
 */
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The character shop: browsing the list by dragging, buying, equipping and upgrading a skin.
    /// </summary>
    public class ShopTests
    {
        // The list stands at screen y 307; one character is 400 reference pixels (267 screen pixels) from the next.
        const string DragToNext = "touch 500 307 200 307 10";
        /// <summary>
        /// The same drag run the other way moves the list back by one character.
        /// </summary>
        const string DragToPrevious = "touch 200 307 500 307 10";

        static GameHost OpenShop(int gold = 0, int diamond = 0)
        {
            GameHost host = TestHost.Boot();
            host.Press("UIManager.PressedBackBtnBeginnerPack");
            GameController.instance.gold = gold;
            GameController.instance.diamond = diamond;
            Assert.Equal("", host.Press("UIManager.PressedShopBtnMainPanel"));
            host.Wait(1);
            return host;
        }

        /// <summary>
        /// The shop component is fetched again on every access.
        /// </summary>
        static ShopUIController Shop
        {
            get { return UIManager.instance.shopPanel.GetComponent<ShopUIController>(); }
        }

        static PlayerController StartRound(GameHost host)
        {
            // Goes back to the menu, starts a round and waits 3 s. The player is then found by
            // type in the scene.
            host.Run("press UIManager.PressedBackBtnShopPanel", "wait 1", "press UIManager.PressedTapToPlayMainPanel", "wait 3");
            return Object.FindObjectOfType<PlayerController>();
        }

        [Fact]
        public void DraggingTheListCentresTheNearestCharacterAndShowsIt()
        {
            GameHost host = OpenShop();
            string screen = host.Show();
            // The shop opens on the Archer, which is already equipped.
            Assert.Contains("SkinNameText: Archer", screen);
            Assert.Contains("EquipText: Equipped", screen);

            screen = host.Run(DragToNext, "wait 0.5", "show");
            Assert.Contains("SkinNameText: Hunter", screen);
            Assert.Contains("CostByGoldText: 1500", screen);
            // Hunter is locked, so its cost is shown and no equip text appears.
            Assert.DoesNotContain("EquipText", screen);
            // After the drag, the centred character sits at x = 0.
            Assert.Equal(0f, Shop.curChar.transform.position.x, 3);

            Assert.Contains("SkinNameText: Archer", host.Run(DragToPrevious, "wait 0.5", "show"));
        }

        [Fact]
        public void BuyingWithGoldUnlocksTheSkin()
        {
            GameHost host = OpenShop(gold: 1600);
            host.Run(DragToNext, "press ShopUIController.PressedBuyByGoldBtn", "wait 1");

            Assert.Contains(1, GameController.instance.skinUnLock);
            Assert.Contains(1, PlayerPrefsX.GetIntArray("SkinUnlocked"));
            // 1600 gold minus Hunter's price of 1500 leaves 100.
            Assert.Equal(100, GameController.instance.gold);
            string screen = host.Show();
            Assert.Contains("GoldText: 100", screen);
            Assert.Contains("EquipText: Equip", screen);
            Assert.DoesNotContain("CostByGoldText", screen);
        }

        [Fact]
        public void EquippingMakesTheSkinTheOneARoundUses()
        {
            GameHost host = OpenShop();
            // Skin 1 is unlocked directly, and the shop is left and reopened before dragging to
            // it.
            GameController.instance.skinUnLock.Add(1);
            host.Run("press UIManager.PressedBackBtnShopPanel", "wait 1", "press UIManager.PressedShopBtnMainPanel", "wait 1", DragToNext);
            host.Press("ShopUIController.PressedEquipBtn");

            Assert.Equal(1, PlayerPrefs.GetInt("CurSkin"));
            Assert.Contains("EquipText: Equipped", host.Show());
            // The playing marker moves from the Archer to skin 1.
            Assert.True(Shop.superScrollView.characterUIs[1].isPlaying.activeSelf);
            Assert.False(Shop.superScrollView.characterUIs[0].isPlaying.activeSelf);
            // A round started with skin 1 equipped uses a bow damage of 1.8.
            Assert.Equal(1.8f, StartRound(host).bow.damage, 3);
        }

        [Fact]
        public void UpgradesRaiseTheRoundsDamageAndHealth()
        {
            // Two diamonds pay for one damage upgrade and one health upgrade, at one diamond each.
            GameHost host = OpenShop(diamond: 2);
            host.Run("press ShopUIController.PressedUpgradeDamageBtn", "wait 1", "press ShopUIController.PressedUpgradeHealthBtn", "wait 1");

            string screen = host.Show();
            Assert.Contains("DamageText: 1.95", screen);
            Assert.Contains("DamageLevelText: 1/6", screen);
            Assert.Contains("HealthText: 10", screen);
            Assert.Contains("HealthLevelText: 1/6", screen);
            Assert.Contains("DiamondText: 0", screen);
            Assert.Equal(1, PlayerPrefs.GetInt("UpgradeDamageMisson"));
            Assert.Equal(1, PlayerPrefs.GetInt("UpgradeHealth"));
            // The health upgrade was pressed last, so its animation is the one playing.
            Assert.Equal("health_upgrade", Shop.skeletonUIController.skeletonAnimation.state.GetCurrent(0).Animation.Name);

            PlayerController player = StartRound(host);
            Assert.Equal(10f, player.hp);
            Assert.Equal(1.95f, player.bow.damage, 3);
        }

        [Fact]
        public void TooLittleGoldOrDiamondsOpensThePurchaseShopAndChangesNothing()
        {
            // 1499 gold is one short of Hunter's price of 1500.
            GameHost host = OpenShop(gold: 1499);
            host.Run(DragToNext, "press ShopUIController.PressedBuyByGoldBtn");
            Assert.True(UIManager.instance.shopPurchasePanel.activeSelf);
            Assert.True(UIManager.instance.shopPurchasePanel.GetComponent<ShopPurchase>().boardCoin.activeSelf);
            Assert.DoesNotContain(1, GameController.instance.skinUnLock);
            Assert.Equal(1499, GameController.instance.gold);

            // With no diamonds, the damage upgrade opens the purchase shop on its diamond board
            // instead.
            host.Run("press ShopPurchase.PressedBackBtn", DragToPrevious, "press ShopUIController.PressedUpgradeDamageBtn");
            Assert.True(UIManager.instance.shopPurchasePanel.GetComponent<ShopPurchase>().boardDiamond.activeSelf);
            Assert.Equal(0, UpgradeManager.instance.bowLevel[0]);
            Assert.Equal(0, PlayerPrefs.GetInt("UpgradeDamage"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AMoneyPurchaseUnlocksOnlyWhenTheStorePays(bool storePays)
        {
            GameHost host = OpenShop();
            StoreStandIn.StorePays = storePays;
            // Two drags reach skin ID 2, which is sold for money.
            host.Run(DragToNext, DragToNext, "wait 0.5");
            Assert.Equal(2, Shop.curChar.ID);
            Assert.Contains("CostByMoneyText: $2", host.Show());

            host.Press("ShopUIController.PressedBuyByMoneyBtn");
            Assert.Equal(storePays, GameController.instance.skinUnLock.Contains(2));
            Assert.Equal(storePays, host.Show().Contains("EquipText: Equip"));
        }

        [Theory]
        [InlineData("PressedUpgradeDamageBtn")]
        [InlineData("PressedUpgradeHealthBtn")]
        public void UpgradesStopAtLevelSix(string button)
        {
            GameHost host = OpenShop(diamond: 10);
            // Both levels are set to 5 so that either button brings its level to 6.
            UpgradeManager.instance.bowLevel[0] = 5;
            UpgradeManager.instance.outfitLevel[0] = 5;
            host.Run("press ShopUIController." + button, "wait 1");

            Assert.Equal(6, button.Contains("Damage") ? UpgradeManager.instance.bowLevel[0] : UpgradeManager.instance.outfitLevel[0]);
            Assert.Equal(9, GameController.instance.diamond);
            // At level 6 the button refuses presses and the diamonds stay at 9.
            Assert.StartsWith("refused", host.Press("ShopUIController." + button));
            Assert.Equal(9, GameController.instance.diamond);
        }

        [Fact]
        public void SavedUpgradesAreKeptWhenTheSkinListGrows()
        {
            GameHost host = TestHost.Boot();
            // Saved while the list held two skins.
            PlayerPrefsX.SetIntArray("BowLevel", new[] { 2, 1 });
            // A list saved when there were two skins is shorter than the current skins array.
            PlayerPrefsX.SetIntArray("OutfitLevel", new[] { 3, 0 });
            host.Relaunch();
            // On load the arrays are widened to skins.Length: saved values keep their places at
            // the front and the new slots are 0.
            int[] bow = new int[GameController.instance.skins.Length];
            int[] outfit = new int[bow.Length];
            bow[0] = 2;
            bow[1] = 1;
            outfit[0] = 3;
            Assert.Equal(bow, UpgradeManager.instance.bowLevel);
            Assert.Equal(outfit, UpgradeManager.instance.outfitLevel);
            // The widened array is written back to PlayerPrefs.
            Assert.Equal(bow, PlayerPrefsX.GetIntArray("BowLevel"));
        }
    }
}
