using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rounds, part 1: a level played from the main menu to a win by aiming with touches, and the
    /// rules under it (difficulty by level, boss arrows, double damage, payouts, the boss list).
    /// </summary>
    public class RoundWinTests
    {
        // ---------------------------------------------------------------- jobs through the host

        [Fact]
        public void FirstRoundOpensWithTheTutorialAndItsFirstReleaseEndsIt()
        {
            var host = TestHost.Boot();
            host.Run("press UIManager.PressedBackBtnBeginnerPack", "press UIManager.PressedTapToPlayMainPanel");
            string screen = host.Show();
            Assert.Contains("panel: GameplayPanel", screen);
            Assert.Contains("TutorialTitleText: Drag back and release to shoot", screen);
            Assert.Equal(2, Manager.instance.characterTF.childCount);

            // The creep holds its fire while the tutorial shows; the tutorial's demo shot flies, again and again,
            // and falls short of it.
            int demoShots = 0;
            bool flew = false;
            for (int i = 0; i < 30; i++)
            {
                host.Wait(0.2f);
                ArrowController[] flying = UnityEngine.Object.FindObjectsOfType<ArrowController>().Where(a => a.isFly).ToArray();
                Assert.All(flying, a => Assert.Equal(Prefabs.PlayerId, a.ID));
                demoShots += flying.Length > 0 && !flew ? 1 : 0;
                flew = flying.Length > 0;
            }
            Assert.Equal(2, demoShots);
            Assert.Equal(Enemy().hp, Enemy().curHp);

            host.Touch(360, 640, 300, 600);
            Assert.Equal(1, PlayerPrefs.GetInt("IsPlayTutorial"));
            Assert.Contains("TutorialTitleText: Kill him!!!", host.Show());
        }

        [Fact]
        public void AnAimedDragHitsTheCreepAndTheHeadTakesDouble()
        {
            var host = StartRound();
            EnemyController creep = Enemy();
            float damage = Manager.instance.player.bow.damage;

            // 4 pixels are 0.1 world units: under 0.2 the release cancels and the arrow stays nocked.
            host.Touch(360, 640, 356, 640);
            Assert.False(Manager.instance.player.bow.currentArrow.GetComponent<ArrowController>().isFly);
            Assert.Equal(creep.hp, creep.curHp);

            Shoot(host, creep, "Body");
            host.Wait(1);
            Assert.Equal(creep.hp - damage, creep.curHp);
            Assert.Equal((creep.hp - damage) / creep.hp, creep.healthBar.fillAmount, 3);
            Assert.Contains("DamageTxt(Clone): -" + Mathf.RoundToInt(damage * 11), host.Show());

            Shoot(host, creep, "Head");
            host.Wait(1);
            Assert.Equal(creep.hp - 3 * damage, creep.curHp);
            Assert.Equal(1, PlayerPrefs.GetInt("HeadShot"));
            Assert.Equal(1, PlayerPrefs.GetInt("HeadShotMission"));
            Assert.Contains("HeadShotTxt(Clone): Headshot!", host.Show());
        }

        [Fact]
        public void AKillPaysAndThePlayerJumpsUpToTheOtherSide()
        {
            var host = StartRound();
            PlayerController player = Manager.instance.player;
            Vector3 start = player.transform.position;

            Shoot(host, Enemy(), "Head");
            host.Wait(1);
            Assert.Equal(1, PlayerPrefs.GetInt("KillEnemy"));
            Assert.Equal(2, GameController.instance.exp);
            Assert.Equal(2, GameController.instance.score);
            Assert.Equal(0, GameController.instance.gold);

            // Two coins of 2 gold are credited as they reach the counter; the player has landed on the other side.
            host.Wait(5);
            Assert.Equal(4, GameController.instance.gold);
            Assert.Contains("GoldText: 4", host.Show());
            Assert.Equal(-start.x, player.transform.position.x, 3);
            Assert.InRange(player.transform.position.y - start.y, 6f + Manager.instance.diffYFromCam, 10f + Manager.instance.diffYFromCam);
            Assert.Equal(DirectionFire.Left, player.directionFire);
            Assert.Equal(player.transform.position.y + Manager.instance.diffYFromCam, Camera.main.transform.position.y, 3);
            EnemyController next = Enemy();
            Assert.True(next.transform.position.x < 0);
            Assert.Equal(DirectionFire.Right, next.directionFire);
        }

        [Fact]
        public void TheBossComesAtExpEnoughAndKillingItWinsTheLevel()
        {
            var host = StartRound();
            while (!Manager.instance.isSpawnBoss)
            {
                KillNext(host);
            }
            // The boss has landed on its platform by the time the round hands control back.
            for (int i = 0; i < 300 && !(Enemy() is BossController boss && !boss.isJump); i++)
            {
                host.Wait(1 / 60f);
            }
            Assert.Equal(Enemy().transform.parent.position.y, Enemy().transform.position.y, 3);
            host.Wait(2);
            Assert.IsType<BossController>(Enemy());
            Assert.Contains("BossNameText: " + GameController.instance.skins[GameController.instance.blackLists[0]].nameBoss, host.Show());
            // Three floors up the background has laid its second tile above the first.
            Assert.True(BGController.instance.bgUpdate2.gameObject.activeSelf);
            Assert.Equal(120f, BGController.instance.bgUpdate2.position.y);

            // KillNext leaves off after the boss's coins are in and before the win panel credits its gold.
            KillNext(host);
            bool fullHp = Manager.instance.player.curHp == Manager.instance.player.hp;
            int gold = GameController.instance.gold;
            host.Wait(3);
            string screen = host.Show();
            Assert.Contains("panel: EndWinPanel", screen);
            Assert.Contains("WinKillText: " + Manager.instance.countKill, screen);
            Assert.Contains("WinHeadshotText: " + Manager.instance.countHeadshot, screen);
            Assert.Contains("WinGoldText: 330", screen);
            Assert.Equal(gold + 330, GameController.instance.gold);
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(1, PlayerPrefs.GetInt("CountPassLevel"));
            Assert.True(PlayerPrefs.GetInt("PlayGameNTime") > 0);
            Assert.Equal(fullHp ? 1 : 0, PlayerPrefs.GetInt("WinAbsoluteNTime"));

            host.Press("UIManager.PressedBackWinGame");
            screen = host.Show();
            Assert.Contains("panel: MainPanel", screen);
            Assert.Contains("LevelText: Level 2", screen);
        }

        [Fact]
        public void AfterTheFirstWinOfASessionTheDailyBonusFollowsAndContinuePlaysTheNextLevel()
        {
            var host = StartRound();
            while (GameController.instance.stateGame != StateGame.EndGame)
            {
                KillNext(host);
            }
            host.Wait(1);
            string screen = host.Show();
            Assert.Contains("panel: EndWinPanel", screen);
            Assert.Contains("panel: DailyBonusPanel", screen);
            Assert.DoesNotContain("panel: NotiPanel", screen);

            host.Press("UIManager.PressedContinueWinGame");
            screen = host.Show();
            Assert.Contains("LevelIngameText: Level 2", screen);
            Assert.DoesNotContain("TutorialTitleText", screen);
            Assert.Equal(2, Manager.instance.characterTF.childCount);
        }

        // ---------------------------------------------------------------- rules

        [Theory]
        [InlineData(1, 8f, 3f, 10f, 6f, 1f, 1)]
        [InlineData(20, 9f, 3f, 67f, 6.4568f, 2.1523f, 1)]
        [InlineData(21, 9f, 5f, 70f, 6.4859f, 2.1620f, 1)]
        [InlineData(31, 9f, 5f, 100f, 6.8114f, 2.2705f, 2)]
        [InlineData(101, 20f, 22f, 312f, 12.2446f, 4.0815f, 3)]
        [InlineData(151, 20f, 47f, 562f, 24.3173f, 8.1058f, 3)]
        public void TheRoundSetsExpHpAndDamageByLevel(int level, float expEnough, float hpEnemy, float hpBoss,
            float damageBoss, float damageEnemy, int creeps)
        {
            TestHost.Boot();
            GameController.instance.level = level;
            Manager.instance.OnStartGame();
            Manager m = Manager.instance;
            Assert.Equal(expEnough, m.expEnough);
            Assert.Equal(hpEnemy, m.hpEnemy);
            Assert.Equal(hpBoss, m.hpBoss);
            Assert.Equal(damageBoss, m.damageBoss, 3);
            Assert.Equal(damageEnemy, m.damageEnemy, 3);
            // Moving rounds keep to one creep.
            Assert.Equal(1 + (m.isMove ? 1 : creeps), m.characterTF.childCount);
            Assert.Equal(hpEnemy, Enemy().hp);
        }

        [Theory]
        [InlineData(29, "")]
        [InlineData(30, "double discrete")]
        [InlineData(50, "double together")]
        [InlineData(70, "triple discrete")]
        [InlineData(90, "triple together")]
        public void TheBossArrowsFollowItsLevelsMode(int level, string mode)
        {
            var host = TestHost.Boot();
            GameController.instance.level = level;
            GameObject boss = UnityEngine.Object.Instantiate(Manager.instance.bossPrefab, Manager.instance.characterTF);
            StickManController man = boss.transform.GetChild(0).GetComponent<StickManController>();
            BowController bow = UnityEngine.Object.Instantiate(GameController.instance.skins[1].bow, man.bowParent).GetComponent<BowController>();
            bow.stickMan = man;
            man.bow = bow;
            bow.OnStart(6f);
            Assert.Equal(mode == "double discrete", bow.isDoubleArrowDiscrete);
            Assert.Equal(mode == "double together", bow.isDoubleArrowTogether);
            Assert.Equal(mode == "triple discrete", bow.isTrippleArrowDiscrete);
            Assert.Equal(mode == "triple together", bow.isTrippleArrowTogether);

            // Released upward and away from its own platform, which would stop a low arrow.
            bow.FireArrow(new Vector3(1f, -0.6f, 0f) * 3f, true);
            host.Wait(0.3f);
            int arrows = mode.StartsWith("triple") ? 3 : mode.StartsWith("double") ? 2 : 1;
            Assert.Equal(arrows, UnityEngine.Object.FindObjectsOfType<ArrowController>().Count(a => a.isFly && a.ID == man.ID));
        }

        [Theory]
        [InlineData("Body", false, 1)]
        [InlineData("Head", false, 2)]
        [InlineData("Body", true, 2)]
        [InlineData("Head", true, 4)]
        public void HeadshotsAndPierceArrowsEachDoubleTheDamage(string part, bool pierce, int times)
        {
            var host = StartRound();
            EnemyController creep = Enemy();
            if (pierce)
            {
                Manager.instance.player.GetPierceItem();
            }
            Shoot(host, creep, part);
            host.Wait(1);
            Assert.Equal(times * Manager.instance.player.bow.damage, creep.hp - creep.curHp);
            Assert.Equal(part == "Head" ? 1 : 0, PlayerPrefs.GetInt("HeadShotMission"));
        }

        [Fact]
        public void APierceArrowPassesAShieldAndStillHitsTheBody()
        {
            var host = StartRound();
            EnemyController creep = Enemy();
            creep.GetShieldItem(10f, false);
            Manager.instance.player.GetPierceItem();
            Shoot(host, creep, "Body");
            host.Wait(1);
            Assert.Equal(2 * Manager.instance.player.bow.damage, creep.hp - creep.curHp);
        }

        [Fact]
        public void AStunEndsOnItsTimeWhenAnIceArrowFollowsIt()
        {
            var host = StartRound();
            EnemyController creep = Enemy();
            creep.GetStunArrow(1f);
            creep.GetIceArrow(0.5f);
            host.Wait(1.5f);
            Assert.False(creep.isStun);
            Assert.False(creep.effectStun.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(false, 0, new[] { 1 }, 12)]
        [InlineData(true, 0, new[] { 2 }, 24)]
        [InlineData(false, 1, new[] { 1 }, 12)]
        [InlineData(true, 1, new[] { 3 }, 24)]
        public void ACreepPaysCoinsScoreAndExpByHeadshotAndVip(bool headshot, int vip, int[] coins, int score)
        {
            PayOut(typeof(CreepController), headshot, vip, coins, score);
            Assert.Equal(headshot ? 2 : 1, GameController.instance.exp);
        }

        [Theory]
        [InlineData(false, 0, new[] { 2, 3 }, 60)]
        [InlineData(true, 0, new[] { 6, 9 }, 120)]
        [InlineData(false, 1, new[] { 3, 4 }, 60)]
        [InlineData(true, 1, new[] { 9, 13 }, 120)]
        public void TheBossPaysCoinsAndScoreByHeadshotAndVip(bool headshot, int vip, int[] coins, int score)
        {
            PayOut(typeof(BossController), headshot, vip, coins, score);
        }

        [Theory]
        [InlineData(1, 3)]
        [InlineData(9, 3)]
        [InlineData(10, 4)]
        [InlineData(12, 4)]
        [InlineData(22, 5)]
        public void TheBossListSchedulesThreeFourOrFiveLevelsFromTheShuffle(int level, int length)
        {
            TestHost.Boot();
            GameController game = GameController.instance;
            int[] shuffle = game.blackListSuffle;
            int index = game.indexBlackList;
            game.level = level;
            game.RandomBlackList();

            Assert.Equal(level, game.startLv);
            Assert.Equal(level + length - 1, PlayerPrefs.GetInt("EndLv"));
            Assert.Equal(index + 1, PlayerPrefs.GetInt("IndexBlackList"));
            int[] expected = Enumerable.Range(level - 1, length).Select(i => shuffle[i % shuffle.Length]).ToArray();
            Assert.Equal(expected, game.blackLists);
            Assert.Equal(expected, PlayerPrefsX.GetIntArray("SkinBoss"));
            Assert.DoesNotContain(0, shuffle);
            // A schedule that runs past the end of the shuffle reshuffles it for the next one.
            bool crosses = (level - 1) / shuffle.Length != (level + length - 2) / shuffle.Length;
            Assert.Equal(crosses, !shuffle.SequenceEqual(game.blackListSuffle));
        }

        // ---------------------------------------------------------------- helpers

        /// <summary>Boots, starts the first round and ends its tutorial with a tap.</summary>
        static GameHost StartRound()
        {
            var host = TestHost.Boot();
            host.Run("press UIManager.PressedBackBtnBeginnerPack", "press UIManager.PressedTapToPlayMainPanel");
            host.Touch(360, 640, 300, 600);
            return host;
        }

        /// <summary>The newest living enemy (creep or boss), or null.</summary>
        static EnemyController Enemy()
        {
            EnemyController found = null;
            foreach (Transform child in Manager.instance.characterTF)
            {
                EnemyController enemy = child.GetChild(0).GetComponent<EnemyController>();
                if (enemy != null && !enemy.isDie)
                {
                    found = enemy;
                }
            }
            return found;
        }

        static Transform Part(StickManController man, string name)
        {
            foreach (Transform child in man.transform)
            {
                if (child.name == name) return child;
            }
            throw new ArgumentException(name);
        }

        /// <summary>
        /// Shoots at the enemy's "Head" or "Body" hit box: the drag starts at the screen centre and pulls back
        /// away from the target (see AimDrag). A head is aimed a quarter unit high, so that an arrow rising to it
        /// passes over the body box's top corner.
        /// </summary>
        static void Shoot(GameHost host, EnemyController enemy, string part)
        {
            Vector3 point = Part(enemy, part).position;
            if (part == "Head")
            {
                point.y += 0.25f;
            }
            float[] drag = AimDrag(point, 5f);
            host.Touch(drag[0], drag[1], drag[2], drag[3]);
        }

        /// <summary>
        /// The drag (screen x0, y0, x1, y1) that sends the player's arrow tip through a world point. BowController
        /// launches along the drag reversed: horizontal speed force * ratioPerForce (force = drag length in world
        /// units, at most maxForce) and vertical speed tan(angle) times that. The arrow leaves from arrowParent,
        /// which the aim turns around the chest; each fixed step ArrowController moves it by its speed * dt and
        /// then takes gravity * dt off the vertical speed, so after n steps it has risen
        /// n * vy * dt - gravity * dt^2 * n(n-1)/2. Its tip collider sits ahead of it along the flight.
        /// </summary>
        static float[] AimDrag(Vector3 point, float force)
        {
            PlayerController player = Manager.instance.player;
            ArrowController arrow = player.bow.currentArrow.GetComponent<ArrowController>();
            float nock = Mathf.Abs(player.arrowParent.localPosition.x);
            float tip = Mathf.Abs(arrow.GetComponent<BoxCollider2D>().offset.x);
            float g = GameController.instance.gravity, dt = Time.fixedDeltaTime;
            float vx = (player.directionFire == DirectionFire.Right ? 1f : -1f) * force * player.bow.ratioPerForce;
            float vy = 0f;
            for (int k = 0; k < 8; k++)
            {
                Vector3 start = player.chest.position + new Vector3(vx, vy, 0f).normalized * nock;
                float n = (point.x - start.x) / (vx * dt);
                Vector3 aim = point - new Vector3(vx, vy - g * dt * n, 0f).normalized * tip;
                n = (aim.x - start.x) / (vx * dt);
                vy = (aim.y - start.y + g * dt * dt * n * (n - 1) / 2f) / (n * dt);
            }
            Vector2 back = new Vector2(-vx, -vy).normalized * force * Screen.height / (2f * Camera.main.orthographicSize);
            return new[] { Screen.width / 2f, Screen.height / 2f, Screen.width / 2f + back.x, Screen.height / 2f + back.y };
        }

        /// <summary>
        /// Shoots the enemy on the field at the head until it dies, then waits for what follows (the next creep,
        /// or the boss's landing, or the win). Waits while the field is empty or play is held.
        /// </summary>
        static void KillNext(GameHost host)
        {
            for (int tries = 0; tries < 60; tries++)
            {
                EnemyController enemy = Enemy();
                BossController boss = enemy as BossController;
                if (enemy == null || boss != null && boss.isJump || !Manager.instance.player.canFire ||
                    GameController.instance.stateGame != StateGame.RunningGame)
                {
                    host.Wait(0.5f);
                    continue;
                }
                Shoot(host, enemy, "Head");
                host.Wait(0.6f);
                if (enemy.isDie)
                {
                    host.Wait(4.5f);
                    return;
                }
            }
            throw new InvalidOperationException("no kill");
        }

        /// <summary>Kills a creep or a boss at level 12 by its payout rule and counts the coins it throws.</summary>
        static void PayOut(Type kind, bool headshot, int vip, int[] coins, int score)
        {
            TestHost.Boot();
            GameController.instance.level = 12;
            GameController.instance.isVipAccess = vip;
            Manager.instance.OnStartGame();
            GameObject prefab = kind == typeof(BossController) ? Manager.instance.bossPrefab : Manager.instance.creepPrefab;
            EnemyController enemy = (EnemyController)UnityEngine.Object.Instantiate(prefab, Manager.instance.characterTF)
                .transform.GetChild(0).GetComponent(kind);
            if (enemy is CreepController)
            {
                ((CreepController)enemy).SpawnHealthBar();
            }
            GameController.instance.exp = 0;
            GameController.instance.score = 0;
            enemy.curHp = 0;
            enemy.CaculateBonus(headshot);

            CoinEffect[] thrown = UnityEngine.Object.FindObjectsOfType<CoinEffect>();
            Assert.Contains(thrown.Length, coins);
            Assert.All(thrown, c => Assert.Equal(2, c.coinAdded));
            Assert.Equal(score, GameController.instance.score);
        }
    }
}
