/*
 * Holds references to UI labels across the game's panels and fills them with text for the language
 * chosen on GameController. Awake registers a static instance so other code can reach it.
 * SetLanguageTxt reads the entry of dataLanguage.listLanguages at index
 * GameController.instance.language. It copies that entry's strings either into label text or into
 * plain string fields, which other code reads when it builds text itself. SetLanguageTxt needs
 * this object's serialized references and GameController.instance to be in place before it is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first LanguageManager to wake; a later instance leaves it pointing at the first
    /// one and is not removed by this code.
    /// </summary>
    public static LanguageManager instance;
    public ScriptableObjectLanguage dataLanguage;

    /// <summary>
    /// These strings are never shown directly; they hold translated words for other code to combine
    /// into displayed text.
    /// </summary>
    [HideInInspector] public string level;
    [HideInInspector] public string replay;
    [HideInInspector] public string best;
    [HideInInspector] public string score;
    [HideInInspector] public string vip;
    [HideInInspector] public string access;

    [Header("Main Panel")]
    public UILabel campain;
    public UILabel vipMain;
    public UILabel blackListMain;
    public UILabel shop;
    public UILabel mission;

    [Header("Expert Pack Panel")]
    public UILabel vipAccessVipAccessPanel;
    public UILabel vipHelmet;
    public UILabel dailyGift;
    public UILabel money;
    public UILabel removeAds;
    public UILabel startForFree;
    public UILabel daysFreeTrialThen0000PerWeek;

    [Header("ModeCampain")]
    public UILabel howToPlay;
    public UILabel killHim;

    [Header("Revive")]
    public UILabel continueTitle;
    public UILabel continueBtn;
    public UILabel noThankBtn;

    [Header("EndWinModeCampain Panel")]
    public UILabel continueWinGame;
    public UILabel backBtnWinGame;

    [Header("EndLoseModeCampain Panel")]
    public UILabel replayEndLose;
    public UILabel backLoseGame;

    [Header("BlackList Panel")]
    public string listNO;
    public UILabel claimBlackList;
    public UILabel backBlackList;
    [Header("CompleteBlackList Panel")]
    public UILabel getAReward;
    public UILabel spinAgain;
    [Header("DailyBonus Panel")]
    public UILabel dailyBonus;
    public string day;
    public UILabel claimx2;
    public UILabel claimReward;
    [Header("Setting Panel")]
    public UILabel setting;
    public UILabel restorePurchase;
    public UILabel moreGame;
    public UILabel backSetting;
    [Header("Lucky Spin Panel")]
    public UILabel luckySpin;
    public UILabel free;
    public UILabel ads;
    public UILabel backLuckySpin;
    [Header("Shop Panel")]
    public UILabel character;
    public UILabel pet;
    public UILabel upgradeDmg;
    public UILabel upgradeHealth;
    public UILabel backShop;
    public string equipShop;
    public string equippedShop;

    [Header("ShopPurchase Panel")]
    public UILabel coinPick;
    public UILabel coinUnPick;
    public UILabel itemPick;
    public UILabel itemUnPick;
    public UILabel bestDealCoin;
    public UILabel hotCoin;
    public UILabel bestDealItem;
    public UILabel hotItem;
    public UILabel bestDealPack;
    public UILabel hotPack;
    public UILabel backPurchase;

    [Header("ShopPurchase Panel")]
    public UILabel backDailyMission;
    public UILabel dailyMissionPick;
    public UILabel dailyMissionUnPick;
    public UILabel achievementPick;
    public UILabel achievementUnPick;
    public UILabel dailyMissionContent;

    private void Awake()
    {
        // Only the first instance registers; a second LanguageManager in a loaded scene does not
        // take over the static reference.
        if(instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Rereads every translated string for the current language index. An index outside
    /// listLanguages throws on the first lookup, before anything changes. A label left unassigned
    /// in the Inspector throws at its own line, leaving that label and every later one in the old
    /// language. Calling it again after the index changes relabels the panels in place.
    /// </summary>
    public void SetLanguageTxt()
    {
        // The first seven values go to string fields, not labels, so nothing on screen changes
        // until code that uses them reads them again.
        level = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.level;
        best = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.best;
        score = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.score;
        replay = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        day = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.day;

        equipShop = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.equip;
        equippedShop = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.equipped;

        campain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.campain;
        shop.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.shop;
        blackListMain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.blackList;
        mission.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.mission;

        // The title and the button share continueTxt, and the title gets a question mark appended.
        // For example, a continueTxt of Continue gives Continue? on the title and Continue on the
        // button.
        continueTitle.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.continueTxt + "?";
        continueBtn.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.continueTxt;
        noThankBtn.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.noThanks;

        continueWinGame.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.continueTxt;
        // Every back button across the panels reads the same back entry, so one translation covers
        // all of them.
        backBtnWinGame.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;

        replayEndLose.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.replay;
        backLoseGame.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;

        listNO = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.listNo;
        claimBlackList.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.claim;
        backBlackList.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;

        getAReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.getAReward;
        spinAgain.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.spinAgain;

        dailyBonus.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailybonus;
        claimx2.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.claimx2;
        claimReward.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.claimReward;

        setting.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.setting;
        restorePurchase.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.restorePurchase;
        moreGame.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.moreGame;
        backSetting.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;

        luckySpin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.luckySpin;
        free.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.free;
        ads.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.ads;
        backLuckySpin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;

        character.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.character;
        pet.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.pet;
        // Both upgrade labels receive the one upgrade string, so they always read alike.
        upgradeDmg.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.upgrade;
        upgradeHealth.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.upgrade;
        backShop.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;

        backPurchase.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;
        // Each Pick and UnPick pair gets the same string, so the two labels of a pair always show
        // identical text in every language.
        coinPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coin;
        coinUnPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.coin;
        itemPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.item;
        itemUnPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.item;
        bestDealCoin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.bestDeal;
        hotCoin.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.hot;

        backDailyMission.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.back;
        // The daily mission and achievement pairs follow the same rule: both labels of a pair
        // receive one shared string.
        dailyMissionPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyMission;
        dailyMissionUnPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyMission;
        achievementPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.achievement;
        achievementUnPick.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.achievement;
        // The content label takes its own dailyMissionContent entry, separate from the
        // dailyMission word used on the two labels above.
        dailyMissionContent.text = dataLanguage.listLanguages[GameController.instance.language].contentLanguages.dailyMissionContent;
    }
}
