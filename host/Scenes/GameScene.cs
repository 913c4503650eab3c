using LormeTix.Bridge;
using LormeTix.Services;
using Spine.Unity;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Scene 1, game: the gameplay objects (camera with CameraFollower, Manager and its prefabs, background,
    /// arrow rain, sound, upgrades, store and bridge, cross-promotion, config, decorations), then the UI
    /// (UiScene.Build). GameController comes from scene 0.
    /// </summary>
    public static class GameScene
    {
        /// <summary>Half the camera's visible height in world units (the screen is 720 x 1280: 18 x 32 units).</summary>
        public const float CameraSize = 16f;

        // References for the UI builder (set before UiScene.Build runs).
        public static Camera Camera;
        public static Manager Manager;
        public static SoundAndAudioManager SoundManager;
        public static UpgradeManager UpgradeManager;
        public static RainArrow RainArrow;
        public static BGController BG;
        public static BridgeController Bridge;
        public static IAPController Store;
        public static CrossPromotionManager CrossPromotion;

        public static void Build()
        {
            BuildCamera();
            BuildBackground();
            BuildManager();
            BuildServices();
            BuildDecorations();
            UiScene.Build();
        }

        static void BuildCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera = go.AddComponent<Camera>();
            Camera.orthographic = true;
            Camera.orthographicSize = CameraSize;
            // CameraFollower tweens the camera up after a kill; the tween waits, switched off, until then.
            TweenPosition tween = go.AddComponent<TweenPosition>();
            tween.from = go.transform.localPosition;
            tween.to = go.transform.localPosition;
            tween.enabled = false;
            CameraFollower follower = go.AddComponent<CameraFollower>();
            follower.cam = go.transform;
            follower.timeTween = 0.5f;
            follower.speed = 10f;
            follower.tweenPos = tween;

            // The arrow rain rides with the camera, off screen to the left (it mirrors itself to the enemies' side);
            // within two screen widths of the camera, past which ArrowController drops an arrow.
            GameObject rain = Prefabs.Child(go.transform, "RainArrow", new Vector3(-15f, 8f, 10f));
            RainArrow = rain.AddComponent<RainArrow>();
            RainArrow.countArrow = 3;
            Prefabs.Child(rain.transform, "Group1", new Vector3(0f, 1.5f, 0f));
            Prefabs.Child(rain.transform, "Group2", new Vector3(0f, 0f, 0f));
            Prefabs.Child(rain.transform, "Group3", new Vector3(0f, -1.5f, 0f));
        }

        static void BuildBackground()
        {
            // The backdrop that follows the camera (Manager tints it each round).
            SpriteRenderer follow = Prefabs.Sprite(Camera.transform, "BGFollowCam", new Vector3(0f, 0f, 20f));

            GameObject bg = new GameObject("BG");
            BG = bg.AddComponent<BGController>();
            BG.bgFollowCam = follow.transform;
            BG.bgUpdate1 = Prefabs.Sprite(bg.transform, "BGUpdate1", new Vector3(0f, 60f, 5f)).transform;
            BG.bgUpdate2 = Prefabs.Sprite(bg.transform, "BGUpdate2", new Vector3(0f, 60f, 5f)).transform;
            BG.bgUpdate3 = Prefabs.Sprite(bg.transform, "BGUpdate3", new Vector3(0f, 60f, 5f)).transform;
            Prefabs.Sprite(bg.transform, "Ground", new Vector3(0f, -14f, 5f));

            // Clouds drift left with the camera's height and wrap around.
            GameObject clouds = Prefabs.Child(Camera.transform, "Clouds", new Vector3(0f, 0f, 15f));
            CloudController cloudController = clouds.AddComponent<CloudController>();
            cloudController.clouds = new Cloud[3];
            float[] heights = { 12f, 7f, 2f };
            float[] speeds = { 0.6f, 1f, 0.8f };
            for (int i = 0; i < 3; i++)
            {
                SpriteRenderer cloud = Prefabs.Sprite(clouds.transform, "Cloud" + (i + 1), new Vector3(-6f + 6f * i, heights[i], 0f));
                cloudController.clouds[i] = new Cloud { cloud = cloud.transform, speed = speeds[i] };
            }
            Prefabs.SetPrivate(cloudController, "speed", 1f);

            GameObject stars = Prefabs.Child(Camera.transform, "Stars", new Vector3(0f, 0f, 15f));
            StarController starController = stars.AddComponent<StarController>();
            starController.stars = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                starController.stars[i] = Prefabs.Sprite(stars.transform, "Star" + (i + 1), new Vector3(-5f + 5f * i, 14f - i, 0f)).transform;
            }
        }

        static void BuildManager()
        {
            GameObject go = new GameObject("Manager");
            Manager = go.AddComponent<Manager>();
            Manager.amountSkin = BootScene.Skins != null ? BootScene.Skins.Length : 0;
            Manager.bg = BG.bgFollowCam.GetComponent<SpriteRenderer>();
            Manager.colorBg = new Color[]
            {
                new Color(0.55f, 0.78f, 0.95f, 1f),
                new Color(0.98f, 0.80f, 0.60f, 1f),
                new Color(0.70f, 0.90f, 0.75f, 1f),
                new Color(0.80f, 0.72f, 0.92f, 1f),
            };
            // Enemy slots: heights above the camera's centre; the player stands diffYFromCam below it.
            Manager.posYSpawn = new float[] { -3f, 0f, 3f, 6f };
            Manager.diffYFromCam = 5f;
            // Distance in from the screen edge (the half width is 9 units).
            Manager.minXSpawn = 2f;
            Manager.maxXSpawn = 3.5f;
            Manager.maxAngleFire = 80f;
            Manager.startExpEnough = 8f;
            Manager.startHp = 6f;

            Manager.poolTF = new GameObject("Pool").transform;
            Manager.characterTF = new GameObject("Characters").transform;
            Manager.audioGold = Prefabs.Child(go.transform, "AudioGold", Vector3.zero).AddComponent<AudioSource>();

            // The tutorial round leaves the player and its creep where the prefabs stand.
            GameObject playerBar = Prefabs.HealthBar("PlayerHealthBar", new Color(0.3f, 0.9f, 0.3f, 1f));
            GameObject enemyBar = Prefabs.HealthBar("EnemyHealthBar", new Color(0.9f, 0.25f, 0.2f, 1f));
            GameObject damageTxt = Prefabs.FloatingText("DamageTxt", "", true);
            GameObject headShotTxt = Prefabs.FloatingText("HeadShotTxt", "Headshot!", false);
            float width = CameraSize * 720f / 1280f;
            Manager.playerPrefab = Prefabs.StickMan("Player", TypeStickMan.Player,
                new Vector3(-width + 2.5f, -Manager.diffYFromCam, 0f), playerBar, null, null);
            Manager.creepPrefab = Prefabs.StickMan("Creep", TypeStickMan.Creep,
                new Vector3(width - 2.5f, Manager.posYSpawn[1], 0f), enemyBar, damageTxt, headShotTxt);
            Manager.bossPrefab = Prefabs.StickMan("Boss", TypeStickMan.Boss, Vector3.zero, null, damageTxt, headShotTxt);
            Manager.prefabCoinEffect = Prefabs.Coin();
            Manager.hintFire = Prefabs.HintDot();
        }

        static void BuildServices()
        {
            GameObject sound = new GameObject("SoundAndAudioManager");
            sound.AddComponent<AudioSource>();
            SoundManager = sound.AddComponent<SoundAndAudioManager>();
            SoundManager.otherSource = Prefabs.Child(sound.transform, "OtherSource", Vector3.zero).AddComponent<AudioSource>();
            SoundAndAudioManager s = SoundManager;
            s.bg = Clip("bg", 80f);
            s.bg1 = Clip("bg1", 80f);
            s.bg2 = Clip("bg2", 80f);
            s.headshot = Clip("headshot", 0.5f);
            s.trungnguoi = Clip("trungnguoi", 0.3f);
            s.trungGo = Clip("trungGo", 0.3f);
            s.dead = Clip("dead", 0.6f);
            s.arrowExplosion = Clip("arrowExplosion", 0.8f);
            s.fire = Clip("fire", 0.3f);
            s.getNewWeapon = Clip("getNewWeapon", 1f);
            s.coinAdd = Clip("coinAdd", 0.3f);
            s.spin = Clip("spin", 0.2f);
            s.ice = Clip("ice", 0.5f);
            s.attackShield = Clip("attackShield", 0.3f);
            s.useShield = Clip("useShield", 0.5f);
            s.heal = Clip("heal", 0.5f);
            s.clickButton = Clip("clickButton", 0.1f);
            s.openBox = Clip("openBox", 0.6f);
            s.scroll = Clip("scroll", 0.2f);
            s.blackListComplete = Clip("blackListComplete", 1.5f);
            s.endGameWin = Clip("endGameWin", 2f);
            s.endGameLose = Clip("endGameLose", 2f);
            s.upgrade = Clip("upgrade", 0.6f);
            s.keoCung = Clip("keoCung", 0.4f);
            s.fireGrowBig = Clip("fireGrowBig", 1f);
            s.fireGrowSmall = Clip("fireGrowSmall", 1f);
            s.rainArrow = Clip("rainArrow", 0.3f);
            s.xuyenGiap = Clip("xuyenGiap", 0.4f);

            UpgradeManager = new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
            Store = new GameObject("IAPController").AddComponent<IAPController>();
            Bridge = new GameObject("BridgeController").AddComponent<BridgeController>();
            Bridge.iapController = Store;
            // Its four image holders sit on the revive, lose, win and setting panels (UiScene fills them).
            CrossPromotion = new GameObject("CrossPromotionManager").AddComponent<CrossPromotionManager>();
            ConfigController config = new GameObject("ConfigController").AddComponent<ConfigController>();
            config.config = new GameConfig { admob = new Admob() };
        }

        static void BuildDecorations()
        {
            GameObject decor = new GameObject("Decor");

            // A barrier that swings up and down around the camera's height (no collider: it stops nothing).
            GameObject barrier = Prefabs.Child(decor.transform, "Barrier", new Vector3(0f, 0f, 1f));
            barrier.AddComponent<SpriteRenderer>();
            BarrierController barrierController = barrier.AddComponent<BarrierController>();
            Prefabs.SetPrivate(barrierController, "speedMove", 2f);
            Prefabs.SetPrivate(barrierController, "maxMoveDistance", 4f);
            Prefabs.SetPrivate(barrierController, "speedRotate", 90f);

            // A figure on the ground below the first floor that turns its bow toward the finger.
            GameObject dummy = Prefabs.Child(decor.transform, "TargetArcher", new Vector3(0f, -12f, 1f));
            SkeletonAnimation skeleton = dummy.AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = Prefabs.StickManSkeleton();
            SkeletonAnimController anim = dummy.AddComponent<SkeletonAnimController>();
            anim.skeletonAnimation = skeleton;
            CharacterTargetController target = dummy.AddComponent<CharacterTargetController>();
            target.skeletonAnimation = skeleton;
            target.boneName = "target";
            GameObject head = Prefabs.Child(dummy.transform, "Head", new Vector3(0f, 1.7f, 0f));

            // The crown rides above that figure's head.
            GameObject crown = Prefabs.Child(decor.transform, "Crown", Vector3.zero);
            crown.AddComponent<SpriteRenderer>();
            crown.AddComponent<CrownController>().target = head.transform;

            // ShakeCamera damps its own rig back to (0, 0); it is kept off the game camera.
            GameObject shake = Prefabs.Child(decor.transform, "ShakeCamera", Vector3.zero);
            ShakeCamera shakeCamera = shake.AddComponent<ShakeCamera>();
            shakeCamera.cam = Prefabs.Child(shake.transform, "ShakeRig", new Vector3(0f, 0f, -10f)).transform;
            shakeCamera.smoothTimeX = 0.1f;
            shakeCamera.smoothTimeY = 0.1f;
        }

        static AudioClip Clip(string name, float length)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = length;
            return clip;
        }
    }
}
