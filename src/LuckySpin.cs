/*
 * Runs a prize wheel. A spin is paid for by a ticket or the one free spin, by a rewarded ad, or by
 * 2500 gold, and each path ends in Spin. Spin draws the prize from weighted ranges, works out a
 * start speed meant to bring the wheel to rest on that prize's sector, and sets isSpin.
 * FixedUpdate then turns and slows the wheel; when the speed runs out it stores the stop angle,
 * shows the prize view and slides the controls back. The prize is granted only when
 * PressedOkGiftReward is pressed, based on curGift.
 */
using UnityEngine;
using UnityEngine.Events;
using LormeTix.Bridge;
public class LuckySpin : MonoBehaviour
{
    public Transform spin;
    /// <summary>
    /// The 6 is only a default: Spin replaces this value on every spin.
    /// </summary>
    float speed = 6;
    /// <summary>
    /// Speed lost per second. Spin feeds it into the start-speed formula, so changing it changes
    /// how long a spin lasts while the target angle stays the same.
    /// </summary>
    [SerializeField]
    float decreaseSpeed = 6;
    int countSpin;
    bool isSpin = false;
    /// <summary>
    /// Counts down from speed while the wheel turns 22.5 × curSpeed degrees per second.
    /// </summary>
    float curSpeed;
    /// <summary>
    /// Wheel z angle where the last spin stopped, as read from eulerAngles. Spin subtracts it so
    /// each target is measured from the current pose.
    /// </summary>
    float lastAngle;
    public Collider btnFreeSpin;
    public GameObject maskFreeSkin;
    public GameObject watchAdsBtn;
    public UILabel timeSpinTxt;
    public UILabel amountTicketTxt;
    public GameObject giftReward;
    public UILabel amountGiftReward;
    public GameObject[] giftRewards;
    /// <summary>
    /// Prize of the current or last spin, 1 to 8, or -1 after OnStartLuckySpin. Both the prize view
    /// and PressedOkGiftReward switch on it, and -1 matches no case.
    /// </summary>
    private int curGift;
    public TweenPosition bottom;
    public GameObject backBtn;

    void FixedUpdate()
    {
        if (isSpin)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so each step turns 22.5 ×
            // curSpeed × step degrees. Spin's formula assumes a 0.02 s step.
            spin.Rotate(new Vector3(0, 0, 22.5f) * Time.deltaTime * curSpeed);
            curSpeed -= Time.deltaTime * decreaseSpeed;
            if (curSpeed <= 0)
            {
                // The stop angle is saved for the next Spin, and clearing isSpin lets the spin
                // buttons answer again.
                lastAngle = spin.eulerAngles.z;
                isSpin = false;
                GetGiftLuckySpin();
                TweenBottomEnd();
            }
        }
    }

    public void OnStartLuckySpin()
    {
        watchAdsBtn.SetActive(true);
        bottom.transform.localPosition = Vector3.zero;
        SetFreeSpinBtn();
        SetAmountTicketSpin();
        // Wheel and lastAngle get the same 22.5 so the first Spin computes from the wheel's true
        // pose.
        spin.eulerAngles = new Vector3(0f, 0f, 22.5f);
        isSpin = false;
        lastAngle = 22.5f;
        // Set to -1 so an OK press before any spin grants nothing.
        curGift = -1;
    }

    public void PressedBackBtn()
    {
        UIManager.instance.luckySpinPanel.SetActive(false);
        UIManager.instance.mainPanel.SetActive(true);
        UIManager.instance.OnHome();
    }

    public void Spin()
    {
        // Counts every spin, whatever paid for it.
        PlayerPrefs.SetInt("SpinLucky", PlayerPrefs.GetInt("SpinLucky") + 1);
        // random is 0 to 99. Prize 1 takes 1 value, 2 takes 10, 3 takes 3, 4 takes 16, prizes 5, 6
        // and 7 take 20 each, and 8 takes the last 10, so the counts are percentages adding to
        // 100.
        int random = Random.Range(0, 100);
        int gift = -1;
        if(random < 1)
        {
            gift = 1;
        }
        else if(random < 11)
        {
            gift = 2;
        }
        else if(random < 14)
        {
            gift = 3;
        }
        else if(random < 30)
        {
            gift = 4;
        }
        else if(random < 50)
        {
            gift = 5;
        }
        else if(random < 70)
        {
            gift = 6;
        }
        else if(random < 90)
        {
            gift = 7;
        }
        else
        {
            gift = 8;
        }
        curGift = gift;
        // Prize g is aimed at 22.5 × (17 − 2g) degrees: 22.5 for prize 8 up to 337.5 for prize 1,
        // 45° apart. For example, with lastAngle 22.5 and prize 5: 157.5 + 3240 − 22.5 = 3375, and
        // 22.5 + 3375 = 3397.5, which is 9 × 360 + 157.5, so the wheel rests at 157.5.
        float angle = 22.5f * (2 * (8 - gift) + 1) + 3240f - lastAngle;
        // With k = decreaseSpeed × 0.02, a start speed v lasts about v/k steps, each turning 0.45
        // × speed degrees, which sums to 0.225·v²/k + 0.225·v. Setting that equal to angle and
        // multiplying by k gives b·v² + c·v + L = 0, with b = 0.225 because a/k is −1, c = 0.225·k
        // and L = −angle·k.
        float a = -decreaseSpeed * 0.02f;
        float b = 0.225f * (2 + (a / (decreaseSpeed * 0.02f)));
        float c = 0.225f * (-a);
        float L = -angle * (decreaseSpeed * 0.02f);
        // The three coefficients go to GamePlayProcess.giaiPT, and its result becomes the start
        // speed.
        speed = GamePlayProcess.giaiPT(b,c,L);
        curSpeed = speed;
        isSpin = true;
        // Hides the back button and slides the controls away until FixedUpdate sees the wheel
        // stop.
        TweenBottomStart();
    }

    public void PressedSpinButtonLuckySpinPanel()
    {
        // The bottom controls still answer while they slide away; a turning wheel takes no new spin.
        if (isSpin)
        {
            return;
        }
        // A ticket is used first and saved at once. With none left, the spin uses the free one.
        if(GameController.instance.amountTicketSpin > 0)
        {
            GameController.instance.amountTicketSpin--;
            PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
            SetAmountTicketSpin();
        }
        else
        {
            // With tickets at zero, IsSpinFree 1 makes SetFreeSpinBtn mask and disable the button.
            PlayerPrefs.SetInt("IsSpinFree", 1);
        }
        // Refreshed before Spin so the button reflects the ticket or free spin just used.
        SetFreeSpinBtn();
        Spin();
    }
    
    public void PressedWatchAdsSpinBtn()
    {
        if (isSpin)
        {
            return;
        }
        UnityEvent successCallback = new UnityEvent();
        // Everything in this handler, the spin included, runs only when the ad reports success.
        successCallback.AddListener(delegate { 
            Spin();
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1);
            // The equality means skin 5 is added and saved once, at the fifth counted ad; later
            // ads go past 5 and skip it.
            if(PlayerPrefs.GetInt("AmountWatchAds") == 5)
            {
                GameController.instance.skinUnLock.Add(5);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus();
                UIManager.instance.notiPanel.SetActive(true);
            }
        });
        // No handler is supplied for the second callback.
        LormeTix.Bridge.BridgeController.instance.ShowRewardedAd(successCallback, null);
    }    

    public void PressedSpinByGoldBtn()
    {
        if (isSpin)
        {
            return;
        }
        // At least 2500 gold is needed; the cost goes to RunEffectGold as −2500, and otherwise the
        // not-enough-coin screen opens and no spin starts.
        if(GameController.instance.gold >= 2500)
        {
            UIManager.instance.RunEffectGold(-2500, true);
            Spin();
        }
        else
        {
            UIManager.instance.OnStartNotEnoughCoin();
        }
    }

    /// <summary>
    /// The free button is usable while tickets remain or while IsSpinFree reads 0. PlayerPrefs
    /// returns 0 for a missing key, so a fresh install starts with the free spin open.
    /// </summary>
    public void SetFreeSpinBtn()
    {
        if(GameController.instance.amountTicketSpin > 0)
        {
            maskFreeSkin.SetActive(false);
            btnFreeSpin.enabled = true;
        }
        else
        {
            if(PlayerPrefs.GetInt("IsSpinFree") == 0)
            {
                maskFreeSkin.SetActive(false);
                btnFreeSpin.enabled = true;
            }
            else
            {
                maskFreeSkin.SetActive(true);
                btnFreeSpin.enabled = false;
            }
        }
    }

    public void SetTimeSpinFreeTxt(string time)
    {
        timeSpinTxt.text = time;
    }

    public void SetAmountTicketSpin()
    {
        amountTicketTxt.text = "" + GameController.instance.amountTicketSpin;
    }

    /// <summary>
    /// Opens the prize view and shows only giftRewards[curGift − 1] with its amount, so giftRewards
    /// needs eight entries. Each amount matches what PressedOkGiftReward grants for the same case.
    /// </summary>
    public void GetGiftLuckySpin()
    {
        giftReward.SetActive(true);
        switch(curGift)
        {
            case 1:
                for(int i = 0; i < giftRewards.Length; i++)
                {
                    if(i == 0)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                amountGiftReward.text = "+5";
                break;
            case 2:
                for (int i = 0; i < giftRewards.Length; i++)
                {
                    if (i == 1)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                amountGiftReward.text = "+1";
                break;
            case 3:
                for (int i = 0; i < giftRewards.Length; i++)
                {
                    if (i == 2)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                amountGiftReward.text = "+10000";
                break;
            case 4:
                for (int i = 0; i < giftRewards.Length; i++)
                {
                    if (i == 3)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                amountGiftReward.text = "+3000";
                break;
            case 5:
                for (int i = 0; i < giftRewards.Length; i++)
                {
                    if (i == 4)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                // Prizes 5 to 8 are single items, so each is labelled x1.
                amountGiftReward.text = "x1";
                break;
            case 6:
                for (int i = 0; i < giftRewards.Length; i++)
                {
                    if (i == 5)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                amountGiftReward.text = "x1";
                break;
            case 7:
                for (int i = 0; i < giftRewards.Length; i++)
                {
                    if (i == 6)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                amountGiftReward.text = "x1";
                break;
            case 8:
                for (int i = 0; i < giftRewards.Length; i++)
                {
                    if (i == 7)
                    {
                        giftRewards[i].SetActive(true);
                    }
                    else
                    {
                        giftRewards[i].SetActive(false);
                    }
                }
                amountGiftReward.text = "x1";
                break;
        }
    }

    /// <summary>
    /// Slides the controls from rest to y −1000 over 1 s.
    /// </summary>
    public void TweenBottomStart()
    {
        bottom.from = Vector3.zero;
        bottom.to = new Vector3(0, -1000f, 0f);
        bottom.duration = 1f;
        bottom.ResetToBeginning();
        bottom.PlayForward();
        backBtn.SetActive(false);
    }

    public void TweenBottomEnd()
    {
        // from and to are swapped, so the controls rise from −1000 back to rest, and the back
        // button returns only now that the spin is over.
        bottom.to = Vector3.zero;
        bottom.from = new Vector3(0, -1000f, 0f);
        bottom.duration = 1f;
        bottom.ResetToBeginning();
        bottom.PlayForward();
        backBtn.SetActive(true);
    }

    /// <summary>
    /// Grants curGift: 1 and 2 give 5 and 1 diamonds, 3 and 4 give 10000 and 3000 gold, and 5 to 8
    /// add one shield, heal, pierce or buffArrow, each saved at once under its own key.
    /// </summary>
    public void PressedOkGiftReward()
    {
        switch (curGift)
        {
            case 1:
                UIManager.instance.RunEffectDiamond(5, true);
                break;
            case 2:
                UIManager.instance.RunEffectDiamond(1, true);
                break;
            case 3:
                UIManager.instance.RunEffectGold(10000, true);
                break;
            case 4:
                UIManager.instance.RunEffectGold(3000, true);
                break;
            case 5:
                GameController.instance.shield++;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                break;
            case 6:
                GameController.instance.heal++;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                break;
            case 7:
                GameController.instance.pierce++;
                PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
                break;
            case 8:
                GameController.instance.buffArrow++;
                PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
                break;
        }
        giftReward.SetActive(false);
    }
}
