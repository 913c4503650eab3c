/*
 * Holds one language's screen texts as plain public string fields. Because the class is
 * Serializable and has only public fields, an instance can be stored and read back field by field,
 * with each field's name serving as its key.
 */
using System;

/// <summary>
/// The texts of one language, one field per text that LanguageManager puts on the screens.
/// </summary>
[Serializable]
public class ContentLanguage
{
    /// <summary>
    /// A field that is never assigned stays null, and nothing here checks for that.
    /// </summary>
    public string level;
    public string best;
    public string score;
    public string replay;
    public string day;
    public string equip;
    public string equipped;
    public string campain;
    public string shop;
    public string blackList;
    public string mission;
    public string continueTxt;
    public string noThanks;
    public string back;
    public string listNo;
    public string claim;
    public string getAReward;
    public string spinAgain;
    public string dailybonus;
    public string claimx2;
    public string claimReward;
    public string setting;
    public string restorePurchase;
    public string moreGame;
    public string luckySpin;
    public string free;
    public string ads;
    public string character;
    public string pet;
    public string upgrade;
    public string coin;
    public string item;
    public string bestDeal;
    public string hot;
    public string dailyMission;
    public string achievement;
    public string dailyMissionContent;
}
