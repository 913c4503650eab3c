/*
 * Keeps per-skin upgrade levels for outfits and bows, saved as PlayerPrefsX int arrays under
 * "OutfitLevel" and "BowLevel". Start loads both arrays and pads them to the skin count. The
 * upgrade methods raise one index and save the whole array. GetHealthUpgrade turns the outfit
 * level into a flat health bonus from a table keyed by skin quality. GetDamageUpgrade adds 30% of
 * the skin's base damage per bow level.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager instance;
    public int[] outfitLevel;
    public int[] bowLevel;

    private void Awake()
    {
        // Only the first instance becomes the shared instance.
        if (instance == null)
            instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both arrays are loaded in Start, so the upgrade and getter methods need Start to have
        // run. GameController.instance must already hold its skins.
        outfitLevel=PlayerPrefsX.GetIntArray("OutfitLevel");
        // If the saved array is shorter than the skin list, it is padded with zeros to full
        // length, so the saved outfit levels are kept.
        if (outfitLevel.Length < GameController.instance.skins.Length)
        {
            System.Array.Resize(ref outfitLevel, GameController.instance.skins.Length);
            // The padded array is saved at once, so later loads already have full length; arrays
            // longer than the skin list are left as they are.
            PlayerPrefsX.SetIntArray("OutfitLevel", outfitLevel);
        }

        bowLevel = PlayerPrefsX.GetIntArray("BowLevel");
        // The bow array is padded the same way.
        if (bowLevel.Length < GameController.instance.skins.Length)
        {
            System.Array.Resize(ref bowLevel, GameController.instance.skins.Length);
            PlayerPrefsX.SetIntArray("BowLevel", bowLevel);
        }


    }

    public void UpgradeBow(int ID)
    {
        // ID must be a valid skin index. The level has no cap here, but the health table covers
        // only levels 0 to 6 and returns 0 above that.
        bowLevel[ID]++;
        PlayerPrefsX.SetIntArray("BowLevel", bowLevel);
    }

    public void UpgradeOutfit(int ID)
    {
        outfitLevel[ID]++;
        PlayerPrefsX.SetIntArray("OutfitLevel", outfitLevel);
    }

    /// <summary>
    /// Looks up the bonus by skin quality 1 to 5 and outfit level 0 to 6; any other quality or
    /// level returns 0. Level 0 gives twice the quality, and quality 3 at level 4 gives 32.
    /// </summary>
    public int GetHealthUpgrade(int id)
    {
        int temp=0;
        switch (GameController.instance.skins[id].quality)
        {
            case 1:
                switch (outfitLevel[id])
                {
                    case 0:
                        temp = 2;
                        break;
                    case 1:
                        temp = 4;
                        break;
                    case 2:
                        temp = 6;
                        break;
                    case 3:
                        temp = 8;
                        break;
                    case 4:
                        temp = 12;
                        break;
                    case 5:
                        temp = 16;
                        break;
                    case 6:
                        temp = 20;
                        break;
                }
                break;
            case 2:
                switch (outfitLevel[id])
                {
                    case 0:
                        temp = 4;
                        break;
                    case 1:
                        temp = 8;
                        break;
                    case 2:
                        temp = 12;
                        break;
                    case 3:
                        temp = 16;
                        break;
                    case 4:
                        temp = 22;
                        break;
                    case 5:
                        temp = 28;
                        break;
                    case 6:
                        temp = 34;
                        break;
                }
                break;
            case 3:
                switch (outfitLevel[id])
                {
                    case 0:
                        temp = 6;
                        break;
                    case 1:
                        temp = 12;
                        break;
                    case 2:
                        temp = 18;
                        break;
                    case 3:
                        temp = 24;
                        break;
                    case 4:
                        temp = 32;
                        break;
                    case 5:
                        temp = 42;
                        break;
                    case 6:
                        temp = 54;
                        break;
                }
                break;
            case 4:
                switch (outfitLevel[id])
                {
                    case 0:
                        temp = 8;
                        break;
                    case 1:
                        temp = 16;
                        break;
                    case 2:
                        temp = 24;
                        break;
                    case 3:
                        temp = 34;
                        break;
                    case 4:
                        temp = 46;
                        break;
                    case 5:
                        temp = 60;
                        break;
                    case 6:
                        temp = 76;
                        break;
                }
                break;
            case 5:
                switch (outfitLevel[id])
                {
                    case 0:
                        temp = 10;
                        break;
                    case 1:
                        temp = 22;
                        break;
                    case 2:
                        temp = 36;
                        break;
                    case 3:
                        temp = 52;
                        break;
                    case 4:
                        temp = 70;
                        break;
                    case 5:
                        temp = 90;
                        break;
                    case 6:
                        temp = 112;
                        break;
                }
                break;
        }
        return temp;

    }

    public float GetDamageUpgrade(int id)
    {
        // Base damage 10 at bow level 2 adds 10 * 0.3 * 2 = 6; level 0 adds nothing.
        return GameController.instance.skins[id].damage * 0.3f * bowLevel[id];
    }
}
