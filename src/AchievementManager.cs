/*
 * Runs a fifteen-row achievement panel whose progress is kept in the saved integer array
 * "Achievement", one stage index per row, read and written through PlayerPrefsX. OnStart fills
 * that array with fifteen zeros the first time, and it must run before the other methods, because
 * they index the array directly. LoadDataAchievement redraws every row by comparing a stored
 * counter or GameController value with the current stage's countMission from the ScriptableObject
 * asset. SetNoticeAchievement turns three badge objects on if any row it checks is claimable. Each
 * of the fifteen GetDiamondBonus wrappers pays out a stage, advances and saves that row's stage
 * index, redraws the row and refreshes the badges.
 */
using UnityEngine;

/// <summary>
/// The UI references sit in parallel arrays indexed by row number. Row i uses progressTxt[i],
/// progressImg[i], contentTxt[i], btnBg[i], checkMark[i], bonusTxt[i] and btnCollider[i], together
/// with achievement[i] of the asset and element i of the saved stage array.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Static handle filled by Awake with the first instance that wakes; it stays null until then.
    /// </summary>
    public static AchievementManager instance;
    /// <summary>
    /// Asset that supplies each row's typeAchievement and its ordered list of stages. Each stage
    /// carries a countMission goal, a diamond reward and mission text indexed by language. The
    /// loops read achievement[0] to achievement[14], so the asset needs at least fifteen entries.
    /// </summary>
    public ScriptableObjectAchievement scriptableObjectAchievement;
    /// <summary>
    /// Per-row label that shows either "current/goal" or the word "claim"; it is hidden once the
    /// row has no stages left.
    /// </summary>
    public UILabel[] progressTxt;
    /// <summary>
    /// Per-row bar whose fillAmount is the row's counter divided by the current stage goal.
    /// </summary>
    public UISprite[] progressImg;
    /// <summary>
    /// Per-row label with the current stage's mission text, or with the last stage's text after
    /// every stage has been claimed.
    /// </summary>
    public UILabel[] contentTxt;
    /// <summary>
    /// Per-row button background, tinted with claimable or unClaimable.
    /// </summary>
    public UISprite[] btnBg;
    /// <summary>
    /// Per-row object that is shown only in the finished branch, after every stage of that row has
    /// been claimed.
    /// </summary>
    public GameObject[] checkMark;
    /// <summary>
    /// Per-row label with the diamond reward of the current stage; it is hidden when the row is
    /// finished.
    /// </summary>
    public UILabel[] bonusTxt;
    /// <summary>
    /// Per-row button collider. It is enabled only in the claimable branches and disabled both for
    /// pending rows and for finished rows.
    /// </summary>
    public Collider[] btnCollider;
    /// <summary>
    /// Badge objects that are switched on together when a claimable row is found and off together
    /// otherwise, both by SetNoticeAchievement.
    /// </summary>
    public GameObject noti, notiTabPickAchievement, notiTabUnPickAchievement;
    /// <summary>
    /// Button tints: claimable for a row whose goal is met, unClaimable for a row that is pending
    /// or finished.
    /// </summary>
    public Color claimable, unClaimable;
    /// <summary>
    /// Keeps the first instance as the static handle. A later instance leaves the handle unchanged
    /// and is not destroyed.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Creates the saved stage array when nothing usable is stored. This must run before
    /// LoadDataAchievement, SetNoticeAchievement or GetDiamondBonus, because they read elements 0
    /// to 14 without checking the length.
    /// </summary>
    public void OnStart()
    {
        int[] typeArray = PlayerPrefsX.GetIntArray("Achievement");
        // An empty result is treated as "not saved yet". A non-empty array of any length is left
        // as it is, so an array shorter than fifteen would stay short.
        if(typeArray.Length == 0)
        {
            // Fifteen zeros put every row at its first stage; for example, row 3 at stage 0 shows
            // contentWeekMissions[0] of achievement[3].
            PlayerPrefsX.SetIntArray("Achievement", new int[15]);
        }
    }
    /// <summary>
    /// Redraws all fifteen rows from saved state. For each row, the stored stage index picks the
    /// stage. If that index is below the stage count, the row shows the stage's reward, text and
    /// progress; otherwise it gets the finished look. The counter compared with countMission is
    /// chosen by the row's typeAchievement, not by the row's position.
    /// </summary>
    public void LoadDataAchievement()
    {
        // Read once per redraw; this method only reads the array and never writes it.
        int[] typeArray = PlayerPrefsX.GetIntArray("Achievement");
        // Fixed count of fifteen rows, so every UI array, the asset list and the saved array need
        // at least that many elements.
        for(int i = 0; i < 15; i++)
        {
            // A stage index below Count means an unclaimed stage remains. With three stages,
            // indices 0, 1 and 2 take this branch and index 3 takes the finished branch.
            if(typeArray[i] < scriptableObjectAchievement.achievement[i].contentWeekMissions.Count)
            {
                // The reward label is turned back on here because the finished branch may have
                // hidden it during an earlier redraw.
                bonusTxt[i].gameObject.SetActive(true);
                // The reward shown is the diamond value of the current stage, which is the same
                // value GetDiamondBonus pays when this stage is claimed.
                bonusTxt[i].text = "" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].diamond;
                // The progress label is made visible again for the same reason as the reward
                // label; its text is set inside the switch below.
                progressTxt[i].gameObject.SetActive(true);
                // The mission text is picked by the language index held in GameController.
                contentTxt[i].text = scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].mission[GameController.instance.language];
                // Every case reads one counter and applies the same rule. The fill is counter
                // divided by countMission, and the row is claimable once the counter reaches the
                // goal. A claimable row shows "claim", the claimable tint and an enabled collider.
                // A pending row shows "counter/goal", the unClaimable tint and a disabled
                // collider. The check mark is hidden in both.
                switch (scriptableObjectAchievement.achievement[i].typeAchievement)
                {
                    // Here progress is the saved IndexBlackList value minus one, not the raw
                    // value.
                    case Achievement.CompleteBlackList:
                        // The count is cast to float before dividing. Integer division would
                        // round every partial ratio down to 0.
                        progressImg[i].fillAmount = ((float)PlayerPrefs.GetInt("IndexBlackList") - 1) / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        // Testing the raw value with > matches the minus-one shown. With goal 5, a
                        // stored 6 gives 5/5, a fill of 1.0 and "claim", while a stored 5 shows
                        // "4/5" with a fill of 0.8.
                        if(PlayerPrefs.GetInt("IndexBlackList") > scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            // The parentheses are required: string concatenation and subtraction
                            // share precedence, so without them the subtraction would apply to a
                            // string and the expression would not compile.
                            progressTxt[i].text = "" + (PlayerPrefs.GetInt("IndexBlackList") - 1) + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The goal test uses >=, so reaching the goal exactly already makes the row
                    // claimable.
                    case Achievement.PlayGameNTime:
                        // For example, a PlayGameNTime of 7 with goal 10 gives a fill of 0.7 and
                        // the text "7/10". GetDiamondBonus does not reset this counter, so each
                        // later stage's goal is measured against the same running total.
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("PlayGameNTime") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("PlayGameNTime") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("PlayGameNTime") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission ;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The level comes from GameController rather than from PlayerPrefs. With level
                    // 12 and goal 10 the row is claimable, and the ratio passed to fillAmount is
                    // 1.2.
                    case Achievement.ReachLevels:
                        progressImg[i].fillAmount = (float)GameController.instance.level / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (GameController.instance.level >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + GameController.instance.level + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The RechargeNTime type is measured with the UseMoney counter.
                    case Achievement.RechargeNTime:
                        // For example, UseMoney 2 with goal 5 gives a ratio of 0.4 and the text
                        // "2/5".
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseMoney") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("UseMoney") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("UseMoney") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The SpinLuckySpin type is measured with the SpinLucky counter.
                    case Achievement.SpinLuckySpin:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("SpinLucky") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("SpinLucky") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("SpinLucky") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // Skin progress is the number of entries in
                    // GameController.instance.skinUnLock, read live rather than from a saved
                    // counter.
                    case Achievement.UnlockSkins:
                        // For example, 3 unlocked skins with goal 6 gives a fill of 0.5 and the
                        // text "3/6".
                        progressImg[i].fillAmount = (float)GameController.instance.skinUnLock.Count / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (GameController.instance.skinUnLock.Count >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + GameController.instance.skinUnLock.Count + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission ;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The heal-item counter UseHealItem is compared with the goal in the same way
                    // as the other counters.
                    case Achievement.UseHealNTime:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseHealItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("UseHealItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("UseHealItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The UseShieldItem counter follows the same rule: the ratio is the fill, and
                    // the row becomes claimable at the goal.
                    case Achievement.UseShieldNTime:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseShieldItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("UseShieldItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("UseShieldItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The UsePierceItem counter drives this type.
                    case Achievement.UsePierceNTime:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UsePierceItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("UsePierceItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("UsePierceItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The UseBuffArrowItem counter drives this type.
                    case Achievement.UseBuffArrowNTime:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseBuffArrowItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("UseBuffArrowItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("UseBuffArrowItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The KillEnemy counter drives this type. For example, 45 kills against goal
                    // 50 shows "45/50" and a fill of 0.9.
                    case Achievement.KillNEnemy:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("KillEnemy") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("KillEnemy") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("KillEnemy") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The HeadShot counter drives this type.
                    case Achievement.HeadshotNTime:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("HeadShot") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("HeadShot") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("HeadShot") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The UpgradeDamage counter drives this type.
                    case Achievement.UpgradeDamageNTime:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UpgradeDamage") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("UpgradeDamage") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("UpgradeDamage") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The UpgradeHealth counter drives this type.
                    case Achievement.UpgradeHealthNTime:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UpgradeHealth") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("UpgradeHealth") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("UpgradeHealth") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        break;
                    // The AmountWatchAds counter drives this type. With goal 3, a stored 3 is
                    // enough to show "claim".
                    case Achievement.WatchAdsNTimes:
                        progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("AmountWatchAds") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        if (PlayerPrefs.GetInt("AmountWatchAds") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            progressTxt[i].text = "claim";
                            btnBg[i].color = claimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = true;
                        }
                        else
                        {
                            progressTxt[i].text = "" + PlayerPrefs.GetInt("AmountWatchAds") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission ;
                            btnBg[i].color = unClaimable;
                            checkMark[i].SetActive(false);
                            btnCollider[i].enabled = false;
                        }
                        // A typeAchievement value that has no case leaves the fill, progress text,
                        // tint and collider as they were, even though the reward and mission text
                        // above were already updated.
                        break;

                }
            }
            else
            {
                // Finished row: every stage has been claimed, so the reward label is hidden.
                bonusTxt[i].gameObject.SetActive(false);
                // Shows the last stage's text, because the stored index now equals Count and would
                // be past the end of the list.
                contentTxt[i].text = scriptableObjectAchievement.achievement[i].contentWeekMissions[scriptableObjectAchievement.achievement[i].contentWeekMissions.Count-1].mission[GameController.instance.language];
                // The background keeps the unClaimable tint, so a finished row looks like a
                // pending one apart from the check mark.
                btnBg[i].color = unClaimable;
                // Hiding the progress label removes the stale "claim" or "counter/goal" text.
                progressTxt[i].gameObject.SetActive(false);
                // The check mark is what marks the row as complete.
                checkMark[i].SetActive(true);
                // The collider stays off, so no further claim can start for a finished row.
                btnCollider[i].enabled = false;
            }
        }
    }
    /// <summary>
    /// Decides whether the three badges show. It scans rows in order with the same goal tests as
    /// LoadDataAchievement and returns at the first claimable row with the badges on. Only a scan
    /// that finds no claimable row reaches the end and turns them off.
    /// </summary>
    public void SetNoticeAchievement()
    {
        // Read fresh on each call, so a stage index just advanced by GetDiamondBonus is seen here.
        int[] typeArray = PlayerPrefsX.GetIntArray("Achievement");
        for (int i = 0; i < 15; i++)
        {
            // Finished rows are skipped, which also keeps the stage lookup from going past the end
            // of the list.
            if (typeArray[i]< scriptableObjectAchievement.achievement[i].contentWeekMissions.Count)
            {
                // Only the goal test is evaluated here; no UI of the row is touched.
                switch (scriptableObjectAchievement.achievement[i].typeAchievement)
                {
                    // The same minus-one convention as the panel: a stored IndexBlackList above
                    // the goal counts as met.
                    case Achievement.CompleteBlackList:
                        if (PlayerPrefs.GetInt("IndexBlackList") > scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            // The main badge and both tab badges are switched together.
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            // The early return is needed because one claimable row is enough, and
                            // it stops the lines after the loop from turning the badges off again.
                            return;
                        }
                        break;
                    // The comparison is >=, the same as in the panel, so a counter equal to the
                    // goal lights the badges.
                    case Achievement.PlayGameNTime:
                        if (PlayerPrefs.GetInt("PlayGameNTime") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    // The level is read from GameController, as it is in the panel.
                    case Achievement.ReachLevels:
                        if (GameController.instance.level >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    case Achievement.RechargeNTime:
                        if (PlayerPrefs.GetInt("UseMoney") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    case Achievement.SpinLuckySpin:
                        if (PlayerPrefs.GetInt("SpinLucky") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    // The skin count is read live from GameController.instance.skinUnLock.
                    case Achievement.UnlockSkins:
                        if (GameController.instance.skinUnLock.Count >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    case Achievement.UseHealNTime:
                        if (PlayerPrefs.GetInt("UseHealItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    case Achievement.UseShieldNTime:
                        if (PlayerPrefs.GetInt("UseShieldItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    case Achievement.UsePierceNTime:
                        if (PlayerPrefs.GetInt("UsePierceItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    case Achievement.UseBuffArrowNTime:
                        if (PlayerPrefs.GetInt("UseBuffArrowItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;
                    case Achievement.WatchAdsNTimes:
                        if (PlayerPrefs.GetInt("AmountWatchAds") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                        {
                            noti.SetActive(true);
                            notiTabPickAchievement.SetActive(true);
                            notiTabUnPickAchievement.SetActive(true);
                            return;
                        }
                        break;

                }
            }
        }
        // Reached only when no checked row is claimable; all three badges are turned off.
        noti.SetActive(false);
        notiTabPickAchievement.SetActive(false);
        notiTabUnPickAchievement.SetActive(false);
    }
    /// <summary>
    /// Claims the current stage of row i (0 to 14): it pays the diamonds, moves the saved stage
    /// index forward by one, saves it, redraws row i and refreshes the badges. It does not recheck
    /// the goal itself; the row's collider, enabled only when the goal is met, is what gates the
    /// call. The first stage lookup has no bounds check, so the row's index must still be below its
    /// stage count.
    /// </summary>
    public void GetDiamondBonus(int i)
    {
        // Read fresh on each call, so the increment applies to the latest saved state.
        int[] typeArray = PlayerPrefsX.GetIntArray("Achievement");
        // The reward is read before the increment, so it belongs to the stage just completed. For
        // example, index 1 pays contentWeekMissions[1].diamond, and then the index becomes 2.
        UIManager.instance.OnStartDiamondBonus(scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].diamond);
        // Only row i changes; the other fourteen elements are written back unchanged.
        typeArray[i] += 1;
        // Saved immediately after the increment and before any redraw, so the new stage persists
        // even if a later step throws.
        PlayerPrefsX.SetIntArray("Achievement",typeArray);
        // With three stages, claiming stage 2 makes the index 3, which equals Count and falls
        // through to the finished branch below.
        if (typeArray[i] < scriptableObjectAchievement.achievement[i].contentWeekMissions.Count)
        {
            // This mirrors LoadDataAchievement for a single row: the reward label shows the next
            // stage's diamonds.
            bonusTxt[i].gameObject.SetActive(true);
            bonusTxt[i].text = "" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].diamond;
            progressTxt[i].gameObject.SetActive(true);
            // The next stage's mission text is picked by the current language index.
            contentTxt[i].text = scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].mission[GameController.instance.language];
            // Unlike LoadDataAchievement, the counter here is picked by row position, not by
            // typeAchievement. The mapping is: row 0 level, 1 skins, 2 IndexBlackList, 3
            // PlayGameNTime, 4 SpinLucky, 5 AmountWatchAds, 6 UseMoney, 7 UseHealItem, 8
            // KillEnemy, 9 HeadShot, 10 UseShieldItem, 11 UsePierceItem, 12 UseBuffArrowItem, 13
            // UpgradeDamage, 14 UpgradeHealth. The two redraws agree only when the asset lists its
            // achievements in that order.
            switch (i)
            {
                // For example, level 8 with a next goal of 10 gives a ratio of 0.8, the text
                // "8/10" and a disabled collider until the level reaches 10.
                case 0:
                    // The counter is not reset by the claim, so a running total that already
                    // passes the next goal makes the row claimable again at once.
                    progressImg[i].fillAmount = (float)GameController.instance.level / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (GameController.instance.level >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + GameController.instance.level + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 1 counts entries in GameController.instance.skinUnLock.
                case 1:
                    progressImg[i].fillAmount = (float)GameController.instance.skinUnLock.Count / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (GameController.instance.skinUnLock.Count >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + GameController.instance.skinUnLock.Count + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 2 uses the minus-one display and the > test, as the panel's blacklist case
                // does.
                case 2:
                    // The float cast before the subtraction keeps the division fractional: a
                    // stored 4 with goal 6 gives 3/6 = 0.5.
                    progressImg[i].fillAmount = ((float)PlayerPrefs.GetInt("IndexBlackList") -1) / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("IndexBlackList") > scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        // The parentheses make the subtraction happen before the concatenation, so
                        // the label shows "3/6" for a stored 4.
                        progressTxt[i].text = "" + (PlayerPrefs.GetInt("IndexBlackList") - 1) + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 3 uses the PlayGameNTime counter.
                case 3:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("PlayGameNTime") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("PlayGameNTime") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("PlayGameNTime") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 4 uses the SpinLucky counter.
                case 4:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("SpinLucky") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("SpinLucky") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("SpinLucky") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 5 uses the AmountWatchAds counter.
                case 5:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("AmountWatchAds") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("AmountWatchAds") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("AmountWatchAds") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission ;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 6 uses the UseMoney counter.
                case 6:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseMoney") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("UseMoney") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("UseMoney") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 7 uses the UseHealItem counter.
                case 7:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseHealItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("UseHealItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("UseHealItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 8 uses the KillEnemy counter.
                case 8:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("KillEnemy") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("KillEnemy") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("KillEnemy") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 9 uses the HeadShot counter.
                case 9:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("HeadShot") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("HeadShot") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("HeadShot") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 10 uses the UseShieldItem counter.
                case 10:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseShieldItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("UseShieldItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("UseShieldItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 11 uses the UsePierceItem counter.
                case 11:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UsePierceItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("UsePierceItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("UsePierceItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 12 uses the UseBuffArrowItem counter.
                case 12:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UseBuffArrowItem") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("UseBuffArrowItem") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("UseBuffArrowItem") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 13 uses the UpgradeDamage counter.
                case 13:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UpgradeDamage") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("UpgradeDamage") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("UpgradeDamage") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
                // Row 14 uses the UpgradeHealth counter. For example, 2 upgrades against goal 4
                // gives a ratio of 0.5 and "2/4".
                case 14:
                    progressImg[i].fillAmount = (float)PlayerPrefs.GetInt("UpgradeHealth") / scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                    if (PlayerPrefs.GetInt("UpgradeHealth") >= scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission)
                    {
                        progressTxt[i].text = "claim";
                        btnBg[i].color = claimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = true;
                    }
                    else
                    {
                        progressTxt[i].text = "" + PlayerPrefs.GetInt("UpgradeHealth") + "/" + scriptableObjectAchievement.achievement[i].contentWeekMissions[typeArray[i]].countMission;
                        btnBg[i].color = unClaimable;
                        checkMark[i].SetActive(false);
                        btnCollider[i].enabled = false;
                    }
                    break;
            }
        }
        else
        {
            // The last stage has just been claimed, so the row switches to the same finished look
            // LoadDataAchievement uses.
            bonusTxt[i].gameObject.SetActive(false);
            // Uses the final stage's text, because the new index equals Count.
            contentTxt[i].text = scriptableObjectAchievement.achievement[i].contentWeekMissions[scriptableObjectAchievement.achievement[i].contentWeekMissions.Count - 1].mission[GameController.instance.language];
            btnBg[i].color = unClaimable;
            progressTxt[i].gameObject.SetActive(false);
            checkMark[i].SetActive(true);
            // The disabled collider stops a second claim on a finished row.
            btnCollider[i].enabled = false;
        }
        // The badges are refreshed last so they reflect the advanced index; if this was the only
        // claimable row, they turn off.
        SetNoticeAchievement();
    }
    
    /// <summary>
    /// Parameterless wrapper for row 0. There is one wrapper per row, each passing a fixed row
    /// index to GetDiamondBonus.
    /// </summary>
    public void GetDiamondBonus1()
    {
        GetDiamondBonus(0);
    }
    /// <summary>
    /// Wrapper for row 1; a wrapper's name number is always one more than its row index.
    /// </summary>
    public void GetDiamondBonus2()
    {
        GetDiamondBonus(1);
    }
    public void GetDiamondBonus3()
    {
        GetDiamondBonus(2);
    }
    public void GetDiamondBonus4()
    {
        GetDiamondBonus(3);
    }
    public void GetDiamondBonus5()
    {
        GetDiamondBonus(4);
    }
    public void GetDiamondBonus6()
    {
        GetDiamondBonus(5);
    }
    public void GetDiamondBonus7()
    {
        GetDiamondBonus(6);
    }
    public void GetDiamondBonus8()
    {
        GetDiamondBonus(7);
    }
    /// <summary>
    /// Wrapper for row 8, the row whose position maps to the KillEnemy counter in GetDiamondBonus.
    /// </summary>
    public void GetDiamondBonus9()
    {
        GetDiamondBonus(8);
    }
    public void GetDiamondBonus10()
    {
        GetDiamondBonus(9);
    }
    public void GetDiamondBonus11()
    {
        GetDiamondBonus(10);
    }
    public void GetDiamondBonus12()
    {
        GetDiamondBonus(11);
    }
    public void GetDiamondBonus13()
    {
        GetDiamondBonus(12);
    }
    public void GetDiamondBonus14()
    {
        GetDiamondBonus(13);
    }
    /// <summary>
    /// Wrapper for the last row, index 14, which maps to the UpgradeHealth counter in
    /// GetDiamondBonus.
    /// </summary>
    public void GetDiamondBonus15()
    {
        GetDiamondBonus(14);
    }
}
