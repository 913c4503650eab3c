/*
 * Drives the menu scene through a GameHost that presses named handlers, advances time with Wait
 * and renders the screen as text lines such as "panel: X" or "Name: text", then checks that text
 * against GameController, UIManager and PlayerPrefs state. Each test builds a fresh host with
 * TestHost.Menu, TestHost.Boot or TestHost.LoseFirstRound. Some tests take a seed, which fixes the
 * roulette stops. Values written straight onto the singletons before a press are what the handlers
 * then read. A Press result of "" means the handler ran, and a result starting with "refused"
 * means it was turned down; Wait calls let panel transitions and spins finish before anything is
 * asserted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Menus and rewards, part B: the boss list and its roulette, the gift on the main panel, the
    /// settings, the starter pack, the pop-ups, the rate panel and the scene's other components.
    /// </summary>
    public class MenuSceneTests
    {
        /// <summary>
        /// First throws if no object has this name, and returns the earliest match when names
        /// repeat, so scene names used here must be unique.
        /// </summary>
        static GameObject Find(string name)
        {
            // Searches every object the engine holds, including inactive ones, so a hidden object
            // can still be found.
            return Engine.AllGameObjects.First(go => go.name == name);
        }

        /// <summary>
        /// Reads the component afresh on each use, so after a spin it reflects the roulette's
        /// current frames and flags.
        /// </summary>
        static RewardBlackList Roulette
        {
            get { return UIManager.instance.completeBlackListPanel.GetComponent<RewardBlackList>(); }
        }

        /// <summary>The gold or diamonds the roulette pays for each stop, in its gift order.</summary>
        static readonly int[] RouletteGold = { 150, 300, 500, 0 };

        // ---------------------------------------------------------------- 6. boss list

        [Fact]
        public void BossList_TheMenuShowsTheCurrentListUnbeaten()
        {
            GameHost host = TestHost.Menu();
            // Opens the boss list from the main panel; the 1.5 s wait lets the panel transition
            // finish before the screen is read.
            host.Press("UIManager.PressedBlackListMainPanel");
            host.Wait(1.5f);
            string screen = host.Show();
            Assert.Contains("panel: BlackListPanel", screen);
            Assert.Contains("BlackListIndexText: List No. 1", screen);
            // blackLists holds skin indexes, so each row's boss name is looked up in skins rather
            // than written as a literal.
            List<int> bosses = GameController.instance.blackLists;
            Assert.Equal(3, bosses.Count);
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains("BlackListBossText" + (i + 1) + ": " + GameController.instance.skins[bosses[i]].nameBoss, screen);
                Assert.Contains("NotDefeatedText" + (i + 1) + ": Not defeated", screen);
            }
            // The list has exactly three rows, so a fourth label must not exist.
            Assert.DoesNotContain("BlackListBossText4", screen);
            // No claim label appears while the list is unbeaten.
            Assert.DoesNotContain("ClaimBlackListText", screen);

            // Back must return to the main panel without any reward.
            host.Press("BlackListUI.PressedBackBtn");
            Assert.Contains("panel: MainPanel", host.Show());
        }

        [Fact]
        public void BossList_AfterTheLastLevelTheRoulettePaysSpinsAgainAndTheNextListStarts()
        {
            GameHost host = TestHost.Menu();
            // The list's last level, in a later round of the session (so the daily bonus stays shut).
            GameController.instance.level = GameController.instance.endLv;
            // Any countPlay above zero marks a later round, which keeps the daily bonus from
            // opening over the boss list.
            GameController.instance.countPlay = 1;
            host.Press("UIManager.PressedTapToPlayMainPanel");
            host.Wait(2);
            Manager.instance.OnWinGame(); // as the boss's death calls it
            host.Wait(1);
            string screen = host.Show();
            Assert.Contains("panel: BlackListPanel", screen);
            Assert.Contains("DefeatedText3: Defeated", screen);
            // With no back label on the list, the player has to claim to move on.
            Assert.DoesNotContain("BackBlackListText", screen);

            // Claiming moves IndexBlackList from 1 to 2 and the level range from 1..3 to 4..6,
            // three levels per list.
            host.Press("BlackListUI.PressedClaimBtn");
            Assert.Equal(2, PlayerPrefs.GetInt("IndexBlackList"));
            Assert.Equal(4, GameController.instance.startLv);
            Assert.Equal(6, GameController.instance.endLv);
            // Six seconds let the first roulette spin stop before the spin-again label is read.
            host.Wait(6);
            Assert.Contains("SpinAgainText: Spin again", host.Show());
            // The extra spin is accepted and is counted as one watched ad in WatchAds.
            Assert.Equal("", host.Press("RewardBlackList.PressedSpinAgainCompleteBlackListPanel"));
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));
            host.Wait(6);
            // After the second spin the spin-again button is hidden, so only one extra spin is
            // allowed.
            Assert.False(Roulette.spinAgain.activeSelf);

            // Back hands on to the item bonus of level 4 after a win: 3 heal.
            host.Press("RewardBlackList.PressedBackBtn");
            Assert.Equal(3, GameController.instance.heal);
            Assert.True(UIManager.instance.notiPanel.GetComponent<NotiPanel>().itemBonus2.activeSelf);
            host.Press("NotiPanel.PressedBackButton");
            // Leaving the win panel and reopening the list shows the new list number.
            host.Press("UIManager.PressedBackWinGame");
            host.Press("UIManager.PressedBlackListMainPanel");
            Assert.Contains("BlackListIndexText: List No. 2", host.Show());
        }

        [Theory]
        [InlineData(1, 0)]
        [InlineData(2, 1)]
        [InlineData(3, 2)]
        public void BossList_BossesBelowTheLevelShowAsBeaten(int level, int beaten)
        {
            GameHost host = TestHost.Menu();
            // A level of n counts the first n-1 bosses as beaten: level 1 gives 0 beaten and level
            // 3 gives 2, matching the data rows.
            GameController.instance.level = level;
            host.Press("UIManager.PressedBlackListMainPanel");
            BlackListUI list = UIManager.instance.blackListPanel.GetComponent<BlackListUI>();
            for (int i = 0; i < 3; i++)
            {
                // Each row must show exactly one of defeat and unDefeat: defeat for rows below the
                // beaten count, unDefeat for the rest.
                BlackListChildren row = list.content.GetChild(i).GetComponent<BlackListChildren>();
                Assert.Equal(i < beaten, row.defeat.activeSelf);
                Assert.Equal(i >= beaten, row.unDefeat.activeSelf);
            }
        }

        [Theory]
        // Stops, first then second: 1 then 0, 0 then 1, 2 then 1, 3 then 0, 0 then 3.
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(8)]
        [InlineData(12)]
        public void BossList_EachSpinPaysTheGiftItStopsOnAndTheSecondNeverRepeatsTheFirst(int seed)
        {
            // The seed fixes the random stops. For example, seed 3 stops on 2 then 1, which pays
            // 500 + 300 = 800 gold and no diamond.
            GameHost host = TestHost.Menu(seed);
            // A level past endLv counts the list as complete, and OnCompleteBlackListPanel(true)
            // opens the finished list directly.
            GameController.instance.level = GameController.instance.endLv + 1;
            UIManager.instance.OnCompleteBlackListPanel(true);
            host.Wait(1);
            host.Press("BlackListUI.PressedClaimBtn");
            // Ten seconds are enough for the wheel to stop and pay.
            host.Wait(10);
            // giftRewarded is private and is read by reflection; it is the index of the stop the
            // wheel landed on.
            int first = TestHost.Private<int>(Roulette, "giftRewarded");
            Assert.InRange(first, 0, 3);
            Assert.True(Roulette.rewardFrame[first].gameObject.activeSelf);
            // Stop 3 pays no gold and one diamond. Seed 8, for example, stops on 3 then 0, giving
            // 150 gold and 1 diamond in total.
            Assert.Equal(RouletteGold[first], GameController.instance.gold);
            Assert.Equal(first == 3 ? 1 : 0, GameController.instance.diamond);

            host.Press("RewardBlackList.PressedSpinAgainCompleteBlackListPanel");
            // The first stop is ticked as soon as the second spin starts, and the second stop is
            // then checked to differ from it.
            Assert.True(Roulette.check[first].gameObject.activeSelf);
            host.Wait(10);
            int second = TestHost.Private<int>(Roulette, "giftRewarded");
            Assert.NotEqual(first, second);
            Assert.True(Roulette.rewardFrame[second].gameObject.activeSelf);
            // Gold adds up across both spins and is not replaced by the second payout.
            Assert.Equal(RouletteGold[first] + RouletteGold[second], GameController.instance.gold);
            Assert.Equal((first == 3 ? 1 : 0) + (second == 3 ? 1 : 0), GameController.instance.diamond);
            // After the second spin only the back button remains.
            Assert.False(Roulette.spinAgain.activeSelf);
            Assert.True(Roulette.backCompleteBlackList.activeSelf);
        }

        // ---------------------------------------------------------------- 7. gift on the main panel

        [Fact]
        public void Gift_OpensWhenTheMinuteHasRunOutAndPays1000Gold()
        {
            GameHost host = TestHost.Menu();
            // The first gift is locked until its minute runs out. The countdown text is matched by
            // prefix, so "00 5" accepts any seconds in the fifties.
            Assert.StartsWith("refused", host.Press("UIManager.PressedGiftBtnMainPanel"));
            Assert.Contains("GiftTimeText: 00 5", host.Show());
            host.Wait(58);
            Assert.Contains("GiftTimeText: 00 00", host.Show());

            // Once the countdown reads 00 00, the claim is accepted and pays after the four-second
            // wait.
            Assert.Equal("", host.Press("UIManager.PressedGiftBtnMainPanel"));
            host.Wait(4);
            string screen = host.Show();
            Assert.Contains("GoldText: 1000", screen);
            // The next step is five minutes, so the countdown restarts in the fourth minute and
            // TimeOfGift is saved as 5.
            Assert.Contains("GiftTimeText: 04 5", screen);
            Assert.Equal(5, PlayerPrefs.GetInt("TimeOfGift"));
            Assert.StartsWith("refused", host.Press("UIManager.PressedGiftBtnMainPanel"));
        }

        [Theory]
        [InlineData(1, 5, 1000, 0, 0, 0, "")]
        [InlineData(5, 15, 0, 1, 0, 0, "")]
        [InlineData(15, 30, 0, 0, 1, 0, "OnlineGiftHealShieldText: +1 Heal +1 Shield")]
        [InlineData(30, 60, 0, 0, 0, 1, "OnlineGiftArrowPierceText: +1 Arrow rain +1 Pierce")]
        [InlineData(60, 60, 0, 1, 0, 0, "")]
        public void Gift_EachClaimPaysItsStepAndMovesUpTheLadder(int minutes, int next, int gold, int diamond, int healAndShield, int arrowAndPierce, string popUp)
        {
            GameHost host = TestHost.Menu();
            // The step is set both in memory and in PlayerPrefs so that both copies agree. The
            // ladder runs 1, 5, 15, 30, 60, and 60 stays at 60.
            UIManager.instance.timeGift = minutes;
            PlayerPrefs.SetInt("TimeOfGift", minutes);
            // The countdown keeps running behind another panel; it opens on the main panel.
            host.Press("UIManager.PressedMissionBtnMainPanel");
            // Leaves the saved timer two seconds short of the step's length; for example, 15
            // minutes gives 898, and the 2.5 s wait runs it out.
            PlayerPrefs.SetFloat("TimeGift", minutes * 60 - 2);
            host.Wait(2.5f);
            // The gift stays disabled while another panel covers the main panel, even though its
            // time has run out.
            Assert.False(UIManager.instance.giftMainPanel.enabled);
            host.Press("DailyMissionManager.PressedBackBtn");

            Assert.Equal("", host.Press("UIManager.PressedGiftBtnMainPanel"));
            host.Wait(4);
            Assert.Equal(next, UIManager.instance.timeGift);
            Assert.Equal(next, PlayerPrefs.GetInt("TimeOfGift"));
            Assert.Equal(gold, GameController.instance.gold);
            Assert.Equal(diamond, GameController.instance.diamond);
            // Heal and shield are granted together, as are arrow rain and pierce, so one count
            // checks each pair.
            Assert.Equal(healAndShield, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(healAndShield, PlayerPrefs.GetInt("Shield"));
            Assert.Equal(arrowAndPierce, PlayerPrefs.GetInt("BuffArrow"));
            Assert.Equal(arrowAndPierce, PlayerPrefs.GetInt("Pierce"));
            // Only the 15 and 30 minute steps show a pop-up naming their items.
            if (popUp != "")
            {
                Assert.Contains(popUp, host.Show());
            }
            // The countdown shows one minute less than the new step; for example, a next step of
            // 15 gives "14 5".
            Assert.Contains("GiftTimeText: " + (next - 1).ToString("00") + " 5", host.Show());
        }

        // ---------------------------------------------------------------- 8. settings

        [Fact]
        public void Settings_LanguagesSoundAndMusic()
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedSettingBtnMainPanel");
            host.Wait(1);
            string screen = host.Show();
            Assert.Contains("panel: SettingPanel", screen);
            Assert.Contains("EnglishText: English", screen);
            // English is index 0, the first language, so stepping left is refused.
            Assert.StartsWith("refused", host.Press("Setting.PressedLeftBtnLanguage"));

            // Two steps right reach German, index 2, which is saved in Language and relabels the
            // settings panel at once.
            host.Press("Setting.PressedRightBtnLanguage");
            host.Press("Setting.PressedRightBtnLanguage");
            screen = host.Show();
            Assert.Contains("GermanText: Deutsch", screen);
            Assert.Contains("SettingText: Einstellungen", screen);
            Assert.Equal(2, PlayerPrefs.GetInt("Language"));
            // German is the last language, so stepping right again is refused.
            Assert.StartsWith("refused", host.Press("Setting.PressedRightBtnLanguage"));

            // Sound is the background music: it stops and starts again.
            AudioSource bg = SoundAndAudioManager.instance.audioSourceBG;
            Assert.True(bg.isPlaying);
            // Turning sound off stops the background AudioSource and saves Sound as 0; turning it
            // on again restarts it.
            host.Press("Setting.PressedSoundBtn");
            Assert.False(bg.isPlaying);
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            Assert.Contains("SoundOffText: Sound off", host.Show());
            host.Press("Setting.PressedSoundBtn");
            Assert.True(bg.isPlaying);
            Assert.Equal(1, PlayerPrefs.GetInt("Sound"));

            // Music has its own key, Audio, that is separate from Sound.
            host.Press("Setting.PressedMusicBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
            Assert.Contains("MusicOffText: Music off", host.Show());

            // The main panel's labels are also in German once the player backs out.
            host.Press("Setting.PressedBackBtn");
            screen = host.Show();
            Assert.Contains("panel: MainPanel", screen);
            Assert.Contains("LevelText: Stufe 1", screen);
            Assert.Contains("ShopText: Laden", screen);
        }

        [Theory]
        [InlineData(SystemLanguage.English, 0, false, true)]
        [InlineData(SystemLanguage.Russian, 1, true, true)]
        [InlineData(SystemLanguage.German, 2, true, false)]
        public void Settings_TheArrowHidesAtEachEndOfTheLanguages(SystemLanguage system, int language, bool left, bool right)
        {
            SystemLanguage before = Application.systemLanguage;
            try
            {
                // The system language is changed for this test only and is restored in finally, so
                // later tests start with the original value.
                Application.systemLanguage = system;
                GameHost host = TestHost.Menu();
                // The starting language follows the system language: English gives 0, Russian 1
                // and German 2.
                Assert.Equal(language, GameController.instance.language);
                host.Press("UIManager.PressedSettingBtnMainPanel");
                host.Wait(1);
                Setting setting = UIManager.instance.settingPanel.GetComponent<Setting>();
                // activeInHierarchy is checked rather than activeSelf, because an arrow counts as
                // hidden if its parent is inactive too.
                Assert.Equal(left, setting.leftBtnlanguage.activeInHierarchy);
                Assert.Equal(right, setting.rightBtnlanguage.activeInHierarchy);
                for (int i = 0; i < 3; i++)
                {
                    // Only the current language's label object is active.
                    Assert.Equal(i == language, setting.language[i].activeSelf);
                }
            }
            finally
            {
                Application.systemLanguage = before;
            }
        }

        [Fact]
        public void Settings_EveryLabelTheLanguageFillsChangesWithEachStep()
        {
            GameHost host = TestHost.Menu();
            host.Press("UIManager.PressedSettingBtnMainPanel");
            host.Wait(1);
            // Reflection collects every public UILabel field on LanguageManager that is set and
            // has text, so newly added labels are covered without listing them.
            List<UILabel> labels = typeof(LanguageManager).GetFields()
                .Where(f => f.FieldType == typeof(UILabel))
                .Select(f => (UILabel)f.GetValue(LanguageManager.instance))
                .Where(l => l != null && l.text != "").ToList();
            // At least 40 labels guards against the reflection finding nothing, which would let
            // the loop pass with no checks.
            Assert.True(labels.Count >= 40);
            string[] before = labels.Select(l => l.text).ToArray();
            // Steps English to Russian to German and back to Russian. Every label must change at
            // each step, so a label left untranslated in any language fails.
            foreach (string step in new[] { "Setting.PressedRightBtnLanguage", "Setting.PressedRightBtnLanguage", "Setting.PressedLeftBtnLanguage" })
            {
                host.Press(step);
                string[] after = labels.Select(l => l.text).ToArray();
                for (int i = 0; i < labels.Count; i++)
                {
                    Assert.NotEqual(before[i], after[i]);
                }
                before = after;
            }
            // After stepping back to Russian, the level string holds the Russian text.
            Assert.Equal("Уровень", LanguageManager.instance.level);
        }

        // ---------------------------------------------------------------- 9. starter pack

        [Fact]
        public void StarterPack_OpenAtStartUnpaidGrantsNothingAndBackCloses()
        {
            // Boot starts from the beginning of the game, where the starter pack opens by itself.
            GameHost host = TestHost.Boot();
            Assert.Contains("panel: BeginnerPackPanel", host.Show());
            // The press is accepted but the store does not pay here, so the panel stays open and
            // nothing is granted.
            Assert.Equal("", host.Press("UIManager.PressedBuyNowBeginnerPack"));
            host.Wait(1);
            Assert.Contains("panel: BeginnerPackPanel", host.Show());
            Assert.Equal(0, GameController.instance.gold);
            // Skin 2 is the pack's character and must stay locked while the pack is unpaid.
            Assert.DoesNotContain(2, GameController.instance.skinUnLock);

            host.Press("UIManager.PressedBackBtnBeginnerPack");
            Assert.DoesNotContain("BeginnerPackPanel", host.Show());
            // After closing, the main panel's starter-pack button reopens the panel.
            host.Press("UIManager.PressedStarterPackBtnMainPanel");
            Assert.Contains("BeginnerPackText: ", host.Show());
            host.Press("UIManager.PressedBackBtnBeginnerPack");
            Assert.DoesNotContain("BeginnerPackPanel", host.Show());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StarterPack_GrantsOnlyWhenPaid(bool pays)
        {
            GameHost host = TestHost.Boot();
            // StorePays decides whether the purchase completes; it is set before the press because
            // the grant is decided when the purchase result arrives.
            StoreStandIn.StorePays = pays;
            host.Press("UIManager.PressedBuyNowBeginnerPack");
            host.Wait(1);
            int stock = pays ? 10 : 0;
            // A paid pack grants 10000 gold, saved to Gold as well, and unlocks and equips skin 2.
            Assert.Equal(pays ? 10000 : 0, GameController.instance.gold);
            Assert.Equal(pays ? 10000 : 0, PlayerPrefs.GetInt("Gold"));
            Assert.Equal(pays, GameController.instance.skinUnLock.Contains(2));
            Assert.Equal(pays ? 2 : 0, GameController.instance.currentSkin);
            // It also grants 10 each of heal, shield and arrow rain.
            Assert.Equal(stock, PlayerPrefs.GetInt("Heal"));
            Assert.Equal(stock, PlayerPrefs.GetInt("Shield"));
            Assert.Equal(stock, PlayerPrefs.GetInt("BuffArrow"));
            // IsBeginnerPack marks the pack as bought, and the panel and icon hide only then.
            Assert.Equal(pays ? 1 : 0, PlayerPrefs.GetInt("IsBeginnerPack"));
            Assert.Equal(!pays, UIManager.instance.beginnerPanel.activeSelf);
            Assert.Equal(!pays, UIManager.instance.iconBeginnerPack.activeSelf);
        }

        // ---------------------------------------------------------------- 10. pop-ups

        [Fact]
        public void PopUps_ItemBonusThenTheFifthAdsCharacterEquippedOnTheLosePanel()
        {
            // The daily bonus opens first.
            GameHost host = TestHost.LoseFirstRound();
            host.Wait(1);
            // Closing the daily bonus reveals the item bonus that the lost round queued behind it.
            host.Press("DailyBonusManager.PressedBackBtn");
            string screen = host.Show();
            Assert.Contains("panel: NotiPanel", screen);
            Assert.Contains("ItemBonus1Text: +3 Pierce", screen);
            host.Press("NotiPanel.PressedBackButton");
            Assert.DoesNotContain("NotiPanel", host.Show());

            // With four ads already counted, the next watch is the fifth, which awards skin 5.
            PlayerPrefs.SetInt("AmountWatchAds", 4);
            host.Press("UIManager.PressedWatchAdsLoseGame");
            Assert.Contains("WatchAdsCharacterText: " + GameController.instance.skins[5].nameBoss, host.Show());
            // Equip saves the skin to CurSkin and redraws the lose panel's animation with that
            // skin's idAnim.
            host.Press("NotiPanel.PressedEquipButton");
            Assert.Equal(5, GameController.instance.currentSkin);
            Assert.Equal(5, PlayerPrefs.GetInt("CurSkin"));
            Assert.Equal(GameController.instance.skins[5].idAnim, UIManager.instance.animLoseGame.Skeleton.Skin.Name);
            Assert.DoesNotContain("NotiPanel", host.Show());
        }

        [Theory]
        [InlineData(false, "", 5)]
        [InlineData(true, "", 9)]
        [InlineData(true, "win", 9)]
        [InlineData(false, "lose", 5)]
        public void PopUps_EquipWearsTheShownCharacterAndRedrawsOnlyTheOpenEndPanel(bool dailyBonus, string open, int skin)
        {
            GameHost host = TestHost.Menu();
            NotiPanel noti = UIManager.instance.notiPanel.GetComponent<NotiPanel>();
            // Only the end panel that is open should be redrawn, so each row opens at most one of
            // them.
            UIManager.instance.endWinPanel.SetActive(open == "win");
            UIManager.instance.endLosePanel.SetActive(open == "lose");
            if (dailyBonus)
            {
                // The daily-bonus character is skin 9 and the watch-ads character is skin 5, as
                // the data rows expect.
                noti.OnShowCharDailyBonus();
            }
            else
            {
                noti.OnShowCharWatchAdsBonus();
            }
            noti.gameObject.SetActive(true);
            host.Press("NotiPanel.PressedEquipButton");
            Assert.Equal(skin, GameController.instance.currentSkin);
            string id = GameController.instance.skins[skin].idAnim;
            // Skin?.Name is used because a skeleton that was never redrawn may have no skin. The
            // comparison holds only for the open panel.
            Assert.Equal(open == "win", UIManager.instance.animWinGame.Skeleton.Skin?.Name == id);
            Assert.Equal(open == "lose", UIManager.instance.animLoseGame.Skeleton.Skin?.Name == id);
            // Equip also closes the pop-up.
            Assert.False(noti.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(2, true, "ItemBonus1Text: +3 Pierce", "Pierce")]
        [InlineData(4, true, "ItemBonus2Text: +3 Heal", "Heal")]
        [InlineData(7, true, "ItemBonus3Text: +3 Shield", "Shield")]
        [InlineData(6, false, "ItemBonus3Text: +3 Shield", "Shield")]
        [InlineData(6, true, "", "")]
        public void PopUps_TheItemBonusOfTheLevel(int level, bool isWin, string popUp, string stock)
        {
            GameHost host = TestHost.Menu();
            GameController.instance.level = level;
            // BonusItem is called directly with the level set: wins on levels 2, 4 and 7 give
            // pierce, heal and shield, a loss on 6 gives shield, and a win on 6 gives nothing.
            Manager.instance.BonusItem(isWin);
            host.Wait(0.1f);
            string screen = host.Show();
            if (popUp == "")
            {
                Assert.DoesNotContain("NotiPanel", screen);
                // With no pop-up, none of the three stocks may have grown.
                Assert.Equal(0, GameController.instance.pierce + GameController.instance.heal + GameController.instance.shield);
            }
            else
            {
                Assert.Contains(popUp, screen);
                // Each bonus saves three of its item under the key named in the row.
                Assert.Equal(3, PlayerPrefs.GetInt(stock));
            }
        }

        // ---------------------------------------------------------------- 11. rate panel

        [Theory]
        [InlineData("RateManager.PressedLaterBtn")]
        [InlineData("RateManager.PressedBackBtn")]
        public void RatePanel_LaterOrBackHidesIt(string button)
        {
            GameHost host = TestHost.Menu();
            // The scene's RateManager object must be the singleton that the handlers reach.
            Assert.Same(Find("RateManager").GetComponent<RateManager>(), RateManager.instance);
            host.Press("UIManager.PressedSettingBtnMainPanel");
            host.Wait(1);
            host.Press("RateManager.DisplayRatePanel");
            Assert.Contains("panel: RatePanel", host.Show());
            // Rate now leaves the panel open; only later or back close it.
            host.Press("RateManager.PressedRateNowBtn");
            Assert.Contains("panel: RatePanel", host.Show());
            Assert.Equal("", host.Press(button));
            Assert.DoesNotContain("RatePanel", host.Show());
        }

        // ---------------------------------------------------------------- 12. the scene's other components

        [Fact]
        public void SceneComponents_RunWhereTheSceneStandsThem()
        {
            GameHost host = TestHost.Menu();
            // The frame-time label reads 16.7 ms at 60 fps, which is 1000 / 60.
            Assert.Contains("GUI: 16.7 ms (60 fps)", host.Show());

            // Clouds drift left and come back on the right.
            Transform cloud = Find("Cloud1").transform;
            float x = cloud.position.x;
            // After one second the cloud is left of its start. Twelve seconds later it is right of
            // its start, so it has wrapped around.
            host.Wait(1);
            Assert.True(cloud.position.x < x);
            host.Wait(12);
            Assert.True(cloud.position.x > x);

            // The barrier swings around the camera's height.
            Transform barrier = Find("Barrier").transform;
            // Samples the barrier twice a second for ten seconds, keeping its lowest and highest
            // height.
            float low = float.MaxValue, high = float.MinValue;
            for (int i = 0; i < 20; i++)
            {
                host.Wait(0.5f);
                low = System.Math.Min(low, barrier.position.y);
                high = System.Math.Max(high, barrier.position.y);
            }
            // The swing reaches about four units below and above the camera's height, with 0.6 of
            // slack on each side.
            Assert.InRange(low, -4.1f, -3.5f);
            Assert.InRange(high, 3.5f, 4.1f);
            // Ten swings would start it spinning; a camera that rises away from it is one turn, not one a frame.
            Camera.main.transform.position += new Vector3(0f, 12f, 0f);
            host.Wait(1);
            // isRotate is private and must stay false after the camera moves, since the move
            // counts as one swing and not one per frame.
            Assert.False(TestHost.Private<bool>(barrier.GetComponent<BarrierController>(), "isRotate"));
            // The camera is put back so later checks see it where it was.
            Camera.main.transform.position -= new Vector3(0f, 12f, 0f);

            // The crown rides above the target figure's head; the figure's bone follows the finger.
            Transform head = Find("TargetArcher").transform.GetChild(0);
            // The crown sits 1.5 units above the head, compared to three decimal places.
            Assert.Equal(head.position.y + 1.5f, Find("Crown").transform.position.y, 3);
            Spine.Bone bone = Find("TargetArcher").GetComponent<Spine.Unity.SkeletonAnimation>().Skeleton.FindBone("target");
            // A drag across the screen must leave the target bone at (6, 21), to two decimal
            // places.
            host.Touch(360, 640, 600, 1000, 5);
            Assert.Equal(6f, bone.X, 2);
            Assert.Equal(21f, bone.Y, 2);

            // The star controller holds exactly three stars.
            Assert.Equal(3, Find("Stars").GetComponent<StarController>().stars.Length);
        }

        [Fact]
        public void SceneComponents_FireworksReplayOnTheWinPanel()
        {
            GameHost host = TestHost.Menu();
            ParticleSystem firework = UIManager.instance.fxWin.GetComponent<FireWorkController>().fireWork1.GetComponent<ParticleSystem>();
            UIManager.instance.endWinPanel.SetActive(true);
            UIManager.instance.fxWin.SetActive(true);
            // The firework plays at 0.5 s, has stopped by 1.5 s and is playing again by 2.1 s, so
            // it replays while the win panel is open.
            host.Wait(0.5f);
            Assert.True(firework.isPlaying);
            host.Wait(1);
            Assert.False(firework.isPlaying);
            host.Wait(0.6f);
            Assert.True(firework.isPlaying);
            // The win effect's sound plays along with it.
            Assert.True(UIManager.instance.fxWin.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void SceneComponents_TheShakePushesAgainstItsAngleForItsFramesThenSettles()
        {
            GameHost host = TestHost.Menu();
            Transform rig = ShakeCamera.instance.cam;
            // An angle of 90 pushes along y only: after one frame y is below -0.2 and x stays at
            // 0.
            ShakeCamera.instance.Shake(0.5f, 2, 90f);
            host.Wait(1 / 60f);
            Assert.True(rig.position.y < -0.2f);
            Assert.Equal(0f, rig.position.x, 3);
            // One second later the rig is back at y 0 and z -10.
            host.Wait(1);
            Assert.Equal(0f, rig.position.y, 2);
            Assert.Equal(-10f, rig.position.z, 3);
        }
    }
}
