// Stand-in for the cross-promotion display behaviour (CrossPromotionManager): holds the four image holders the game
// hides while promotion is off; ShowIcon/ShowBanner only note which holder was asked for (no promotion content exists).
using UnityEngine;

public class CrossPromotionManager : MonoBehaviour
{
    public static CrossPromotionManager instance;

    public UISprite sprIconRevive;
    public UISprite sprIconLoseGame;
    public UISprite sprIconWinGame;
    public UISprite sprBannerSetting;

    public UISprite lastShown;

    void Awake()
    {
        instance = this;
    }

    public void ShowIcon(UISprite holder)
    {
        lastShown = holder;
    }

    public void ShowBanner(UISprite holder)
    {
        lastShown = holder;
    }
}
