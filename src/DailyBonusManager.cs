/*
 * Runs a fifteen-slot daily login reward track whose progress lives in PlayerPrefs. After a match,
 * OnStart waits briefly, compares today's date with the saved LastOpenDay, and either pops up the
 * bonus board or hands off to the normal end-of-match bonus flow. The integer Day is the shared
 * state: it indexes days and cols, selects the reward in each claim switch, and goes up by one
 * after every claim, while LastOpenDay records the claim's date. Claims arrive through
 * PressedClaim directly, through PressedClaimx2 and PressedClaimNextDay after a rewarded ad, or
 * through a GetBonusDayN method followed by OnEndGetBonusDaily.
 */
using System.Collections;
using UnityEngine;
using Hellmade.Sound;
using LormeTix.Bridge;

/// <summary>
/// Scene component. The inspector arrays days and cols must line up slot for slot. The claim
/// switches and GetBonusDay15 reach index 14 directly, so both arrays need at least fifteen
/// entries.
/// </summary>
public class DailyBonusManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this only when it is still null, so the first instance to wake keeps it. A later
    /// duplicate leaves it unchanged and is not destroyed.
    /// </summary>
    public static DailyBonusManager instance;
    public GameObject dailyBonusPanel;
    /// <summary>
    /// Footer shown while the current slot is still claimable. The claim paths hide it once the
    /// claim is done.
    /// </summary>
    public GameObject today;
    /// <summary>
    /// Footer shown after a claim while a later slot remains. Methods that read Day into a local
    /// variable also named nextDay reach this field as this.nextDay.
    /// </summary>
    public GameObject nextDay;

    /// <summary>
    /// One view per reward slot, indexed by the saved Day value. Each entry toggles its claimed,
    /// claimable and unclaimable overlays and sets its day label.
    /// </summary>
    public Day[] days;
    /// <summary>
    /// Tap colliders in the same order as days. Only the slot at index Day is enabled, so at most
    /// one slot responds to a tap while the board is open.
    /// </summary>
    public Collider[] cols;
    /// <summary>
    /// Single particle effects that are re-parented under whichever slot's gift is being claimed.
    /// Gold rewards use fxGold and item rewards use fxOther.
    /// </summary>
    public ParticleSystem fxGold;
    public ParticleSystem fxOther;
    /// <summary>
    /// Scale tween that pops the board in when the panel opens.
    /// </summary>
    public TweenScale board;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Returns the number of calendar days since the last claim. A result of 1 or more lets
    /// OnStartDaily open the board.
    /// </summary>
    public int UpdateDateData()
    {
        int subTime = 0;
        // GetInt returns 0 for a missing key, so a fresh install takes this branch exactly once.
        // The flag is then set, and returning 1 makes the first check after install open the board
        // without any stored date.
        if (PlayerPrefs.GetInt("IsFirstGetGift") == 0)
        {
            PlayerPrefs.SetInt("IsFirstGetGift", 1);
            subTime = 1;
        }
        else
        {
            // Both sides are truncated to midnight, so the result counts calendar days rather than
            // 24-hour spans. A claim at 23:59 followed by a check at 00:01 gives Days = 1. If
            // LastOpenDay is missing, the fallback is today's date, which gives 0. The stored
            // string is written and read in the invariant culture, so a change of the device's
            // region between sessions still reads it.
            var deltaTime = System.DateTime.Now.Date - System.DateTime.Parse(PlayerPrefs.GetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);
            // If the device date is earlier than the stored date, this count is negative and fails
            // the >= 1 test in the caller, just as 0 does.
            subTime = deltaTime.Days;
        }
        return subTime;
    }
    /// <summary>
    /// Entry point after a match ends. isWin is passed through so the right end-screen animation is
    /// hidden and the right bonus flow runs.
    /// </summary>
    public void OnStart(bool isWin)
    {
        StartCoroutine(OnStartDaily(isWin));
    }
    public IEnumerator OnStartDaily(bool isWin)
    {
        // Delay in scaled game time before any panel logic runs.
        yield return new WaitForSeconds(0.5f);
        // Day reaches 15 only after the last slot is claimed. From then on the board is never
        // shown again and every match goes straight to the fallback below.
        if (PlayerPrefs.GetInt("Day") < 15)
        {
            // UpdateDateData writes the first-gift flag on its first call, so it must run only
            // here, once per match end.
            int subTime = UpdateDateData();
            if (subTime >= 1)
            {
                // The scale is zeroed before the panel is activated, so the board never shows at
                // full size for a frame. ResetToBeginning before PlayForward restarts the
                // 0.15-second tween from zero on every opening, not from where a previous run
                // stopped.
                board.transform.localScale = Vector3.zero;
                dailyBonusPanel.SetActive(true);
                board.from = Vector3.zero;
                board.to = Vector3.one;
                board.duration = 0.15f;
                board.ResetToBeginning();
                board.PlayForward();
                OnStartDailyBonus(isWin);
            }
            else
            {
                // Same fallback as the outer else. The blacklist panel is shown when level is past
                // endLv, and otherwise the regular end-of-match bonus runs with isWin.
                if (GameController.instance.level > GameController.instance.endLv)
                {
                    UIManager.instance.OnCompleteBlackListPanel(true);
                }
                else
                {
                    Manager.instance.BonusItem(isWin);
                }

            }
        }
        else
        {
            if (GameController.instance.level > GameController.instance.endLv)
            {
                UIManager.instance.OnCompleteBlackListPanel(true);
            }
            else
            {
                Manager.instance.BonusItem(isWin);
            }
        }
    }
    /// <summary>
    /// Lays out all slots from the saved Day value and hides the win or lose animation behind the
    /// board. PressedBackBtn shows that animation again on close.
    /// </summary>
    public void OnStartDailyBonus(bool isWin)
    {
        today.SetActive(true);
        this.nextDay.SetActive(false);
        // This local int shadows the nextDay GameObject field, which is why the field is written
        // as this.nextDay above.
        int nextDay = PlayerPrefs.GetInt("Day");


        if (isWin)
        {
            UIManager.instance.animWinGame.gameObject.SetActive(false);
        }
        else
        {
            UIManager.instance.animLoseGame.gameObject.SetActive(false);
        }

        // Worked example with Day = 3: slots 0–2 show "Claimed" with colliders off, slot 3 shows
        // "Today" with its collider on, and slot 4 onward show the localized day word plus i + 1
        // (slot 4 reads as day 5) under the unclaimable overlay.
        for (int i = 0; i < days.Length; i++)
        {

            if (i == nextDay)
            {
                days[i].claimed.SetActive(false);
                days[i].claimable.SetActive(true);
                days[i].unclaimable.SetActive(false);
                days[i].day.text = "Today";
                cols[i].enabled = true;
            }
            else if (i < nextDay)
            {
                days[i].claimed.SetActive(true);
                days[i].claimable.SetActive(false);
                days[i].day.text = "Claimed";
                cols[i].enabled = false;
            }
            else
            {
                days[i].claimed.SetActive(false);
                days[i].claimable.SetActive(true);
                days[i].unclaimable.SetActive(true);
                days[i].day.text = LanguageManager.instance.day + " " + (i + 1);
                cols[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Closes the board and resumes the end-of-match flow. It reads endWinPanel.activeSelf, not a
    /// stored isWin, to decide between the win and lose branches.
    /// </summary>
    public void PressedBackBtn()
    {
        dailyBonusPanel.SetActive(false);
        if (UIManager.instance.endWinPanel.activeSelf)
        {
            Manager.instance.BonusItem(true);

            UIManager.instance.animWinGame.gameObject.SetActive(true);
            // Only the win branch schedules the delayed endLv check. The lose branch just restores
            // the lose animation.
            StartCoroutine(EndDailyBonus());
        }
        else
        {
            Manager.instance.BonusItem(false);
            UIManager.instance.animLoseGame.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Grants the normal reward for the slot at index Day, plays its effect, saves the date and
    /// advances Day. It expects Day to be between 0 and 14, the range for which OnStartDaily opens
    /// the board.
    /// </summary>
    public void PressedClaim()
    {
        int nextDay = PlayerPrefs.GetInt("Day");
        // Reward table for slots 0–14. Gold slots give 100, 150, 200, 300, 350, 500, 750 and 1000.
        // Item slots give 3 heal, 3 spin tickets, 3 shields, 5 pierce, 5 arrow buffs and 5 spin
        // tickets. The last slot unlocks skin 9.
        switch (nextDay)
        {
            case 0:
                UIManager.instance.RunEffectGold(100, isSound: true);
                // Re-parenting and zeroing localPosition centres the shared effect on this slot's
                // gift. The effect is activated before Play because it may have been left
                // inactive.
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 1:
                // Item counts are changed on GameController and written to PlayerPrefs right away
                // under the matching key, so the reward persists even if the game is closed before
                // any other save.
                GameController.instance.heal += 3;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                fxOther.transform.parent = days[nextDay].gift.transform;
                fxOther.transform.localPosition = Vector3.zero;
                fxOther.gameObject.SetActive(true);
                fxOther.Play();
                break;
            case 2:
                UIManager.instance.RunEffectGold(150, isSound: true);
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 3:
                UIManager.instance.RunEffectGold(200, isSound: true);
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 4:
                GameController.instance.amountTicketSpin += 3;
                PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
                fxOther.transform.parent = days[nextDay].gift.transform;
                fxOther.transform.localPosition = Vector3.zero;
                fxOther.gameObject.SetActive(true);
                fxOther.Play();
                break;
            case 5:
                GameController.instance.shield += 3;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                fxOther.transform.parent = days[nextDay].gift.transform;
                fxOther.transform.localPosition = Vector3.zero;
                fxOther.gameObject.SetActive(true);
                fxOther.Play();
                break;
            case 6:
                UIManager.instance.RunEffectGold(300, isSound: true);
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 7:
                UIManager.instance.RunEffectGold(350, isSound: true);
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 8:
                GameController.instance.pierce += 5;
                PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
                fxOther.transform.parent = days[nextDay].gift.transform;
                fxOther.transform.localPosition = Vector3.zero;
                fxOther.gameObject.SetActive(true);
                fxOther.Play();
                break;
            case 9:
                UIManager.instance.RunEffectGold(500, isSound: true);
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 10:
                GameController.instance.buffArrow += 5;
                PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
                fxOther.transform.parent = days[nextDay].gift.transform;
                fxOther.transform.localPosition = Vector3.zero;
                fxOther.gameObject.SetActive(true);
                fxOther.Play();
                break;
            case 11:
                GameController.instance.amountTicketSpin += 5;
                PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
                fxOther.transform.parent = days[nextDay].gift.transform;
                fxOther.transform.localPosition = Vector3.zero;
                fxOther.gameObject.SetActive(true);
                fxOther.Play();
                break;
            case 12:
                UIManager.instance.RunEffectGold(750, isSound: true);
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 13:
                UIManager.instance.RunEffectGold(1000, isSound: true);
                fxGold.transform.parent = days[nextDay].gift.transform;
                fxGold.transform.localPosition = Vector3.zero;
                fxGold.gameObject.SetActive(true);
                fxGold.Play();
                break;
            case 14:
                // The whole skin list is rewritten as an int array under SkinUnlocked after 9 is
                // appended. The notification panel is set up through NotiPanel before it is
                // activated.
                GameController.instance.skinUnLock.Add(9);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                fxOther.transform.parent = days[nextDay].gift.transform;
                fxOther.transform.localPosition = Vector3.zero;
                fxOther.gameObject.SetActive(true);
                fxOther.Play();
                UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharDailyBonus();
                UIManager.instance.notiPanel.SetActive(true);
                break;
        }
        // The date is saved before Day is advanced, for every slot. The next session's day count
        // therefore starts from this claim, not from the last match played.
        PlayerPrefs.SetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Disabling the slot's collider stops a second tap from claiming the same slot again while
        // the board is still open.
        cols[nextDay].enabled = false;
        PlayerPrefs.SetInt("Day", nextDay + 1);
        // The guard keeps days[nextDay + 1] inside the fifteen slots. The last slot (index 14) has
        // no next slot to show, and both footer objects are hidden.
        if (nextDay < 14)
        {
            // The slot after the one claimed becomes the visible "Next day" preview without its
            // unclaimable overlay. Its collider stays disabled, so it cannot be tapped until
            // OnStartDailyBonus lays the slots out again on a later day.
            days[nextDay + 1].claimed.SetActive(false);
            days[nextDay + 1].claimable.SetActive(true);
            days[nextDay + 1].unclaimable.SetActive(false);
            days[nextDay + 1].day.text = "Next day";

            days[nextDay].claimed.SetActive(true);
            days[nextDay].claimable.SetActive(false);
            days[nextDay].day.text = "Claimed";

            today.SetActive(false);
            this.nextDay.SetActive(true);
        }
        else
        {
            days[nextDay].claimed.SetActive(true);
            days[nextDay].claimable.SetActive(false);
            days[nextDay].day.text = "Claimed";

            today.SetActive(false);
            this.nextDay.SetActive(false);
        }
    }
    /// <summary>
    /// Doubles the current slot's reward after a rewarded ad. Gold and item amounts are twice those
    /// in PressedClaim; for example, Day 2 gives 300 gold here against 150 there. The skin unlock
    /// on the last slot is the same in both.
    /// </summary>
    public void PressedClaimx2()
    {
        UnityEngine.Events.UnityEvent myEvent = new UnityEngine.Events.UnityEvent();
        // All reward, save and layout code sits in this listener. It runs only if and when
        // BridgeController invokes the event, and it reads Day at that moment, not when the button
        // was pressed.
        myEvent.AddListener(delegate
        {
            int nextDay = PlayerPrefs.GetInt("Day");
            switch (nextDay)
            {
                case 0:
                    UIManager.instance.RunEffectGold(200, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 1:
                    GameController.instance.heal += 6;
                    PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 2:
                    UIManager.instance.RunEffectGold(300, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 3:
                    UIManager.instance.RunEffectGold(400, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 4:
                    GameController.instance.amountTicketSpin += 6;
                    PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 5:
                    GameController.instance.shield += 6;
                    PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 6:
                    UIManager.instance.RunEffectGold(600, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 7:
                    UIManager.instance.RunEffectGold(700, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 8:
                    GameController.instance.pierce += 10;
                    PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;

                case 9:
                    UIManager.instance.RunEffectGold(1000, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 10:
                    GameController.instance.buffArrow += 10;
                    PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 11:
                    GameController.instance.amountTicketSpin += 10;
                    PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 12:
                    UIManager.instance.RunEffectGold(1500, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 13:
                    UIManager.instance.RunEffectGold(2000, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 14:
                    GameController.instance.skinUnLock.Add(9);
                    PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharDailyBonus();
                    UIManager.instance.notiPanel.SetActive(true);
                    break;
            }
            PlayerPrefs.SetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            cols[nextDay].enabled = false;
            PlayerPrefs.SetInt("Day", nextDay + 1);
            if (nextDay < 14)
            {
                days[nextDay + 1].claimed.SetActive(false);
                days[nextDay + 1].claimable.SetActive(true);
                days[nextDay + 1].unclaimable.SetActive(false);
                days[nextDay + 1].day.text = "Nextday";

                days[nextDay].claimed.SetActive(true);
                days[nextDay].claimable.SetActive(false);
                days[nextDay].day.text = "Claimed";

                today.SetActive(false);
                this.nextDay.SetActive(true);
            }
            else
            {
                days[nextDay].claimed.SetActive(true);
                days[nextDay].claimable.SetActive(false);
                days[nextDay].day.text = "Claimed";
                today.SetActive(false);
                this.nextDay.SetActive(false);
            }
            // AmountWatchAds is increased here, inside the rewarded-ad listener. PressedClaim does
            // not touch it.
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1);
        });
        // The second argument is null, so no separate callback is supplied for the case where the
        // reward event is not invoked.
        BridgeController.instance.ShowRewardedAd(myEvent, null);
    }
    /// <summary>
    /// Grants the normal, undoubled reward for the current slot through a rewarded ad. The amounts
    /// match PressedClaim case for case.
    /// </summary>
    public void PressedClaimNextDay()
    {
        UnityEngine.Events.UnityEvent myEvent = new UnityEngine.Events.UnityEvent();
        myEvent.AddListener(delegate
        {
            int nextDay = PlayerPrefs.GetInt("Day");
            switch (nextDay)
            {
                case 0:
                    UIManager.instance.RunEffectGold(100, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 1:
                    GameController.instance.heal += 3;
                    PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 2:
                    UIManager.instance.RunEffectGold(150, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 3:
                    UIManager.instance.RunEffectGold(200, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 4:
                    GameController.instance.amountTicketSpin += 3;
                    PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 5:
                    GameController.instance.shield += 3;
                    PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 6:
                    UIManager.instance.RunEffectGold(300, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 7:
                    UIManager.instance.RunEffectGold(350, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 8:
                    GameController.instance.pierce += 5;
                    PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 9:
                    UIManager.instance.RunEffectGold(500, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 10:
                    GameController.instance.buffArrow += 5;
                    PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 11:
                    GameController.instance.amountTicketSpin += 5;
                    PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    break;
                case 12:
                    UIManager.instance.RunEffectGold(750, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 13:
                    UIManager.instance.RunEffectGold(1000, isSound: true);
                    fxGold.transform.parent = days[nextDay].gift.transform;
                    fxGold.transform.localPosition = Vector3.zero;
                    fxGold.gameObject.SetActive(true);
                    fxGold.Play();
                    break;
                case 14:
                    GameController.instance.skinUnLock.Add(9);
                    PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                    fxOther.transform.parent = days[nextDay].gift.transform;
                    fxOther.transform.localPosition = Vector3.zero;
                    fxOther.gameObject.SetActive(true);
                    fxOther.Play();
                    UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharDailyBonus();
                    UIManager.instance.notiPanel.SetActive(true);
                    break;
            }
            PlayerPrefs.SetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            cols[nextDay].enabled = false;
            PlayerPrefs.SetInt("Day", nextDay + 1);
            if (nextDay < 14)
            {
                days[nextDay + 1].claimed.SetActive(false);
                days[nextDay + 1].claimable.SetActive(true);
                days[nextDay + 1].unclaimable.SetActive(false);
                days[nextDay + 1].day.text = "Next day";

                days[nextDay].claimed.SetActive(true);
                days[nextDay].claimable.SetActive(false);
                days[nextDay].day.text = "Claimed";

                // In this branch only the nextDay footer is hidden. today keeps whatever state it
                // had when the listener ran.
                this.nextDay.SetActive(false);
            }
            else
            {
                days[nextDay].claimed.SetActive(true);
                days[nextDay].claimable.SetActive(false);
                days[nextDay].day.text = "Claimed";
                today.SetActive(false);
                this.nextDay.SetActive(false);
            }

        });
        BridgeController.instance.ShowRewardedAd(myEvent, null);
    }
    /// <summary>
    /// Claims slot 0 by a fixed index and plays no particle effect. OnEndGetBonusDaily then
    /// advances Day by one whatever its value, so this method should be used only while Day is 0
    /// for the labels to match the claimed slot.
    /// </summary>
    public void GetBonusDay1()
    {
        cols[0].enabled = false;
        UIManager.instance.RunEffectGold(100, isSound: true);
        OnEndGetBonusDaily();
    }
    /// <summary>
    /// Same pattern as GetBonusDay1 for slot 1. Each GetBonusDayN disables cols[N − 1], grants the
    /// same amount PressedClaim gives for that slot, and relies on Day being N − 1.
    /// </summary>
    public void GetBonusDay2()
    {
        cols[1].enabled = false;
        GameController.instance.heal += 3;
        PlayerPrefs.SetInt("Heal", GameController.instance.heal);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay3()
    {
        cols[2].enabled = false;
        UIManager.instance.RunEffectGold(150, isSound: true);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay4()
    {
        cols[3].enabled = false;
        UIManager.instance.RunEffectGold(200, isSound: true);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay5()
    {
        cols[4].enabled = false;
        GameController.instance.amountTicketSpin += 3;
        PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay6()
    {
        cols[5].enabled = false;
        GameController.instance.shield += 3;
        PlayerPrefs.SetInt("Shield", GameController.instance.shield);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay7()
    {
        cols[6].enabled = false;
        UIManager.instance.RunEffectGold(300, isSound: true);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay8()
    {
        cols[7].enabled = false;
        UIManager.instance.RunEffectGold(350, isSound: true);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay9()
    {
        cols[8].enabled = false;
        GameController.instance.pierce += 5;
        PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay10()
    {
        cols[9].enabled = false;
        UIManager.instance.RunEffectGold(500, isSound: true);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay11()
    {
        cols[10].enabled = false;
        GameController.instance.buffArrow += 5;
        PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay12()
    {
        cols[11].enabled = false;
        GameController.instance.amountTicketSpin += 5;
        PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay13()
    {
        cols[12].enabled = false;
        UIManager.instance.RunEffectGold(750, isSound: true);
        OnEndGetBonusDaily();
    }
    public void GetBonusDay14()
    {
        cols[13].enabled = false;
        UIManager.instance.RunEffectGold(1000, isSound: true);
        OnEndGetBonusDaily();
    }
    /// <summary>
    /// Unlocks skin 9 for slot 14. This path does not show the notification panel that the
    /// switch-based claims open.
    /// </summary>
    public void GetBonusDay15()
    {
        cols[14].enabled = false;
        GameController.instance.skinUnLock.Add(9);
        PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
        OnEndGetBonusDaily();
    }
    /// <summary>
    /// Shared finish step for the GetBonusDayN methods. It saves the date, advances Day, refreshes
    /// the two affected slots and the footers, and counts the claim in AmountWatchAds.
    /// </summary>
    public void OnEndGetBonusDaily()
    {
        // Day is written first and then read back. The new value indexes the slot to show as next,
        // and value − 1 is the slot just claimed; after the last slot there is no next one.
        PlayerPrefs.SetString("LastOpenDay", System.DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("Day", PlayerPrefs.GetInt("Day") + 1);
        int nextDay = PlayerPrefs.GetInt("Day");

        // The bound here is days.Length, not the fixed 14 used in the switch-based paths. Worked
        // example: Day 14 becomes 15; 15 < 15 is false when there are fifteen slots, so no slot is
        // marked next.
        if (nextDay < days.Length)
        {
            days[nextDay].claimed.SetActive(false);
            days[nextDay].claimable.SetActive(true);
            days[nextDay].unclaimable.SetActive(false);
            days[nextDay].day.text = "Nextday";
        }

        // nextDay − 1 is the slot just claimed and is at least 0, because Day was incremented just
        // before it was read.
        days[nextDay - 1].claimed.SetActive(true);
        days[nextDay - 1].claimable.SetActive(false);
        days[nextDay - 1].day.text = "Claimed";

        today.SetActive(false);
        // The nextDay footer stays visible only while a later slot exists, so it turns off after
        // the last slot without a separate branch.
        this.nextDay.SetActive(nextDay < days.Length);
        PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1);
    }
    /// <summary>
    /// Runs only from the win branch of PressedBackBtn. After half a second of scaled time it shows
    /// the blacklist panel when level is past endLv and otherwise does nothing more.
    /// </summary>
    public IEnumerator EndDailyBonus()
    {
        yield return new WaitForSeconds(0.5f);
        if (GameController.instance.level > GameController.instance.endLv)
        {
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
    }
}
