/*
 * Drives the menu and in-game HUD panels as a scene-wide singleton. Button handlers switch panels
 * on and off, labels are refreshed from the shared GameController state, and currency, item counts
 * and counters are saved to PlayerPrefs as they change. Some main-menu moves swap panels directly;
 * others first turn on the transition animator and swap in a coroutine 0.5 s later. The heal,
 * shield, pierce and arrow-buff buttons spend a stored item or gold and then refresh all four
 * button states, because spending gold can change which others are affordable. End-of-round
 * screens, bonuses, the online gift timer and the currency counters use coroutines that save the
 * new total at once and then step the shown number toward it, usually in ten steps. Ads and
 * purchases go through the bridge controller, and rewards are granted only inside the success
 * callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using TrueSync;
using Firebase;
using Firebase.Analytics;
using LormeTix.Bridge;

/// <summary>
/// Other components reach this through the static instance and call its public methods to switch
/// panels and refresh labels; the Inspector fields below are used directly by those methods.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first UIManager to wake.
    /// </summary>
    public static UIManager instance;

    [Header("Panel")]
    public GameObject mainPanel;
    public GameObject shopPanel;
    public GameObject missionPanel;
    public GameObject luckySpinPanel;
    public GameObject shopPurchasePanel;
    public GameObject settingPanel;
    public GameObject blackListPanel;
    public GameObject gameplayPanel;
    public GameObject revivePanel;
    public GameObject completeBlackListPanel;
    public GameObject endLosePanel;
    public GameObject endWinPanel;
    public GameObject getGoldBonusPanel;
    public GameObject getDiamondBonusPanel;
    public GameObject beginnerPanel;
    public GameObject pausePanel;
    public GameObject notiPanel;
    public GameObject getPackPanel;

    [Header("Animation")]
    public Animator transition;

    [Header("Main Panel")]
    public UILabel goldTxtMainPanel;
    public UILabel diamondTxtMainPanel;
    public UILabel levelTxtMainPanel;
    public UILabel bestScoreTxtMainPanel;
    /// <summary>
    /// The local position of this counter plus topRight's local position is the target the
    /// win-screen coins fly to.
    /// </summary>
    public Transform goldMainPanel;
    public Transform diamondMainPanel;
    public Transform topRight;
    public UISprite progressShop;
    public UISprite progressBlackList;
    public ParticleSystem goldEffectMainPanel;
    public ParticleSystem diamondEffectMainPanel;
    /// <summary>
    /// While false, SetTimeGiftTextMainPanel advances and saves the gift timer; while true the
    /// timer does not move at all.
    /// </summary>
    private bool isGiftCollected;
    /// <summary>
    /// Seconds left before the online gift can be claimed, recomputed on each timer tick while the
    /// main panel is visible.
    /// </summary>
    private int timeGiftCur;
    /// <summary>
    /// Length in minutes of the current gift wait; PressedGiftBtnMainPanel moves it along 1, 5, 15,
    /// 30, then 60 and saves it as TimeOfGift.
    /// </summary>
    [HideInInspector] public int timeGift;
    public Collider giftMainPanel;
    public UILabel timeGiftTxt;
    public SkeletonAnimation giftAnim;
    public SkeletonUIController animMainPanel;
    /// <summary>
    /// Whether the looping gift animation for the current state has already been set, so repeated
    /// ticks don't restart it.
    /// </summary>
    private bool isRunGiftAnim;
    /// <summary>
    /// Whether the gift is shown as openable or waiting; a change of state clears isRunGiftAnim so
    /// the other animation starts once.
    /// </summary>
    private StateGift stateGift;
    /// <summary>
    /// Set when the coin or diamond purchase panel is opened while the main panel is active.
    /// </summary>
    [HideInInspector] public bool isClickShopPurchase;
    public GameObject noticeLuckySpin;

    [Header("Ingame")]
    public UISprite healthBar;
    public UISprite progressBarIngame;
    public UISprite progressLoadArrowIngame;
    public UILabel scoreTxtIngame;
    public UILabel levelTxtIngame;
    public Transform poolUI;
    public GameObject animBoss;
    public UILabel nameBoss;
    public AnimatedFill healthBoss;
    public GameObject valueHealModeCampain;
    public GameObject valueShieldModeCampain;
    public UILabel healTxtModeCampainPanel;
    public GameObject healValueTxtModeCampainPanel;
    public UISprite healMaskImgModeCampainPanel;
    public UILabel shieldTxtModeCampainPanel;
    public GameObject shieldValueTxtModeCampainPanel;
    public UISprite shieldMaskImgModeCampainPanel;
    public Collider shieldCollider;
    public Collider healCollider;
    public UILabel pierceTxtModeCampainPanel;
    public GameObject pierceValueTxtModeCampainPanel;
    public UISprite pierceMaskImgModeCampainPanel;
    public Collider pierceCollider;
    public GameObject valuePierceModeCampain;
    public UILabel buffArrowTxtModeCampainPanel;
    public GameObject buffArrowValueTxtModeCampainPanel;
    public UISprite buffArrowMaskImgModeCampainPanel;
    public Collider buffArrowCollider;
    public GameObject valueBuffArrowModeCampain;
    public GameObject clicked;
    public GameObject unClick;
    public GameObject tutorial;
    public GameObject contentTutorial;
    public GameObject bgTutorial;
    public UILabel titleTutorial;
    public GameObject startPoint;
    public GameObject endPoint;
    public LineRenderer linePoint;

    //endgame
    [Header("EndWinGameModeCampain")]
    public UILabel scoreTxtEndWinGameModeCampain;
    public UILabel levelTxtEndWinGameModeCampain;
    public GameObject fxWin;
    public GameObject watchAdsWinGame;
    public GameObject continueWinGame;
    public GameObject goldWinGame;
    public GameObject backBtnWinGame;
    public SkeletonAnimation animWinGame;
    public UILabel killTxtWinPanel;
    public UILabel headshotTxtWinPanel;
    public UILabel goldTxtWinPanel;
    /// <summary>
    /// Coins launched one by one by AddCoinWinGame; OnPreStartWinGame puts each back at the same
    /// start point.
    /// </summary>
    public GameObject[] coinJumps;
    [Header("Lose Game")]
    public GameObject watchAdsLoseGame;
    public UILabel scoreTxtLoseGame;
    public UILabel levelTxtLoseGame;
    public SkeletonAnimation animLoseGame;
    public UILabel killTxtLosePanel;
    public UILabel headshotTxtLosePanel;
    [Header("GetGoldBonusPanel")]
    public UILabel goldBonusGetGoldBonusPanel;
    [Header("BeginnerPack")]
    public SkeletonUIController animBeginnerPack;
    public GameObject iconBeginnerPack;
    public TweenPosition boardBeginnerPack;
    [Header("GetPackPanel")]
    public GameObject pack1;
    public GameObject pack2;
    public GameObject pack3;
    public GameObject pack4;

    /// <summary>
    /// The first instance to wake is kept; a later UIManager leaves instance unchanged but is not
    /// removed.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Language strings are applied first because the level and best-score labels filled below
        // join localized words with numbers.
        LanguageManager.instance.SetLanguageTxt();  
        SetGoldTxtMainPanel(GameController.instance.gold);
        SetDiamondTxtMainPanel(GameController.instance.diamond);
        SetLevelTxtMainPanel();
        SetBestScoreTxtMainPanel();
        // A saved IsBeginnerPack of 1 means the starter pack was already bought, so its icon is
        // hidden; any other value asks the bridge to show the pack offer.
        if (PlayerPrefs.GetInt("IsBeginnerPack") == 1)        
        {
            iconBeginnerPack.SetActive(false);            
        }
        else
        {
            BridgeController.instance.ShowBeginPack();
        }
        // The settings panel is initialised here whether or not it is active, and this object's
        // AudioSource becomes the shared source for one-shot UI sounds.
        settingPanel.GetComponent<Setting>().OnStart();
        SoundAndAudioManager.instance.otherSource = GetComponent<AudioSource>();
        // An isPlayTutorial value of 1 hides the tutorial overlay at start.
        if (GameController.instance.isPlayTutorial == 1)
        {
            tutorial.SetActive(false);
        }
    }

    public void PressedBtn()
    {
        // The click sound is gated on the music setting being non-zero, not on the sound setting.
        if (GameController.instance.music != 0)
        {
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButton);
        }
    }

    #region Main Panel
    /// <summary>
    /// This function is calculate buttons progress state
    /// up date when back from side panels
    /// </summary>
    public void OnHome()
    {
        // Example: level 7 in a range with startLv 5 and endLv 9 gives (7 - 5) / (9 - 5 + 1) = 2 /
        // 5 = 0.4, and level 9 gives 0.8, so the bar fills only past the last level. The float
        // cast keeps the division from truncating to 0.
        progressBlackList.fillAmount = (float)(GameController.instance.level - GameController.instance.startLv) / (GameController.instance.endLv - GameController.instance.startLv + 1);
        // Fraction of skins unlocked; for example 3 of 12 gives 0.25.
        progressShop.fillAmount = (float)GameController.instance.skinUnLock.Count / GameController.instance.skins.Length;
        DailyMissionManager.instance.SetNoticeMission();
        AchievementManager.instance.SetNoticeAchievement();
        SetAnimMainPanel();

        SetNoticeLuckySpin();
    }

    public void SetNoticeLuckySpin()
    {
        // IsSpinFree of 0 shows the lucky-spin badge; any other value hides it.
        if (PlayerPrefs.GetInt("IsSpinFree") == 0)
        {
            noticeLuckySpin.SetActive(true);
        }
        else
        {
            noticeLuckySpin.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the current skin's animation id into the main-panel character and restarts it; the
    /// panel openers stop it again.
    /// </summary>
    public void SetAnimMainPanel()
    {
        animMainPanel.SetSkinAndWeapon(GameController.instance.skins[GameController.instance.currentSkin].idAnim);
        animMainPanel.OnStart();
    }

    /// <summary>
    /// The round starts only from the interstitial's close callback, so OnStartGame runs after the
    /// ad is dismissed and relies on the bridge invoking that event.
    /// </summary>
    public void PressedTapToPlayMainPanel()
    {
        UnityEvent onAdClosed = new UnityEvent();
        onAdClosed.AddListener(() =>
        {
            OnStartGame();
        });
        BridgeController.instance.ShowIntersitialAd(onAdClosed);
    }

    /// <summary>
    /// The transition is switched on now and OpenShop swaps the panels 0.5 s later, so the swap
    /// happens while the transition plays.
    /// </summary>
    public void PressedShopBtnMainPanel()
    {
        transition.gameObject.SetActive(true);
        animMainPanel.OnStop();
        StartCoroutine(OpenShop());
    }

    public IEnumerator OpenShop()
    {
        yield return new WaitForSeconds(0.5f);
        mainPanel.SetActive(false);
        shopPanel.SetActive(true);
        // ShopUIController.OnStart is called only after the shop panel has been activated.
        shopPanel.GetComponent<ShopUIController>().OnStart();
    }

    /// <summary>
    /// Opens without the transition delay. The panel's Animator is disabled before activation, so
    /// it appears without its own animation before OnStartFromMainPanel sets it up.
    /// </summary>
    public void PressedBlackListMainPanel()
    {
        mainPanel.SetActive(false);
        blackListPanel.GetComponent<Animator>().enabled = false;
        blackListPanel.SetActive(true);
        animMainPanel.OnStop();
        blackListPanel.GetComponent<BlackListUI>().OnStartFromMainPanel();
    }

    /// <summary>
    /// Opens directly with no transition delay, stopping the menu character before the mission
    /// manager starts.
    /// </summary>
    public void PressedMissionBtnMainPanel()
    {
        mainPanel.SetActive(false);
        missionPanel.SetActive(true);
        animMainPanel.OnStop();
        DailyMissionManager.instance.OnStart();
    }

    public void PressedSpinLuckyBtnBtnMainPanel()
    {
        transition.gameObject.SetActive(true);
        animMainPanel.OnStop();
        StartCoroutine(OpenLuckySpinPanel());
    }

    /// <summary>
    /// Same 0.5 s delayed swap as OpenShop, then the lucky-spin panel is started after it becomes
    /// active.
    /// </summary>
    public IEnumerator OpenLuckySpinPanel()
    {
        yield return new WaitForSeconds(0.5f);
        mainPanel.SetActive(false);
        luckySpinPanel.SetActive(true);
        luckySpinPanel.GetComponent<LuckySpin>().OnStartLuckySpin();
    }

    public void PressedVipPackBtnMainPanel()
    {

    }

    public void PressedStarterPackBtnMainPanel()
    {
        // The board is placed at the tween's start position before the panel is shown, and the
        // 0.15 s tween is reset and replayed, so each opening slides in the same way after an
        // earlier run.
        boardBeginnerPack.transform.localPosition = new Vector3(0,-2075,0);
        beginnerPanel.SetActive(true);
        boardBeginnerPack.from = new Vector3(0,-2075,0);
        boardBeginnerPack.to = new Vector3(0,76,0);
        boardBeginnerPack.duration = 0.15f;
        boardBeginnerPack.ResetToBeginning();      
        boardBeginnerPack.PlayForward();
        animBeginnerPack.OnStart();
    }

    /// <summary>
    /// Each claim gives the reward for the wait just finished and sets the next wait. 1 minute
    /// gives 1000 gold and moves to 5; 5 gives a diamond and moves to 15; 15 gives a heal and a
    /// shield and moves to 30; 30 gives an arrow buff and a pierce and moves to 60; any other value
    /// gives a diamond and stays at 60.
    /// </summary>
    public void PressedGiftBtnMainPanel()
    {
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        if (timeGift == 1)
        {
            OnStartGoldBonus(1000);    
            timeGift = 5;
            PlayerPrefs.SetInt("TimeOfGift", 5);
        }
        else if (timeGift == 5)
        {
            OnStartDiamondBonus(1);
            timeGift = 15;
            PlayerPrefs.SetInt("TimeOfGift", 15);
        }
        else if (timeGift == 15)
        {
            GameController.instance.heal++;
            PlayerPrefs.SetInt("Heal", GameController.instance.heal);
            GameController.instance.shield++;
            PlayerPrefs.SetInt("Shield", GameController.instance.shield);
            notiPanel.GetComponent<NotiPanel>().OnShowOnlineGift1();
            notiPanel.SetActive(true);
            timeGift = 30;
            PlayerPrefs.SetInt("TimeOfGift", 30);
        }
        else if (timeGift == 30)
        {
            GameController.instance.buffArrow++;
            PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
            GameController.instance.pierce++;
            PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
            notiPanel.GetComponent<NotiPanel>().OnShowOnlineGift2();
            notiPanel.SetActive(true);
            timeGift = 60;
            PlayerPrefs.SetInt("TimeOfGift", 60);
        }
        else 
        {
            OnStartDiamondBonus(1);
            timeGift = 60;
            PlayerPrefs.SetInt("TimeOfGift", 60);
        }
        
        // Resetting the saved elapsed time to 0 makes SetTimeGiftTextMainPanel count the new wait
        // from now.
        PlayerPrefs.SetFloat("TimeGift", 0);
    }

    public void PressedWatchAdsBonusMainPanel()
    {
        // Rewards run only in the success callback: 200 to 399 gold, because the int overload of
        // Random.Range excludes its upper bound, plus one count on each of two ad counters.
        UnityEvent onAdsWatchSuccess = new UnityEvent();
        onAdsWatchSuccess.AddListener(() => {
            int coinAdd = Random.Range(200,400);
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1); 
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1); 
            // The == test adds skin 5 only on the call where AmountWatchAds becomes exactly five.
            if (PlayerPrefs.GetInt("AmountWatchAds") == 5)
            {
                GameController.instance.skinUnLock.Add(5);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus(); 
                notiPanel.SetActive(true);
            }
            OnStartGoldBonus(coinAdd);
        });
        BridgeController.instance.ShowRewardedAd(onAdsWatchSuccess, null);
    }

    /// <summary>
    /// From the main panel it sets isClickShopPurchase. During play it pauses only while the round
    /// is running and the player exists and is alive. Either way the main panel is hidden and the
    /// purchase panel opens on its coin view.
    /// </summary>
    public void PressedCoinBtn()
    {
        if (mainPanel.activeSelf)
        {
            isClickShopPurchase = true;
        }
        else if (gameplayPanel.activeSelf)
        {
            if (!Manager.instance.isEndGame)
            {
                if (Manager.instance.player != null && !Manager.instance.player.isDie)
                {
                    Manager.instance.Pause();
                }
            }
        }
        mainPanel.SetActive(false);
        shopPurchasePanel.SetActive(true);
        shopPurchasePanel.GetComponent<ShopPurchase>().OnStartCoin();
    }

    /// <summary>
    /// Same flow as PressedCoinBtn, but the purchase panel opens on its diamond view.
    /// </summary>
    public void PressedDiamonBtn()
    {
        if (mainPanel.activeSelf)
        {
            isClickShopPurchase = true;
        }
        else if (gameplayPanel.activeSelf)
        {
            if (!Manager.instance.isEndGame)
            {
                if (Manager.instance.player != null && !Manager.instance.player.isDie)
                {
                    Manager.instance.Pause();
                }
            }
        }
        mainPanel.SetActive(false);
        shopPurchasePanel.SetActive(true);
        shopPurchasePanel.GetComponent<ShopPurchase>().OnStartDiamond();
    }

    public void PressedSettingBtnMainPanel()
    {
        transition.gameObject.SetActive(true);
        StartCoroutine(OpenSetting());
    }

    /// <summary>
    /// After the 0.5 s transition delay, the settings banner is shown only when cross-promotion is
    /// enabled and its setting-banner flag equals 1; otherwise the banner's parent object is
    /// hidden.
    /// </summary>
    public IEnumerator OpenSetting()
    {
        yield return new WaitForSeconds(0.5f);
        mainPanel.SetActive(false);
        settingPanel.SetActive(true);

		if (LormeTix.CrossPromotion.CrossPromotionController.instance.EnableCrossPromotion && LormeTix.CrossPromotion.CrossPromotionController.instance.EnableBannerOnSetting == 1)
        {
            CrossPromotionManager.instance.ShowBanner(CrossPromotionManager.instance.sprBannerSetting);
        }
        else
        {
            CrossPromotionManager.instance.sprBannerSetting.transform.parent.gameObject.SetActive(false);
        }      
    }

    public void SetGoldTxtMainPanel(int gold)
    {
        goldTxtMainPanel.text = "" + gold;
    }

    public void SetDiamondTxtMainPanel(int diamond)
    {
        diamondTxtMainPanel.text = "" + diamond;
    }

    public void SetLevelTxtMainPanel()
    {
        // Joins the localized level word and the level number with a space.
        levelTxtMainPanel.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    public void SetBestScoreTxtMainPanel()
    {
        bestScoreTxtMainPanel.text = LanguageManager.instance.best + ": " + GameController.instance.bestScore;
    }

    /// <summary>
    /// Each call adds Time.fixedDeltaTime and saves it, so the count matches real time only when it
    /// is called once per fixed step. Elapsed time keeps growing while other panels are open, but
    /// the label and gift state are updated only while the main panel is visible.
    /// </summary>
    public void SetTimeGiftTextMainPanel()
    {
        if (!isGiftCollected)
        {
            float elapsedTime = PlayerPrefs.GetFloat("TimeGift");
            elapsedTime = elapsedTime + Time.fixedDeltaTime;
            PlayerPrefs.SetFloat("TimeGift",elapsedTime);
            if (mainPanel.activeSelf)
            {   
                // Ceil rounds elapsed time up, so the remaining time is rounded down to whole
                // seconds. Example: a 5 minute wait with 61.3 s elapsed gives 300 - 62 = 238
                // seconds, shown as 03 58.
                timeGiftCur = timeGift * 60 - (int)(Mathf.Ceil(elapsedTime));
                if (timeGiftCur <= 0)
                {
                    // Reaching zero while still Idle clears isRunGiftAnim, so SetGiftBtnMainPanel
                    // switches to the open animation once.
                    if (stateGift == StateGift.Idle)
                    {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(true);
                    timeGiftTxt.text = "00 00";
                }
                else
                {
                    // A countdown that is running while the state is still Open clears the flag,
                    // so the idle animation is set once.
                    if (stateGift == StateGift.Open)
                    {
                        isRunGiftAnim = false;
                    }
                    SetGiftBtnMainPanel(false);
                    // Minutes and seconds are each zero-padded to two digits and separated by a
                    // space, e.g. 9 minutes 5 seconds becomes 09 05.
                    int minutes = timeGiftCur / 60;
                    int seconds = timeGiftCur % 60;
                    if (minutes < 10)
                    {
                        if (seconds < 10)
                        {
                            timeGiftTxt.text = "0" + minutes + " 0" + seconds;
                        }
                        else
                        {
                            timeGiftTxt.text = "0" + minutes + " " + seconds;
                        }
                    }
                    else
                    {
                        if (seconds < 10)
                        {
                            timeGiftTxt.text = minutes + " 0" + seconds;
                        }
                        else
                        {
                            timeGiftTxt.text = minutes + " " + seconds;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The gift collider is enabled only in the open state, so the gift can be tapped only when it
    /// can be claimed. The looping Spine animation on track 0 changes only while isRunGiftAnim is
    /// false.
    /// </summary>
    public void SetGiftBtnMainPanel(bool isActive)
    {
        if (isActive)
        {
            giftMainPanel.enabled = true;
            stateGift = StateGift.Open;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "in-time", true);
                isRunGiftAnim = true;
            }
        }
        else
        {
            giftMainPanel.enabled = false;
            stateGift = StateGift.Idle;
            if (!isRunGiftAnim)
            {
                giftAnim.AnimationState.SetAnimation(0, "idle", true);
                isRunGiftAnim = true;
            }
        }
    }
    #endregion

    #region Black List Panel
    public void OnCompleteBlackListPanel(bool isRandom)
    {
        // Reopens the black-list panel in its completion mode.
        blackListPanel.SetActive(true);
        blackListPanel.GetComponent<BlackListUI>().OnStartCompleteBlackList();
    }
    #endregion

    #region GamePlay Panel
    /// <summary>
    /// Hides the main panel, starts the round through Manager, then refreshes the HUD. The score
    /// label is read from the saved CurScore, so it shows the running total kept by
    /// EffectScoreIngame. RainArrow is marked inactive before SetBuffArrowTxt(false) so the arrow
    /// button can be re-enabled.
    /// </summary>
    public void OnStartGame()
    {
        mainPanel.SetActive(false);
        gameplayPanel.SetActive(true);
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.TurnOnSound(SoundAndAudioManager.instance.audioSourceBG);
        }
        Manager.instance.OnStartGame();
        SetLeveltxtInGame();
        SetScoreTxtInGame(PlayerPrefs.GetInt("CurScore"));
        progressBarIngame.transform.parent.gameObject.SetActive(true);
        SetShieldTxt();
        SetHealTxt();
        SetPierceTxt();
        RainArrow.instance.isActive = false;
        SetBuffArrowTxt(false);
    }

    public void SetScoreTxtInGame(int score)
    {
        scoreTxtIngame.text = "" + score;
    }

    public void SetLeveltxtInGame()
    {
        levelTxtIngame.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    /// <summary>
    /// Shows the boss intro and health bar and hides the level progress bar. The boss name comes
    /// from the skin whose index sits in blackLists at level - startLv, so the level must lie
    /// inside the black-list range; level 7 with startLv 5 reads blackLists[2].
    /// </summary>
    public void OnBossStartAppear()
    {
        animBoss.transform.GetChild(0).gameObject.SetActive(true);
        healthBoss.enabled = true; 
        animBoss.GetComponent<Animator>().enabled = true;
        animBoss.SetActive(true);
        // The boss intro sound plays only when the music setting is 1.
        if (GameController.instance.music == 1)
        {
            animBoss.GetComponent<AudioSource>().Play();
        }
        nameBoss.text = GameController.instance.skins[GameController.instance.blackLists[GameController.instance.level - GameController.instance.startLv]].nameBoss;
        progressBarIngame.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns off the intro child, its Animator and the health fill, but leaves animBoss itself
    /// active.
    /// </summary>
    public void OnBossEndAppear()
    {
        animBoss.transform.GetChild(0).gameObject.SetActive(false);
        animBoss.GetComponent<Animator>().enabled = false;
        healthBoss.enabled = false;
    }

    /// <summary>
    /// Uses a stored heal if there is one, otherwise charges 3000 gold, otherwise does nothing.
    /// Paid and free uses both bump the use counters and heal the player. All four item buttons are
    /// then refreshed, because gold may now be below another item's price.
    /// </summary>
    public void PressedHealBtnModeCampain()
    {
        if (!Manager.instance.player.isDie)
        {
            if (GameController.instance.heal > 0)
            {
                GameController.instance.heal--;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
            }
            else if (GameController.instance.gold >= 3000)
            {
                // StartCoroutine runs EffectCoinMoneyPanel up to its first yield at once, so gold
                // is already reduced and saved when the Set*Txt calls below read it.
                StartCoroutine(EffectCoinMoneyPanel(-3000, false));
            }
            else
            {
                return;
            }
            PlayerPrefs.SetInt("UseHealItem", PlayerPrefs.GetInt("UseHealItem") + 1);
            PlayerPrefs.SetInt("UseNHeal", PlayerPrefs.GetInt("UseNHeal") + 1);
            Manager.instance.player.GetHealItem(false);
            SetHealTxt();
            SetShieldTxt();
            SetPierceTxt();
            SetBuffArrowTxt(false);
        }
    }

    /// <summary>
    /// The label is empty with no stock. With no stock and under 3000 gold the button is masked and
    /// disabled. Otherwise the price badge shows only when there is no stock, and the button works
    /// only while the player's current hp is below max.
    /// </summary>
    public void SetHealTxt()
    {
        if (GameController.instance.heal == 0)
        {
            healTxtModeCampainPanel.text = "";
        }
        else
        {
            healTxtModeCampainPanel.text = "" + GameController.instance.heal;
        }
        if (GameController.instance.gold < 3000 && GameController.instance.heal == 0)
        {
            healMaskImgModeCampainPanel.gameObject.SetActive(true);
            healCollider.enabled = false;
            valueHealModeCampain.SetActive(true);
        }
        else
        {
            if (GameController.instance.heal > 0)
            {
                valueHealModeCampain.SetActive(false);
            }
            else
            {
                valueHealModeCampain.SetActive(true);
            }
            if (Manager.instance.player != null && Manager.instance.player.curHp < Manager.instance.player.hp)
            {
                healMaskImgModeCampainPanel.gameObject.SetActive(false);
                healCollider.enabled = true;
            }
            else
            {
                healMaskImgModeCampainPanel.gameObject.SetActive(true);
                healCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Same spend order as the heal button, with a 3000 gold price; the shield is applied with the
    /// value 5 passed to GetShieldItem.
    /// </summary>
    public void PressedShieldBtnModeCampain()
    {
        if (!Manager.instance.player.isDie)
        {
            if (GameController.instance.shield > 0)
            {
                GameController.instance.shield--;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
            }
            else if (GameController.instance.gold >= 3000)
            {
                StartCoroutine(EffectCoinMoneyPanel(-3000, false));
            }
            else
            {
                return;
            }
            PlayerPrefs.SetInt("UseShieldItem", PlayerPrefs.GetInt("UseShieldItem") + 1);
            PlayerPrefs.SetInt("UseNShield", PlayerPrefs.GetInt("UseNShield") + 1);
            Manager.instance.player.GetShieldItem(5, false);
            SetShieldTxt();
            SetHealTxt();
            SetPierceTxt();
            SetBuffArrowTxt(false);
        }
    }

    /// <summary>
    /// Unlike SetHealTxt, an affordable shield button is unmasked and clickable whatever the
    /// player's state.
    /// </summary>
    public void SetShieldTxt()
    {
        if (GameController.instance.shield == 0)
        {
            shieldTxtModeCampainPanel.text = "";
        }
        else
        {
            shieldTxtModeCampainPanel.text = "" + GameController.instance.shield;
        }
        if (GameController.instance.gold < 3000 && GameController.instance.shield == 0)
        {
            shieldMaskImgModeCampainPanel.gameObject.SetActive(true);
            shieldCollider.enabled = false;
            valueShieldModeCampain.SetActive(true);
        }
        else
        {
            if (GameController.instance.shield > 0)
            {
                valueShieldModeCampain.SetActive(false);
            }
            else
            {
                valueShieldModeCampain.SetActive(true);
            }
            shieldMaskImgModeCampainPanel.gameObject.SetActive(false);
            shieldCollider.enabled = true;
        }
    }

    /// <summary>
    /// Same spend order as the heal button, with a 1500 gold price.
    /// </summary>
    public void PressedPierceBtnModeCampain()
    {
        if (!Manager.instance.player.isDie)
        {
            if (GameController.instance.pierce > 0)
            {
                GameController.instance.pierce--;
                PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
            }
            else if (GameController.instance.gold >= 1500)
            {
                StartCoroutine(EffectCoinMoneyPanel(-1500, false));
            }
            else
            {
                return;
            }
            PlayerPrefs.SetInt("UsePierceItem", PlayerPrefs.GetInt("UsePierceItem") + 1);
            PlayerPrefs.SetInt("UseNPierce", PlayerPrefs.GetInt("UseNPierce") + 1);
            Manager.instance.player.GetPierceItem();
            SetShieldTxt();
            SetHealTxt();
            SetPierceTxt();
            SetBuffArrowTxt(false);
        }
    }

    /// <summary>
    /// Masked and disabled only when there is no stock and gold is under 1500; the price badge
    /// shows whenever stock is zero.
    /// </summary>
    public void SetPierceTxt()
    {
        if (GameController.instance.pierce == 0)
        {
            pierceTxtModeCampainPanel.text = "";
        }
        else
        {
            pierceTxtModeCampainPanel.text = "" + GameController.instance.pierce;
        }
        if (GameController.instance.gold < 1500 && GameController.instance.pierce == 0)
        {
            pierceMaskImgModeCampainPanel.gameObject.SetActive(true);
            pierceCollider.enabled = false;
            valuePierceModeCampain.SetActive(true);
        }
        else
        {
            if (GameController.instance.pierce > 0)
            {
                valuePierceModeCampain.SetActive(false);
            }
            else
            {
                valuePierceModeCampain.SetActive(true);
            }
            pierceMaskImgModeCampainPanel.gameObject.SetActive(false);
            pierceCollider.enabled = true;
        }
    }

    /// <summary>
    /// Same spend order with a 6000 gold price; after use, SetBuffArrowTxt(true) resets the
    /// RainArrow.
    /// </summary>
    public void PressedBuffArrowBtn()
    {
        if (!Manager.instance.player.isDie)
        {
            if (GameController.instance.buffArrow > 0)
            {
                GameController.instance.buffArrow--;
                PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
            }
            else if (GameController.instance.gold >= 6000)
            {
                StartCoroutine(EffectCoinMoneyPanel(-6000, false));
            }
            else
            {
                return;
            }
            PlayerPrefs.SetInt("UseBuffArrowItem", PlayerPrefs.GetInt("UseBuffArrowItem") + 1);
            PlayerPrefs.SetInt("UseNBuffArrow", PlayerPrefs.GetInt("UseNBuffArrow") + 1);
            Manager.instance.player.GetBuffArrowItem();
            SetShieldTxt();
            SetHealTxt();
            SetPierceTxt();
            SetBuffArrowTxt(true);
        }
    }

    /// <summary>
    /// With no stock and under 6000 gold the button is masked and disabled. Otherwise isUse true
    /// resets RainArrow and leaves the mask and collider as they were, while isUse false unmasks
    /// the button only when no rain of arrows is active.
    /// </summary>
    public void SetBuffArrowTxt(bool isUse)
    {
        if (GameController.instance.buffArrow == 0)
        {
            buffArrowTxtModeCampainPanel.text = "";
        }
        else
        {
            buffArrowTxtModeCampainPanel.text = "" + GameController.instance.buffArrow;
        }
        if (GameController.instance.gold < 6000 && GameController.instance.buffArrow == 0)
        {
            buffArrowMaskImgModeCampainPanel.gameObject.SetActive(true);
            buffArrowCollider.enabled = false;
            valueBuffArrowModeCampain.SetActive(true);
        }
        else
        {
            if (GameController.instance.buffArrow > 0)
            {
                valueBuffArrowModeCampain.SetActive(false);
            }
            else
            {
                valueBuffArrowModeCampain.SetActive(true);
            }
            if (!isUse)
            {
                if (!RainArrow.instance.isActive)
                {
                    buffArrowMaskImgModeCampainPanel.gameObject.SetActive(false);
                    buffArrowCollider.enabled = true;
                }
            }
            else
            {
                RainArrow.instance.Reset();
            }
        }
    }

    /// <summary>
    /// Lowers the bar by 0.1 every 0.02 s and snaps to the target on the last step; the loop only
    /// runs while the bar is above the target, so it never raises it. From 1.0 to 0.35 it goes 0.9,
    /// 0.8 … 0.4, then 0.35: seven steps.
    /// </summary>
    public IEnumerator SetAnimHealthBar(float ratioCurHp)
    {
        while (healthBar.fillAmount > ratioCurHp)
        {
            if (healthBar.fillAmount - 0.1f < ratioCurHp)
            {
                healthBar.fillAmount = ratioCurHp;
            }
            else
            {
                healthBar.fillAmount -= 0.1f;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Exp 0 empties the bar directly, because the animation below only moves it upward.
    /// </summary>
    public void SetProgressBarLevel(float expEnough)
    {
        if (GameController.instance.exp == 0)
        {
            progressBarIngame.fillAmount = 0;
        }
        else
        {
            StartCoroutine(SetAnimProgressBarLevel(expEnough));
        }
    }

    /// <summary>
    /// Recomputes exp / expEnough on each step, so the target follows exp if it changes
    /// mid-animation. The bar rises 0.1 every 0.02 s and snaps to the target on the last step.
    /// </summary>
    public IEnumerator SetAnimProgressBarLevel(float expEnough)
    {
        while (progressBarIngame.fillAmount < GameController.instance.exp / expEnough)
        {
            if (progressBarIngame.fillAmount + 0.1f > GameController.instance.exp / expEnough)
            {
                progressBarIngame.fillAmount = GameController.instance.exp / expEnough;
            }
            else
            {
                progressBarIngame.fillAmount += 0.1f;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Score and best score are saved before any animation, so the stored totals are correct even
    /// if the coroutine is stopped; the label then counts up from the old score.
    /// </summary>
    public IEnumerator EffectScoreIngame(int scoreAdd)
    {
        int curScore = GameController.instance.score;
        GameController.instance.score = GameController.instance.score + scoreAdd;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);
        if (GameController.instance.bestScore < GameController.instance.score)
        {
            GameController.instance.bestScore = GameController.instance.score;
            PlayerPrefs.SetInt("BestScore", GameController.instance.score);
            SetBestScoreTxtMainPanel();
        }
        // Under 10 points the label rises one point per 0.025 s step. Otherwise it takes ten steps
        // of scoreAdd / 10, and the last step takes the remainder: 25 gives 2 nine times (18),
        // then 25 - 18 = 7.
        if (scoreAdd < 10)
        {
            for (int i = 0; i < scoreAdd; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                curScore++;
                SetScoreTxtInGame(curScore);
            }
        }
        else
        {
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                if (i == 9)
                {
                    curScore = curScore + scoreAdd - (scoreAdd / 10 * 9);
                }
                else
                {
                    curScore = curScore + (scoreAdd / 10);
                }
                SetScoreTxtInGame(curScore);
            }
        }
    }

    public void RunEffectScoreInGame(int scoreAdd)
    {
        StartCoroutine(EffectScoreIngame(scoreAdd));
    }
    #endregion

    #region Pause Game
    public void OnResumeGame()
    {
        pausePanel.SetActive(false);
    }
    #endregion

    #region LoseGame
    /// <summary>
    /// Clears the kill and headshot labels for the counting coroutines, swaps the background music
    /// for the lose sound, shows the watch-ads button again, marks the game ended and shows the
    /// lose panel with the current skin. PlayGameNTime is also increased in OnWinGame, so it counts
    /// rounds ended either way.
    /// </summary>
    public void OnLoseGame()
    {
        killTxtLosePanel.text = "";
        headshotTxtLosePanel.text = "";
        SoundAndAudioManager.instance.TurnOffSound(SoundAndAudioManager.instance.audioSourceBG);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameLose);
        watchAdsLoseGame.SetActive(true);
        GameController.instance.stateGame = StateGame.EndGame;
        gameplayPanel.SetActive(false);
        endLosePanel.SetActive(true);
        SetScoreTxtLoseGame();
        SetLevelTxtLoseGame();
        animLoseGame.GetComponent<SkeletonUIController>().SetSkinAndWeapon(GameController.instance.skins[GameController.instance.currentSkin].idAnim);
        PlayerPrefs.SetInt("PlayGameNTime",PlayerPrefs.GetInt("PlayGameNTime") + 1);

        // The end-game cross-promotion icon depends on the video-on-endgame flag being 1;
        // otherwise its parent object is hidden.
        if (LormeTix.CrossPromotion.CrossPromotionController.instance.EnableCrossPromotion && LormeTix.CrossPromotion.CrossPromotionController.instance.EnableVideoOnEndgame == 1)
        {
            CrossPromotionManager.instance.ShowIcon(CrossPromotionManager.instance.sprIconLoseGame);
        }
        else
        {
            CrossPromotionManager.instance.sprIconLoseGame.transform.parent.gameObject.SetActive(false);
        }
    }

    public void SetScoreTxtLoseGame()
    {
        scoreTxtLoseGame.text = "" + GameController.instance.score;
    }

    public void SetLevelTxtLoseGame()
    {
        levelTxtLoseGame.text = LanguageManager.instance.level + " " + GameController.instance.level;
    }

    /// <summary>
    /// Grants 350 gold and counts the ad only on success, then hides the button, so the reward can
    /// be claimed once per lose screen until OnLoseGame shows it again.
    /// </summary>
    public void PressedWatchAdsLoseGame()
    {
        UnityEvent onAdsWatchSuccess = new UnityEvent();
        onAdsWatchSuccess.AddListener(() => {
            OnStartGoldBonus(350);
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1);
            if (PlayerPrefs.GetInt("AmountWatchAds") == 5)
            {
                GameController.instance.skinUnLock.Add(5);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus();
                notiPanel.SetActive(true);
            }
            watchAdsLoseGame.SetActive(false);

        });
        BridgeController.instance.ShowRewardedAd(onAdsWatchSuccess, null);
    }

    /// <summary>
    /// Starts the next round straight from the lose panel with the same HUD refresh as OnStartGame;
    /// the main panel is not touched.
    /// </summary>
    public void PressedContinueLoseGame()
    {
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.TurnOnSound(SoundAndAudioManager.instance.audioSourceBG);
        }
        gameplayPanel.SetActive(true);
        endLosePanel.SetActive(false);
        Manager.instance.OnStartGame();
        SetLeveltxtInGame();
        SetScoreTxtInGame(PlayerPrefs.GetInt("CurScore"));
        progressBarIngame.transform.parent.gameObject.SetActive(true);
        SetShieldTxt();
        SetHealTxt();
        SetPierceTxt();
        RainArrow.instance.isActive = false;
        SetBuffArrowTxt(false);
    }

    public void PressedShareLoseGame()
    {
    }

    /// <summary>
    /// Resets the main camera to (0, 0, -10) before going back to the menu and refreshing its
    /// badges and progress bars.
    /// </summary>
    public void PressedBackLoseGame()
    {
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.TurnOnSound(SoundAndAudioManager.instance.audioSourceBG);
        }
        Camera.main.transform.position = new Vector3(0, 0, -10);
        endLosePanel.SetActive(false);
        mainPanel.SetActive(true);
        OnHome();
    }

    /// <summary>
    /// Counts the label from 0 to killAdd. The large branch uses the same ten-step split as the
    /// score, plays the coin sound on each step and adds a + prefix that the small branch leaves
    /// off.
    /// </summary>
    public IEnumerator RunKillLoseTxt(int killAdd)
    {
        int kill = 0;
        killTxtLosePanel.text = "" + kill;
        if (killAdd < 10)
        {
            for (int i = 0; i < killAdd; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                kill++;
                killTxtLosePanel.text = "" + kill;
            }
        }
        else
        {
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                if (i == 9)
                {
                    kill = kill + killAdd - (killAdd / 10 * 9);
                }
                else
                {
                    kill = kill + (killAdd / 10);
                }    
                killTxtLosePanel.text = "+" + kill;
            }
        }
    }

    /// <summary>
    /// Same counting as RunKillLoseTxt, applied to the headshot label.
    /// </summary>
    public IEnumerator RunHeadshotLoseTxt(int headshotAdd)
    {
        int headshot = 0;
        headshotTxtLosePanel.text = "" + headshot;
        if (headshotAdd < 10)
        {
            for (int i = 0; i < headshotAdd; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                headshot++;
                headshotTxtLosePanel.text = "" + headshot;
            }
        }
        else
        {
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                if (i == 9)
                {
                    headshot = headshot + headshotAdd - (headshotAdd / 10 * 9);
                }
                else
                {
                    headshot = headshot + (headshotAdd / 10);
                }
                headshotTxtLosePanel.text = "+" + headshot;
            }
        }
    }
    #endregion

    #region Win Game
    /// <summary>
    /// Puts every coin back at the same start position so the coin flight can play again.
    /// </summary>
    public void OnPreStartWinGame()
    {
        for (int i = 0; i < coinJumps.Length; ++i)
        {
            coinJumps[i].transform.localPosition = new Vector3(250, -361.4f, 0);
        }
    }

    public void OnStartCoroutineWinGame()
    {
        StartCoroutine(AddCoinWinGame(Manager.instance.countGoldBonus));   
    }

    /// <summary>
    /// Launches the coins one at a time, 0.2 s apart, toward the gold counter's position. End is
    /// started after the last coin is launched, not after it lands.
    /// </summary>
    public IEnumerator AddCoinWinGame(int coinAdd)
    {
        for (int i = 0; i < coinJumps.Length;++i)
        {
            yield return new WaitForSeconds(0.2f);
            coinJumps[i].GetComponent<CoinJump>().OnStart(goldMainPanel.localPosition + topRight.localPosition,1f,250);
        }  
        StartCoroutine(End(coinAdd));
    }

    /// <summary>
    /// After 1 s the gold is added with its counting effect and the two buttons scale in from zero,
    /// with the continue button 0.1 s behind. The back button appears only at this point.
    /// </summary>
    public IEnumerator End(int coinAdd)
    {
        yield return new WaitForSeconds(1f);
        RunEffectGold(coinAdd, true);
        TweenScale twScaleWatchAds = watchAdsWinGame.GetComponent<TweenScale>();
        twScaleWatchAds.from = Vector3.zero;
        twScaleWatchAds.to = Vector3.one;
        twScaleWatchAds.duration = 0.2f;
        twScaleWatchAds.ResetToBeginning();
        twScaleWatchAds.PlayForward();
        
        TweenScale twScaleContinue = continueWinGame.GetComponent<TweenScale>();
        twScaleContinue.from = Vector3.zero;
        twScaleContinue.to = Vector3.one;
        twScaleContinue.duration = 0.2f;
        twScaleContinue.delay = 0.1f;
        twScaleContinue.ResetToBeginning();
        twScaleContinue.PlayForward();
        backBtnWinGame.SetActive(true);
    }

    /// <summary>
    /// The hidden parts are reset first: back button and gold row off, labels empty, coins at their
    /// start, buttons at scale 0, ready for the coin sequence to reveal them. Then the pass is
    /// counted, the music is swapped, the game is marked ended and the labels are filled.
    /// </summary>
    public void OnWinGame()
    {
        backBtnWinGame.SetActive(false);
        OnPreStartWinGame();
        killTxtWinPanel.text = "";
        headshotTxtWinPanel.text = "";
        goldTxtWinPanel.text = "";
        goldWinGame.SetActive(false);
        watchAdsWinGame.SetActive(true);
        watchAdsWinGame.transform.localScale = Vector3.zero;
        continueWinGame.transform.localScale = Vector3.zero;
        gameplayPanel.SetActive(false);
        PlayerPrefs.SetInt("CountPassLevel", PlayerPrefs.GetInt("CountPassLevel") + 1);
        SoundAndAudioManager.instance.TurnOffSound(SoundAndAudioManager.instance.audioSourceBG);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.endGameWin);
        GameController.instance.stateGame = StateGame.EndGame;
        SetScoreTxtWinGameModeCampain();
        SetLevelTxtWinGameModeCampain();
        SetLevelTxtMainPanel();
        animWinGame.GetComponent<SkeletonUIController>().SetSkinAndWeapon(GameController.instance.skins[GameController.instance.currentSkin].idAnim);
        endWinPanel.SetActive(true);
        PlayerPrefs.SetInt("PlayGameNTime", PlayerPrefs.GetInt("PlayGameNTime") + 1);

        if (LormeTix.CrossPromotion.CrossPromotionController.instance.EnableCrossPromotion && LormeTix.CrossPromotion.CrossPromotionController.instance.EnableVideoOnEndgame == 1)
        {
            CrossPromotionManager.instance.ShowIcon(CrossPromotionManager.instance.sprIconWinGame);
        }
        else
        {
            CrossPromotionManager.instance.sprIconWinGame.transform.parent.gameObject.SetActive(false);
        }        
    }

    public void SetScoreTxtWinGameModeCampain()
    {
        scoreTxtEndWinGameModeCampain.text = "" + GameController.instance.score;
    }

    public void SetLevelTxtWinGameModeCampain()
    {
        // Shows level - 1, while the in-game and main-panel labels show the level itself.
        levelTxtEndWinGameModeCampain.text = LanguageManager.instance.level + " " + (GameController.instance.level - 1);
    }

    /// <summary>
    /// Same success-only reward as the lose screen: 350 gold, the ad counters, and skin 5 on
    /// exactly the fifth ad, then the button is hidden.
    /// </summary>
    public void PressedWatchAdsWinGame()
    {
        UnityEvent onAdsWatchSuccess = new UnityEvent();
        onAdsWatchSuccess.AddListener(() => {
            OnStartGoldBonus(350);
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1); 
            if (PlayerPrefs.GetInt("AmountWatchAds") == 5)
            {
                GameController.instance.skinUnLock.Add(5);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus(); 
                notiPanel.SetActive(true);
            } 
            watchAdsWinGame.SetActive(false);
        });
        BridgeController.instance.ShowRewardedAd(onAdsWatchSuccess, null);
    }

    /// <summary>
    /// Same round restart as PressedContinueLoseGame, but the background sound is turned on after
    /// the HUD refresh.
    /// </summary>
    public void PressedContinueWinGame()
    {
        gameplayPanel.SetActive(true);
        endWinPanel.SetActive(false);
        Manager.instance.OnStartGame();
        SetLeveltxtInGame();
        SetScoreTxtInGame(PlayerPrefs.GetInt("CurScore"));
        progressBarIngame.transform.parent.gameObject.SetActive(true);
        SetShieldTxt();
        SetHealTxt();
        SetPierceTxt();
        RainArrow.instance.isActive = false;
        SetBuffArrowTxt(false);
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.TurnOnSound(SoundAndAudioManager.instance.audioSourceBG);
        }       
    }

    public void PressedShareWinGame()
    {
    }

    public void PressedBackWinGame()
    {
        // Resets the camera and returns to the menu; the background sound resumes only after
        // OnHome has refreshed the panel.
        Camera.main.transform.position = new Vector3(0, 0, -10);
        endWinPanel.SetActive(false);
        mainPanel.SetActive(true);
        OnHome();
        if (GameController.instance.sound == 1)
        {
            SoundAndAudioManager.instance.TurnOnSound(SoundAndAudioManager.instance.audioSourceBG);
        }
    }

    /// <summary>
    /// Same ten-step count as the score for amounts of 10 or more, with no sound and no + prefix.
    /// </summary>
    public IEnumerator RunGoldWinTxt(int coinAdd)
    {
        int gold = 0;
        goldTxtWinPanel.text = "" + gold;
        if (coinAdd < 10)
        {
            for (int i = 0; i < coinAdd; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                gold++;
                goldTxtWinPanel.text = "" + gold;
            }
        }
        else
        {
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                if (i == 9)
                {
                    gold = gold + coinAdd - (coinAdd / 10 * 9);
                }
                else
                {
                    gold = gold + (coinAdd / 10);
                }
                goldTxtWinPanel.text = "" + gold;
            }
        }
    }

    /// <summary>
    /// Counts the win kill label like RunKillLoseTxt, including the coin sound and + prefix in the
    /// large branch.
    /// </summary>
    public IEnumerator RunKillWinTxt(int killAdd)
    {
        int kill = 0;
        killTxtWinPanel.text = "" + kill;
        if (killAdd < 10)
        {
            for (int i = 0; i < killAdd; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                kill++;
                killTxtWinPanel.text = "" + kill;
            }
        }
        else
        {
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                if (i == 9)
                {
                    kill = kill + killAdd - (killAdd / 10 * 9);
                }
                else
                {
                    kill = kill + (killAdd / 10);
                }
                killTxtWinPanel.text = "+" + kill;
            }
        }
    }

    /// <summary>
    /// Headshot count for the win panel, matching RunHeadshotLoseTxt.
    /// </summary>
    public IEnumerator RunHeadshotWinTxt(int headshotAdd)
    {
        int headshot = 0;
        headshotTxtWinPanel.text = "" + headshot;
        if (headshotAdd < 10)
        {
            for (int i = 0; i < headshotAdd; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                headshot++;
                headshotTxtWinPanel.text = "" + headshot;
            }
        }
        else
        {
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                if (i == 9)
                {
                    headshot = headshot + headshotAdd - (headshotAdd / 10 * 9);
                }
                else
                {
                    headshot = headshot + (headshotAdd / 10);
                }
                headshotTxtWinPanel.text = "+" + headshot;
            }
        }
    }

    #endregion

    #region Back From Shop
    /// <summary>
    /// OnHome runs at once while the main panel is still hidden; the panel swap waits 0.5 s for the
    /// transition.
    /// </summary>
    public void PressedBackBtnShopPanel()
    {
        transition.gameObject.SetActive(true);
        StartCoroutine(backFromShopToMenu());
        OnHome();
    }

    public IEnumerator backFromShopToMenu()
    {
        yield return new WaitForSeconds(0.5f);
        shopPanel.SetActive(false);
        mainPanel.SetActive(true);
    }
    #endregion

    #region Effect
    /// <summary>
    /// Gold is changed and saved at the start, so callers see the new total at once and the label
    /// then moves from the old amount. The main-panel gold particle plays once per call.
    /// </summary>
    public IEnumerator EffectCoinMoneyPanel(int coinAdd, bool isSound)
    {
        int gold = GameController.instance.gold;
        GameController.instance.gold = GameController.instance.gold + coinAdd;
        PlayerPrefs.SetInt("Gold", GameController.instance.gold);
        goldEffectMainPanel.Play();
        // Amounts below 10 count up one per 0.025 s step.
        if (Mathf.Abs(coinAdd) < 10)
        {
            for (int i = 0; i < coinAdd; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                if (isSound)
                {
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                }
                gold++;
                SetGoldTxtMainPanel(gold);
            }
        }
        else
        {
            // Larger amounts move in ten steps. For -3000 each step adds -300, and the last step
            // adds -3000 - (-2700) = -300.
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                if (isSound)
                {
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                }
                if (i == 9)
                {
                    gold = gold + coinAdd - (coinAdd / 10 * 9);
                }
                else
                {
                    gold = gold + (coinAdd / 10);
                }
                
                SetGoldTxtMainPanel(gold);
            }
        }
    }

    /// <summary>
    /// isSound defaults to true, so a plain call plays the coin sound on every step.
    /// </summary>
    public void RunEffectGold(int goldAdded, bool isSound = true)
    {
        StartCoroutine(EffectCoinMoneyPanel(goldAdded,isSound));
    }


    /// <summary>
    /// Works like the gold effect, but small amounts step by the sign of diamondAdded, so -3 counts down
    /// 1 per step over three steps.
    /// </summary>
    public IEnumerator EffectDiamondPanel(int diamondAdded, bool isSound)
    {
        // Diamonds are updated and saved before the label animates. Unlike the gold effect, the
        // particle and coin sound play on every step.
        int diamond = GameController.instance.diamond;
        GameController.instance.diamond = GameController.instance.diamond + diamondAdded;
        PlayerPrefs.SetInt("Diamond", GameController.instance.diamond);
        if (Mathf.Abs(diamondAdded) < 10)
        {
            for (int i = 0; i < Mathf.Abs(diamondAdded); ++i)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                diamond = diamond + (int)Mathf.Sign(diamondAdded);
                SetDiamondTxtMainPanel(diamond);
                diamondEffectMainPanel.Play();
            }
        }
        else
        {
            for (int i = 0; i < 10; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
                diamondEffectMainPanel.Play();
                if (i == 9)
                {
                    diamond = diamond + diamondAdded - (diamondAdded / 10 * 9);
                }
                else
                {
                    diamond = diamond + (diamondAdded / 10);
                }
                SetDiamondTxtMainPanel(diamond);
            }
        }
    }

    public void RunEffectDiamond(int diamondAdded, bool isSound)
    {
        StartCoroutine(EffectDiamondPanel(diamondAdded, isSound));
    }
    #endregion

    #region Gold Bonus
    /// <summary>
    /// The effect is reset with OnPreStart before its panel is shown and started with the amount
    /// only after activation.
    /// </summary>
    public void OnStartGoldBonus(int goldBonus)
    {
        getGoldBonusPanel.GetComponent<GoldBonusEffect>().OnPreStart();
        getGoldBonusPanel.SetActive(true);
        getGoldBonusPanel.GetComponent<GoldBonusEffect>().OnStart(goldBonus);
    }

    /// <summary>
    /// Same reset, show, then start order as OnStartGoldBonus, for diamonds.
    /// </summary>
    public void OnStartDiamondBonus(int diamondBonus)
    {
        getDiamondBonusPanel.GetComponent<DiamondBonusEffect>().OnPreStart();
        getDiamondBonusPanel.SetActive(true);
        getDiamondBonusPanel.GetComponent<DiamondBonusEffect>().OnStart(diamondBonus);
    }
    #endregion

    #region Starter Pack
    /// <summary>
    /// The product id goes to the bridge, and the reward runs only when the callback's result
    /// equals that id, so any other result grants nothing. On success the pack unlocks and equips
    /// skin 2, saves the bought flag that Start checks, adds 10 each of three items and 10000 gold
    /// through the counting effect, then closes the offer and refreshes the menu.
    /// </summary>
    public void PressedBuyNowBeginnerPack()
    {
        string sku1 = "buybeginpack";
        UnityStringEvent onPurchase = new UnityStringEvent();
        onPurchase.AddListener((result) =>
        {
            if (result.Equals(sku1))
            {
                GameController.instance.skinUnLock.Add(2);
                GameController.instance.currentSkin = 2;
                PlayerPrefs.SetInt("CurSkin", GameController.instance.currentSkin);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                PlayerPrefs.SetInt("IsBeginnerPack", 1);
                GameController.instance.buffArrow += 10;
                PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
                GameController.instance.heal  += 10;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 10;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                RunEffectGold(10000, true);
                iconBeginnerPack.SetActive(false);
                beginnerPanel.SetActive(false);
                OnHome();
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, onPurchase);
    }

    public void PressedBackBtnBeginnerPack()
    {
        beginnerPanel.SetActive(false);
    }
    #endregion

    #region Purchase Panel
    /// <summary>
    /// Opens the purchase panel on its coin view over whatever is showing, without hiding the main
    /// panel or pausing, unlike PressedCoinBtn.
    /// </summary>
    public void OnStartNotEnoughCoin()
    {
        shopPurchasePanel.SetActive(true);
        shopPurchasePanel.GetComponent<ShopPurchase>().OnStartCoin();
    }

    /// <summary>
    /// Diamond version of OnStartNotEnoughCoin, with the same lack of panel hiding or pausing.
    /// </summary>
    public void OnStartNotEnoughDiamond()
    {
        shopPurchasePanel.SetActive(true);
        shopPurchasePanel.GetComponent<ShopPurchase>().OnStartDiamond();
    }
    #endregion

    #region Pack Special
    /// <summary>
    /// Each GetPack method shows exactly one of the four pack visuals, hides the other three, then
    /// opens the shared pack panel.
    /// </summary>
    public void GetPack1()
    {
        pack1.SetActive(true);
        pack2.SetActive(false);
        pack3.SetActive(false);
        pack4.SetActive(false);
        getPackPanel.SetActive(true);
    }

    public void GetPack2()
    {
        pack1.SetActive(false);
        pack2.SetActive(true);
        pack3.SetActive(false);
        pack4.SetActive(false);
        getPackPanel.SetActive(true);
    }

    public void GetPack3()
    {
        pack1.SetActive(false);
        pack2.SetActive(false);
        pack3.SetActive(true);
        pack4.SetActive(false);
        getPackPanel.SetActive(true);
    }

    public void GetPack4()
    {
        pack1.SetActive(false);
        pack2.SetActive(false);
        pack3.SetActive(false);
        pack4.SetActive(true);
        getPackPanel.SetActive(true);
    }
    #endregion 
}
