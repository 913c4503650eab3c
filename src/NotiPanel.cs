/*
 * Switches a notice popup between two character-reward views and five gift or item views by
 * toggling child objects, and lets the player equip the advertised character. The two character
 * methods record in isWatchAdsBonus which one was shown. PressedEquipButton reads that flag to
 * pick skin 5 or 9, saves it as the current skin, and refreshes the skeleton of an open lose or
 * win end panel.
 */
using UnityEngine;

public class NotiPanel : MonoBehaviour
{
    public GameObject character, characterChildWatchAds, characterChildDailyBonus;
    public GameObject onlineGift, onlineGiftChild1, onlineGiftChild2, itemBonus1, itemBonus2, itemBonus3;
    /// <summary>
    /// Set only by the two character views; gift and item views leave it as it was.
    /// </summary>
    private bool isWatchAdsBonus = false;
    public void OnShowCharDailyBonus()
    {
        character.SetActive(true);
        characterChildDailyBonus.SetActive(true);
        characterChildWatchAds.SetActive(false);
        onlineGift.SetActive(false);
        isWatchAdsBonus = false;
    }

    public void OnShowCharWatchAdsBonus()
    {
        character.SetActive(true);
        characterChildDailyBonus.SetActive(false);
        characterChildWatchAds.SetActive(true);
        onlineGift.SetActive(false);
        isWatchAdsBonus = true;
    }

    /// <summary>
    /// Each gift or item view hides the character group, opens onlineGift and shows exactly one of
    /// its five child views.
    /// </summary>
    public void OnShowOnlineGift1()
    {
        character.SetActive(false);
        onlineGift.SetActive(true);
        onlineGiftChild1.SetActive(true);
        onlineGiftChild2.SetActive(false);
        itemBonus1.SetActive(false);
        itemBonus2.SetActive(false);
        itemBonus3.SetActive(false);
    }

    public void OnShowOnlineGift2()
    {
        character.SetActive(false);
        onlineGift.SetActive(true);
        onlineGiftChild1.SetActive(false);
        onlineGiftChild2.SetActive(true);
        itemBonus1.SetActive(false);
        itemBonus2.SetActive(false);
        itemBonus3.SetActive(false);
    }

    public void OnShowItemBonus1()
    {
        character.SetActive(false);
        onlineGift.SetActive(true);
        onlineGiftChild1.SetActive(false);
        onlineGiftChild2.SetActive(false);
        itemBonus1.SetActive(true);
        itemBonus2.SetActive(false);
        itemBonus3.SetActive(false);
    }

    public void OnShowItemBonus2()
    {
        character.SetActive(false);
        onlineGift.SetActive(true);
        onlineGiftChild1.SetActive(false);
        onlineGiftChild2.SetActive(false);
        itemBonus1.SetActive(false);
        itemBonus2.SetActive(true);
        itemBonus3.SetActive(false);
    }

    public void OnShowItemBonus3()
    {
        character.SetActive(false);
        onlineGift.SetActive(true);
        onlineGiftChild1.SetActive(false);
        onlineGiftChild2.SetActive(false);
        itemBonus1.SetActive(false);
        itemBonus2.SetActive(false);
        itemBonus3.SetActive(true);
    }

    public void PressedEquipButton()
    {
        // Skin 9 follows the daily-bonus view. Skin 5 follows the watch-ads view, the same skin
        // LuckySpin unlocks at the fifth ad before opening that view.
        int skin = 9;
        if(isWatchAdsBonus)
        {
            skin = 5;
        }
        GameController.instance.currentSkin = skin;
        PlayerPrefs.SetInt("CurSkin", GameController.instance.currentSkin);
        // The lose panel is checked first and at most one animation is refreshed; with neither
        // panel open only the saved skin changes.
        if(UIManager.instance.endLosePanel.activeSelf)
        {
            // The skin's idAnim is passed on as the Spine skin name.
            UIManager.instance.animLoseGame.GetComponent<SkeletonUIController>().SetSkinAndWeapon(GameController.instance.skins[GameController.instance.currentSkin].idAnim);
        }
        else if(UIManager.instance.endWinPanel.activeSelf)
        {
            UIManager.instance.animWinGame.GetComponent<SkeletonUIController>().SetSkinAndWeapon(GameController.instance.skins[GameController.instance.currentSkin].idAnim);
        }
        gameObject.SetActive(false);
    }

    public void PressedBackButton()
    {
        gameObject.SetActive(false);
    }
}
