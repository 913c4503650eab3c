// The game scene's UI, built in code: the UI root with UIManager and every panel, widget, button and menu
// component that the game's scripts read or call. Missing art: widgets carry no sprites.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Host
{
    public static partial class UiScene
    {
        // NGUI's UI root scales its 1080x1920 reference layout so that the screen is 2 world units tall; the
        // shop's scroll view reads its characters' world x with that scale (centred under 0.1 units).
        const float RootScale = 2f / 1920f;

        static Transform root;
        static UIManager ui;
        static LanguageManager lang;
        static DailyMissionManager missions;
        static AchievementManager achievements;
        static DailyBonusManager dailyBonus;
        static RateManager rate;
        static GameObject damageTextPrefab;
        static GameObject headShotTextPrefab;

        /// <summary>Builds the UI of scene 1; GameScene.Build calls it while the scene is being built.</summary>
        public static void Build()
        {
            GameObject rootGo = new GameObject("UIRoot");
            rootGo.transform.localScale = Vector3.one * RootScale;
            root = rootGo.transform;
            ui = rootGo.AddComponent<UIManager>();
            // UIManager.Start hands this source to SoundAndAudioManager as its "other" source.
            rootGo.AddComponent<AudioSource>();

            // The managers stay on objects that are always active: their Awake sets their instance and
            // DailyMissionManager's FixedUpdate runs the gift countdown whatever panel is shown.
            lang = Obj("LanguageManager", root).AddComponent<LanguageManager>();
            lang.dataLanguage = DataFiles.LoadLanguage();
            missions = Obj("DailyMissionManager", root).AddComponent<DailyMissionManager>();
            missions.scriptableObjectMission = DataFiles.LoadMission();
            achievements = Obj("AchievementManager", root).AddComponent<AchievementManager>();
            achievements.scriptableObjectAchievement = DataFiles.LoadAchievement();
            dailyBonus = Obj("DailyBonusManager", root).AddComponent<DailyBonusManager>();
            rate = Obj("RateManager", root).AddComponent<RateManager>();
            Obj("FpsCounter", root).AddComponent<ShowFps>();

            BuildTopBar();
            BuildMainPanel();
            BuildGameplayPanel();
            BuildRevivePanel();
            BuildPausePanel();
            BuildWinPanel();
            BuildLosePanel();
            BuildGoldBonusPanel();
            BuildDiamondBonusPanel();
            BuildBeginnerPanel();
            BuildNotiPanel();
            BuildGetPackPanel();
            BuildShopPanel();
            BuildShopPurchasePanel();
            BuildLuckySpinPanel();
            BuildSettingPanel();
            BuildMissionPanel();
            BuildDailyBonusPanel();
            BuildBlackListPanel();
            BuildCompleteBlackListPanel();
            BuildRatePanel();
            BuildTransition();
            HookCrossPromotion();
        }

        // ---------------------------------------------------------------- floating texts (prefabs)

        /// <summary>The damage number spawned under UIManager.poolUI (EnemyController.prefabDamageGotTxt).</summary>
        public static GameObject DamageTextPrefab()
        {
            if (damageTextPrefab == null)
            {
                GameObject go = new GameObject("DamageText");
                go.AddComponent<UILabel>();
                go.AddComponent<Rigidbody2D>();
                go.AddComponent<TweenUI>();
                Engine.MakePrefab(go);
                damageTextPrefab = go;
            }
            return damageTextPrefab;
        }

        /// <summary>The headshot text spawned under UIManager.poolUI (EnemyController.prefabHeadShotTxt).</summary>
        public static GameObject HeadShotTextPrefab()
        {
            if (headShotTextPrefab == null)
            {
                GameObject go = new GameObject("HeadShotText");
                go.AddComponent<UILabel>().text = "Headshot!";
                // It pops up in place, so its body does not fall.
                go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                go.AddComponent<TweenUI>();
                Engine.MakePrefab(go);
                headShotTextPrefab = go;
            }
            return headShotTextPrefab;
        }

        // ---------------------------------------------------------------- helpers

        static GameObject Obj(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        static GameObject Obj(string name, Transform parent, float x, float y, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        static UILabel Label(string name, Transform parent, string text = "", bool active = true)
        {
            UILabel label = Obj(name, parent, active).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        static UISprite Sprite(string name, Transform parent, bool active = true)
        {
            return Obj(name, parent, active).AddComponent<UISprite>();
        }

        static GameObject Panel(string name, bool active = false)
        {
            return Obj(name, root, active);
        }

        /// <summary>A tappable button whose BoxCollider the code switches on and off.</summary>
        static BoxCollider ButtonWithCollider(Transform parent, MonoBehaviour target, string method)
        {
            return Named(HostButton.Add(parent, target, method, true)).GetComponent<BoxCollider>();
        }

        static GameObject Button(Transform parent, MonoBehaviour target, string method)
        {
            return Named(HostButton.Add(parent, target, method));
        }

        /// <summary>`show` lists objects whose name ends in "Panel" as panels, so a button named after a
        /// handler such as PressedShopBtnMainPanel gets a "Button" suffix.</summary>
        static GameObject Named(GameObject button)
        {
            if (button.name.EndsWith("Panel"))
            {
                button.name = button.name + "Button";
            }
            return button;
        }

        /// <summary>Tweeners are switched off until the code plays them (an enabled NGUI tweener plays at once).</summary>
        static T Tween<T>(GameObject go) where T : UITweener
        {
            T tween = go.AddComponent<T>();
            tween.enabled = false;
            return tween;
        }

        static ParticleSystem Fx(string name, Transform parent)
        {
            ParticleSystem fx = Obj(name, parent).AddComponent<ParticleSystem>();
            fx.loop = false;
            fx.duration = 1f;
            return fx;
        }

        /// <summary>The clip an Animator plays each time its object is switched on, and the methods it calls on the way.</summary>
        static Animator Anim(GameObject go, float clipLength, params (float time, string method)[] events)
        {
            Animator animator = go.AddComponent<Animator>();
            animator.clipLength = clipLength;
            animator.events = new List<AnimationEventStub>();
            foreach ((float time, string method) e in events)
            {
                animator.events.Add(new AnimationEventStub { time = e.time, functionName = e.method });
            }
            return animator;
        }

        static SkeletonAnimation Skeleton(string name, Transform parent, params (string name, float duration)[] animations)
        {
            SkeletonAnimation skeleton = Obj(name, parent).AddComponent<SkeletonAnimation>();
            Spine.Animation[] list = new Spine.Animation[animations.Length];
            for (int i = 0; i < animations.Length; i++)
            {
                list[i] = new Spine.Animation(animations[i].name, animations[i].duration);
            }
            skeleton.skeletonDataAsset = new SkeletonDataAsset(list);
            return skeleton;
        }

        /// <summary>A dancing character preview (main menu, win, lose, shop, starter pack), with the stick figure's clips.</summary>
        static SkeletonUIController Character(string name, Transform parent)
        {
            SkeletonAnimation skeleton = Obj(name, parent).AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = Prefabs.StickManSkeleton();
            SkeletonUIController controller = skeleton.gameObject.AddComponent<SkeletonUIController>();
            controller.skeletonAnimation = skeleton;
            return controller;
        }

        static Color Rgb(float r, float g, float b)
        {
            return new Color(r, g, b, 1f);
        }

        // ---------------------------------------------------------------- top bar, main panel

        static void BuildTopBar()
        {
            // The gold and diamond counters stay on screen in the menus and in a round: coins fly to the gold
            // counter, and tapping either counter opens the purchase shop (pausing a round).
            GameObject topRight = Obj("TopRight", root, 540f, 960f);
            ui.topRight = topRight.transform;

            GameObject gold = Obj("Gold", topRight.transform, -380f, -70f);
            ui.goldMainPanel = gold.transform;
            ui.goldTxtMainPanel = Label("GoldText", gold.transform);
            ui.goldEffectMainPanel = Fx("GoldEffect", gold.transform);
            Button(gold.transform, ui, "PressedCoinBtn");

            GameObject diamond = Obj("Diamond", topRight.transform, -130f, -70f);
            ui.diamondMainPanel = diamond.transform;
            ui.diamondTxtMainPanel = Label("DiamondText", diamond.transform);
            ui.diamondEffectMainPanel = Fx("DiamondEffect", diamond.transform);
            Button(diamond.transform, ui, "PressedDiamonBtn");
        }

        static void BuildMainPanel()
        {
            GameObject panel = Panel("MainPanel", true);
            ui.mainPanel = panel;
            Transform t = panel.transform;

            ui.levelTxtMainPanel = Label("LevelText", t);
            ui.bestScoreTxtMainPanel = Label("BestScoreText", t);
            // The menu's dancing character stands outside the panel: the menu stops its dance when leaving and
            // restarts it (OnHome) before the panel is shown again.
            ui.animMainPanel = Character("MainCharacter", root);

            GameObject play = Button(t, ui, "PressedTapToPlayMainPanel");
            lang.campain = Label("CampainText", play.transform);

            GameObject shop = Button(t, ui, "PressedShopBtnMainPanel");
            lang.shop = Label("ShopText", shop.transform);
            ui.progressShop = Sprite("ShopProgress", shop.transform);

            GameObject blackList = Button(t, ui, "PressedBlackListMainPanel");
            lang.blackListMain = Label("BlackListText", blackList.transform);
            ui.progressBlackList = Sprite("BlackListProgress", blackList.transform);

            // One badge each for missions and achievements, both on the mission button.
            GameObject mission = Button(t, ui, "PressedMissionBtnMainPanel");
            lang.mission = Label("MissionText", mission.transform);
            missions.noti = Obj("MissionNotice", mission.transform);
            achievements.noti = Obj("AchievementNotice", mission.transform);

            GameObject spin = Button(t, ui, "PressedSpinLuckyBtnBtnMainPanel");
            ui.noticeLuckySpin = Obj("LuckySpinNotice", spin.transform);

            Button(t, ui, "PressedSettingBtnMainPanel");
            Button(t, ui, "PressedWatchAdsBonusMainPanel");
            Button(t, ui, "PressedVipPackBtnMainPanel");

            GameObject beginnerIcon = Obj("BeginnerPackIcon", t);
            ui.iconBeginnerPack = beginnerIcon;
            Button(beginnerIcon.transform, ui, "PressedStarterPackBtnMainPanel");

            // The gift: its collider is on only once the countdown has run out.
            GameObject gift = Obj("Gift", t);
            ui.giftAnim = Skeleton("GiftBox", gift.transform, ("idle", 1f), ("in-time", 1f));
            ui.giftMainPanel = ButtonWithCollider(gift.transform, ui, "PressedGiftBtnMainPanel");
            ui.timeGiftTxt = Label("GiftTimeText", gift.transform);
        }

        // ---------------------------------------------------------------- gameplay

        static void BuildGameplayPanel()
        {
            GameObject panel = Panel("GameplayPanel");
            ui.gameplayPanel = panel;
            Transform t = panel.transform;

            ui.scoreTxtIngame = Label("ScoreText", t);
            ui.levelTxtIngame = Label("LevelIngameText", t);
            GameObject levelProgress = Obj("LevelProgress", t);
            ui.progressBarIngame = Sprite("LevelProgressBar", levelProgress.transform);
            ui.progressBarIngame.fillAmount = 0f;

            // The boss banner: child 0 is the "boss is coming" board shown while the boss arrives; the name and
            // the health bar stay while the boss fights. AnimatedFill fills the bar in while the boss appears.
            GameObject animBoss = Obj("BossAppear", t, false);
            ui.animBoss = animBoss;
            Obj("BossWarning", animBoss.transform, false);
            Anim(animBoss, 2f);
            animBoss.AddComponent<AudioSource>();
            ui.nameBoss = Label("BossNameText", animBoss.transform);
            UISprite bossBar = Sprite("BossHealthBar", animBoss.transform);
            ui.healthBar = bossBar;
            ui.healthBoss = bossBar.gameObject.AddComponent<AnimatedFill>();
            ui.healthBoss.enabled = false;

            // The four item buttons: stock count, price tag, mask and the collider the code switches.
            GameObject heal = Obj("HealItem", t);
            ui.healCollider = ButtonWithCollider(heal.transform, ui, "PressedHealBtnModeCampain");
            ui.healTxtModeCampainPanel = Label("HealCountText", heal.transform);
            ui.valueHealModeCampain = Obj("HealPrice", heal.transform);
            Label("HealPriceText", ui.valueHealModeCampain.transform, "3000");
            ui.healMaskImgModeCampainPanel = Sprite("HealMask", heal.transform);

            GameObject shield = Obj("ShieldItem", t);
            ui.shieldCollider = ButtonWithCollider(shield.transform, ui, "PressedShieldBtnModeCampain");
            ui.shieldTxtModeCampainPanel = Label("ShieldCountText", shield.transform);
            ui.valueShieldModeCampain = Obj("ShieldPrice", shield.transform);
            Label("ShieldPriceText", ui.valueShieldModeCampain.transform, "3000");
            ui.shieldMaskImgModeCampainPanel = Sprite("ShieldMask", shield.transform);

            GameObject pierce = Obj("PierceItem", t);
            ui.pierceCollider = ButtonWithCollider(pierce.transform, ui, "PressedPierceBtnModeCampain");
            ui.pierceTxtModeCampainPanel = Label("PierceCountText", pierce.transform);
            ui.valuePierceModeCampain = Obj("PiercePrice", pierce.transform);
            Label("PiercePriceText", ui.valuePierceModeCampain.transform, "1500");
            ui.pierceMaskImgModeCampainPanel = Sprite("PierceMask", pierce.transform);

            GameObject buffArrow = Obj("BuffArrowItem", t);
            ui.buffArrowCollider = ButtonWithCollider(buffArrow.transform, ui, "PressedBuffArrowBtn");
            ui.buffArrowTxtModeCampainPanel = Label("BuffArrowCountText", buffArrow.transform);
            ui.valueBuffArrowModeCampain = Obj("BuffArrowPrice", buffArrow.transform);
            Label("BuffArrowPriceText", ui.valueBuffArrowModeCampain.transform, "6000");
            ui.buffArrowMaskImgModeCampainPanel = Sprite("BuffArrowMask", buffArrow.transform);
            // RainArrow runs the 5 s cool-down on the mask's fill.
            Tween<TweenFill>(ui.buffArrowMaskImgModeCampainPanel.gameObject);

            // The aim line and its two ends, shown while the player draws.
            ui.startPoint = Obj("AimStart", t, false);
            ui.endPoint = Obj("AimEnd", t, false);
            GameObject line = Obj("AimLine", t, false);
            ui.linePoint = line.AddComponent<LineRenderer>();
            ui.linePoint.positionCount = 2;

            // Health bars and the damage and headshot texts (GameScene's prefabs) are spawned here.
            ui.poolUI = Obj("PoolUI", t).transform;

            // The tutorial: its clip, repeated, draws the bow at the hand marker, pulls the hand back and shoots short
            // of the creep; the first release of a real touch ends it. The hand's local position is read as a screen point.
            GameObject tutorial = Obj("Tutorial", t);
            ui.tutorial = tutorial;
            tutorial.AddComponent<EventAnimation>();
            Animator demo = Anim(tutorial, 3f, (1f, "PlayerOnAimTutorial"), (2f, "PlayerOnFireTutorial"));
            ui.bgTutorial = Obj("TutorialBackground", tutorial.transform);
            ui.contentTutorial = Obj("TutorialContent", tutorial.transform);
            ui.clicked = Obj("TutorialHand", ui.contentTutorial.transform, 360f, 500f);
            demo.loop = true;
            demo.keyed = ui.clicked.transform;
            demo.keys.Add(new PositionKeyStub { time = 1f, localPosition = new Vector3(360f, 500f, 0f) });
            demo.keys.Add(new PositionKeyStub { time = 2f, localPosition = new Vector3(300f, 470f, 0f) });
            ui.titleTutorial = Label("TutorialTitleText", tutorial.transform, "Drag back and release to shoot");
        }

        static void BuildRevivePanel()
        {
            GameObject panel = Panel("RevivePanel");
            ui.revivePanel = panel;
            Transform t = panel.transform;
            ReviveController revive = panel.AddComponent<ReviveController>();
            revive.revivePanel = panel;
            // The "no thanks" button shows after 3 s; the offer runs out after 10.
            Prefabs.SetPrivate(revive, "timeCountDown", 10f);
            revive.time = Label("ReviveTimeText", t);
            revive.progress = Sprite("ReviveProgress", t);
            lang.continueTitle = Label("ContinueTitleText", t);

            GameObject reviveBtn = Button(t, revive, "PressedReviveBtn");
            lang.continueBtn = Label("ContinueText", reviveBtn.transform);

            GameObject noThanks = Obj("NoThanks", t, false);
            revive.noThankBtn = noThanks;
            GameObject noThanksBtn = Button(noThanks.transform, revive, "PressedNoThanksBtn");
            lang.noThankBtn = Label("NoThanksText", noThanksBtn.transform);

            crossRevive = Sprite("ReviveIcon", Obj("ReviveIconHolder", t).transform);
        }

        static void BuildPausePanel()
        {
            GameObject panel = Panel("PausePanel");
            ui.pausePanel = panel;
            PauseController pause = panel.AddComponent<PauseController>();
            pause.pausePanel = panel;
            pause.time = Label("PauseTimeText", panel.transform);
            // Play resumes after a 3 s countdown.
            Prefabs.SetPrivate(pause, "timeCountDown", 3f);
        }

        // ---------------------------------------------------------------- end of a round

        static void BuildWinPanel()
        {
            GameObject panel = Panel("EndWinPanel");
            ui.endWinPanel = panel;
            Transform t = panel.transform;
            // The panel's clip starts the kill, headshot and gold count-ups, which then fly the coins and
            // credit the win gold.
            panel.AddComponent<EventAnimation>();
            Anim(panel, 1.5f, (0.5f, "EventAnimationWinGame"));

            ui.scoreTxtEndWinGameModeCampain = Label("WinScoreText", t);
            ui.levelTxtEndWinGameModeCampain = Label("WinLevelText", t);
            ui.killTxtWinPanel = Label("WinKillText", t);
            ui.headshotTxtWinPanel = Label("WinHeadshotText", t);
            ui.goldWinGame = Obj("WinGold", t, false);
            ui.goldTxtWinPanel = Label("WinGoldText", ui.goldWinGame.transform);

            SkeletonUIController winCharacter = Character("WinCharacter", t);
            ui.animWinGame = winCharacter.skeletonAnimation;

            // Fireworks after a win at full hp.
            GameObject fireworks = Obj("Fireworks", t, false);
            ui.fxWin = fireworks;
            // Its bang (a blank clip of the burst's length), replayed with each burst.
            AudioClip bang = new AudioClip();
            bang.name = "firework";
            bang.length = 1f;
            AudioSource bangSource = fireworks.AddComponent<AudioSource>();
            bangSource.clip = bang;
            bangSource.playOnAwake = false;
            FireWorkController fireWork = fireworks.AddComponent<FireWorkController>();
            fireWork.fireWork1 = Fx("Firework", fireworks.transform).gameObject;
            Prefabs.SetPrivate(fireWork, "isPlayOnFirst", true);
            Prefabs.SetPrivate(fireWork, "maxTimeSpawn", 2f);

            ui.watchAdsWinGame = Obj("WatchAdsWin", t);
            Tween<TweenScale>(ui.watchAdsWinGame);
            Button(ui.watchAdsWinGame.transform, ui, "PressedWatchAdsWinGame");

            ui.continueWinGame = Obj("ContinueWin", t);
            Tween<TweenScale>(ui.continueWinGame);
            GameObject cont = Button(ui.continueWinGame.transform, ui, "PressedContinueWinGame");
            lang.continueWinGame = Label("ContinueWinText", cont.transform);

            ui.backBtnWinGame = Obj("BackWin", t, false);
            GameObject back = Button(ui.backBtnWinGame.transform, ui, "PressedBackWinGame");
            lang.backBtnWinGame = Label("BackWinText", back.transform);
            Button(t, ui, "PressedShareWinGame");

            ui.coinJumps = new GameObject[5];
            for (int i = 0; i < ui.coinJumps.Length; i++)
            {
                ui.coinJumps[i] = Obj("WinCoin" + (i + 1), t, 250f, -361.4f);
                ui.coinJumps[i].AddComponent<CoinJump>();
            }

            crossWin = Sprite("WinIcon", Obj("WinIconHolder", t).transform);
        }

        static void BuildLosePanel()
        {
            GameObject panel = Panel("EndLosePanel");
            ui.endLosePanel = panel;
            Transform t = panel.transform;
            // The panel's clip starts the kill and headshot count-ups.
            panel.AddComponent<EventAnimation>();
            Anim(panel, 1f, (0.5f, "EventAnimationLoseGame"));

            ui.scoreTxtLoseGame = Label("LoseScoreText", t);
            ui.levelTxtLoseGame = Label("LoseLevelText", t);
            ui.killTxtLosePanel = Label("LoseKillText", t);
            ui.headshotTxtLosePanel = Label("LoseHeadshotText", t);
            SkeletonUIController loseCharacter = Character("LoseCharacter", t);
            ui.animLoseGame = loseCharacter.skeletonAnimation;

            ui.watchAdsLoseGame = Obj("WatchAdsLose", t);
            Button(ui.watchAdsLoseGame.transform, ui, "PressedWatchAdsLoseGame");
            GameObject replay = Button(t, ui, "PressedContinueLoseGame");
            lang.replayEndLose = Label("ReplayText", replay.transform);
            GameObject back = Button(t, ui, "PressedBackLoseGame");
            lang.backLoseGame = Label("BackLoseText", back.transform);
            Button(t, ui, "PressedShareLoseGame");

            crossLose = Sprite("LoseIcon", Obj("LoseIconHolder", t).transform);
        }

        // ---------------------------------------------------------------- bonus pop-ups

        static void BuildGoldBonusPanel()
        {
            // GoldBonusEffect counts the bonus up, flies its coins to the counter and credits the gold itself.
            GameObject panel = Panel("GetGoldBonusPanel");
            ui.getGoldBonusPanel = panel;
            GoldBonusEffect effect = panel.AddComponent<GoldBonusEffect>();
            effect.coinTxt = Label("GoldBonusText", panel.transform);
            Tween<TweenScale>(effect.coinTxt.gameObject);
            effect.fx = Fx("GoldBonusFx", panel.transform);
            effect.coinJumps = new GameObject[5];
            for (int i = 0; i < effect.coinJumps.Length; i++)
            {
                GameObject coin = Obj("BonusCoin" + (i + 1), panel.transform, 136f, 2.6f);
                Tween<TweenPosition>(coin);
                coin.AddComponent<CoinJump>();
                effect.coinJumps[i] = coin;
            }
        }

        static void BuildDiamondBonusPanel()
        {
            GameObject panel = Panel("GetDiamondBonusPanel");
            ui.getDiamondBonusPanel = panel;
            DiamondBonusEffect effect = panel.AddComponent<DiamondBonusEffect>();
            effect.fx = Fx("DiamondBonusFx", panel.transform);
            effect.pos = new Vector3[]
            {
                new Vector3(-150f, 120f, 0f), new Vector3(150f, 120f, 0f), new Vector3(0f, 220f, 0f),
                new Vector3(-110f, -100f, 0f), new Vector3(110f, -100f, 0f)
            };
            effect.diamondJumps = new GameObject[5];
            for (int i = 0; i < effect.diamondJumps.Length; i++)
            {
                GameObject diamond = Obj("BonusDiamond" + (i + 1), panel.transform);
                Tween<TweenScale>(diamond);
                Tween<TweenPosition>(diamond);
                diamond.AddComponent<CoinJump>();
                effect.diamondJumps[i] = diamond;
            }
        }

        static void BuildBeginnerPanel()
        {
            GameObject panel = Panel("BeginnerPackPanel");
            ui.beginnerPanel = panel;
            GameObject board = Obj("BeginnerPackBoard", panel.transform, 0f, 76f);
            ui.boardBeginnerPack = Tween<TweenPosition>(board);
            ui.animBeginnerPack = Character("BeginnerPackCharacter", board.transform);
            // What PressedBuyNowBeginnerPack grants once paid.
            Label("BeginnerPackText", board.transform, GameController.instance.skins[2].nameBoss + ", 10 Heal, 10 Shield, 10 Arrow rain, 10000 gold");
            Button(board.transform, ui, "PressedBuyNowBeginnerPack");
            Button(board.transform, ui, "PressedBackBtnBeginnerPack");
        }

        static void BuildNotiPanel()
        {
            GameObject panel = Panel("NotiPanel");
            ui.notiPanel = panel;
            Transform t = panel.transform;
            NotiPanel noti = panel.AddComponent<NotiPanel>();

            // The bonus character (skin 9 from the daily bonus, skin 5 from the fifth watched ad), with its equip button.
            noti.character = Obj("BonusCharacter", t, false);
            noti.characterChildWatchAds = Obj("WatchAdsCharacter", noti.character.transform, false);
            noti.characterChildDailyBonus = Obj("DailyBonusCharacter", noti.character.transform, false);
            Label("WatchAdsCharacterText", noti.characterChildWatchAds.transform, GameController.instance.skins[5].nameBoss);
            Label("DailyBonusCharacterText", noti.characterChildDailyBonus.transform, GameController.instance.skins[9].nameBoss);
            Button(noti.character.transform, noti, "PressedEquipButton");

            // The online gifts and the item bonuses share one board.
            noti.onlineGift = Obj("OnlineGift", t, false);
            noti.onlineGiftChild1 = Obj("OnlineGiftHealShield", noti.onlineGift.transform, false);
            noti.onlineGiftChild2 = Obj("OnlineGiftArrowPierce", noti.onlineGift.transform, false);
            noti.itemBonus1 = Obj("ItemBonus1", noti.onlineGift.transform, false);
            noti.itemBonus2 = Obj("ItemBonus2", noti.onlineGift.transform, false);
            noti.itemBonus3 = Obj("ItemBonus3", noti.onlineGift.transform, false);
            // What each board gives, as UIManager.PressedGiftBtnMainPanel and Manager.BonusItem grant it.
            Label("OnlineGiftHealShieldText", noti.onlineGiftChild1.transform, "+1 Heal +1 Shield");
            Label("OnlineGiftArrowPierceText", noti.onlineGiftChild2.transform, "+1 Arrow rain +1 Pierce");
            Label("ItemBonus1Text", noti.itemBonus1.transform, "+3 Pierce");
            Label("ItemBonus2Text", noti.itemBonus2.transform, "+3 Heal");
            Label("ItemBonus3Text", noti.itemBonus3.transform, "+3 Shield");

            Button(t, noti, "PressedBackButton");
        }

        static void BuildGetPackPanel()
        {
            // Shows the bought pack, then its clip hides the panel.
            GameObject panel = Panel("GetPackPanel");
            ui.getPackPanel = panel;
            panel.AddComponent<EventAnimation>();
            Anim(panel, 2f, (2f, "EndAnimGetPackPanel"));
            ui.pack1 = Obj("Pack1", panel.transform, false);
            ui.pack2 = Obj("Pack2", panel.transform, false);
            ui.pack3 = Obj("Pack3", panel.transform, false);
            ui.pack4 = Obj("Pack4", panel.transform, false);
        }

        static void BuildTransition()
        {
            // The screen-covering wipe: the panels swap at 0.5 s, the clip ends and hides it at 1 s.
            GameObject transition = Obj("Transition", root, false);
            EventAnimation events = transition.AddComponent<EventAnimation>();
            events.animTransition = transition;
            ui.transition = Anim(transition, 1f, (1f, "EndAnimTransition"));
        }

        static void BuildRatePanel()
        {
            GameObject panel = Panel("RatePanel");
            rate.ratePanel = panel;
            Button(panel.transform, rate, "PressedRateNowBtn");
            Button(panel.transform, rate, "PressedLaterBtn");
            Button(panel.transform, rate, "PressedBackBtn");
        }

        // ---------------------------------------------------------------- cross-promotion holders

        static UISprite crossRevive, crossWin, crossLose, crossSetting;

        /// <summary>
        /// The cross-promotion behaviour holds four image holders that live in these panels; the game hides
        /// their parents while promotion is off.
        /// </summary>
        static void HookCrossPromotion()
        {
            CrossPromotionManager cross = GameScene.CrossPromotion;
            cross.sprIconRevive = crossRevive;
            cross.sprIconWinGame = crossWin;
            cross.sprIconLoseGame = crossLose;
            cross.sprBannerSetting = crossSetting;
        }
    }
}
