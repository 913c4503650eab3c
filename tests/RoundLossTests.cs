/*
 * Drives the game through a test host that boots it, presses UI handlers by name, simulates
 * touches and keys, advances game time and returns the visible screen as text. The tests read and
 * set state on the shared singletons Manager.instance, GameController.instance and
 * UIManager.instance, and on PlayerPrefs. Every test boots its own host first. Whole-round tests
 * start either from a fresh launch that plays through the tutorial (FirstRound) or from a player
 * who has already done it, at a chosen level (ReturningPlayer). The rule tests control the
 * enemies' random rolls by finding a UnityEngine.Random seed that yields the wanted draws, then
 * read private enemy fields through TestHost.Private.
 */
using System;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rounds, part 2: enemy fire, death and revive, the lose panel, the round's item buttons, pause and the
    /// debug keys, and the rules under them (fire odds, the boss's shield, item prices, one revive a round,
    /// the end-game hp floor).
    /// </summary>
    public class RoundLossTests
    {
        // ---------------------------------------------------------------- jobs through the host

        [Fact]
        public void EnemyArrowsHurtThePlayerOnceTheTutorialCreepIsDead()
        {
            // FirstRound returns only after the tutorial creep is dead, so any damage from here on
            // comes from enemy fire.
            var host = FirstRound();
            PlayerController player = Manager.instance.player;
            // The check runs every 0.1 s of game time, for up to 400 s, so the test stops soon
            // after the first hit lands.
            Assert.True(WaitFor(host, () => player.curHp < player.hp, 400));
            // A creep's arrow at level 1 does 1, or 2 on the head.
            Assert.Contains(player.hp - player.curHp, new[] { 1f, 2f });
        }

        [Fact]
        public void DeathOffersTheReviveAndReviveRespawnsWithAShield()
        {
            var host = FirstRound();
            // No one helps the player, so the player eventually dies to enemy fire and the revive
            // panel opens.
            Assert.True(WaitFor(host, () => UIManager.instance.revivePanel.activeSelf, 600));
            // The comparison uses Unity's == operator, which also treats a destroyed object as
            // null.
            Assert.True(Manager.instance.player == null);
            string screen = host.Show();
            Assert.Contains("panel: RevivePanel", screen);
            // The revive countdown starts at 10, and the No thanks option stays hidden for its
            // first 3 s.
            Assert.Contains("ReviveTimeText: 10", screen);
            Assert.DoesNotContain("NoThanksText", screen);
            host.Wait(3.1f);
            Assert.Contains("NoThanksText: No, thanks", host.Show());

            // A new player is spawned, so it is fetched again from Manager rather than reused.
            host.Press("ReviveController.PressedReviveBtn");
            PlayerController player = Manager.instance.player;
            Assert.False(player.isDie);
            Assert.Equal(player.hp, player.curHp);
            Assert.True(player.isShield);
            Assert.DoesNotContain("RevivePanel", host.Show());
            // A revive counts as a watched ad in both the WatchAds and AmountWatchAds counters.
            Assert.Equal(1, PlayerPrefs.GetInt("WatchAds"));
            Assert.Equal(1, PlayerPrefs.GetInt("AmountWatchAds"));
            // The revive shield is gone about 2 s after the respawn.
            host.Wait(2.1f);
            Assert.False(player.isShield);
            Assert.Equal(StateGame.RunningGame, GameController.instance.stateGame);
        }

        [Fact]
        public void NoThanksShowsTheLosePanelWhoseButtonsReplayOrGoBack()
        {
            var host = FirstRound();
            Assert.True(WaitFor(host, () => UIManager.instance.revivePanel.activeSelf, 600));
            host.Wait(3.1f);
            host.Press("ReviveController.PressedNoThanksBtn");
            // The lose panel appears about 2 s after No thanks is pressed.
            host.Wait(2);
            string screen = host.Show();
            Assert.Contains("panel: EndLosePanel", screen);
            // The panel still shows the round's score of 1 and its one kill, even though
            // GameController.score and the CurScore pref have already been reset to 0.
            Assert.Contains("LoseScoreText: 1", screen);
            Assert.Contains("LoseKillText: 1", screen);
            Assert.Contains("LoseHeadshotText: 0", screen);
            Assert.Equal(0, GameController.instance.score);
            Assert.Equal(0, PlayerPrefs.GetInt("CurScore"));
            Assert.Equal(0, Manager.instance.characterTF.childCount);

            // Continue replays the round at once, and characterTF again holds two children.
            host.Press("UIManager.PressedContinueLoseGame");
            screen = host.Show();
            Assert.Contains("panel: GameplayPanel", screen);
            Assert.DoesNotContain("EndLosePanel", screen);
            Assert.Equal(2, Manager.instance.characterTF.childCount);
            Assert.Equal(StateGame.RunningGame, GameController.instance.stateGame);
        }

        [Fact]
        public void TheReviveCountdownRunsOutToTheLosePanelAndBackReturnsToTheMenu()
        {
            var host = FirstRound();
            Assert.True(WaitFor(host, () => UIManager.instance.revivePanel.activeSelf, 600));
            // Letting the 10 s countdown run out gives the same lose panel as pressing No thanks.
            host.Wait(10.1f);
            Assert.Contains("panel: EndLosePanel", host.Show());

            host.Press("UIManager.PressedBackLoseGame");
            string screen = host.Show();
            Assert.Contains("panel: MainPanel", screen);
            Assert.DoesNotContain("EndLosePanel", screen);
            // Back also returns the camera to (0, 0, -10).
            Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        }

        [Fact]
        public void ItemButtonsSpendStockThenGoldAndTakeEffect()
        {
            var host = TestHost.Boot();
            // One of each item plus 6000 gold, which is exactly the buff arrow's price, so gold
            // can pay for a second volley.
            SetItems(1, 1, 1, 1, 6000);
            host.Run("press UIManager.PressedBackBtnBeginnerPack", "press UIManager.PressedTapToPlayMainPanel");
            PlayerController player = Manager.instance.player;
            Assert.Contains("ShieldCountText: 1", host.Show());

            // Heal is offered only below full hp.
            Assert.StartsWith("refused", host.Press("UIManager.PressedHealBtnModeCampain"));
            // curHp is set directly, so SetHealTxt is called by hand to refresh the heal button
            // before pressing it.
            player.curHp = 2;
            UIManager.instance.SetHealTxt();
            host.Press("UIManager.PressedHealBtnModeCampain");
            Assert.Equal(player.hp, player.curHp);
            Assert.Equal(0, GameController.instance.heal);

            host.Press("UIManager.PressedShieldBtnModeCampain");
            Assert.True(player.isShield);
            host.Press("UIManager.PressedPierceBtnModeCampain");
            Assert.True(player.bow.currentArrow.GetComponent<ArrowController>().isPierce);
            // All three items came out of stock, so no gold was spent.
            Assert.Equal(6000, GameController.instance.gold);
            Assert.Equal(1, PlayerPrefs.GetInt("UseHealItem"));
            Assert.Equal(1, PlayerPrefs.GetInt("UseNShield"));
            Assert.Equal(1, PlayerPrefs.GetInt("UsePierceItem"));
            // The shield item lasts about 5 s.
            host.Wait(5.1f);
            Assert.False(player.isShield);

            // The arrow rain: its arrows fly at the creep, and the button stays masked for 5 s.
            host.Press("UIManager.PressedBuffArrowBtn");
            Assert.Equal(0, GameController.instance.buffArrow);
            Assert.Equal(1, PlayerPrefs.GetInt("UseNBuffArrow"));
            // The button is masked right after use, so the host refuses a second press even though
            // gold could pay.
            Assert.StartsWith("refused", host.Press("UIManager.PressedBuffArrowBtn"));
            EnemyController creep = Manager.instance.creep;
            // The volley hits the creep within 1 s.
            Assert.True(WaitFor(host, () => creep.curHp < creep.hp, 1));
            Assert.True(UIManager.instance.buffArrowMaskImgModeCampainPanel.gameObject.activeSelf);
            host.Wait(5);
            // 6000 gold buys the next volley.
            Assert.False(UIManager.instance.buffArrowMaskImgModeCampainPanel.gameObject.activeSelf);
            Assert.True(UIManager.instance.buffArrowCollider.enabled);
        }

        [Fact]
        public void TheCoinButtonPausesTheRoundAndTheShopsBackButtonResumesItAfterTheCountdown()
        {
            var host = FirstRound();
            // The coin button pauses the round and opens the purchase shop.
            host.Press("UIManager.PressedCoinBtn");
            Assert.True(Manager.instance.isPause);
            Assert.Equal(StateGame.PauseGame, GameController.instance.stateGame);
            Assert.Contains("panel: ShopPurchasePanel", host.Show());

            host.Press("ShopPurchase.PressedBackBtn");
            string screen = host.Show();
            Assert.Contains("panel: PausePanel", screen);
            // Leaving the shop does not resume the round at once; it starts a 3 s pause countdown.
            Assert.Contains("PauseTimeText: 3", screen);
            Assert.DoesNotContain("ShopPurchasePanel", screen);
            host.Wait(2);
            // After 2 s the round is still paused, and it resumes once the full 3 s have passed.
            Assert.Equal(StateGame.PauseGame, GameController.instance.stateGame);
            host.Wait(1.1f);
            Assert.DoesNotContain("PausePanel", host.Show());
            Assert.False(Manager.instance.isPause);
            Assert.Equal(StateGame.RunningGame, GameController.instance.stateGame);
            // Firing is allowed again after the resume.
            Assert.True(Manager.instance.player.canFire);
        }

        [Fact]
        public void DebugKeysMoveThePlayerUpAndKillThePlayerOrTheCreep()
        {
            var host = TestHost.Boot();
            host.Run("press UIManager.PressedBackBtnBeginnerPack", "press UIManager.PressedTapToPlayMainPanel");
            PlayerController player = Manager.instance.player;
            Vector3 start = player.transform.position;

            // Key A moves the player 10 units up over time, so the test waits 1.5 s before
            // checking where it ended up.
            host.Key("A");
            host.Wait(1.5f);
            Assert.Equal(start + new Vector3(0, 10, 0), player.transform.position);
            // The camera follows the player at diffYFromCam above it, compared to 3 decimal
            // places.
            Assert.Equal(start.y + 10 + Manager.instance.diffYFromCam, Camera.main.transform.position.y, 3);

            // Key C kills Manager.creep and key B kills the player.
            host.Key("C");
            Assert.True(Manager.instance.creep.isDie);
            host.Key("B");
            Assert.True(player.isDie);
        }

        // ---------------------------------------------------------------- rules

        [Theory]
        [InlineData(1, 0.6f)]
        [InlineData(7, 0.5f * (0.1f + 0.5f * 0.94148f))]
        [InlineData(100, 0.1f + 0.5f * 0.36973f)]
        [InlineData(200, 0.2f)]
        public void AnEnemyWaitsLessAsTheLevelRises(int level, float wait)
        {
            // The expected waits come from the test data. For example, level 1 gives 0.6 s and
            // level 200 gives 0.2 s.
            var host = ReturningPlayer(level);
            EnemyController creep = Manager.instance.creep;
            // A short wait lets the round run a few frames before the private waitTime field is
            // read.
            host.Wait(0.1f);
            Assert.Equal(wait, TestHost.Private<float>(creep, "waitTime"), 3);
        }

        /// <summary>
        /// The fire bar is 10 + level / 2 in integer division. At level 41 that is 10 + 20 = 30, so
        /// a roll of 29 fires and 30 does not. At level 200 the data put the bar at 85 rather than
        /// 110.
        /// </summary>
        [Theory]
        [InlineData(1, 9, true)]
        [InlineData(1, 10, false)]
        [InlineData(41, 29, true)]
        [InlineData(41, 30, false)]
        [InlineData(200, 84, true)]
        [InlineData(200, 85, false)]
        public void AnEnemyFiresWhenItsRollIsUnderTenPlusHalfTheLevel(int level, int roll, bool fires)
        {
            var host = ReturningPlayer(level);
            // Only Manager.creep is left alive, so only one enemy draws from the seeded random
            // stream.
            KillCreepsBut(Manager.instance.creep);
            Assert.Equal(fires, Roll(host, Manager.instance.creep, roll));
        }

        /// <summary>
        /// At level 10 the boss never shields, even on a roll of 0. Above level 10 the bar rises
        /// with the level: at level 11 only a roll of 1 passes (2 fails), at level 35 a roll of 6
        /// passes and 7 fails, and at level 300 a roll of 19 passes and 20 fails.
        /// </summary>
        [Theory]
        [InlineData(10, 0, false)]
        [InlineData(11, 1, true)]
        [InlineData(11, 2, false)]
        [InlineData(35, 6, true)]
        [InlineData(35, 7, false)]
        [InlineData(60, 7, true)]
        [InlineData(60, 8, false)]
        [InlineData(300, 19, true)]
        [InlineData(300, 20, false)]
        public void ABossAboveLevelTenMayRaiseAShieldAsItFires(int level, int shieldRoll, bool shield)
        {
            var host = ReturningPlayer(level);
            // Passing null kills every creep, so only the boss will draw rolls.
            KillCreepsBut(null);
            // Filling exp to expEnough and resuming brings on the boss, which is present 2 s
            // later.
            GameController.instance.exp = (int)Manager.instance.expEnough;
            Manager.instance.OnResumeGame();
            host.Wait(2);
            BossController boss = UnityEngine.Object.FindObjectOfType<BossController>();
            // The first draw, 0, is under every fire bar, so the boss always fires. The second
            // draw decides the shield.
            Assert.True(Roll(host, boss, 0, shieldRoll));
            Assert.Equal(shield, boss.isShield);
        }

        [Theory]
        [InlineData("PressedShieldBtnModeCampain", "shield", "UseShieldItem", 3000)]
        [InlineData("PressedPierceBtnModeCampain", "pierce", "UsePierceItem", 1500)]
        [InlineData("PressedBuffArrowBtn", "buffArrow", "UseBuffArrowItem", 6000)]
        [InlineData("PressedHealBtnModeCampain", "heal", "UseHealItem", 3000)]
        public void AnItemTakesStockFirstThenItsPriceInGoldElseNothing(string handler, string stock, string counter, int price)
        {
            var host = TestHost.Boot();
            // The stock counter is a public field of GameController, looked up by its name, such
            // as "shield".
            FieldInfo field = typeof(GameController).GetField(stock);
            host.Run("press UIManager.PressedBackBtnBeginnerPack", "press UIManager.PressedTapToPlayMainPanel");
            MethodInfo press = typeof(UIManager).GetMethod(handler);
            PlayerController player = Manager.instance.player;

            // curHp is set to 1 before each press so the heal button is allowed too, since heal is
            // only offered below full hp.
            field.SetValue(GameController.instance, 1);
            GameController.instance.gold = price;
            player.curHp = 1;
            // Invoking the handler directly skips the host's collider check, so the item's own
            // stock and gold rule decides the outcome.
            press.Invoke(UIManager.instance, null);
            Assert.Equal(0, field.GetValue(GameController.instance));
            // With stock available, the item uses the stock and leaves gold untouched.
            Assert.Equal(price, GameController.instance.gold);

            player.curHp = 1;
            press.Invoke(UIManager.instance, null);
            // With the stock gone, gold exactly equal to the price pays for the item and leaves 0.
            Assert.Equal(0, GameController.instance.gold);
            Assert.Equal(2, PlayerPrefs.GetInt(counter));

            // Neither stock nor gold: nothing happens, and the button is masked and refuses taps.
            GameController.instance.gold = price - 1;
            player.curHp = 1;
            press.Invoke(UIManager.instance, null);
            Assert.Equal(price - 1, GameController.instance.gold);
            Assert.Equal(2, PlayerPrefs.GetInt(counter));
            // The host names the reason it refused the press: the button's collider is off.
            Assert.Equal("refused: UIManager." + handler + " (collider off)", host.Press("UIManager." + handler));
        }

        [Fact]
        public void TheReviveIsOfferedOncePerRound()
        {
            var host = ReturningPlayer(1);
            // The first death of a round offers the revive.
            Kill(host);
            Assert.True(UIManager.instance.revivePanel.activeSelf);
            host.Press("ReviveController.PressedReviveBtn");
            Kill(host);
            // A second death in the same round goes straight to the lose panel.
            Assert.False(UIManager.instance.revivePanel.activeSelf);
            Assert.True(UIManager.instance.endLosePanel.activeSelf);

            host.Press("UIManager.PressedContinueLoseGame");
            Kill(host);
            // Continue starts a new round, so the revive is offered again.
            Assert.True(UIManager.instance.revivePanel.activeSelf);
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void OnceTheRoundHasEndedAHitLeavesThePlayerOneHp(bool endGame, bool dies)
        {
            ReturningPlayer(1);
            PlayerController player = Manager.instance.player;
            Manager.instance.isEndGame = endGame;
            // From full hp, a hit of hp with the second argument true leaves curHp at -hp, so the
            // hit counts twice. When isEndGame is set, the same hit stops at 1 and the player
            // lives.
            player.GetHit(player.hp, true, player.effectHeal, player.effectHeal, Vector2.zero, 0);
            Assert.Equal(dies, player.isDie);
            Assert.Equal(dies ? -player.hp : 1, player.curHp);
        }

        // ---------------------------------------------------------------- helpers

        /// <summary>
        /// The first round of a fresh launch: the first release ends the tutorial, and two body shots
        /// kill its creep, after which the enemies may fire.
        /// </summary>
        static GameHost FirstRound()
        {
            var host = TestHost.Boot();
            host.Run("press UIManager.PressedBackBtnBeginnerPack", "press UIManager.PressedTapToPlayMainPanel");
            // The first touch is the release that ends the tutorial.
            host.Touch(360, 640, 300, 600);
            EnemyController creep = Manager.instance.creep;
            // Up to four more shots, one second apart, stopping as soon as the creep is dead.
            for (int i = 0; i < 4 && !creep.isDie; i++)
            {
                host.Wait(1);
                host.Touch(360, 640, 280, 560);
            }
            // The tutorial object hides within 10 s once the creep dies.
            Assert.True(WaitFor(host, () => !UIManager.instance.tutorial.activeSelf, 10));
            host.Wait(3);
            return host;
        }

        /// <summary>A player who has done the tutorial before, starting a round at the given level.</summary>
        static GameHost ReturningPlayer(int level)
        {
            var host = TestHost.Boot();
            // Marking the tutorial as done and hiding its object before the start press makes the
            // round begin without the tutorial.
            GameController.instance.isPlayTutorial = 1;
            UIManager.instance.tutorial.SetActive(false);
            GameController.instance.level = level;
            // level and startLv are both set to the same value so the round starts at that level.
            GameController.instance.startLv = level;
            host.Run("press UIManager.PressedBackBtnBeginnerPack", "press UIManager.PressedTapToPlayMainPanel");
            return host;
        }

        /// <summary>
        /// Kills every creep but one (above level 30 a round has more), as key C kills Manager.creep, and frees
        /// their slots as their end (CreepController.DestroyEnemy) would.
        /// </summary>
        static void KillCreepsBut(CreepController keep)
        {
            foreach (CreepController creep in UnityEngine.Object.FindObjectsOfType<CreepController>())
            {
                if (creep != keep)
                {
                    // A null keep matches no creep, so every creep is killed.
                    creep.OnDie(Vector2.zero);
                    Manager.instance.listIdPosEnemy.Remove(creep.idPostion);
                }
            }
        }

        static void SetItems(int heal, int shield, int pierce, int buffArrow, int gold)
        {
            GameController.instance.heal = heal;
            GameController.instance.shield = shield;
            GameController.instance.pierce = pierce;
            GameController.instance.buffArrow = buffArrow;
            GameController.instance.gold = gold;
        }

        /// <summary>A lethal body hit on the player, then its 3 s death.</summary>
        static void Kill(GameHost host)
        {
            PlayerController player = Manager.instance.player;
            // Damage equal to curHp with the second argument false is exactly lethal.
            player.GetHit(player.curHp, false, player.effectHeal, player.effectHeal, Vector2.zero, 0);
            host.Wait(3.1f);
        }

        static bool WaitFor(GameHost host, Func<bool> condition, float seconds)
        {
            // The condition is checked before every 0.1 s step. With seconds = 1 there are at most
            // 10 steps, and the final check still counts a success on the last step.
            for (float t = 0; t < seconds && !condition(); t += 0.1f)
            {
                host.Wait(0.1f);
            }
            return condition();
        }

        /// <summary>
        /// Runs the enemy's wait with the game's random numbers seeded so that its next rolls (Random.Range(0,
        /// 100)) come out as given, and tells whether the fire roll passed (it draws) or failed (the wait restarts).
        /// </summary>
        static bool Roll(GameHost host, EnemyController enemy, params int[] rolls)
        {
            // Seeds are tried from 0 upward until the first draws of Random.Range(0, 100) equal
            // the given rolls in order.
            int seed = 0;
            while (!Rolls(seed, rolls))
            {
                seed++;
            }
            // Advances in 1/60 s steps until the enemy is counting toward a shot and is not
            // already firing.
            while (!TestHost.Private<bool>(enemy, "isCountFire") || TestHost.Private<bool>(enemy, "isFiring"))
            {
                host.Wait(1 / 60f);
            }
            for (int i = 0; i < 120; i++)
            {
                // The seed is set again before every frame, so whichever frame the enemy rolls in,
                // it draws the given numbers.
                UnityEngine.Random.InitState(seed);
                Engine.Frame();
                if (TestHost.Private<bool>(enemy, "isFiring")) return true;
                // isCountFire dropping means the roll failed and the wait restarted; isFiring
                // being set means the roll passed.
                if (!TestHost.Private<bool>(enemy, "isCountFire")) return false;
            }
            throw new InvalidOperationException("no roll");
        }

        static bool Rolls(int seed, int[] rolls)
        {
            // A given seed always gives the same sequence from UnityEngine.Random, so the game
            // repeats these draws after the same InitState call.
            UnityEngine.Random.InitState(seed);
            foreach (int roll in rolls)
            {
                if (UnityEngine.Random.Range(0, 100) != roll) return false;
            }
            return true;
        }
    }
}
