/*
 * Runs a four-tab shop for coins, items, diamonds and packs. Coin and item buys spend diamonds
 * already owned: the balance is checked first and then deducted through UIManager.RunEffectDiamond
 * with a negative amount. The cheapest coin buy is paid by watching a rewarded ad instead. Diamond
 * and pack buys go through BridgeController.PurchaseProduct and grant only when the callback
 * returns the same product id. Granted counts are stored in PlayerPrefs right after each change,
 * and PressedBackBtn returns to whichever screen opened the shop and refreshes the counters shown
 * there.
 */
using LormeTix.Bridge;
using UnityEngine;
using UnityEngine.Events;

public class ShopPurchase : MonoBehaviour
{
    public GameObject pickCoin, unPickCoin, boardCoin;
    public GameObject pickItem, unPickItem, boardItem;
    public GameObject pickDiamond, unPickDiamond, boardDiamond;
    public GameObject pickPack, unPickPack, boardPack;

    public void PressedBackBtn()
    {
        // The shop is closed first, then the caller is found in this order: the main-menu flag,
        // then gameplay, then the lucky spin.
        UIManager.instance.shopPurchasePanel.SetActive(false);
        if (UIManager.instance.isClickShopPurchase)
        {
            // The flag is cleared so that a later opening from elsewhere does not return to the
            // main menu.
            UIManager.instance.isClickShopPurchase = false;
            UIManager.instance.mainPanel.SetActive(true);
        }
        else if (UIManager.instance.gameplayPanel.activeSelf)
        {
            // The pause panel and the heal, shield, pierce and buff-arrow labels are refreshed
            // only while a run is ongoing and the player exists and is alive, since purchases may
            // have changed those counts.
            if (!Manager.instance.isEndGame)
            {
                if (Manager.instance.player != null && !Manager.instance.player.isDie)
                {
                    UIManager.instance.pausePanel.GetComponent<PauseController>().OnStart();
                    UIManager.instance.SetHealTxt();
                    UIManager.instance.SetShieldTxt();
                    UIManager.instance.SetPierceTxt();
                    UIManager.instance.SetBuffArrowTxt(false);
                }
            }
        }
        else if (UIManager.instance.luckySpinPanel.activeSelf)
        {
            // The ticket count shown on the lucky spin may have grown through PressedBuyItem5.
            UIManager.instance.luckySpinPanel.GetComponent<LuckySpin>().SetAmountTicketSpin();
        }
    }
    public void OnStartCoin()
    {
        // Each OnStart method turns on exactly one tab's picked button and board and shows the
        // other three tabs as unpicked.
        pickCoin.SetActive(true);
        unPickCoin.SetActive(false);
        pickItem.SetActive(false);
        unPickItem.SetActive(true);
        pickDiamond.SetActive(false);
        unPickDiamond.SetActive(true);
        pickPack.SetActive(false);
        unPickPack.SetActive(true);
        boardCoin.SetActive(true);
        boardItem.SetActive(false);
        boardDiamond.SetActive(false);
        boardPack.SetActive(false);
    }
    public void OnStartDiamond()
    {
        pickCoin.SetActive(false);
        unPickCoin.SetActive(true);
        pickItem.SetActive(false);
        unPickItem.SetActive(true);
        pickDiamond.SetActive(true);
        unPickDiamond.SetActive(false);
        pickPack.SetActive(false);
        unPickPack.SetActive(true);
        boardCoin.SetActive(false);
        boardItem.SetActive(false);
        boardDiamond.SetActive(true);
        boardPack.SetActive(false);
    }
    public void OnStartItem()
    {
        pickCoin.SetActive(false);
        unPickCoin.SetActive(true);
        pickItem.SetActive(true);
        unPickItem.SetActive(false);
        pickDiamond.SetActive(false);
        unPickDiamond.SetActive(true);
        pickPack.SetActive(false);
        unPickPack.SetActive(true);
        boardCoin.SetActive(false);
        boardItem.SetActive(true);
        boardDiamond.SetActive(false);
        boardPack.SetActive(false);
    }
    public void OnStartPack()
    {
        pickCoin.SetActive(false);
        unPickCoin.SetActive(true);
        pickItem.SetActive(false);
        unPickItem.SetActive(true);
        pickDiamond.SetActive(false);
        unPickDiamond.SetActive(true);
        pickPack.SetActive(true);
        unPickPack.SetActive(false);
        boardCoin.SetActive(false);
        boardItem.SetActive(false);
        boardDiamond.SetActive(false);
        boardPack.SetActive(true);
    }
    /// <summary>
    /// Tab handlers only forward to the matching OnStart method.
    /// </summary>
    public void PressedTabCoin()
    {
        OnStartCoin();
    }
    public void PressedTabItem()
    {
        OnStartItem();
    }
    public void PressedTabPack()
    {
        OnStartPack();
    }
    public void PressedTabDiamond()
    {
        OnStartDiamond();
    }
    public void PressedBuyCoin1()
    {
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(() =>
        {
            // Unity's integer Random.Range excludes the upper bound, so the reward is 200 to 399
            // gold.
            int gold = UnityEngine.Random.Range(200, 400);
            // Two ad counters go up; when "AmountWatchAds" reaches exactly 5, skin 5 is added to
            // the unlocked list, the list is saved, and a notice is shown.
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1);
            if (PlayerPrefs.GetInt("AmountWatchAds") == 5)
            {
                GameController.instance.skinUnLock.Add(5);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
                UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus();
                UIManager.instance.notiPanel.SetActive(true);
            }
            UIManager.instance.OnStartGoldBonus(gold);
        });
        BridgeController.instance.ShowRewardedAd(unityEvent, null);
    }
    public void PressedBuyCoin2()
    {
        // Diamond cost and gold given: 1 for 1000, 10 for 15000, 100 for 200000, 200 for 500000,
        // 500 for 1500000. The balance check comes before any change, so nothing is granted or
        // spent when the balance is short.
        if (GameController.instance.diamond >= 1)
        {
            UIManager.instance.OnStartGoldBonus(1000);
            // The negative amount deducts the diamonds.
            UIManager.instance.RunEffectDiamond(-1, true);
        }
        else
        {
            // When the balance is short, only the not-enough-diamond notice is shown.
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyCoin3()
    {
        if (GameController.instance.diamond >= 10)
        {
            UIManager.instance.OnStartGoldBonus(15000);
            UIManager.instance.RunEffectDiamond(-10, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyCoin4()
    {
        if (GameController.instance.diamond >= 100)
        {
            UIManager.instance.OnStartGoldBonus(200000);
            UIManager.instance.RunEffectDiamond(-100, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyCoin5()
    {
        if (GameController.instance.diamond >= 200)
        {
            UIManager.instance.OnStartGoldBonus(500000);
            UIManager.instance.RunEffectDiamond(-200, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyCoin6()
    {
        if (GameController.instance.diamond >= 500)
        {
            UIManager.instance.OnStartGoldBonus(1500000);
            UIManager.instance.RunEffectDiamond(-500, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyDiamond1()
    {
        // The listener compares the callback result with this id, so a grant happens only for this
        // product, and any other result string does nothing.
        string sku1 = "buy6gemepicarcher";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                // "UseMoney" counts completed paid purchases.
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                // The diamond buys give 6, 20, 50, 120, 400 and 1000 diamonds for their matching
                // ids.
                UIManager.instance.OnStartDiamondBonus(6);
            }
        });
        // Nothing is granted on this line; grants come only through the listener.
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyDiamond2()
    {
        string sku1 = "buy20gemepicarcher";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.OnStartDiamondBonus(20);
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyDiamond3()
    {
        string sku1 = "buy50gemepicarcher";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.OnStartDiamondBonus(50);
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyDiamond4()
    {
        string sku1 = "buy120gemepicarcher";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.OnStartDiamondBonus(120);
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyDiamond5()
    {
        string sku1 = "buy400gemepicarcher";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.OnStartDiamondBonus(400);
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyDiamond6()
    {
        string sku1 = "buy1000gemepicarcher";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.OnStartDiamondBonus(1000);
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyItem1()
    {
        // Item costs in diamonds: pierce +20 for 5, heal +10 for 10, buff arrow +10 for 20, shield
        // +10 for 10, spin tickets +80 for 10.
        if (GameController.instance.diamond >= 5)
        {
            GameController.instance.pierce += 20;
            // Saving right after the change keeps the stored count equal to the one in memory.
            PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
            UIManager.instance.RunEffectDiamond(-5, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyItem2()
    {
        if (GameController.instance.diamond >= 10)
        {
            GameController.instance.heal += 10;
            PlayerPrefs.SetInt("Heal", GameController.instance.heal);
            UIManager.instance.RunEffectDiamond(-10, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyItem3()
    {
        if (GameController.instance.diamond >= 20)
        {
            GameController.instance.buffArrow += 10;
            PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
            UIManager.instance.RunEffectDiamond(-20, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyItem4()
    {
        if (GameController.instance.diamond >= 10)
        {
            GameController.instance.shield += 10;
            PlayerPrefs.SetInt("Shield", GameController.instance.shield);
            UIManager.instance.RunEffectDiamond(-10, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyItem5()
    {
        if (GameController.instance.diamond >= 10)
        {
            GameController.instance.amountTicketSpin += 80;
            PlayerPrefs.SetInt("AmountTicketSpin", GameController.instance.amountTicketSpin);
            UIManager.instance.RunEffectDiamond(-10, true);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughDiamond();
        }
    }
    public void PressedBuyItem6()
    {

    }
    public void PressedBuyPack1()
    {
        string sku1 = "buypackepicarcher1";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {

                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                // Pack 1 adds heal and shield plus 10000 gold, then calls GetPack1 on UIManager.
                GameController.instance.heal += 5;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 5;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                GameController.instance.heal += 5;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                UIManager.instance.RunEffectGold(10000, true);
                UIManager.instance.GetPack1();
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyPack2()
    {
        string sku1 = "buypackepicarcher2";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                // Pack 2 gives 100000 gold plus 5 shield and 5 buff arrow.
                UIManager.instance.RunEffectGold(100000, true);
                GameController.instance.shield += 5;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                GameController.instance.buffArrow += 5;
                PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.GetPack2();
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyPack3()
    {
        string sku1 = "buypackepicarcher3";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {
                // Pack 3 grants only items and no gold: 10 buff arrow, 10 heal, 20 shield and 20
                // pierce.
                GameController.instance.buffArrow += 10;
                PlayerPrefs.SetInt("BuffArrow", GameController.instance.buffArrow);
                GameController.instance.heal += 10;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                GameController.instance.shield += 20;
                PlayerPrefs.SetInt("Shield", GameController.instance.shield);
                GameController.instance.pierce += 20;
                PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.GetPack3();
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
    public void PressedBuyPack4()
    {
        string sku1 = "buypackepicarcher4";
        UnityStringEvent unityStringEvent = new UnityStringEvent();
        unityStringEvent.AddListener(result =>
        {
            if (result.Equals(sku1))
            {

                UIManager.instance.RunEffectGold(1000000, true);
                GameController.instance.heal += 10;
                PlayerPrefs.SetInt("Heal", GameController.instance.heal);
                // A positive amount here adds 400 diamonds, the reverse of the spending calls
                // above; the pack also gives 1000000 gold and 10 heal.
                UIManager.instance.RunEffectDiamond(400, true);
                PlayerPrefs.SetInt("UseMoney", PlayerPrefs.GetInt("UseMoney") + 1);
                UIManager.instance.GetPack4();
            }
        });
        BridgeController.instance.PurchaseProduct(sku1, unityStringEvent);
    }
}
