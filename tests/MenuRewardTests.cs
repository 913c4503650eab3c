/*
 * Drives the reward screens through a GameHost. Press runs a handler named Class.Method, and the
 * tests expect it to return an empty string when the handler runs and text starting with "refused"
 * when it is turned away. Show lists the active panels and texts as "name: value" lines, and Wait
 * moves game time on so that delayed payouts land. Each test starts from TestHost.Menu, some with
 * a seed that fixes the random draws, and checks the results in GameController fields, PlayerPrefs
 * keys and which objects are active. Private LuckySpin fields are read or set by reflection,
 * because no public member gives the drawn gift.
 */
using System;
using System.Globalization;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Menus and rewards, part A: the purchase shop, the lucky spin, the daily bonus, the daily
    /// missions and the achievements.
    /// </summary>
    public class MenuRewardTests
    {
        /// <summary>
        /// Looked up on every read rather than cached, so a test always gets the panel the UI
        /// manager holds at that moment.
        /// </summary>
        static ShopPurchase Shop
        {
            get { return UIManager.instance.shopPurchasePanel.GetComponent<ShopPurchase>(); }
        }

        static LuckySpin Spin
        {
            get { return UIManager.instance.luckySpinPanel.GetComponent<LuckySpin>(); }
        }

        // ---------------------------------------------------------------- 1. shop purchase panel

        [Fact]
        public void ShopPurchase_TooFewDiamondsOpensTheDiamondTab_AWatchedAdPaysCoins()
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedCoinBtn");
            Assert.Contains("panel: ShopPurchasePanel", host.Show());

            // With no diamonds, the second coin pack is refused: the panel switches to the diamond
            // board instead of paying.
            host.Press("ShopPurchase.PressedBuyCoin2");
            Assert.True(Shop.boardDiamond.activeSelf);
            Assert.False(Shop.boardCoin.activeSelf);

            host.Press("ShopPurchase.PressedTabCoin");
            // The first coin pack is paid with a watched ad, not diamonds, so the press succeeds
            // and opens the gold bonus panel; the gold arrives only after the wait below.
            Assert.Equal("", host.Press("ShopPurchase.PressedBuyCoin1"));
            Assert.Contains("panel: GetGoldBonusPanel", host.Show());
            host.Wait(4);
            // The amount paid is not fixed, so only the 200 to 399 range is checked, and the
            // header text must then match the exact value paid.
            Assert.InRange(GameController.instance.gold, 200, 399);
            Assert.Contains("GoldText: " + GameController.instance.gold, host.Show());
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));

            host.Press("ShopPurchase.PressedBackBtn");
            Assert.Contains("panel: MainPanel", host.Show());
            Assert.DoesNotContain("ShopPurchasePanel", host.Show());
        }

        [Theory]
        [InlineData(2, 1, 1000)]
        [InlineData(3, 10, 15000)]
        [InlineData(4, 100, 200000)]
        [InlineData(5, 200, 500000)]
        [InlineData(6, 500, 1500000)]
        public void ShopPurchase_CoinsForDiamonds_PaidOnlyWithEnoughDiamonds(int button, int diamonds, int gold)
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedCoinBtn");
            // One diamond short of the price, the purchase is refused: no gold arrives even after
            // waiting, and the diamond board opens. For example, button 3 costs 10 diamonds, so 9
            // diamonds fail.
            GameController.instance.diamond = diamonds - 1;
            host.Press("ShopPurchase.PressedBuyCoin" + button);
            host.Wait(4);
            Assert.Equal(0, GameController.instance.gold);
            Assert.True(Shop.boardDiamond.activeSelf);

            // The refusal left the diamond board open, so the coin tab is picked again before the
            // second attempt, which the player can afford.
            host.Press("ShopPurchase.PressedTabCoin");
            GameController.instance.diamond = diamonds;
            host.Press("ShopPurchase.PressedBuyCoin" + button);
            host.Wait(4);
            // With exactly the price in hand, the whole balance is spent (10 diamonds become 15000
            // gold and 0 diamonds), and the gold is saved at once. No bonus panel opens, unlike
            // with the pack paid by an ad.
            Assert.Equal(gold, GameController.instance.gold);
            Assert.Equal(0, GameController.instance.diamond);
            Assert.Equal(gold, PlayerPrefs.GetInt("Gold"));
            Assert.False(UIManager.instance.getGoldBonusPanel.activeSelf);
        }

        [Theory]
        [InlineData(1, 5, "Pierce", 20)]
        [InlineData(2, 10, "Heal", 10)]
        [InlineData(3, 20, "BuffArrow", 10)]
        [InlineData(4, 10, "Shield", 10)]
        [InlineData(5, 10, "AmountTicketSpin", 80)]
        public void ShopPurchase_ItemsForDiamonds(int button, int diamonds, string stock, int amount)
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedCoinBtn");
            host.Press("ShopPurchase.PressedTabItem");
            GameController.instance.diamond = diamonds - 1;
            // One diamond short, the stock key stays at 0 and the panel jumps to the diamond
            // board, which is why the item tab is chosen again below.
            host.Press("ShopPurchase.PressedBuyItem" + button);
            Assert.Equal(0, PlayerPrefs.GetInt(stock));
            Assert.True(Shop.boardDiamond.activeSelf);

            host.Press("ShopPurchase.PressedTabItem");
            // Three spare diamonds show that exactly the price is taken. For button 3, 23 diamonds
            // end as 3 and 10 BuffArrow are added; the amounts differ per item, for example 80
            // spin tickets for 10 diamonds.
            GameController.instance.diamond = diamonds + 3;
            host.Press("ShopPurchase.PressedBuyItem" + button);
            host.Wait(1);
            Assert.Equal(amount, PlayerPrefs.GetInt(stock));
            Assert.Equal(3, GameController.instance.diamond);
            Assert.Equal(3, PlayerPrefs.GetInt("Diamond"));
        }

        [Fact]
        public void ShopPurchase_TheFifthWatchedAdUnlocksSkin5AndShowsItsPopUp()
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedCoinBtn");
            // The ad count is set one below five, so the ad watched for the first coin pack is the
            // fifth one and crosses the unlock.
            PlayerPrefs.SetInt("AmountWatchAds", 4);
            host.Press("ShopPurchase.PressedBuyCoin1");
            // The unlock is checked both in memory and in the saved SkinUnlocked array. The pop-up
            // must show its watched-ads character, not the daily-bonus one.
            Assert.Contains(5, GameController.instance.skinUnLock);
            Assert.Contains(5, PlayerPrefsX.GetIntArray("SkinUnlocked"));
            NotiPanel noti = UIManager.instance.notiPanel.GetComponent<NotiPanel>();
            Assert.True(noti.gameObject.activeSelf);
            Assert.True(noti.characterChildWatchAds.activeSelf);
            Assert.False(noti.characterChildDailyBonus.activeSelf);

            // A sixth ad does not give the skin again.
            host.Press("NotiPanel.PressedBackButton");
            host.Wait(4);
            // The skin list is counted before the sixth ad to prove that no duplicate entry is
            // added and the pop-up stays closed.
            int count = GameController.instance.skinUnLock.Count;
            host.Press("ShopPurchase.PressedBuyCoin1");
            Assert.Equal(count, GameController.instance.skinUnLock.Count);
            Assert.False(noti.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(1, 6)]
        [InlineData(3, 50)]
        [InlineData(6, 1000)]
        public void ShopPurchase_DiamondsForMoney_ArriveOnlyWhenTheStorePays(int button, int diamonds)
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedDiamonBtn");
            // Before StorePays is set, the store does not complete the sale: no diamonds and no
            // UseMoney mark appear, even after waiting.
            host.Press("ShopPurchase.PressedBuyDiamond" + button);
            host.Wait(3);
            Assert.Equal(0, GameController.instance.diamond);
            Assert.Equal(0, PlayerPrefs.GetInt("UseMoney"));

            // Once the store pays, the bonus panel opens at once, and the diamonds (50 for the
            // third button) and the UseMoney flag land after the wait.
            StoreStandIn.StorePays = true;
            host.Press("ShopPurchase.PressedBuyDiamond" + button);
            Assert.Contains("panel: GetDiamondBonusPanel", host.Show());
            host.Wait(3);
            Assert.Equal(diamonds, GameController.instance.diamond);
            Assert.Equal(1, PlayerPrefs.GetInt("UseMoney"));
        }

        [Fact]
        public void ShopPurchase_PacksForMoney_ArriveOnlyWhenTheStorePays()
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedCoinBtn");
            host.Press("ShopPurchase.PressedTabPack");
            // Without a paying store, the pack gives no gold and its panel stays shut.
            host.Press("ShopPurchase.PressedBuyPack4");
            host.Wait(1);
            Assert.Equal(0, GameController.instance.gold);
            Assert.False(UIManager.instance.getPackPanel.activeSelf);

            StoreStandIn.StorePays = true;
            host.Press("ShopPurchase.PressedBuyPack4");
            // Pack 4 shows its own art in the pack panel and pays several rewards together: gold,
            // diamonds and heal items.
            Assert.True(UIManager.instance.pack4.activeSelf);
            Assert.Contains("panel: GetPackPanel", host.Show());
            host.Wait(1);
            Assert.Equal(1000000, GameController.instance.gold);
            Assert.Equal(400, GameController.instance.diamond);
            Assert.Equal(10, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(1, PlayerPrefs.GetInt("UseMoney"));
        }

        // ---------------------------------------------------------------- 2. lucky spin

        [Fact]
        public void LuckySpin_TheFreeSpinStopsOnItsGiftAndOkPaysIt()
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedSpinLuckyBtnBtnMainPanel");
            host.Wait(1);
            Assert.Contains("panel: LuckySpinPanel", host.Show());
            Assert.DoesNotContain("MainPanel", host.Show());

            // The first spin of the day is free. The press succeeds, counts one spin in SpinLucky
            // and sets IsSpinFree, which is why the later press is refused.
            Assert.Equal("", host.Press("LuckySpin.PressedSpinButtonLuckySpinPanel"));
            Assert.Equal(1, PlayerPrefs.GetInt("SpinLucky"));
            Assert.Equal(1, PlayerPrefs.GetInt("IsSpinFree"));
            // The back text stays hidden while the wheel turns; it appears together with the gift
            // panel only after the ten-second wait.
            Assert.DoesNotContain("BackLuckySpinText", host.Show());
            host.Wait(10);
            string screen = host.Show();
            Assert.Contains("panel: GiftRewardPanel", screen);
            Assert.Contains("BackLuckySpinText", screen);

            // The drawn gift is not fixed, so the test sums gold, diamonds and all four items
            // before and after OK, and only requires one of them to grow.
            int gold = GameController.instance.gold, diamond = GameController.instance.diamond;
            int items = GameController.instance.shield + GameController.instance.heal + GameController.instance.pierce + GameController.instance.buffArrow;
            host.Press("LuckySpin.PressedOkGiftReward");
            host.Wait(1);
            Assert.DoesNotContain("GiftRewardPanel", host.Show());
            int itemsAfter = GameController.instance.shield + GameController.instance.heal + GameController.instance.pierce + GameController.instance.buffArrow;
            Assert.True(GameController.instance.gold > gold || GameController.instance.diamond > diamond || itemsAfter > items);

            // The free spin is used up for today.
            Assert.StartsWith("refused", host.Press("LuckySpin.PressedSpinButtonLuckySpinPanel"));
            host.Press("LuckySpin.PressedBackBtn");
            Assert.Contains("panel: MainPanel", host.Show());
        }

        [Fact]
        public void LuckySpin_EachSpinStopsOnTheSegmentOfTheDrawnGift()
        {
            // Seed 7 fixes the sequence of draws. Spin is called directly, and Engine.Run moves
            // nine seconds on each round, after which isSpin must be false.
            TestHost.Menu(7);
            LuckySpin spin = Spin;
            UIManager.instance.luckySpinPanel.SetActive(true);
            spin.OnStartLuckySpin();
            for (int n = 0; n < 12; n++)
            {
                spin.Spin();
                Engine.Run(9);
                int gift = TestHost.Private<int>(spin, "curGift");
                Assert.False(TestHost.Private<bool>(spin, "isSpin"));
                // The gift number starts at 1, so gift g lights giftRewards[g - 1].
                Assert.True(spin.giftRewards[gift - 1].activeSelf);
                // Gift g's segment runs from 45 (8 - g) to 45 (9 - g) degrees.
                float angle = spin.spin.eulerAngles.z;
                // For example, gift 3 must stop between 225 and 270 degrees and gift 8 between 0
                // and 45, so the segments run backwards around the wheel, with gift 1 at 315 to
                // 360.
                Assert.InRange(angle, 45f * (8 - gift), 45f * (9 - gift));
                spin.PressedOkGiftReward();
            }
        }

        [Theory]
        [InlineData(1f, 0f, -4f, 2f)]
        [InlineData(0.225f, 0.027f, -388.8f, 41.5f)]
        [InlineData(2f, -4f, -6f, 3f)]
        [InlineData(1f, 0f, 4f, 0f)]
        [InlineData(0f, 2f, -6f, 3f)]
        public void LuckySpin_GiaiPTGivesTheLargerRoot(float a, float b, float c, float root)
        {
            // Compared to one decimal place. Worked cases: x^2 - 4 has roots 2 and -2, giving 2;
            // 2x^2 - 4x - 6 has roots 3 and -1, giving 3; x^2 + 4 has no real root, giving 0; with
            // a equal to 0 the equation 2x - 6 = 0 is linear, giving 3.
            Assert.Equal(root, GamePlayProcess.giaiPT(a, b, c), 1);
        }

        [Theory]
        [InlineData(1, "Diamond", 5)]
        [InlineData(2, "Diamond", 1)]
        [InlineData(3, "Gold", 10000)]
        [InlineData(4, "Gold", 3000)]
        [InlineData(5, "Shield", 1)]
        [InlineData(6, "Heal", 1)]
        [InlineData(7, "Pierce", 1)]
        [InlineData(8, "BuffArrow", 1)]
        public void LuckySpin_OkPaysTheDrawnGift(int gift, string key, int amount)
        {
            GameHost host = TestHost.Menu();
            LuckySpin spin = Spin;
            // curGift is private, so the gift is set by reflection. Gifts 1 to 8 cover diamonds,
            // gold and the four items; for example, gift 3 pays 10000 gold and gift 4 pays 3000.
            spin.GetType().GetField("curGift", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spin, gift);
            spin.PressedOkGiftReward();
            host.Wait(0.5f);
            Assert.Equal(amount, PlayerPrefs.GetInt(key));
        }

        [Fact]
        public void LuckySpin_TicketsThenGoldThenTheCoinTab()
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedSpinLuckyBtnBtnMainPanel");
            host.Wait(1);
            GameController.instance.amountTicketSpin = 1;
            PlayerPrefs.SetInt("IsSpinFree", 1);
            // OnStartLuckySpin is called again after the ticket count and IsSpinFree are changed,
            // so the panel redraws with them and shows the single ticket.
            Spin.OnStartLuckySpin();
            Assert.Contains("TicketText: 1", host.Show());

            // A ticket is used before the free spin, which stays for today.
            host.Press("LuckySpin.PressedSpinButtonLuckySpinPanel");
            // The ticket is spent and saved, and the free-spin button is disabled while the wheel
            // turns.
            Assert.Equal(0, PlayerPrefs.GetInt("AmountTicketSpin"));
            Assert.Contains("TicketText: 0", host.Show());
            Assert.False(Spin.btnFreeSpin.enabled);
            host.Wait(10);
            host.Press("LuckySpin.PressedOkGiftReward");
            host.Wait(2);

            // One gold short of the 2500 price, no spin is counted and the shop opens on its coin
            // board instead.
            GameController.instance.gold = 2499;
            host.Press("LuckySpin.PressedSpinByGoldBtn");
            Assert.Equal(1, PlayerPrefs.GetInt("SpinLucky"));
            Assert.True(UIManager.instance.shopPurchasePanel.activeSelf);
            Assert.True(Shop.boardCoin.activeSelf);
            host.Press("ShopPurchase.PressedBackBtn");

            // Exactly 2500 gold is spent down to 0, which proves the price, and the second spin is
            // counted.
            GameController.instance.gold = 2500;
            host.Press("LuckySpin.PressedSpinByGoldBtn");
            Assert.Equal(2, PlayerPrefs.GetInt("SpinLucky"));
            Assert.Equal(0, GameController.instance.gold);

            host.Wait(10);
            host.Press("LuckySpin.PressedOkGiftReward");
            // The ad spin is the third counted spin and also records one watched ad.
            host.Press("LuckySpin.PressedWatchAdsSpinBtn");
            Assert.Equal(3, PlayerPrefs.GetInt("SpinLucky"));
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));

            // Pressed again while the wheel turns, a spin button takes nothing and the wheel stops on its gift.
            int gift = TestHost.Private<int>(Spin, "curGift");
            GameController.instance.gold = 2500;
            host.Press("LuckySpin.PressedSpinByGoldBtn");
            host.Press("LuckySpin.PressedWatchAdsSpinBtn");
            Assert.Equal(2500, GameController.instance.gold);
            Assert.Equal(3, PlayerPrefs.GetInt("SpinLucky"));
            host.Wait(10);
            Assert.Equal(gift, TestHost.Private<int>(Spin, "curGift"));
            Assert.InRange(Spin.spin.eulerAngles.z, 45f * (8 - gift), 45f * (9 - gift));
        }

        // ---------------------------------------------------------------- 3. daily bonus

        [Fact]
        public void DailyBonus_OpensAfterTheFirstRoundAndClaimPaysToday()
        {
            // LoseFirstRound ends the first round in a loss. After a short wait the daily bonus
            // panel opens over the lose panel, with slot 1 marked as today.
            GameHost host = TestHost.LoseFirstRound();
            host.Wait(0.6f);
            string screen = host.Show();
            Assert.Contains("panel: EndLosePanel", screen);
            Assert.Contains("panel: DailyBonusPanel", screen);
            Assert.Contains("DayText1: Today", screen);
            Assert.Contains("DayText2: Day 2", screen);

            host.Press("DailyBonusManager.PressedClaim");
            host.Wait(1);
            // Claim pays day 1's 100 gold, moves Day to 1 and stamps LastOpenDay with today's
            // date, formatted by DateTime.ToString in the current culture.
            Assert.Equal(100, GameController.instance.gold);
            Assert.Equal(1, PlayerPrefs.GetInt("Day"));
            Assert.Equal(DateTime.Now.Date.ToString(), PlayerPrefs.GetString("LastOpenDay"));
            screen = host.Show();
            Assert.Contains("DayText1: Claimed", screen);
            Assert.Contains("DayText2: Next day", screen);

            // Back hands on to the item bonus (level 1 after a lost round: 3 pierce).
            host.Press("DailyBonusManager.PressedBackBtn");
            Assert.DoesNotContain("DailyBonusPanel", host.Show());
            // These 3 pierce come from the item bonus that follows when the panel closes, not from
            // the claim.
            Assert.Equal(3, PlayerPrefs.GetInt("Pierce"));
            Assert.True(UIManager.instance.notiPanel.GetComponent<NotiPanel>().itemBonus1.activeSelf);
        }

        [Theory]
        [InlineData(0, "Gold", 100)]
        [InlineData(1, "Heal", 3)]
        [InlineData(4, "AmountTicketSpin", 3)]
        [InlineData(8, "Pierce", 5)]
        [InlineData(13, "Gold", 1000)]
        public void DailyBonus_ClaimPaysTheSlotAndX2PaysDouble(int day, string key, int amount)
        {
            // Each slot is run twice on a new TestHost.Menu, once with Claim and once with
            // Claimx2. The checks for exact amounts expect the second pass to start without the
            // first pass's rewards.
            foreach (bool x2 in new[] { false, true })
            {
                GameHost host = TestHost.Menu();
                PlayerPrefs.SetInt("Day", day);
                // Day is the slot index counted from 0, so Day 4 makes cols[4], the 3-ticket slot,
                // the one that must be enabled.
                DailyBonusManager.instance.OnStart(false);
                host.Wait(0.6f);
                Assert.True(DailyBonusManager.instance.cols[day].enabled);
                host.Press(x2 ? "DailyBonusManager.PressedClaimx2" : "DailyBonusManager.PressedClaim");
                host.Wait(1);
                // Claimx2 doubles the slot (day 8 gives 10 pierce instead of 5) and counts one
                // watched ad. Both kinds of claim move Day on by one and disable the slot.
                Assert.Equal(x2 ? 2 * amount : amount, PlayerPrefs.GetInt(key));
                Assert.Equal(day + 1, PlayerPrefs.GetInt("Day"));
                Assert.False(DailyBonusManager.instance.cols[day].enabled);
                Assert.Equal(x2 ? 1 : 0, PlayerPrefs.GetInt("AmountWatchAds"));
            }
        }

        [Theory]
        [InlineData("PressedClaim")]
        [InlineData("PressedClaimx2")]
        public void DailyBonus_TheLastSlotGivesSkin9AndItsPopUp(string claim)
        {
            GameHost host = TestHost.Menu();
            // The fifth watched ad's pop-up (skin 5) was the last one shown.
            PlayerPrefs.SetInt("AmountWatchAds", 4);
            // Back closes the skin-5 pop-up, so the check below shows whether the same noti panel
            // switches to the daily-bonus character.
            host.Press("UIManager.PressedWatchAdsBonusMainPanel");
            host.Press("NotiPanel.PressedBackButton");
            host.Wait(4);
            // Day 14 is the last slot, index 14 of 15, and a LastOpenDay of yesterday means a day
            // has passed.
            PlayerPrefs.SetInt("Day", 14);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.AddDays(-1).ToString());
            DailyBonusManager.instance.OnStart(true);
            host.Wait(0.6f);
            host.Press("DailyBonusManager." + claim);
            Assert.Contains(9, GameController.instance.skinUnLock);
            // The ladder is done: the panel does not open again.
            Assert.Equal(15, PlayerPrefs.GetInt("Day"));
            Assert.Equal(DateTime.Now.Date.ToString(), PlayerPrefs.GetString("LastOpenDay"));
            Assert.False(DailyBonusManager.instance.cols[14].enabled);
            NotiPanel noti = UIManager.instance.notiPanel.GetComponent<NotiPanel>();
            Assert.True(noti.characterChildDailyBonus.activeSelf);
            // Equip from the pop-up saves skin 9 as the current skin.
            host.Press("NotiPanel.PressedEquipButton");
            Assert.Equal(9, PlayerPrefs.GetInt("CurSkin"));
        }

        [Fact]
        public void DailyBonus_ADayButtonOrTheNextDayPaysItsSlotAndMovesDayOn()
        {
            GameHost host = TestHost.Menu();
            // Day 2 means the third slot is due. Buttons are numbered from 1 while Day counts from
            // 0, so GetBonusDay3 is accepted and GetBonusDay4 is refused.
            PlayerPrefs.SetInt("Day", 2);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.AddDays(-1).ToString());
            DailyBonusManager.instance.OnStart(false);
            host.Wait(0.6f);
            // Only today's slot can be tapped.
            Assert.StartsWith("refused", host.Press("DailyBonusManager.GetBonusDay4"));
            Assert.Equal("", host.Press("DailyBonusManager.GetBonusDay3"));
            host.Wait(1);
            // Slot 3 pays 150 gold into an empty purse, and both Day and LastOpenDay move on.
            Assert.Equal(150, GameController.instance.gold);
            Assert.Equal(3, PlayerPrefs.GetInt("Day"));
            Assert.Equal(DateTime.Now.Date.ToString(), PlayerPrefs.GetString("LastOpenDay"));
            Assert.Contains("DayText4: Nextday", host.Show());

            // The next-day footer, after a watched ad, pays the following slot (day 4: 200 gold).
            Assert.Equal("", host.Press("DailyBonusManager.PressedClaimNextDay"));
            host.Wait(1);
            // 350 is the 150 from slot 3 plus the 200 from slot 4, and Day reaches 4 without a new
            // calendar day.
            Assert.Equal(350, GameController.instance.gold);
            Assert.Equal(4, PlayerPrefs.GetInt("Day"));
        }

        [Fact]
        public void DailyBonus_TheLastDayButtonEndsTheLadder()
        {
            GameHost host = TestHost.Menu();
            PlayerPrefs.SetInt("Day", 14);
            DailyBonusManager.instance.OnStart(false);
            host.Wait(0.6f);
            // Tapping the fifteenth slot directly also unlocks skin 9, marks the slot claimed and
            // hides the next-day footer, and like Claimx2 it counts one watched ad.
            Assert.Equal("", host.Press("DailyBonusManager.GetBonusDay15"));
            Assert.Contains(9, GameController.instance.skinUnLock);
            Assert.Equal(15, PlayerPrefs.GetInt("Day"));
            Assert.True(DailyBonusManager.instance.days[14].claimed.activeSelf);
            Assert.False(DailyBonusManager.instance.nextDay.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("AmountWatchAds"));
        }

        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(1, 1, true)]
        [InlineData(1, 0, false)]
        [InlineData(1, 3, true)]
        public void DailyBonus_OpensOnlyWhenADayHasPassed(int firstGiftTaken, int daysAgo, bool opens)
        {
            // Cases: with IsFirstGetGift at 0 the panel opens even though the last open was today.
            // Once the first gift is taken, it opens only when LastOpenDay is at least a day back,
            // so 0 days keeps it shut while 1 or 3 days open it.
            GameHost host = TestHost.Menu();
            PlayerPrefs.SetInt("IsFirstGetGift", firstGiftTaken);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.AddDays(-daysAgo).ToString());
            DailyBonusManager.instance.OnStart(false);
            host.Wait(0.6f);
            Assert.Equal(opens, DailyBonusManager.instance.dailyBonusPanel.activeSelf);
            // Without the panel the item bonus follows at once.
            Assert.Equal(opens ? 0 : 3, PlayerPrefs.GetInt("Pierce"));
        }

        // ---------------------------------------------------------------- 4. daily missions

        [Fact]
        public void Missions_TwoWatchedAdsMakeTheAdsMissionClaimableOnce()
        {
            // Seed 2 draws "Watch 2 videos" (1 diamond) for the fourth mission.
            GameHost host = TestHost.Menu(2);
            // The first watched ad brings the ads mission to 1/2, so its claim is refused. The
            // second ad reaches 2/2, and the progress text turns to Claim.
            host.Press("UIManager.PressedWatchAdsBonusMainPanel");
            host.Wait(4);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            string screen = host.Show();
            Assert.Contains("MissionText4: Watch 2 videos", screen);
            Assert.Contains("MissionProgressText4: 1/2", screen);
            Assert.StartsWith("refused", host.Press("DailyMissionManager.PressedGetGoldMission4"));
            host.Press("DailyMissionManager.PressedBackBtn");

            host.Press("UIManager.PressedWatchAdsBonusMainPanel");
            host.Wait(4);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            Assert.Contains("MissionProgressText4: Claim", host.Show());
            Assert.Equal("", host.Press("DailyMissionManager.PressedGetGoldMission4"));
            host.Wait(2);
            // The mission pays one diamond a single time; a repeat claim is refused and the
            // mission notice turns off.
            Assert.Equal(1, GameController.instance.diamond);
            Assert.Contains("DiamondText: 1", host.Show());
            Assert.StartsWith("refused", host.Press("DailyMissionManager.PressedGetGoldMission4"));
            Assert.False(DailyMissionManager.instance.noti.activeSelf);
        }

        [Fact]
        public void Missions_ClaimableOnlyWhenReachedAndPaidOnce()
        {
            // Seed 1 draws: pass 3 levels (100), heal once (100), arrow rain once (1 diamond), upgrade damage once (150).
            GameHost host = TestHost.Menu(1);
            DailyMissionManager m = DailyMissionManager.instance;
            // CountPassLevel is written straight to prefs, and reopening the mission panel reads
            // it again: 2 of 3 keeps the first button off, 3 of 3 turns it on.
            PlayerPrefs.SetInt("CountPassLevel", 2);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            Assert.False(m.btns[0].enabled);
            Assert.Contains("MissionProgressText1: 2/3", host.Show());

            host.Press("DailyMissionManager.PressedBackBtn");
            PlayerPrefs.SetInt("CountPassLevel", 3);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            Assert.True(m.btns[0].enabled);
            host.Press("DailyMissionManager.PressedGetGoldMission1");
            host.Wait(4);
            Assert.Equal(100, GameController.instance.gold);
            // DailyMission keeps one state per mission. After the claim the first entry holds 2,
            // and the reopened panel builds the check mark and the disabled button from that
            // state.
            Assert.Equal(2, PlayerPrefsX.GetIntArray("DailyMission")[0]);

            // Reopened, the claimed mission stays claimed.
            host.Press("DailyMissionManager.PressedBackBtn");
            host.Press("UIManager.PressedMissionBtnMainPanel");
            Assert.False(m.btns[0].enabled);
            Assert.True(m.checkMarks[0].activeSelf);
            Assert.StartsWith("refused", host.Press("DailyMissionManager.PressedGetGoldMission1"));
            Assert.Equal(100, GameController.instance.gold);
        }

        [Fact]
        public void Missions_FourClaimedUnlockTheTwoDiamondBonus()
        {
            GameHost host = TestHost.Menu(1);
            DailyMissionManager m = DailyMissionManager.instance;
            // Three of the four seed-1 goals are met first, so the fourth button and the
            // completion reward stay off until UpgradeDamageMisson meets the fourth goal.
            PlayerPrefs.SetInt("CountPassLevel", 3);
            PlayerPrefs.SetInt("UseNHeal", 1);
            PlayerPrefs.SetInt("UseNBuffArrow", 1);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            Assert.False(m.btns[3].enabled);
            Assert.False(m.reward.enabled);

            host.Press("DailyMissionManager.PressedBackBtn");
            PlayerPrefs.SetInt("UpgradeDamageMisson", 1);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            Assert.True(m.reward.enabled);
            for (int n = 1; n <= 4; n++)
            {
                Assert.Equal("", host.Press("DailyMissionManager.PressedGetGoldMission" + n));
                host.Wait(4);
            }
            // Seed 1's rewards add up to 100 + 100 + 150 = 350 gold and 1 diamond. With all four
            // claimed, the notice turns on for the completion bonus.
            Assert.Equal(350, GameController.instance.gold);
            Assert.Equal(1, GameController.instance.diamond);
            Assert.True(m.noti.activeSelf);

            Assert.Equal("", host.Press("DailyMissionManager.PressedBtnCompleteMission"));
            host.Wait(2);
            // The completion bonus adds 2 diamonds (1 becomes 3), is recorded in
            // IsRewardCompleteMission and is refused after that.
            Assert.Equal(3, GameController.instance.diamond);
            Assert.Equal(1, PlayerPrefs.GetInt("IsRewardCompleteMission"));
            Assert.False(m.noti.activeSelf);
            Assert.StartsWith("refused", host.Press("DailyMissionManager.PressedBtnCompleteMission"));
        }

        [Fact]
        public void Missions_ANewDayResetsTheMissionsAndTheirCounters()
        {
            GameHost host = TestHost.Menu(1);
            // Every key gets a non-zero value so that the reset can be seen on each one, including
            // the free-spin flag, which resets along with the daily missions.
            PlayerPrefsX.SetIntArray("DailyMission", new[] { 2, 2, 1, 0 });
            PlayerPrefs.SetInt("CountPassLevel", 3);
            PlayerPrefs.SetInt("IsRewardCompleteMission", 1);
            PlayerPrefs.SetInt("IsSpinFree", 1);
            string[] counters = { "UseNPierce", "UseNBuffArrow", "HeadShotMission", "UpgradeDamageMisson", "UpgradeHealthMisson" };
            foreach (string counter in counters)
            {
                PlayerPrefs.SetInt(counter, 3);
            }
            PlayerPrefs.SetString("LastOpenDayMission", DateTime.Now.Date.AddDays(-1).ToString());
            DailyMissionManager.instance.UpdateDateDataDailyMission();
            // new int[4] holds four zeros, so this checks that every mission state was cleared.
            Assert.Equal(new int[4], PlayerPrefsX.GetIntArray("DailyMission"));
            Assert.Equal(0, PlayerPrefs.GetInt("CountPassLevel"));
            Assert.All(counters, counter => Assert.Equal(0, PlayerPrefs.GetInt(counter)));
            Assert.Equal(0, PlayerPrefs.GetInt("IsRewardCompleteMission"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsSpinFree"));
            Assert.Equal(DateTime.Now.Date.ToString(), PlayerPrefs.GetString("LastOpenDayMission"));
        }

        [Fact]
        public void Missions_TheSavedDaysReadTheSameAfterTheRegionChanges()
        {
            // A first session with a 12-hour clock and Korean day-half names, the next with day-first dates.
            CultureInfo.CurrentCulture = Region("yyyy-MM-dd", "tt h:mm:ss");
            try
            {
                // Menu runs while the first region is current; the update below reads the saved
                // days while the second is current. Both must give zero days since the last open,
                // and the pass count must stay intact.
                TestHost.Menu(1);
                PlayerPrefs.SetInt("CountPassLevel", 2);
                PlayerPrefs.SetInt("IsFirstGetGift", 1);
                CultureInfo.CurrentCulture = Region("dd.MM.yyyy", "HH:mm:ss");
                DailyMissionManager.instance.UpdateDateDataDailyMission();
                Assert.Equal(0, DailyMissionManager.instance.lastOpenedDaysMission);
                Assert.Equal(2, PlayerPrefs.GetInt("CountPassLevel"));
                Assert.Equal(0, DailyBonusManager.instance.UpdateDateData());
            }
            finally
            {
                // Restored in finally, so a failed assert does not leave the custom region set on
                // this thread for later tests.
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Copies the invariant culture and sets a chosen short date pattern and long time pattern,
        /// which together shape DateTime.ToString. A time pattern that starts with tt also gets the
        /// two day-half designators below, which then come before the time.
        /// </summary>
        static CultureInfo Region(string date, string time)
        {
            CultureInfo region = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            region.DateTimeFormat.ShortDatePattern = date;
            region.DateTimeFormat.LongTimePattern = time;
            if (time.StartsWith("tt"))
            {
                region.DateTimeFormat.AMDesignator = "\uc624\uc804";
                region.DateTimeFormat.PMDesignator = "\uc624\ud6c4";
            }
            return region;
        }

        // ---------------------------------------------------------------- 5. achievements

        [Fact]
        public void Achievements_FiveWatchedAdsMakeTheAdsGoalClaimable()
        {
            GameHost host = TestHost.Menu();
            // Five ads reach the first ads tier. Back then closes the skin-5 pop-up that the fifth
            // ad opens, before the mission panel is used.
            for (int n = 0; n < 5; n++)
            {
                host.Press("UIManager.PressedWatchAdsBonusMainPanel");
                host.Wait(4);
            }
            host.Press("NotiPanel.PressedBackButton");
            host.Press("UIManager.PressedMissionBtnMainPanel");
            host.Press("DailyMissionManager.OnStartAchievementTab");
            string screen = host.Show();
            Assert.Contains("AchievementText6: Watch 5 videos", screen);
            Assert.Contains("AchievementProgressText6: claim", screen);

            // Slot 6's first tier pays 1 diamond. The goal then moves to 20 videos with a
            // 2-diamond reward, the five ads already count toward it, and a new claim is refused.
            Assert.Equal("", host.Press("AchievementManager.GetDiamondBonus6"));
            host.Wait(2);
            Assert.Equal(1, GameController.instance.diamond);
            screen = host.Show();
            Assert.Contains("AchievementText6: Watch 20 videos", screen);
            Assert.Contains("AchievementRewardText6: 2", screen);
            Assert.Contains("AchievementProgressText6: 5/20", screen);
            Assert.StartsWith("refused", host.Press("AchievementManager.GetDiamondBonus6"));
        }

        [Theory]
        [InlineData(9, "KillEnemy", 100, 3, "100/500")]
        [InlineData(14, "UpgradeDamage", 20, 8, "")]
        [InlineData(5, "SpinLucky", 19, 1, "19/20")]
        public void Achievements_EachReachedTierPaysAndMovesToTheNext(int slot, string counter, int value, int diamonds, string progress)
        {
            GameHost host = TestHost.Menu();
            AchievementManager a = AchievementManager.instance;
            PlayerPrefs.SetInt(counter, value);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            host.Press("DailyMissionManager.OnStartAchievementTab");
            // The press is repeated while it succeeds, so every tier reached is claimed in turn,
            // and the loop stops at the first refusal.
            while (host.Press("AchievementManager.GetDiamondBonus" + slot) == "")
            {
                host.Wait(2);
            }
            // Cases: 100 kills pay 3 diamonds and show the next tier as 100/500; 20 damage
            // upgrades pass every tier and pay 8; 19 spins pay 1 and stop short at 19/20.
            Assert.Equal(diamonds, GameController.instance.diamond);
            if (progress == "")
            {
                // Every tier taken: the goal shows its check mark.
                Assert.Equal(3, PlayerPrefsX.GetIntArray("Achievement")[slot - 1]);
                Assert.True(a.checkMark[slot - 1].activeSelf);
                Assert.DoesNotContain("AchievementProgressText" + slot + ":", host.Show());
            }
            else
            {
                Assert.Contains("AchievementProgressText" + slot + ": " + progress, host.Show());
            }
            // A fresh load agrees with the redraw after the claims.
            a.LoadDataAchievement();
            // In every case no claim is left, so the button stays disabled after the reload.
            Assert.False(a.btnCollider[slot - 1].enabled);
        }

        [Theory]
        [InlineData(1, false)]
        [InlineData(2, true)]
        public void Achievements_ABossListCountsOnceTheNextListHasStarted(int indexBlackList, bool claimable)
        {
            GameHost host = TestHost.Menu();
            // With IndexBlackList at 1 the third goal cannot be claimed, while at 2 it can, and
            // SetNoticeAchievement must turn the notice on or off by the same rule.
            PlayerPrefs.SetInt("IndexBlackList", indexBlackList);
            host.Press("UIManager.PressedMissionBtnMainPanel");
            host.Press("DailyMissionManager.OnStartAchievementTab");
            Assert.Equal(claimable, AchievementManager.instance.btnCollider[2].enabled);
            AchievementManager.instance.SetNoticeAchievement();
            Assert.Equal(claimable, AchievementManager.instance.noti.activeSelf);
        }
    }
}
