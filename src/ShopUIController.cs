using UnityEngine;
using UnityEngine.Events;
using LormeTix.Bridge;

/// <summary>
/// The character shop screen: the scrolling list of characters, the preview of the centred one,
/// its name, stats and price, and the buttons to buy, equip and upgrade it.
/// </summary>
public class ShopUIController : MonoBehaviour
{
    /// <summary>
    /// The last outfit level that UpgradeManager.GetHealthUpgrade knows; the bow stops there too.
    /// </summary>
    public const int MaxUpgradeLevel = 6;

    /// <summary>
    /// A round's player starts from this hp plus the health upgrade (PlayerController.OnStart).
    /// </summary>
    const int BaseHp = 6;

    public SuperScrollView superScrollView;
    public SkeletonUIController skeletonUIController;
    public EffectJump effectJump;
    public UILabel nameSkinTxt;

    [Header("Stats")]
    public UILabel damageTxt;
    public UILabel healthTxt;
    public UILabel damageLevelTxt, healthLevelTxt;
    public GameObject upgradeDamageBtn, upgradeHealthBtn;
    public UILabel costUpgradeDamageTxt, costUpgradeHealthTxt;

    [Header("Price")]
    public GameObject buyByGoldBtn;
    public UILabel costByGoldTxt;
    public GameObject buyByMoneyBtn;
    public UILabel costByMoneyTxt;
    public GameObject watchAdsBtn;
    public GameObject special;
    public UILabel specialTxt;
    public GameObject equipBtn;
    public UILabel equipTxt;

    /// <summary>
    /// The character centred in the list; SuperScrollView sets it when the focus changes.
    /// </summary>
    [HideInInspector]
    public CharacterUI curChar;

    /// <summary>
    /// Runs each time the shop opens: marks every character the player owns, then lays out and
    /// centres the list and starts the preview's dance.
    /// </summary>
    public void OnStart()
    {
        for (int i = 0; i < superScrollView.characterUIs.Length; i++)
        {
            superScrollView.characterUIs[i].isUse = GameController.instance.skinUnLock.Contains(superScrollView.characterUIs[i].ID);
        }
        // Cleared so that the centred character's details are shown afresh, even when it is the
        // one shown when the shop was last closed.
        curChar = null;
        superScrollView.OnStart();
        skeletonUIController.OnStart();
    }

    /// <summary>
    /// Shows the given character: the preview wears its skin, and the screen shows its stats and
    /// either its price or the equip button.
    /// </summary>
    public void SetInfoCharacter(CharacterUI characterUI)
    {
        skeletonUIController.SetSkinAndWeapon(characterUI.idAnim);
        SetStats(characterUI);
        SetPrice(characterUI);
    }

    /// <summary>
    /// Damage and health as a round would give them with this skin, their upgrade levels, and the
    /// upgrade buttons while the skin is owned and below the last level.
    /// </summary>
    void SetStats(CharacterUI characterUI)
    {
        int id = characterUI.ID;
        float damage = GameController.instance.skins[id].damage + UpgradeManager.instance.GetDamageUpgrade(id);
        damageTxt.text = damage.ToString("0.##");
        healthTxt.text = "" + (BaseHp + UpgradeManager.instance.GetHealthUpgrade(id));
        damageLevelTxt.text = UpgradeManager.instance.bowLevel[id] + "/" + MaxUpgradeLevel;
        healthLevelTxt.text = UpgradeManager.instance.outfitLevel[id] + "/" + MaxUpgradeLevel;
        upgradeDamageBtn.SetActive(characterUI.isUse && UpgradeManager.instance.bowLevel[id] < MaxUpgradeLevel);
        upgradeHealthBtn.SetActive(characterUI.isUse && UpgradeManager.instance.outfitLevel[id] < MaxUpgradeLevel);
        costUpgradeDamageTxt.text = "" + GetUpgradeCost(id);
        costUpgradeHealthTxt.text = "" + GetUpgradeCost(id);
    }

    /// <summary>
    /// An owned skin shows the equip button; any other shows the one way it is got: won elsewhere
    /// (specialStr), a watched ad, the store (costByMoney, its sku) or gold (costByGold).
    /// </summary>
    void SetPrice(CharacterUI characterUI)
    {
        bool isSpecial = !characterUI.isUse && characterUI.isSpecial;
        bool isWatchAds = !characterUI.isUse && !isSpecial && characterUI.isWatchAds;
        bool isMoney = !characterUI.isUse && !isSpecial && !isWatchAds && !string.IsNullOrEmpty(characterUI.sku);
        bool isGold = !characterUI.isUse && !isSpecial && !isWatchAds && !isMoney;

        equipBtn.SetActive(characterUI.isUse);
        if (characterUI.ID == GameController.instance.currentSkin)
        {
            equipTxt.text = LanguageManager.instance.equippedShop;
        }
        else
        {
            equipTxt.text = LanguageManager.instance.equipShop;
        }
        special.SetActive(isSpecial);
        specialTxt.text = characterUI.specialStr;
        watchAdsBtn.SetActive(isWatchAds);
        buyByMoneyBtn.SetActive(isMoney);
        // costByMoney is the store price in whole dollars, shown only; the store charges for sku.
        costByMoneyTxt.text = "$" + characterUI.costByMoney;
        buyByGoldBtn.SetActive(isGold);
        costByGoldTxt.text = "" + characterUI.costByGold;
    }

    /// <summary>
    /// Every upgrade of a skin, damage or health, costs the skin's diamond price
    /// (SkinController.diamond).
    /// </summary>
    public int GetUpgradeCost(int id)
    {
        return GameController.instance.skins[id].diamond;
    }

    /// <summary>
    /// The gold price is costByGold; with too little gold the purchase shop opens on its coins.
    /// </summary>
    public void PressedBuyByGoldBtn()
    {
        if (GameController.instance.gold >= curChar.costByGold)
        {
            UIManager.instance.RunEffectGold(-curChar.costByGold);
            OnUnlock(curChar);
        }
        else
        {
            UIManager.instance.OnStartNotEnoughCoin();
        }
    }

    /// <summary>
    /// The store is asked for the skin's sku; the skin unlocks only when the store answers paid
    /// for that sku, so a declined purchase leaves it locked.
    /// </summary>
    public void PressedBuyByMoneyBtn()
    {
        CharacterUI characterUI = curChar;
        string sku = characterUI.sku;
        UnityStringEvent onPurchase = new UnityStringEvent();
        onPurchase.AddListener((result) =>
        {
            if (result.Equals(sku))
            {
                OnUnlock(characterUI);
            }
        });
        BridgeController.instance.PurchaseProduct(sku, onPurchase);
    }

    /// <summary>
    /// A rewarded ad watched to the end unlocks the skin; an ad that fails gives nothing.
    /// </summary>
    public void PressedWatchAdsBtn()
    {
        CharacterUI characterUI = curChar;
        UnityEvent onSuccess = new UnityEvent();
        onSuccess.AddListener(delegate
        {
            OnUnlock(characterUI);
        });
        BridgeController.instance.ShowRewardedAd(onSuccess, null);
    }

    /// <summary>
    /// The skin joins the owned list and is saved; if it is still the one shown, the screen turns
    /// to its equip button and the preview plays its unlock clip.
    /// </summary>
    void OnUnlock(CharacterUI characterUI)
    {
        characterUI.isUse = true;
        if (!GameController.instance.skinUnLock.Contains(characterUI.ID))
        {
            GameController.instance.skinUnLock.Add(characterUI.ID);
            PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
        }
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.getNewWeapon);
        superScrollView.SetStroke();
        if (characterUI == curChar)
        {
            SetStats(characterUI);
            SetPrice(characterUI);
            skeletonUIController.OnUnlock();
        }
    }

    public void PressedEquipBtn()
    {
        GameController.instance.currentSkin = curChar.ID;
        PlayerPrefs.SetInt("CurSkin", GameController.instance.currentSkin);
        superScrollView.SetStroke();
        SetPrice(curChar);
    }

    public void PressedUpgradeDamageBtn()
    {
        int id = curChar.ID;
        if (!PayUpgrade(id, UpgradeManager.instance.bowLevel[id]))
        {
            return;
        }
        UpgradeManager.instance.UpgradeBow(id);
        PlayerPrefs.SetInt("UpgradeDamage", PlayerPrefs.GetInt("UpgradeDamage") + 1);
        PlayerPrefs.SetInt("UpgradeDamageMisson", PlayerPrefs.GetInt("UpgradeDamageMisson") + 1);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.upgrade);
        effectJump.OnPreStart();
        effectJump.OnStart(true);
    }

    public void PressedUpgradeHealthBtn()
    {
        int id = curChar.ID;
        if (!PayUpgrade(id, UpgradeManager.instance.outfitLevel[id]))
        {
            return;
        }
        UpgradeManager.instance.UpgradeOutfit(id);
        PlayerPrefs.SetInt("UpgradeHealth", PlayerPrefs.GetInt("UpgradeHealth") + 1);
        PlayerPrefs.SetInt("UpgradeHealthMisson", PlayerPrefs.GetInt("UpgradeHealthMisson") + 1);
        SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.upgrade);
        effectJump.OnPreStart();
        effectJump.OnStart(false);
    }

    /// <summary>
    /// Takes the upgrade's diamonds. Refused for a skin not owned or already at the last level;
    /// with too few diamonds the purchase shop opens on its diamonds.
    /// </summary>
    bool PayUpgrade(int id, int level)
    {
        if (!curChar.isUse || level >= MaxUpgradeLevel)
        {
            return false;
        }
        int cost = GetUpgradeCost(id);
        if (GameController.instance.diamond < cost)
        {
            UIManager.instance.OnStartNotEnoughDiamond();
            return false;
        }
        UIManager.instance.RunEffectDiamond(-cost, true);
        return true;
    }

    /// <summary>
    /// The damage upgrade effect has landed: the shown stats refresh and the preview plays its
    /// upgrade clip.
    /// </summary>
    public void OnEndUpgradeDamage()
    {
        SetStats(curChar);
        skeletonUIController.OnUpgradeDamage();
    }

    /// <summary>
    /// The health upgrade effect has landed: the shown stats refresh and the preview plays its
    /// upgrade clip.
    /// </summary>
    public void OnEndUpgradeHealth()
    {
        SetStats(curChar);
        skeletonUIController.OnUpgradeHealth();
    }
}
