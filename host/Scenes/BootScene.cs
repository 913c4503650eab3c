using UnityEngine;

namespace Host
{
    /// <summary>
    /// Scene 0, boot: the main camera, LoadingManager with its loading bar (which loads scene 1) and
    /// GameController (kept across scenes by its own Awake) with the skin list, the arrow effect prefabs
    /// and the arrow gravity.
    /// </summary>
    public static class BootScene
    {
        /// <summary>The skin list (the same array GameController.instance.skins holds). Skin 0 is the starter.</summary>
        public static SkinController[] Skins;

        /// <summary>The loading bar (fillAmount rises with the load of scene 1).</summary>
        public static UISprite LoadingBar;

        public static void Build()
        {
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            Camera cam = camera.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = GameScene.CameraSize;

            GameObject loadingPanel = new GameObject("LoadingPanel");
            GameObject bar = Prefabs.Child(loadingPanel.transform, "LoadingImg", Vector3.zero);
            LoadingBar = bar.AddComponent<UISprite>();
            LoadingBar.spriteName = "loading_bar";
            LoadingBar.fillAmount = 0f;
            LoadingManager loading = new GameObject("LoadingManager").AddComponent<LoadingManager>();
            loading.loadingImg = LoadingBar;

            GameObject controllerObject = new GameObject("GameController");
            GameController controller = controllerObject.AddComponent<GameController>();
            // Arrows lose gravity * 0.02 of vertical speed each fixed step (ArrowController, BowController's hint).
            controller.gravity = 20f;
            Skins = MakeSkins();
            controller.skins = Skins;
            controller.effectBloodBody = Prefabs.Effect("EffectBloodBody");
            controller.effectBloodHead = Prefabs.Effect("EffectBloodHead");
            controller.effectFireArrow = Prefabs.Effect("EffectFireArrow");
            controller.effectIceArrow = Prefabs.Effect("EffectIceArrow");
            controller.effectExplosionArrow = Prefabs.Effect("EffectExplosionArrow");
            controller.effectSmallFire = Prefabs.Effect("EffectSmallFire");
            controller.effectBigFire = Prefabs.Effect("EffectBigFire");
            controller.effectTeleport = Prefabs.Effect("EffectTeleport");
        }

        /// <summary>
        /// Fourteen skins. Prices: gold is the price in gold (0 when the skin is not sold for gold), money the
        /// store product id of a skin sold for money, diamond the price in diamonds of each of its shop upgrades. Skins 2
        /// (starter pack), 5 (five watched ads), 7 and 9 (daily bonus) are given by the game.
        /// </summary>
        static SkinController[] MakeSkins()
        {
            // name, quality, damage, gold, diamond, money, arrow kind, multi-arrow kind, helmet blocks (0 = none)
            object[][] table =
            {
                new object[] { "Archer", 1, 1.5f, 0, 1, "", "", "", 0 },
                new object[] { "Hunter", 1, 1.8f, 1500, 1, "", "", "", 0 },
                new object[] { "Aborigine", 2, 2f, 0, 2, "buyaboriginal", "", "", 0 },
                new object[] { "Ninja", 2, 2.2f, 3000, 2, "", "", "", 0 },
                new object[] { "Actor", 2, 2.2f, 0, 2, "buyactor", "", "double-discrete", 0 },
                new object[] { "Pirate", 2, 2.4f, 0, 2, "", "", "", 1 },
                new object[] { "Jungle Man", 3, 2.6f, 0, 3, "buyjungleman", "bind", "", 0 },
                new object[] { "Viking", 3, 2.8f, 0, 3, "", "", "", 2 },
                new object[] { "Aztec Man", 3, 3f, 0, 3, "buyaztecman", "stun", "", 0 },
                new object[] { "Samurai", 4, 3.2f, 0, 4, "", "", "double-together", 2 },
                new object[] { "Frostfire Man", 4, 3.4f, 0, 4, "buyfrosfireman", "ice", "", 0 },
                new object[] { "Knight", 4, 3.6f, 8000, 4, "", "", "triple-discrete", 3 },
                new object[] { "Devil Man", 5, 4f, 0, 5, "buydevilman", "fire", "", 0 },
                new object[] { "Jakk", 5, 4.5f, 0, 5, "buyjakk", "bomb", "triple-together", 0 },
            };
            SkinController[] skins = new SkinController[table.Length];
            for (int i = 0; i < table.Length; i++)
            {
                object[] row = table[i];
                SkinController skin = new SkinController();
                skin.nameBoss = (string)row[0];
                skin.idAnim = "skin" + i;
                skin.quality = (int)row[1];
                skin.damage = (float)row[2];
                skin.health = 6f;
                skin.gold = (int)row[3];
                skin.diamond = (int)row[4];
                skin.money = (string)row[5];
                skin.amountArrow = 1;
                skin.arrow = Prefabs.Arrow("Arrow" + i);
                skin.bow = Prefabs.Bow("Bow" + i, skin.arrow, skin.damage);
                BowController bow = skin.bow.GetComponent<BowController>();
                switch ((string)row[6])
                {
                    case "fire": bow.isFireArrow = true; break;
                    case "ice": bow.isIceArrow = true; break;
                    case "bomb": bow.isBombArrow = true; break;
                    case "bind": bow.isBindArrow = true; break;
                    case "stun": bow.isStunArrow = true; break;
                }
                switch ((string)row[7])
                {
                    case "double-discrete": bow.isDoubleArrowDiscrete = true; skin.amountArrow = 2; break;
                    case "double-together": bow.isDoubleArrowTogether = true; skin.amountArrow = 2; break;
                    case "triple-discrete": bow.isTrippleArrowDiscrete = true; skin.amountArrow = 3; break;
                    case "triple-together": bow.isTrippleArrowTogether = true; skin.amountArrow = 3; break;
                }
                int blocks = (int)row[8];
                skin.helmet = blocks > 0 ? Prefabs.Helmet("Helmet" + i, blocks) : null;
                skin.icon = Prefabs.Icon("Icon" + i);
                skins[i] = skin;
            }
            return skins;
        }
    }
}
