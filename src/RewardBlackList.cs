/*
 * Runs a four-slot prize wheel: after a delay a step count is picked, Update moves a highlight
 * frame one slot every 0.1 seconds, and when the count is reached the landed slot pays gold or a
 * diamond. OnCompleteBlackListPanel resets the panel, EndCompleteBlackListAnim starts the first
 * spin, and PressedSpinAgainCompleteBlackListPanel grants one more spin after a rewarded ad. All
 * of them share giftRewarded: negative means nothing is won yet in this panel, otherwise it holds
 * the slot already paid, which later spins skip and which turns off the spin-again button.
 * PressedBackBtn closes the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using LormeTix.Bridge;
using System;

public class RewardBlackList : MonoBehaviour
{
    [SerializeField]
    int giftRewarded = -2;
    int charBonus = 2, rdBowCompleteBlackList;
    public UISprite[] rewardFrame, giftImg, check;
    public UILabel[] bonusTxt;
    public Color rewardedColor, unRewardedColor;
    [SerializeField]
    int[] goldBonus;
    public bool isRandomGift;
    /// <summary>
    /// Step counter of the highlight; the lit slot is curGift % 4, and the spin stops once curGift
    /// reaches rd.
    /// </summary>
    int curGift;
    float curTime;
    [SerializeField]
    int minRd, maxRd;
    /// <summary>
    /// Target step count, set by RandomGiftCompleteBlackList before each spin.
    /// </summary>
    int rd;

    public GameObject spinAgain, backCompleteBlackList;
    public Transform contentCompleteBlackList;
    public Animator animCompleteBlackList;

    // Update is called once per frame
    void Update()
    {
        if (isRandomGift)
        {
            // Each 0.1 s tick lights the next slot and jumps over the slot already won. Example
            // with giftRewarded 2: curGift goes from 1 to 2, and because 2 % 4 is 2 it goes on to
            // 3; frame 3 lights, and since slot 2 was skipped, the frame hidden is (3-2) % 4 = 1.
            if (curGift < rd)
            {
                curTime += Time.deltaTime;
                if (curTime > 0.1f)
                {
                    curTime = 0;
                    curGift++;
                    if (curGift % 4 == giftRewarded)
                    {
                        curGift++;
                    }
                    rewardFrame[curGift % 4].gameObject.SetActive(true);
                    if (curGift > 0)
                    {
                        if ((curGift - 1) % 4 == giftRewarded)
                        {
                            if (curGift > 1)
                            {
                                rewardFrame[(curGift - 2) % 4].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            rewardFrame[(curGift - 1) % 4].gameObject.SetActive(false);
                        }
                    }
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.spin);
                }
            }
            else
            {
                // StartCoroutine runs the coroutine up to its first yield at once, so isRandomGift
                // is cleared in this same frame and the coroutine is not started again on the next
                // frame.
                StartCoroutine(EndRandomGiftCompleteBlackList());
            }
        }

    }
    public void OnCompleteBlackListPanel(bool isRandom)
    {
        // -1 marks that nothing is won yet, so the first spin ends with spin-again offered.
        giftRewarded = -1;
        GameController.instance.RandomBlackList();
        // Each slot's image and text get opposite colors, and
        // PressedSpinAgainCompleteBlackListPanel swaps them for a won slot; check marks are
        // cleared for a fresh panel.
        for(int i = 0; i < giftImg.Length; i++)
        {
            giftImg[i].color = unRewardedColor;
            bonusTxt[i].color = rewardedColor;
            check[i].gameObject.SetActive(false);
        }

        OnCompleteBlackListPanelCoroutine();
    }
    public void OnCompleteBlackListPanelCoroutine()
    {
        spinAgain.SetActive(false);
        backCompleteBlackList.SetActive(false);
    }

    public IEnumerator EndRandomGiftCompleteBlackList()
    {
        isRandomGift = false;
        // This is read before giftRewarded is overwritten, so only a spin started with nothing won
        // yet allows another.
        bool canSpinAgain = (giftRewarded < 0);
        giftRewarded = curGift % 4;
        // The tween makes the landed frame blink during the one-second wait before payout.
        rewardFrame[giftRewarded].GetComponent<TweenAlpha>().enabled = true;
        yield return new WaitForSeconds(1f);
        RewardCompleteBlackList(canSpinAgain);
    }
    public void RewardCompleteBlackList(bool canSpinAgain)
    {
        rewardFrame[giftRewarded].GetComponent<TweenAlpha>().enabled = false;
        // Stopping the tween can leave the frame partly transparent, so it is reset to opaque
        // white.
        rewardFrame[giftRewarded].color = Color.white;
        // Here curGift % 4 equals giftRewarded; slots 0 to 2 give 150, 300 and 500 gold, and slot
        // 3 gives one diamond.
        switch (curGift % 4)
        {
            case 0:
                UIManager.instance.OnStartGoldBonus(150);
                break;
            case 1:
                UIManager.instance.OnStartGoldBonus(300);
                break;
            case 2:
                UIManager.instance.OnStartGoldBonus(500);
                break;
            case 3:
                UIManager.instance.OnStartDiamondBonus(1);
                break;
        }
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.openBox);
        spinAgain.SetActive(canSpinAgain);
        backCompleteBlackList.SetActive(true);
    }
    public IEnumerator RandomGiftCompleteBlackList(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // This value is replaced by the weighted pick below: 20 at 45%, 21 at 30%, 22 at 20%, 23
        // at 5%. From a start at 0 with no skip, 20 to 23 land on slots 0 to 3 in turn.
        rd = UnityEngine.Random.Range(minRd, maxRd);
        int rdBonus = UnityEngine.Random.Range(0, 100);
        if (rdBonus < 45)
        {
            rd = 20;
        }
        else if (rdBonus < 75)
        {
            rd = 21;
        }
        else if (rdBonus < 95)
        {
            rd = 22;
        }
        else
        {
            rd = 23;
        }
        if (rd % 5 == giftRewarded)
        {
            if (giftRewarded != 0)
            {
                rd--;
            }
        }
        // Starting at step 1 when slot 0 is already won keeps the first lit frame off the won
        // slot.
        if (giftRewarded == 0)
        {
            curGift = 1;
        }
        else
        {
            curGift = 0;
        }
        rewardFrame[curGift % 4].gameObject.SetActive(true);
        isRandomGift = true;
    }
    public void PressedSpinAgainCompleteBlackListPanel()
    {
        // Everything in the listener runs only when the ad reports success: the won slot is
        // checked and recolored, then a new spin starts.
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(() =>
        {
            spinAgain.SetActive(false);
            check[giftRewarded].gameObject.SetActive(true);
            rewardFrame[curGift % 4].gameObject.SetActive(false);
            giftImg[giftRewarded].color = rewardedColor;
            bonusTxt[giftRewarded].color = unRewardedColor;
            StartCoroutine(RandomGiftCompleteBlackList(0.25f));
            
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1);
            // Because the test is equality, the skin unlock and notice happen once, on the fifth
            // counted ad, and not on later ones.
            if (PlayerPrefs.GetInt("AmountWatchAds") == 5)
            {
                GameController.instance.skinUnLock.Add(5);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus();
                UIManager.instance.notiPanel.SetActive(true);
            }
        });
        BridgeController.instance.ShowRewardedAd(unityEvent, null);
    }
    public void PressedBackBtn()
    {
        rewardFrame[curGift % 4].gameObject.SetActive(false);
        UIManager.instance.completeBlackListPanel.SetActive(false);
        // The bonus call is told whether the win panel is showing.
        if (UIManager.instance.endWinPanel.activeSelf)
        {
            Manager.instance.BonusItem(true);
        }
        else
        {
            Manager.instance.BonusItem(false);
        }
    }

    public void EndCompleteBlackListAnim()
    {
        // Starts the first spin after a quarter-second delay.
        StartCoroutine(RandomGiftCompleteBlackList(0.25f));
    }
}
