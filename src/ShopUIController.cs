using UnityEngine;

/// <summary>
/// The character shop screen: the scrolling list of characters, the preview of the centred one and
/// its name.
/// </summary>
public class ShopUIController : MonoBehaviour
{
    public SuperScrollView superScrollView;
    public SkeletonUIController skeletonUIController;
    public UILabel nameSkinTxt;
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
        superScrollView.OnStart();
        skeletonUIController.OnStart();
    }

    /// <summary>
    /// Shows the given character in the preview.
    /// </summary>
    public void SetInfoCharacter(CharacterUI characterUI)
    {
        skeletonUIController.SetSkinAndWeapon(characterUI.idAnim);
    }

    /// <summary>
    /// The damage upgrade effect has landed: the preview plays its upgrade clip.
    /// </summary>
    public void OnEndUpgradeDamage()
    {
        skeletonUIController.OnUpgradeDamage();
    }

    /// <summary>
    /// The health upgrade effect has landed: the preview plays its upgrade clip.
    /// </summary>
    public void OnEndUpgradeHealth()
    {
        skeletonUIController.OnUpgradeHealth();
    }
}
