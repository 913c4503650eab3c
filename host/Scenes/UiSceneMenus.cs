// The game scene's menu screens, built in code: character shop, purchase shop, lucky spin, settings, daily missions
// and achievements, daily bonus, the boss list and its completion roulette.
using UnityEngine;

namespace Host
{
    public static partial class UiScene
    {
        // ---------------------------------------------------------------- character shop

        static void BuildShopPanel()
        {
            // Every widget of the character shop is wired into the ShopUIController added here;
            // labels whose text comes from the language are stored on lang instead, and the rest
            // keep fixed text or none.
            GameObject panel = Panel("ShopPanel");
            ui.shopPanel = panel;
            Transform t = panel.transform;
            ShopUIController shop = panel.AddComponent<ShopUIController>();

            // The tab objects are stored nowhere; only their labels are kept, on lang.
            lang.character = Label("CharacterText", Obj("CharacterTab", t).transform);
            lang.pet = Label("PetText", Obj("PetTab", t).transform);
            shop.nameSkinTxt = Label("SkinNameText", t);
            shop.skeletonUIController = Character("ShopCharacter", t);

            // The scrolled list: one CharacterUI per skin, 400 reference pixels apart; UICenterOnChild sits on
            // the content it moves.
            GameObject scroll = Obj("ScrollView", t, 0f, -500f);
            SuperScrollView scrollView = scroll.AddComponent<SuperScrollView>();
            // A finger drags the list inside the band the characters stand in (UIScrollView moves the content).
            scroll.AddComponent<UIScrollView>().dragSize = new Vector2(1080f, 400f);
            GameObject content = Obj("Content", scroll.transform);
            UICenterOnChild center = content.AddComponent<UICenterOnChild>();
            // GameController.instance must be set before this runs, or this line throws. There is
            // one slot per skin, so slot index and skin index match; with 10 skins the slots stand
            // at x = 0, 400, …, 3600.
            SkinController[] skins = GameController.instance.skins;
            CharacterUI[] characters = new CharacterUI[skins.Length];
            for (int i = 0; i < skins.Length; i++)
            {
                characters[i] = CharacterSlot(content.transform, i, skins[i]);
            }
            scrollView.characterUIs = characters;
            // centerOnChild and shopUIController are private fields of SuperScrollView reached by
            // their names as strings, so renaming either field breaks this wiring without a
            // compile error.
            Prefabs.SetPrivate(scrollView, "centerOnChild", center);
            Prefabs.SetPrivate(scrollView, "shopUIController", shop);
            // Shop and list point at each other: the list got the shop above, and the shop gets
            // the list here.
            shop.superScrollView = scrollView;

            // The shown character's stats, each with its level and upgrade button (its price in diamonds).
            shop.damageTxt = Label("DamageText", t);
            shop.damageLevelTxt = Label("DamageLevelText", t);
            // Each handler is named by a string, so it has to match a method on ShopUIController;
            // a typo is not caught by the compiler.
            shop.upgradeDamageBtn = Button(t, shop, "PressedUpgradeDamageBtn");
            // Caption and price are children of the button, so they hide with it whenever it is
            // switched off.
            lang.upgradeDmg = Label("UpgradeDamageText", shop.upgradeDamageBtn.transform);
            shop.costUpgradeDamageTxt = Label("UpgradeDamageCostText", shop.upgradeDamageBtn.transform);
            shop.healthTxt = Label("HealthText", t);
            shop.healthLevelTxt = Label("HealthLevelText", t);
            shop.upgradeHealthBtn = Button(t, shop, "PressedUpgradeHealthBtn");
            lang.upgradeHealth = Label("UpgradeHealthText", shop.upgradeHealthBtn.transform);
            shop.costUpgradeHealthTxt = Label("UpgradeHealthCostText", shop.upgradeHealthBtn.transform);

            // The shown character's price, or its equip button once owned.
            shop.buyByGoldBtn = Button(t, shop, "PressedBuyByGoldBtn");
            shop.costByGoldTxt = Label("CostByGoldText", shop.buyByGoldBtn.transform);
            shop.buyByMoneyBtn = Button(t, shop, "PressedBuyByMoneyBtn");
            shop.costByMoneyTxt = Label("CostByMoneyText", shop.buyByMoneyBtn.transform);
            shop.watchAdsBtn = Button(t, shop, "PressedWatchAdsBtn");
            // This is fixed English text, and the label is stored nowhere, unlike the other
            // captions.
            Label("WatchAdsText", shop.watchAdsBtn.transform, "Watch video");
            shop.special = Obj("Special", t);
            // specialTxt is a child of special, so switching special off hides the text too.
            shop.specialTxt = Label("SpecialText", shop.special.transform);
            shop.equipBtn = Button(t, shop, "PressedEquipBtn");
            shop.equipTxt = Label("EquipText", shop.equipBtn.transform);

            // The upgrade effect jumps from the preview to the upgraded stat.
            GameObject jump = Obj("EffectJump", t, 6f, 376f, false);
            // The object is built switched off at (6, 376); ParticleSystem and EffectJump share
            // it, and EffectJump and the shop are linked both ways below.
            jump.AddComponent<ParticleSystem>();
            EffectJump effectJump = jump.AddComponent<EffectJump>();
            effectJump.shop = shop;
            shop.effectJump = effectJump;

            GameObject back = Button(t, ui, "PressedBackBtnShopPanel");
            lang.backShop = Label("BackShopText", back.transform);
        }

        /// <summary>
        /// A character in the shop list. Its price comes from the skin: costByGold is the skin's gold price and sku
        /// its store product (SkinController.money) for a skin sold for money, with costByMoney the price shown on
        /// the store button (whole dollars, by quality); skins 5, 7 and 9 are won elsewhere (specialStr says where).
        /// </summary>
        static CharacterUI CharacterSlot(Transform content, int id, SkinController skin)
        {
            // Scaled to three quarters; the 400 spacing is in Content's space, so slot 3 stands at
            // x = 1200.
            GameObject go = Obj("Character" + id, content, id * 400f, 0f);
            go.transform.localScale = Vector3.one * 0.75f;
            CharacterUI c = go.AddComponent<CharacterUI>();
            c.ID = id;
            c.idAnim = skin.idAnim;
            c.costByGold = skin.gold;
            c.sku = skin.money;
            // An empty money string gives costByMoney 0, so a gold-only skin shows no money price;
            // a null string is not equal to the empty one, so it would take the quality branch.
            c.costByMoney = skin.money != "" ? skin.quality : 0;
            // Own and Playing start off and UnOwn on, so every slot is built as not owned and not
            // in use.
            c.own = Obj("Own", go.transform, false);
            c.unOwn = Obj("UnOwn", go.transform);
            c.isPlaying = Obj("Playing", go.transform, false);
            c.strokeOwn = Obj("StrokeOwn", go.transform).transform;
            c.strokeUnOwn = Obj("StrokeUnOwn", go.transform).transform;
            // Zero scale hides both strokes until something scales them up.
            c.strokeOwn.localScale = Vector3.zero;
            c.strokeUnOwn.localScale = Vector3.zero;
            // Ids are matched as numbers, so these cases follow the order of
            // GameController.instance.skins; every other id leaves isSpecial and specialStr
            // untouched.
            switch (id)
            {
                case 5:
                    c.isSpecial = true;
                    c.specialStr = "Watch 5 videos";
                    break;
                case 7:
                case 9:
                    c.isSpecial = true;
                    c.specialStr = "Daily bonus";
                    break;
            }
            return c;
        }

        // ---------------------------------------------------------------- purchase shop

        static void BuildShopPurchasePanel()
        {
            // The purchase shop is wired into a ShopPurchase. Its coin tab is built picked with
            // its board active, while the other three are built unpicked with their boards off, so
            // the shop opens on coins.
            GameObject panel = Panel("ShopPurchasePanel");
            ui.shopPurchasePanel = panel;
            Transform t = panel.transform;
            ShopPurchase shop = panel.AddComponent<ShopPurchase>();

            // Each tab is one button holding its picked and unpicked looks.
            GameObject coinTab = Button(t, shop, "PressedTabCoin");
            shop.pickCoin = Obj("CoinTabPick", coinTab.transform);
            lang.coinPick = Label("CoinPickText", shop.pickCoin.transform);
            shop.unPickCoin = Obj("CoinTabUnPick", coinTab.transform, false);
            lang.coinUnPick = Label("CoinUnPickText", shop.unPickCoin.transform);

            GameObject itemTab = Button(t, shop, "PressedTabItem");
            shop.pickItem = Obj("ItemTabPick", itemTab.transform, false);
            lang.itemPick = Label("ItemPickText", shop.pickItem.transform);
            shop.unPickItem = Obj("ItemTabUnPick", itemTab.transform);
            lang.itemUnPick = Label("ItemUnPickText", shop.unPickItem.transform);

            GameObject diamondTab = Button(t, shop, "PressedTabDiamond");
            shop.pickDiamond = Obj("DiamondTabPick", diamondTab.transform, false);
            // Diamond and pack captions are fixed English text, unlike the coin and item captions
            // kept on lang.
            Label("DiamondPickText", shop.pickDiamond.transform, "Diamonds");
            shop.unPickDiamond = Obj("DiamondTabUnPick", diamondTab.transform);
            Label("DiamondUnPickText", shop.unPickDiamond.transform, "Diamonds");

            GameObject packTab = Button(t, shop, "PressedTabPack");
            shop.pickPack = Obj("PackTabPick", packTab.transform, false);
            Label("PackPickText", shop.pickPack.transform, "Packs");
            shop.unPickPack = Obj("PackTabUnPick", packTab.transform);
            Label("PackUnPickText", shop.unPickPack.transform, "Packs");

            shop.boardCoin = Obj("CoinBoard", t);
            // The deal tags are kept only on lang.
            lang.bestDealCoin = Label("BestDealCoinText", shop.boardCoin.transform);
            lang.hotCoin = Label("HotCoinText", shop.boardCoin.transform);
            // Buy buttons are not stored; each press is bound by name, PressedBuyCoin1 to
            // PressedBuyCoin6, so the count here must match the handlers ShopPurchase has.
            for (int i = 1; i <= 6; i++)
            {
                Button(shop.boardCoin.transform, shop, "PressedBuyCoin" + i);
            }

            shop.boardItem = Obj("ItemBoard", t, false);
            for (int i = 1; i <= 6; i++)
            {
                Button(shop.boardItem.transform, shop, "PressedBuyItem" + i);
            }

            shop.boardDiamond = Obj("DiamondBoard", t, false);
            for (int i = 1; i <= 6; i++)
            {
                Button(shop.boardDiamond.transform, shop, "PressedBuyDiamond" + i);
            }

            shop.boardPack = Obj("PackBoard", t, false);
            // The pack board has four buttons, PressedBuyPack1 to PressedBuyPack4, where the
            // others have six.
            for (int i = 1; i <= 4; i++)
            {
                Button(shop.boardPack.transform, shop, "PressedBuyPack" + i);
            }

            GameObject back = Button(t, shop, "PressedBackBtn");
            lang.backPurchase = Label("BackPurchaseText", back.transform);
        }

        // ---------------------------------------------------------------- lucky spin

        static void BuildLuckySpinPanel()
        {
            // LuckySpin gets the wheel as a bare transform to turn, the bottom bar as its tween,
            // the three ways to spin, the back button and the prize pop-up.
            GameObject panel = Panel("LuckySpinPanel");
            ui.luckySpinPanel = panel;
            Transform t = panel.transform;
            LuckySpin spin = panel.AddComponent<LuckySpin>();

            lang.luckySpin = Label("LuckySpinText", t);
            spin.spin = Obj("Wheel", t).transform;

            // The bottom bar slides away while the wheel turns.
            GameObject bottom = Obj("Bottom", t);
            // Tween adds the TweenPosition to the bar and returns it; LuckySpin keeps that tween,
            // not the bar object.
            spin.bottom = Tween<TweenPosition>(bottom);

            GameObject free = Obj("FreeSpin", bottom.transform);
            // The free spin is bound through ButtonWithCollider, so btnFreeSpin holds the returned
            // BoxCollider rather than an object.
            spin.btnFreeSpin = ButtonWithCollider(free.transform, spin, "PressedSpinButtonLuckySpinPanel");
            lang.free = Label("FreeText", free.transform);
            spin.amountTicketTxt = Label("TicketText", free.transform);
            spin.timeSpinTxt = Label("SpinTimeText", free.transform);
            // The mask lies over the free button and starts off.
            spin.maskFreeSkin = Obj("FreeSpinMask", free.transform, false);

            spin.watchAdsBtn = Obj("WatchAdsSpin", bottom.transform);
            Button(spin.watchAdsBtn.transform, spin, "PressedWatchAdsSpinBtn");
            lang.ads = Label("AdsText", spin.watchAdsBtn.transform);

            GameObject gold = Obj("GoldSpin", bottom.transform);
            Button(gold.transform, spin, "PressedSpinByGoldBtn");
            // The 2500 is fixed text; nothing here ties it to what PressedSpinByGoldBtn charges,
            // so both must be changed together.
            Label("GoldSpinPriceText", gold.transform, "2500");

            spin.backBtn = Obj("BackLuckySpin", t);
            Button(spin.backBtn.transform, spin, "PressedBackBtn");
            lang.backLuckySpin = Label("BackLuckySpinText", spin.backBtn.transform);

            // The prize pop-up shown when the wheel stops: one look per gift, the amount, and OK to take it.
            GameObject gift = Obj("GiftRewardPanel", t, false);
            spin.giftReward = gift;
            // This order fixes each look's index: giftRewards[0] is Diamond5 and giftRewards[7] is
            // BuffArrow, so a prize index must follow the same order; each look's label shows the
            // gift's name.
            string[] gifts = { "Diamond5", "Diamond1", "Gold10000", "Gold3000", "Shield", "Heal", "Pierce", "BuffArrow" };
            spin.giftRewards = new GameObject[gifts.Length];
            for (int i = 0; i < gifts.Length; i++)
            {
                spin.giftRewards[i] = Obj("Gift" + gifts[i], gift.transform, false);
                Label("GiftRewardText", spin.giftRewards[i].transform, gifts[i]);
            }
            // One amount label and one OK button serve all eight looks, and the whole pop-up
            // starts off.
            spin.amountGiftReward = Label("GiftRewardAmountText", gift.transform);
            Button(gift.transform, spin, "PressedOkGiftReward");
        }

        // ---------------------------------------------------------------- settings

        static void BuildSettingPanel()
        {
            // Setting gets the music and sound toggles, the language picker and back; restore
            // purchases and rate press on other objects, and the banner is kept by UiScene.
            GameObject panel = Panel("SettingPanel");
            ui.settingPanel = panel;
            Transform t = panel.transform;
            Setting setting = panel.AddComponent<Setting>();

            lang.setting = Label("SettingText", t);

            // Each toggle is one button holding both looks; the on look is built active, so both
            // toggles start showing on.
            GameObject music = Button(t, setting, "PressedMusicBtn");
            setting.musicOn = Obj("MusicOn", music.transform);
            setting.musicOff = Obj("MusicOff", music.transform, false);
            Label("MusicOnText", setting.musicOn.transform, "Music on");
            Label("MusicOffText", setting.musicOff.transform, "Music off");
            GameObject sound = Button(t, setting, "PressedSoundBtn");
            setting.soundOn = Obj("SoundOn", sound.transform);
            setting.soundOff = Obj("SoundOff", sound.transform, false);
            Label("SoundOnText", setting.soundOn.transform, "Sound on");
            Label("SoundOffText", setting.soundOff.transform, "Sound off");

            GameObject language = Obj("Language", t);
            // Index 0 is English, 1 Russian and 2 German; only English is built active.
            setting.language = new GameObject[]
            {
                Obj("English", language.transform),
                Obj("Russian", language.transform, false),
                Obj("German", language.transform, false)
            };
            Label("EnglishText", setting.language[0].transform, "English");
            // Each name is written in its own language, so these captions are fixed and need no
            // lang entry.
            Label("RussianText", setting.language[1].transform, "Русский");
            Label("GermanText", setting.language[2].transform, "Deutsch");
            setting.leftBtnlanguage = Obj("LanguageLeft", language.transform);
            Button(setting.leftBtnlanguage.transform, setting, "PressedLeftBtnLanguage");
            setting.rightBtnlanguage = Obj("LanguageRight", language.transform);
            Button(setting.rightBtnlanguage.transform, setting, "PressedRightBtnLanguage");

            // The press goes to GameScene.Store, not to Setting.
            GameObject restore = Button(t, GameScene.Store, "RestorePurchases");
            lang.restorePurchase = Label("RestorePurchaseText", restore.transform);
            // Nothing in the code opens the rate panel: its button sits here.
            Label("RateText", Button(t, rate, "DisplayRatePanel").transform, "Rate us");
            // More games gets a label here but no button.
            lang.moreGame = Label("MoreGameText", Obj("MoreGame", t).transform);

            GameObject back = Button(t, setting, "PressedBackBtn");
            lang.backSetting = Label("BackSettingText", back.transform);

            // crossSetting is a member of UiScene, not of Setting, so the banner's sprite is kept
            // outside the panel's component.
            crossSetting = Sprite("SettingBanner", Obj("SettingBannerHolder", t).transform);
        }

        // ---------------------------------------------------------------- daily missions and achievements

        static void BuildMissionPanel()
        {
            // No component is added: the missions and achievements managers are filled in place.
            // The boards, tabs and back button belong to the mission manager; the achievement
            // badges and slots go to the achievement manager.
            GameObject panel = Panel("MissionPanel");
            ui.missionPanel = panel;
            Transform t = panel.transform;
            DailyMissionManager m = missions;
            AchievementManager a = achievements;

            // The same warm yellow (1, 0.8, 0.2) marks what can be claimed, and the same grey
            // (0.5, 0.5, 0.5) marks what is claimed or cannot be, for missions and achievements
            // alike.
            m.claimableImg = Rgb(1f, 0.8f, 0.2f);
            m.claimedImg = Rgb(0.5f, 0.5f, 0.5f);
            m.claimableText = Rgb(1f, 1f, 1f);
            m.claimedText = Rgb(0.7f, 0.7f, 0.7f);
            m.claimableAllMissionImg = Rgb(1f, 0.8f, 0.2f);
            m.claimedAllMissionImg = Rgb(0.5f, 0.5f, 0.5f);
            a.claimable = Rgb(1f, 0.8f, 0.2f);
            a.unClaimable = Rgb(0.5f, 0.5f, 0.5f);

            // The two tabs, each one button holding its picked and unpicked looks and their badges.
            GameObject missionTab = Button(t, m, "OnStartMissionTab");
            // The mission tab's picked look is built active and the achievement tab's off,
            // matching the mission board built active and the achievement board off.
            m.pickMission = Obj("MissionTabPick", missionTab.transform);
            lang.dailyMissionPick = Label("DailyMissionPickText", m.pickMission.transform);
            m.notiTabPickMission = Obj("MissionTabPickNotice", m.pickMission.transform, false);
            m.unPickMission = Obj("MissionTabUnPick", missionTab.transform, false);
            lang.dailyMissionUnPick = Label("DailyMissionUnPickText", m.unPickMission.transform);
            m.notiTabUnPickMission = Obj("MissionTabUnPickNotice", m.unPickMission.transform, false);

            GameObject achievementTab = Button(t, m, "OnStartAchievementTab");
            m.pickAchievement = Obj("AchievementTabPick", achievementTab.transform, false);
            lang.achievementPick = Label("AchievementPickText", m.pickAchievement.transform);
            // The achievement badges go to the AchievementManager, although their tab looks stay
            // on the mission manager; like the mission badges, all start off.
            a.notiTabPickAchievement = Obj("AchievementTabPickNotice", m.pickAchievement.transform, false);
            m.unPickAchievement = Obj("AchievementTabUnPick", achievementTab.transform);
            lang.achievementUnPick = Label("AchievementUnPickText", m.unPickAchievement.transform);
            a.notiTabUnPickAchievement = Obj("AchievementTabUnPickNotice", m.unPickAchievement.transform, false);

            // The mission board: an icon by kind (added from these prefabs), the text, the reward, the
            // progress, and the claim button whose collider is on only while the reward can be taken.
            GameObject board = Obj("MissionBoard", t);
            m.boardMission = board;
            lang.dailyMissionContent = Label("DailyMissionContentText", board.transform);
            m.iconPassLevel = IconPrefab("PassLevelIcon");
            m.iconUseHeal = IconPrefab("UseHealIcon");
            m.iconUseShield = IconPrefab("UseShieldIcon");
            m.iconUseBreakShield = IconPrefab("UsePierceIcon");
            m.iconUseBuffArrow = IconPrefab("UseBuffArrowIcon");
            m.iconWatchAds = IconPrefab("WatchAdsIcon");
            m.iconWinAbsolute = IconPrefab("WinAbsoluteIcon");
            m.iconHeadShot = IconPrefab("HeadShotIcon");
            m.iconUpgradeDamage = IconPrefab("UpgradeDamageIcon");
            m.iconUpgradeHealth = IconPrefab("UpgradeHealthIcon");

            // All ten arrays are sized 4 and filled at the same index, so every part of slot i
            // sits at index i in each of them.
            m.iconParent = new Transform[4];
            m.contentMissions = new UILabel[4];
            m.goldMissions = new UILabel[4];
            m.goldIconMissions = new GameObject[4];
            m.diamondIconMissions = new GameObject[4];
            m.progressMissionImg = new UISprite[4];
            m.btns = new Collider[4];
            m.btnImg = new UISprite[4];
            m.acceptTxt = new UILabel[4];
            m.checkMarks = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                int n = i + 1;
                // Slots run down from y = 300 in steps of 200: Mission1 is at 300 and Mission4 at
                // −300.
                GameObject slot = Obj("Mission" + n, board.transform, 0f, 300f - 200f * i);
                m.iconParent[i] = Obj("MissionIcon" + n, slot.transform).transform;
                m.contentMissions[i] = Label("MissionText" + n, slot.transform);
                m.goldMissions[i] = Label("MissionRewardText" + n, slot.transform);
                m.goldIconMissions[i] = Obj("MissionGoldIcon" + n, slot.transform);
                // Gold icon on and diamond icon off, so every slot is built showing a gold reward.
                m.diamondIconMissions[i] = Obj("MissionDiamondIcon" + n, slot.transform, false);
                m.progressMissionImg[i] = Sprite("MissionProgress" + n, slot.transform);
                // The handlers are PressedGetGoldMission1 to 4, one per slot; the sprite and
                // progress text sit on the collider's own object, so btns[i] and btnImg[i] share
                // one object.
                BoxCollider claim = ButtonWithCollider(slot.transform, m, "PressedGetGoldMission" + n);
                claim.enabled = false;
                m.btns[i] = claim;
                m.btnImg[i] = claim.gameObject.AddComponent<UISprite>();
                m.acceptTxt[i] = Label("MissionProgressText" + n, claim.transform);
                m.checkMarks[i] = Obj("MissionCheckMark" + n, slot.transform, false);
            }

            // The bonus for all four missions.
            GameObject reward = Obj("CompleteMissionReward", board.transform);
            BoxCollider rewardBtn = ButtonWithCollider(reward.transform, m, "PressedBtnCompleteMission");
            // The bonus is built locked: its collider is disabled, its text is empty with the
            // label off, the lock is on and the check mark is off.
            rewardBtn.enabled = false;
            m.reward = rewardBtn;
            m.rewardImg = rewardBtn.gameObject.AddComponent<UISprite>();
            m.rewardTxt = Label("CompleteMissionText", rewardBtn.transform, "", false);
            m.rewardLock = Obj("CompleteMissionLock", reward.transform);
            m.rewardCheckMark = Obj("CompleteMissionCheckMark", reward.transform, false);

            // The achievement board: fifteen goals in the slot order GetDiamondBonus documents.
            GameObject achievementBoard = Obj("AchievementBoard", t, false);
            m.boardAchievement = achievementBoard;
            a.progressTxt = new UILabel[15];
            a.progressImg = new UISprite[15];
            a.contentTxt = new UILabel[15];
            a.btnBg = new UISprite[15];
            a.checkMark = new GameObject[15];
            a.bonusTxt = new UILabel[15];
            a.btnCollider = new Collider[15];
            for (int i = 0; i < 15; i++)
            {
                int n = i + 1;
                // Rows run down from y = 700 in steps of 100: Achievement1 is at 700 and
                // Achievement15 at −700.
                GameObject slot = Obj("Achievement" + n, achievementBoard.transform, 0f, 700f - 100f * i);
                a.contentTxt[i] = Label("AchievementText" + n, slot.transform);
                a.progressImg[i] = Sprite("AchievementProgress" + n, slot.transform);
                a.bonusTxt[i] = Label("AchievementRewardText" + n, slot.transform);
                // The handlers GetDiamondBonus1 to GetDiamondBonus15 live on the
                // AchievementManager, and as with the missions each claim collider starts
                // disabled.
                BoxCollider claim = ButtonWithCollider(slot.transform, a, "GetDiamondBonus" + n);
                claim.enabled = false;
                a.btnCollider[i] = claim;
                a.btnBg[i] = claim.gameObject.AddComponent<UISprite>();
                a.progressTxt[i] = Label("AchievementProgressText" + n, claim.transform);
                a.checkMark[i] = Obj("AchievementCheckMark" + n, slot.transform, false);
            }

            // One back button on the mission manager serves both tabs.
            GameObject back = Button(t, m, "PressedBackBtn");
            lang.backDailyMission = Label("BackMissionText", back.transform);
        }

        /// <summary>
        /// Builds a bare object with a UISprite and hands it to Engine.MakePrefab; it gets no
        /// parent, so it is not part of the panel.
        /// </summary>
        static GameObject IconPrefab(string name)
        {
            GameObject icon = new GameObject(name);
            icon.AddComponent<UISprite>();
            Engine.MakePrefab(icon);
            return icon;
        }

        // ---------------------------------------------------------------- daily bonus

        static void BuildDailyBonusPanel()
        {
            // The panel is stored on the existing DailyBonusManager rather than with the other
            // panels, and all parts and handlers go to that manager.
            GameObject panel = Panel("DailyBonusPanel");
            Transform t = panel.transform;
            DailyBonusManager d = dailyBonus;
            d.dailyBonusPanel = panel;

            GameObject board = Obj("DailyBonusBoard", t);
            // The manager keeps the board's TweenScale, not the board.
            d.board = Tween<TweenScale>(board);
            lang.dailyBonus = Label("DailyBonusText", board.transform);

            // Fifteen days; each day's button collider is on only for the day that can be taken.
            d.days = new Day[15];
            d.cols = new Collider[15];
            for (int i = 0; i < 15; i++)
            {
                int n = i + 1;
                // Five columns and three rows: x = −300 + 150·(i mod 5) and y = 400 − 250·(i div
                // 5), so day 7 (i = 6) lands at (−150, 150).
                GameObject slot = Obj("Day" + n, board.transform, -300f + 150f * (i % 5), 400f - 250f * (i / 5));
                // Day is made with new, so it is a plain holder for the slot's looks rather than a
                // component.
                Day day = new Day();
                day.claimed = Obj("Claimed", slot.transform, false);
                // Every day is built looking claimable: claimed and unclaimable start off.
                day.claimable = Obj("Claimable", slot.transform);
                day.unclaimable = Obj("Unclaimable", slot.transform, false);
                day.gift = Obj("DayGift", slot.transform);
                day.day = Label("DayText" + n, slot.transform);
                d.days[i] = day;
                // The handlers GetBonusDay1 to GetBonusDay15 sit on the manager, one per day.
                BoxCollider col = ButtonWithCollider(slot.transform, d, "GetBonusDay" + n);
                col.enabled = false;
                d.cols[i] = col;
            }

            // One effect is for gold rewards and one for the rest, both under the board.
            d.fxGold = Fx("DailyGoldFx", board.transform);
            d.fxOther = Fx("DailyItemFx", board.transform);

            // Today's footer claims the slot (or twice it for a watched ad); the next-day footer claims the
            // following slot for a watched ad.
            d.today = Obj("Today", board.transform);
            GameObject claim = Button(d.today.transform, d, "PressedClaim");
            lang.claimReward = Label("ClaimRewardText", claim.transform);
            GameObject claimx2 = Button(d.today.transform, d, "PressedClaimx2");
            lang.claimx2 = Label("Claimx2Text", claimx2.transform);
            // Today starts on and NextDay off, and the next-day button is not stored.
            d.nextDay = Obj("NextDay", board.transform, false);
            Button(d.nextDay.transform, d, "PressedClaimNextDay");

            // This back button is not stored and has no caption.
            Button(t, d, "PressedBackBtn");
        }

        // ---------------------------------------------------------------- boss list

        static void BuildBlackListPanel()
        {
            // BlackListUI gets the index label, the grid of five rows, the lock and the back and
            // claim controls.
            GameObject panel = Panel("BlackListPanel");
            ui.blackListPanel = panel;
            Transform t = panel.transform;
            BlackListUI list = panel.AddComponent<BlackListUI>();
            // The list's entrance clip (no events); the menu switches it off when opening the list itself.
            Anim(panel, 1f);

            list.indexBlackList = Label("BlackListIndexText", t);
            GameObject content = Obj("Content", t);
            // UIGrid spaces the rows 220 apart, which is why the rows get no position of their own
            // here.
            content.AddComponent<UIGrid>().cellHeight = 220f;
            list.content = content.transform;
            // Five rows; each row's child 0 is the board that slides in.
            for (int i = 0; i < 5; i++)
            {
                int n = i + 1;
                GameObject row = Obj("BlackListRow" + n, content.transform);
                // Each board starts 1000 along x from its row, and its TweenPosition slides it in.
                GameObject rowBoard = Obj("Board", row.transform, 1000f, 0f);
                Tween<TweenPosition>(rowBoard);
                // BlackListChildren sits on the row while its parts sit on the board, so they move
                // with the slide.
                BlackListChildren child = row.AddComponent<BlackListChildren>();
                child.iconParent = Obj("BossIcon", rowBoard.transform).transform;
                child.nameBlackList = Label("BlackListBossText" + n, rowBoard.transform);
                child.defeat = Obj("Defeated", rowBoard.transform, false);
                child.unDefeat = Obj("NotDefeated", rowBoard.transform);
                // Both state texts are fixed English and not kept on lang.
                Label("DefeatedText" + n, child.defeat.transform, "Defeated");
                Label("NotDefeatedText" + n, child.unDefeat.transform, "Not defeated");
            }

            // Lock is on and claim is off at build; the claim caption goes to lang.
            list.lockObj = Obj("Lock", t);
            list.backBtn = Obj("BackBlackList", t);
            GameObject back = Button(list.backBtn.transform, list, "PressedBackBtn");
            lang.backBlackList = Label("BackBlackListText", back.transform);
            list.claimObj = Obj("ClaimBlackList", t, false);
            GameObject claim = Button(list.claimObj.transform, list, "PressedClaimBtn");
            lang.claimBlackList = Label("ClaimBlackListText", claim.transform);
        }

        static void BuildCompleteBlackListPanel()
        {
            // RewardBlackList gets the clip, four gifts and the spin-again and back buttons, plus
            // its gold amounts and roulette bounds set privately by name.
            GameObject panel = Panel("CompleteBlackListPanel");
            ui.completeBlackListPanel = panel;
            Transform t = panel.transform;
            RewardBlackList reward = panel.AddComponent<RewardBlackList>();
            // The panel's clip ends by starting the gift roulette.
            reward.animCompleteBlackList = Anim(panel, 1f, (1f, "EndCompleteBlackListAnim"));

            lang.getAReward = Label("GetARewardText", t);
            reward.rewardedColor = Rgb(1f, 1f, 1f);
            reward.unRewardedColor = Rgb(0.5f, 0.5f, 0.5f);
            // goldBonus, minRd and maxRd are private and set by name, so these strings must match
            // RewardBlackList's fields, and goldBonus must agree with the 150, 300 and 500 written
            // on the gifts.
            Prefabs.SetPrivate(reward, "goldBonus", new int[] { 150, 300, 500 });
            Prefabs.SetPrivate(reward, "minRd", 20);
            Prefabs.SetPrivate(reward, "maxRd", 24);

            // Four gifts, in the order RewardCompleteBlackList pays them: 150, 300, 500 gold, 1 diamond.
            GameObject content = Obj("Gifts", t);
            reward.contentCompleteBlackList = content.transform;
            // These texts are fixed, so changing goldBonus above does not change what the gifts
            // show.
            string[] amounts = { "150", "300", "500", "1" };
            reward.rewardFrame = new UISprite[4];
            reward.giftImg = new UISprite[4];
            reward.check = new UISprite[4];
            reward.bonusTxt = new UILabel[4];
            for (int i = 0; i < 4; i++)
            {
                int n = i + 1;
                // Gifts sit 240 apart around 0: x = −360, −120, 120 and 360.
                GameObject gift = Obj("Gift" + n, content.transform, -360f + 240f * i, 0f);
                reward.giftImg[i] = gift.AddComponent<UISprite>();
                // Frame and check start off; the frame also gets a TweenAlpha.
                reward.rewardFrame[i] = Sprite("Frame" + n, gift.transform, false);
                Tween<TweenAlpha>(reward.rewardFrame[i].gameObject);
                reward.check[i] = Sprite("Check" + n, gift.transform, false);
                reward.bonusTxt[i] = Label("GiftAmountText" + n, gift.transform, amounts[i]);
            }

            // Both end buttons start off, and back has no caption.
            reward.spinAgain = Obj("SpinAgain", t, false);
            Button(reward.spinAgain.transform, reward, "PressedSpinAgainCompleteBlackListPanel");
            lang.spinAgain = Label("SpinAgainText", reward.spinAgain.transform);
            reward.backCompleteBlackList = Obj("BackCompleteBlackList", t, false);
            Button(reward.backCompleteBlackList.transform, reward, "PressedBackBtn");
        }
    }
}
