/*
 * Runs the four-slot daily mission board. On a new calendar day it resets and re-rolls the
 * missions, and it draws each slot's text, reward, icon and progress. It also pays out claims and
 * toggles the notice badges. All state lives in PlayerPrefs: "DailyMission" holds one state per
 * slot (0 in progress, 1 claimable, 2 claimed), "ContentMission" holds one index per slot into
 * scriptableObjectMission.weekMissions[slot].contentWeekMissions, and separate integer keys hold
 * the progress counters. Start runs the date check first, so the indices exist before OnStart
 * draws the board, and each claim handler stores state 2 and then calls SetNoticeMission to
 * recompute the badges.
 */
using UnityEngine;

public class DailyMissionManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged, and other code
    /// reaches this board through it.
    /// </summary>
    public static DailyMissionManager instance;
    /// <summary>
    /// Source of mission definitions. Slot i reads weekMissions[i], so it needs at least four
    /// entries, each with a non-empty contentWeekMissions list for SetNewMission to pick from.
    /// </summary>
    public ScriptableObjectMission scriptableObjectMission;
    /// <summary>
    /// Icon prefabs, one per mission kind; LoadDataMission copies the matching one under the slot's
    /// iconParent.
    /// </summary>
    public GameObject iconPassLevel;
    public GameObject iconUseHeal;
    public GameObject iconUseShield;
    public GameObject iconUseBreakShield;
    public GameObject iconUseBuffArrow;
    public GameObject iconWatchAds;


    public GameObject iconWinAbsolute;

    public GameObject iconHeadShot;
    public GameObject iconUpgradeDamage;
    public GameObject iconUpgradeHealth;
    /// <summary>
    /// One icon holder per slot; each keeps a single icon child, replaced on every redraw.
    /// </summary>
    public Transform[] iconParent;

    /// <summary>
    /// Notice badges; SetNoticeMission turns all three on or off together.
    /// </summary>
    public GameObject noti;
    public GameObject notiTabPickMission;
    public GameObject notiTabUnPickMission;

    /// <summary>
    /// Final reward for clearing all four slots; its collider is enabled only while that reward can
    /// be claimed.
    /// </summary>
    public Collider reward;
    public UISprite rewardImg;
    public GameObject rewardLock;
    public GameObject rewardCheckMark;
    public UILabel rewardTxt;


    /// <summary>
    /// Per-slot UI arrays, indexed 0 to 3 in the same order as the stored state and content arrays.
    /// </summary>
    public Collider[] btns;
    public UISprite[] btnImg;
    public UILabel[] acceptTxt;
    public GameObject[] checkMarks;

    public UILabel[] contentMissions;
    public UILabel[] goldMissions;
    public GameObject[] goldIconMissions;
    public GameObject[] diamondIconMissions;
    public UISprite[] progressMissionImg;


    /// <summary>
    /// claimedImg also tints slots still in progress and the closed final reward, so only claimable
    /// items get a distinct tint.
    /// </summary>
    public Color claimableImg;
    public Color claimedImg;
    public Color claimableText;
    public Color claimedText;
    public Color claimableAllMissionImg;
    public Color claimedAllMissionImg;

    /// <summary>
    /// Tab headers and boards; OnStartMissionTab and OnStartAchievementTab each show exactly one
    /// object of every pick/unpick pair and one board.
    /// </summary>
    public GameObject pickMission;
    public GameObject unPickMission;
    public GameObject pickAchievement;
    public GameObject unPickAchievement;
    public GameObject boardMission;
    public GameObject boardAchievement;

    [HideInInspector]
    public int lastOpenedDaysMission;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // The date check runs before anything draws, so a new day's reset and re-rolled indices
        // are in place before the board is loaded.
        UpdateDateDataDailyMission();
        AchievementManager.instance.OnStart();
        UIManager.instance.OnHome();
    }

    /// <summary>
    /// Entry point for opening the panel: it selects the mission tab and then redraws every slot
    /// from the stored state.
    /// </summary>
    public void OnStart()
    {
        OnStartMissionTab();
        LoadDataMission();
    }

    public void PressedBtnCompleteMission()
    {
        // Pays the all-missions reward through the same diamond bonus call the slot claims use,
        // with a fixed argument of 2.
        UIManager.instance.OnStartDiamondBonus(2);
        reward.enabled = false;
        rewardImg.color = claimedImg;
        rewardLock.SetActive(false);
        rewardCheckMark.SetActive(true);
        rewardTxt.gameObject.SetActive(false);
        // Storing 1 keeps the reward drawn as claimed on later loads until the next daily reset
        // writes 0, and lets SetNoticeMission turn the badges off.
        PlayerPrefs.SetInt("IsRewardCompleteMission", 1);
        SetNoticeMission();
    }

    public void PressedBackBtn()
    {
        UIManager.instance.missionPanel.SetActive(false);
        UIManager.instance.mainPanel.SetActive(true);
        UIManager.instance.OnHome();
    }

    public void OnStartMissionTab()
    {
        pickMission.SetActive(true);
        unPickMission.SetActive(false);
        pickAchievement.SetActive(false);
        unPickAchievement.SetActive(true);
        boardMission.SetActive(true);
        boardAchievement.SetActive(false);

    }

    public void OnStartAchievementTab()
    {
        pickMission.SetActive(false);
        unPickMission.SetActive(true);
        pickAchievement.SetActive(true);
        unPickAchievement.SetActive(false);
        boardMission.SetActive(false);
        // Achievement data is loaded before its board is made visible.
        AchievementManager.instance.LoadDataAchievement();
        boardAchievement.SetActive(true);
        
    }



    /// <summary>
    /// Compares today's date with the stored reset date and clears the board on a new day. It also
    /// copies the stored TimeOfGift into UIManager on every call, whether or not a reset happened.
    /// </summary>
    public void UpdateDateDataDailyMission()
    {
        // Khoi Tao Mission //
        if (PlayerPrefs.GetInt("IsFirstMission") == 0)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install takes this
            // branch; the zeroed array marks all four slots in progress.
            int[] isMission = new int[4];
            PlayerPrefsX.SetIntArray("DailyMission", isMission);
            PlayerPrefs.SetInt("IsFirstMission", 1);
            // Forcing 1 sends the first run through the reset below, which picks the missions and
            // writes the date.
            lastOpenedDaysMission = 1;
        }
        else
        {
            // The saved date is written and read in the invariant culture, so a change of the
            // device's region between sessions still reads it. If the key is missing, the default
            // is today, which gives 0 days and no reset.
            System.DateTime dateLastOpenGame = System.DateTime.Parse(PlayerPrefs.GetString("LastOpenDayMission", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);
            // Both dates sit at midnight, so Days counts calendar days. For example, a reset
            // stored for yesterday and a check at 00:01 today gives 1.
            System.DateTime dateNow = System.DateTime.Now.Date;
            // A clock set back gives a negative value, which, like 0, skips the reset.
            lastOpenedDaysMission = (dateNow - dateLastOpenGame).Days;
        }


        // A daily reset clears every mission state to 0, picks new missions and zeroes the
        // counters of every mission kind.
        if (lastOpenedDaysMission >= 1)
        {
            // Writing today's date first makes any later call on the same day compute 0 and skip
            // this block.
            PlayerPrefs.SetString("LastOpenDayMission", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            int[] isMission = new int[4];
            PlayerPrefsX.SetIntArray("DailyMission", isMission);

            // New content indices come with zeroed counters below, so progress from the previous
            // day's missions does not carry over to the new ones.
            SetNewMission();

            PlayerPrefs.SetInt("UseNHeal", 0);
            PlayerPrefs.SetInt("UseNShield", 0);
            PlayerPrefs.SetInt("WinAbsoluteNTime", 0);
            PlayerPrefs.SetInt("CountPassLevel", 0);
            PlayerPrefs.SetInt("WatchAds", 0);
            PlayerPrefs.SetInt("UseNPierce", 0);
            PlayerPrefs.SetInt("UseNBuffArrow", 0);
            PlayerPrefs.SetInt("HeadShotMission", 0);
            PlayerPrefs.SetInt("UpgradeDamageMisson", 0);
            PlayerPrefs.SetInt("UpgradeHealthMisson", 0);
            // The final-reward flag and the keys IsSpinFree, TimeOfGift and TimeGift share this
            // daily reset.
            PlayerPrefs.SetInt("IsRewardCompleteMission", 0);
            PlayerPrefs.SetInt("IsSpinFree", 0);
            PlayerPrefs.SetInt("TimeOfGift", 1);
            PlayerPrefs.SetFloat("TimeGift", 0);
        }
        // Runs outside the reset branch, so UIManager always receives the stored value.
        UIManager.instance.timeGift = PlayerPrefs.GetInt("TimeOfGift");
    }
    private void FixedUpdate()
    {
        // Runs every physics step, so the main panel's gift text is refreshed even while this
        // board is unchanged.
        UIManager.instance.SetTimeGiftTextMainPanel();
    }

    /// <summary>
    /// Redraws all four slots from PlayerPrefs and decides whether the final reward can be claimed.
    /// It reads the stored state but never writes it.
    /// </summary>
    public void LoadDataMission()
    {
        int[] isMission = PlayerPrefsX.GetIntArray("DailyMission");

        int[] contentMission = PlayerPrefsX.GetIntArray("ContentMission");

        // Counts slots that are claimable or claimed; the final reward opens only when it reaches
        // 4.
        int countEndMission = 0;
        
        // Slot i uses isMission[i] and contentMission[i] together, so both stored arrays must hold
        // at least four values.
        for (int i = 0; i < 4; i++)
        {
            if (isMission[i] == 1)// claimable_lock
            {
                btns[i].enabled = true;
                btnImg[i].color = claimableImg;
                acceptTxt[i].color = claimableText;
                acceptTxt[i].gameObject.SetActive(true);
                checkMarks[i].SetActive(false);
                countEndMission++;
            }
            else if (isMission[i] == 2)// claimed_lock
            {
                btns[i].enabled = false;
                btnImg[i].color = claimedImg;
                acceptTxt[i].color = claimableText;
                checkMarks[i].SetActive(true);
                acceptTxt[i].gameObject.SetActive(false);
                countEndMission++;
            }
            else // non claimable
            {
                // Any other stored value, normally 0, is drawn as in progress; the check after the
                // switch may still show it as claimable.
                btns[i].enabled = false;
                btnImg[i].color = claimedImg;
                acceptTxt[i].color = claimedText;
                checkMarks[i].SetActive(false);
                acceptTxt[i].gameObject.SetActive(true);
            }
            // The text is chosen by GameController's language index, so each definition needs an
            // entry for every language in use.
            contentMissions[i].text = scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].mission[GameController.instance.language];
            // A mission pays gold when gold is positive and diamonds otherwise, even when diamond
            // is 0; the claim handlers use the same rule.
            if (scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].gold > 0)
            {
                goldMissions[i].text = "" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].gold;
                goldIconMissions[i].SetActive(true);
                diamondIconMissions[i].SetActive(false);
            }
            else
            {
                goldMissions[i].text = "" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].diamond;
                goldIconMissions[i].SetActive(false);
                diamondIconMissions[i].SetActive(true);
            }

            // Unity's Destroy takes effect at the end of the frame. Removing the old icon leaves
            // each holder with only the icon added below.
            if (iconParent[i].childCount > 0)
            {
                Destroy(iconParent[i].GetChild(0).gameObject);
            }


            // Stays 0 when no case matches, which leaves the slot in progress with no icon.
            float progress = 0;

            // Each case adds the kind's icon, divides that kind's stored counter by countMission
            // as a float, and shows count/target. For example, a counter of 3 with a target of 5
            // gives fillAmount 0.6 and the text 3/5.
            switch (scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].dailyMission)
            {
                case DailyMission.PassNLevel:
                    NGUITools.AddChild(iconParent[i].gameObject, iconPassLevel);
                    progress = (float)PlayerPrefs.GetInt("CountPassLevel") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("CountPassLevel") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;
                case DailyMission.UseNHeal:
                    NGUITools.AddChild(iconParent[i].gameObject, iconUseHeal);
                    progress = (float)PlayerPrefs.GetInt("UseNHeal") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("UseNHeal") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;
                case DailyMission.UseNShield:
                    NGUITools.AddChild(iconParent[i].gameObject, iconUseShield);
                    progress = (float)PlayerPrefs.GetInt("UseNShield") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("UseNShield") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;               
                    
                // This kind reads its progress from the UseNPierce key.
                case DailyMission.UseNBreakShied:
                    NGUITools.AddChild(iconParent[i].gameObject, iconUseBreakShield);
                    progress = (float)PlayerPrefs.GetInt("UseNPierce") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("UseNPierce") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;     
                    
                case DailyMission.UseNBuffArrow:
                    NGUITools.AddChild(iconParent[i].gameObject, iconUseBuffArrow);
                    progress = (float)PlayerPrefs.GetInt("UseNBuffArrow") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("UseNBuffArrow") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;     
                    
                case DailyMission.WatchAdsNTimes:
                    NGUITools.AddChild(iconParent[i].gameObject, iconWatchAds);
                    progress = (float)PlayerPrefs.GetInt("WatchAds") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("WatchAds") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;
                
                case DailyMission.WinAbsoluteNTime:
                    NGUITools.AddChild(iconParent[i].gameObject, iconWinAbsolute);
                    progress = (float)PlayerPrefs.GetInt("WinAbsoluteNTime") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("WinAbsoluteNTime") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;


                case DailyMission.Headshot:
                    NGUITools.AddChild(iconParent[i].gameObject, iconHeadShot);
                    progress = (float)PlayerPrefs.GetInt("HeadShotMission") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("HeadShotMission") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;
                case DailyMission.UpgradeDamage:
                    NGUITools.AddChild(iconParent[i].gameObject, iconUpgradeDamage);
                    progress = (float)PlayerPrefs.GetInt("UpgradeDamageMisson") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("UpgradeDamageMisson") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;
                case DailyMission.UpgradeHealth:
                    NGUITools.AddChild(iconParent[i].gameObject, iconUpgradeHealth);
                    progress = (float)PlayerPrefs.GetInt("UpgradeHealthMisson") / scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    progressMissionImg[i].fillAmount = progress;
                    acceptTxt[i].text = PlayerPrefs.GetInt("UpgradeHealthMisson") + "/" + scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission;
                    break;

            }

            // Reaching or passing the target, such as 5/5 or 6/5, shows an in-progress slot as
            // claimable.
            if (progress >= 1)
            {
                if (isMission[i] == 0)
                {
                    // The 1 stays in this local array and is not saved. The stored state remains 0
                    // until a claim handler writes 2, and SetNoticeMission checks completion from
                    // the counters itself.
                    isMission[i] = 1;
                    btns[i].enabled = true;
                    btnImg[i].color = claimableImg;
                    acceptTxt[i].color = claimableText;
                    // Replaces the count text set in the switch.
                    acceptTxt[i].text = "Claim";                   
                    countEndMission++;

                }

            }
            else
            {
                // Overrides the text color chosen above for every slot below its target, whatever
                // its stored state.
                acceptTxt[i].color = Color.white;
            }
        }

        // The final reward opens only when all four slots are claimable or claimed and the reward
        // has not yet been taken since the last reset.
        if (countEndMission == 4 && PlayerPrefs.GetInt("IsRewardCompleteMission") == 0)
        {
            reward.enabled = true;
            rewardImg.color = claimableAllMissionImg;
            rewardLock.SetActive(false);
            rewardCheckMark.SetActive(false);
            rewardTxt.text = "claim";
            rewardTxt.gameObject.SetActive(true);
        }
        else
        {
            reward.enabled = false;
            rewardImg.color = claimedImg;
            rewardTxt.gameObject.SetActive(false);
            // A closed reward shows the lock while unclaimed and the check mark once claimed.
            if (PlayerPrefs.GetInt("IsRewardCompleteMission") == 0)
            {
                rewardLock.SetActive(true);
                rewardCheckMark.SetActive(false);
            }
            else
            {
                rewardLock.SetActive(false);
                rewardCheckMark.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Claim handler for slot 0. It marks the slot claimed on screen, stores 2 for it, pays its
    /// gold or diamond reward, plays the box sound and refreshes the badges.
    /// </summary>
    public void PressedGetGoldMission1()
    {
        btnImg[0].color = claimedImg;
        acceptTxt[0].gameObject.SetActive(false);
        btns[0].enabled = false;
        checkMarks[0].SetActive(true);

        // The whole array is read fresh and written back, so the stored states of the other slots
        // are kept.
        int[] isMission = PlayerPrefsX.GetIntArray("DailyMission");
        isMission[0] = 2;
        PlayerPrefsX.SetIntArray("DailyMission", isMission);

        int[] contentMission = PlayerPrefsX.GetIntArray("ContentMission");

        if (scriptableObjectMission.weekMissions[0].contentWeekMissions[contentMission[0]].gold > 0)
        {
            UIManager.instance.OnStartGoldBonus(scriptableObjectMission.weekMissions[0].contentWeekMissions[contentMission[0]].gold);
        }
        else
        {
            UIManager.instance.OnStartDiamondBonus(scriptableObjectMission.weekMissions[0].contentWeekMissions[contentMission[0]].diamond);
        }
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        // Runs after the new state is saved, so the badge logic sees this slot as claimed.
        SetNoticeMission();
    }

    /// <summary>
    /// Same steps as PressedGetGoldMission1, applied to slot 1.
    /// </summary>
    public void PressedGetGoldMission2()
    {
        btnImg[1].color = claimedImg;
        btns[1].enabled = false;
        acceptTxt[1].gameObject.SetActive(false);
        checkMarks[1].SetActive(true);


        int[] isMission = PlayerPrefsX.GetIntArray("DailyMission");
        isMission[1] = 2;
        PlayerPrefsX.SetIntArray("DailyMission", isMission);

        int[] contentMission = PlayerPrefsX.GetIntArray("ContentMission");

        if (scriptableObjectMission.weekMissions[1].contentWeekMissions[contentMission[1]].gold > 0)
        {
            UIManager.instance.OnStartGoldBonus(scriptableObjectMission.weekMissions[1].contentWeekMissions[contentMission[1]].gold);
        }
        else
        {
            UIManager.instance.OnStartDiamondBonus(scriptableObjectMission.weekMissions[1].contentWeekMissions[contentMission[1]].diamond);
        }
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        SetNoticeMission();
    }

    /// <summary>
    /// Same steps as PressedGetGoldMission1, applied to slot 2.
    /// </summary>
    public void PressedGetGoldMission3()
    {
        btnImg[2].color = claimedImg;
        btns[2].enabled = false;
        checkMarks[2].SetActive(true);
        acceptTxt[2].gameObject.SetActive(false);

        int[] isMission = PlayerPrefsX.GetIntArray("DailyMission");
        isMission[2] = 2;
        PlayerPrefsX.SetIntArray("DailyMission", isMission);

        int[] contentMission = PlayerPrefsX.GetIntArray("ContentMission");

        if (scriptableObjectMission.weekMissions[2].contentWeekMissions[contentMission[2]].gold > 0)
        {
            UIManager.instance.OnStartGoldBonus(scriptableObjectMission.weekMissions[2].contentWeekMissions[contentMission[2]].gold);
        }
        else
        {
            UIManager.instance.OnStartDiamondBonus(scriptableObjectMission.weekMissions[2].contentWeekMissions[contentMission[2]].diamond);
        }
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        SetNoticeMission();
    }

    /// <summary>
    /// Same steps as PressedGetGoldMission1, applied to slot 3.
    /// </summary>
    public void PressedGetGoldMission4()
    {
        btnImg[3].color = claimedImg;
        btns[3].enabled = false;
        acceptTxt[3].gameObject.SetActive(false);
        checkMarks[3].SetActive(true);

        int[] isMission = PlayerPrefsX.GetIntArray("DailyMission");
        isMission[3] = 2;
        PlayerPrefsX.SetIntArray("DailyMission", isMission);

        int[] contentMission = PlayerPrefsX.GetIntArray("ContentMission");

        if (scriptableObjectMission.weekMissions[3].contentWeekMissions[contentMission[3]].gold > 0)
        {
            UIManager.instance.OnStartGoldBonus(scriptableObjectMission.weekMissions[3].contentWeekMissions[contentMission[3]].gold);
        }
        else
        {
            UIManager.instance.OnStartDiamondBonus(scriptableObjectMission.weekMissions[3].contentWeekMissions[contentMission[3]].diamond);
        }
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        SetNoticeMission();
    }

    /// <summary>
    /// Picks one random definition index per slot. The int overload of Random.Range excludes its
    /// upper bound, so each index falls between 0 and Count - 1. Counters are not touched here;
    /// UpdateDateDataDailyMission zeroes them.
    /// </summary>
    public void SetNewMission()
    {
        int[] contentMission = new int[4];
        for (int i = 0; i < 4; i++)
        {
            contentMission[i] = Random.Range(0, scriptableObjectMission.weekMissions[i].contentWeekMissions.Count);
        }
        PlayerPrefsX.SetIntArray("ContentMission", contentMission);
    }

    /// <summary>
    /// Turns the badges on if any slot is stored as claimable, or is stored in progress and has
    /// reached its target. They also go on when all four slots are claimed but the final reward is
    /// not. In every other case they are turned off.
    /// </summary>
    public void SetNoticeMission()
    {
        int[] isMission = PlayerPrefsX.GetIntArray("DailyMission");


        int[] contentMission = PlayerPrefsX.GetIntArray("ContentMission");

        int countEndMission = 0;

        // Returns on the first slot that turns the badges on, so later slots are not examined.
        for (int i = 0; i < 4; i++)
        {
          
                if (isMission[i] == 1)// claimable_lock
                {
                   noti.SetActive(true);
                    notiTabPickMission.SetActive(true);
                    notiTabUnPickMission.SetActive(true);
                    return;

                }
                else if (isMission[i] == 0)
                {
                
                    // Only the seven kinds listed have a case here. For any other kind the slot
                    // neither returns nor counts, and the later checks decide the badges.
                    switch (scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].dailyMission)
                    {
                        case DailyMission.PassNLevel:
                            if (PlayerPrefs.GetInt("CountPassLevel") >= scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission)
                            {
                                noti.SetActive(true);
                                notiTabPickMission.SetActive(true);
                                notiTabUnPickMission.SetActive(true);
                                return;

                            }
                            break;
                        case DailyMission.UseNHeal:
                            if (PlayerPrefs.GetInt("UseNHeal") >= scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission)
                            {
                                noti.SetActive(true);
                                notiTabPickMission.SetActive(true);
                                notiTabUnPickMission.SetActive(true);
                                return;

                            }
                            break;
                        case DailyMission.UseNShield:
                            if (PlayerPrefs.GetInt("UseNShield") >= scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission)
                            {
                                noti.SetActive(true);
                                notiTabPickMission.SetActive(true);
                                notiTabUnPickMission.SetActive(true);
                                return;

                            }
                            break;
                        case DailyMission.UseNBuffArrow:
                            if (PlayerPrefs.GetInt("UseNBuffArrow") >= scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission)
                            {
                                noti.SetActive(true);
                                notiTabPickMission.SetActive(true);
                                notiTabUnPickMission.SetActive(true);
                                return;

                            }
                            break;
                        case DailyMission.UseNBreakShied:
                            if (PlayerPrefs.GetInt("UseNPierce") >= scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission)
                            {
                                noti.SetActive(true);
                                notiTabPickMission.SetActive(true);
                                notiTabUnPickMission.SetActive(true);
                                return;

                            }
                            break;
                        case DailyMission.WatchAdsNTimes:
                            if (PlayerPrefs.GetInt("WatchAds") >= scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission)
                            {
                                noti.SetActive(true);
                                notiTabPickMission.SetActive(true);
                                notiTabUnPickMission.SetActive(true);
                                return;

                            }
                            break;
                        case DailyMission.WinAbsoluteNTime:
                            if (PlayerPrefs.GetInt("WinAbsoluteNTime") >= scriptableObjectMission.weekMissions[i].contentWeekMissions[contentMission[i]].countMission)
                            {
                                noti.SetActive(true);
                                notiTabPickMission.SetActive(true);
                                notiTabUnPickMission.SetActive(true);
                                return;
                            }
                            break;
                    }
                }
                else 
                {
                    // Reached for state 2 or any value other than 0 and 1. Because state 1 returns
                    // above, a count of 4 means no slot is stored as 0 or 1.
                    countEndMission++;
                }
            
        }
        
       // For example, four claimed slots with IsRewardCompleteMission still 0 turn the badges on
       // until the final reward is taken.
       if (countEndMission == 4 && PlayerPrefs.GetInt("IsRewardCompleteMission") == 0)
        {
            
            noti.SetActive(true);
            notiTabPickMission.SetActive(true);
            notiTabUnPickMission.SetActive(true);
            return;
        }

        // Reached only when nothing is left to claim.
        noti.SetActive(false);
        notiTabPickMission.SetActive(false);
        notiTabUnPickMission.SetActive(false);
    }
}
