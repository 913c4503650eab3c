using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The prefabs of the two scenes, built in code: the stick men (player, creep, boss), a bow, an arrow and
    /// sometimes a helmet per skin, health bars, coin, hint dot, floating texts and particle effects. Missing art
    /// is blank: sprite renderers without sprites.
    /// </summary>
    public static class Prefabs
    {
        // Shooter ids: an arrow never hits the stick man whose id it carries (the arrow-rain uses 0, the player's).
        public const int PlayerId = 0;
        public const int CreepId = 1;
        public const int BossId = 2;

        // Aim and flight (BowController): launch speed = drag length (at most maxForce world units) * ratioPerForce.
        public const float RatioPerForce = 5f;
        public const float MaxForce = 7f;

        /// <summary>
        /// The stick figure's animations. The code reads three by index: 8 (end_jump: the wait after landing),
        /// 16 (jump: the boss's entry jump) and 21 (start_jump: the player's jump, minus 0.1 s).
        /// </summary>
        public static SkeletonDataAsset StickManSkeleton()
        {
            return new SkeletonDataAsset(
                new Spine.Animation("attack", 0.5f),         // 0
                new Spine.Animation("attack_idle", 1f),      // 1
                new Spine.Animation("cold_embrace", 0.6f),   // 2
                new Spine.Animation("dance", 1.2f),          // 3
                new Spine.Animation("dance2", 1.2f),         // 4
                new Spine.Animation("dance3", 1.2f),         // 5
                new Spine.Animation("die", 0.8f),            // 6
                new Spine.Animation("die2", 0.8f),           // 7
                new Spine.Animation("end_jump", 0.3f),       // 8
                new Spine.Animation("health_upgrade", 1f),   // 9
                new Spine.Animation("hit", 0.3f),            // 10
                new Spine.Animation("idle", 1.5f),           // 11
                new Spine.Animation("idle2", 1.5f),          // 12
                new Spine.Animation("jump_idle", 0.5f),      // 13
                new Spine.Animation("lose", 1.5f),           // 14
                new Spine.Animation("power_upgrade", 1f),    // 15
                new Spine.Animation("jump", 0.5f),           // 16: as long as Manager.OnBossEndAppear waits
                new Spine.Animation("skins", 0.5f),          // 17
                new Spine.Animation("stun", 1f),             // 18
                new Spine.Animation("walk", 1f),             // 19
                new Spine.Animation("win", 1.5f),            // 20
                new Spine.Animation("start_jump", 0.7f));    // 21
        }

        // ---------- small builders ----------

        public static GameObject Child(Transform parent, string name, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = localPosition;
            return go;
        }

        public static SpriteRenderer Sprite(Transform parent, string name, Vector3 localPosition)
        {
            GameObject go = Child(parent, name, localPosition);
            return go.AddComponent<SpriteRenderer>();
        }

        public static ParticleSystem Particles(Transform parent, string name, Vector3 localPosition, bool active)
        {
            GameObject go = Child(parent, name, localPosition);
            ParticleSystem ps = go.AddComponent<ParticleSystem>();
            go.SetActive(active);
            return ps;
        }

        static T Trigger<T>(GameObject go) where T : Collider2D
        {
            T c = go.AddComponent<T>();
            c.isTrigger = true;
            return c;
        }

        /// <summary>A particle effect prefab (root holds the ParticleSystem).</summary>
        public static GameObject Effect(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<ParticleSystem>();
            Engine.MakePrefab(go);
            return go;
        }

        public static int StickManLayer { get { return LayerMask.NameToLayer("StickMan"); } }
        public static int ArrowLayer { get { return LayerMask.NameToLayer("Arrow"); } }

        // ---------- stick men ----------

        /// <summary>
        /// A stick man: root, child 0 the figure with its controller and parts, child 1 its platform (Ground).
        /// The figure's origin is its feet (CameraFollower frames the player diffYFromCam above them), 5.4 units
        /// tall: enemies aim 4 above a player's origin (EnemyController), the upper body; the arrow rain aims at
        /// an enemy's origin, its groups 1.5 apart reaching the body from the feet up.
        /// The root's position is where the tutorial round places it (the code positions it otherwise).
        /// </summary>
        public static GameObject StickMan(string name, TypeStickMan type, Vector3 rootPosition, GameObject healthBar,
            GameObject damageTxt, GameObject headShotTxt)
        {
            GameObject root = new GameObject(name);
            root.transform.position = rootPosition;

            GameObject figure = Child(root.transform, "StickMan", Vector3.zero);
            StickManController controller;
            JumpPerformer jump = null;
            if (type == TypeStickMan.Player)
            {
                PlayerController player = figure.AddComponent<PlayerController>();
                player.prefabHealthBar = healthBar;
                player.prefabProgressArrow = null;
                SetPrivate(player, "speedMoveDest", 20f);
                controller = player;
            }
            else if (type == TypeStickMan.Creep)
            {
                CreepController creep = figure.AddComponent<CreepController>();
                creep.prefabHealthBar = healthBar;
                controller = creep;
            }
            else
            {
                controller = figure.AddComponent<BossController>();
            }
            SkeletonAnimController anim = figure.AddComponent<SkeletonAnimController>();
            SkeletonAnimation skeleton = figure.AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = StickManSkeleton();
            anim.skeletonAnimation = skeleton;
            anim.stickMan = controller;
            figure.AddComponent<SkeletonRagdoll2D>();
            figure.AddComponent<AudioSource>();
            if (type != TypeStickMan.Creep)
            {
                jump = figure.AddComponent<JumpPerformer>();
            }
            if (type == TypeStickMan.Player)
            {
                figure.AddComponent<StickManJump>();
            }

            EnemyController enemy = controller as EnemyController;
            if (enemy != null)
            {
                enemy.prefabDamageGotTxt = damageTxt;
                enemy.prefabHeadShotTxt = headShotTxt;
                // Degrees per second the aim turns, and force units per second the draw builds.
                enemy.accelAngle = 150f;
                enemy.accelForce = 12f;
            }
            BossController boss = controller as BossController;
            if (boss != null)
            {
                boss.jumpPerformer = jump;
            }

            controller.boneName = "target";
            controller.typeStickMan = type;
            controller.ID = type == TypeStickMan.Player ? PlayerId : type == TypeStickMan.Creep ? CreepId : BossId;
            controller.directionFire = type == TypeStickMan.Player ? DirectionFire.Right : DirectionFire.Left;
            controller.speed = 2f;
            controller.maxMoveDistance = 3f;
            controller.hp = type == TypeStickMan.Player ? 6f : 3f;
            controller.damage = 1f;
            SetPrivate(controller, "maxAngle", 80f);
            SetPrivate(controller, "maxForce", MaxForce);
            SetPrivate(controller, "ratioPerForce", RatioPerForce);
            SetPrivate(controller, "diffYToTrippleArrow", 0.35f);
            SetPrivate(controller, "diffAngleToTrippleArrow", 3f);

            // Aim rig: the centre turns to the aim angle around the chest; the bow and the nocked arrow ride on it.
            Transform t = figure.transform;
            controller.chest = Child(t, "chest", new Vector3(0f, 3.4f, 0f)).transform;
            controller.centre = Child(t, "centre", new Vector3(0f, 3.4f, 0f)).transform;
            controller.torso_target = Child(controller.centre, "torso_target", new Vector3(1f, 0f, 0f)).transform;
            controller.bowParent = Child(controller.centre, "bowParent", new Vector3(0.6f, 0f, 0f)).transform;
            controller.arrowParent = Child(controller.centre, "arrowParent", new Vector3(0.6f, 0f, 0f)).transform;
            controller.headParent = Child(t, "headParent", new Vector3(0f, 4.85f, 0f)).transform;

            // Hit boxes: the body and the head (a head hit is a headshot).
            GameObject body = Child(t, "Body", new Vector3(0f, 2.15f, 0f));
            body.tag = "StickMan";
            body.layer = StickManLayer;
            Trigger<BoxCollider2D>(body).size = new Vector2(1f, 4.3f);
            body.AddComponent<BodyPart>().stickMan = controller;
            GameObject head = Child(t, "Head", new Vector3(0f, 4.85f, 0f));
            head.tag = "StickMan";
            head.layer = StickManLayer;
            Trigger<CircleCollider2D>(head).radius = 0.55f;
            head.AddComponent<BodyPart>().stickMan = controller;

            // Effects.
            GameObject freeze = Child(t, "EffectFreeze", new Vector3(0f, 2.2f, 0f));
            freeze.AddComponent<SpriteRenderer>();
            freeze.SetActive(false);
            controller.effectFreeze = freeze;
            GameObject bind = Child(t, "EffectBind", new Vector3(0f, 2.2f, 0f));
            bind.AddComponent<SpriteRenderer>();
            bind.SetActive(false);
            controller.effectBind = bind;
            controller.effectSmallFire = Particles(t, "EffectSmallFire", new Vector3(0f, 2.2f, 0f), false);
            controller.effectDeadFire = Particles(t, "EffectDeadFire", new Vector3(0f, 2.2f, 0f), false);
            controller.effectHeal = Particles(t, "EffectHeal", new Vector3(0f, 2.2f, 0f), false);
            controller.effectStun = Particles(t, "EffectStun", new Vector3(0f, 5.6f, 0f), false);
            GameObject shield = Child(t, "EffectShield", new Vector3(0f, 2.7f, 0f));
            shield.tag = "Shield";
            shield.layer = StickManLayer;
            Trigger<CircleCollider2D>(shield).radius = 2.9f;
            shield.AddComponent<BodyPart>().stickMan = controller;
            Particles(shield.transform, "Spark", Vector3.zero, true);
            shield.SetActive(false);
            controller.effectShield = shield;

            // Child 1: the platform the figure stands on.
            GameObject platform = Child(root.transform, "Platform", new Vector3(0f, -0.25f, 0f));
            platform.tag = "Ground";
            Trigger<BoxCollider2D>(platform).size = new Vector2(2.2f, 0.5f);
            platform.AddComponent<SpriteRenderer>();
            controller.platform = platform.transform;

            Engine.MakePrefab(root);
            return root;
        }

        /// <summary>The floating health bar: child 0 is the fill sprite the stick man drains.</summary>
        public static GameObject HealthBar(string name, Color color)
        {
            GameObject root = new GameObject(name);
            HealthBarController bar = root.AddComponent<HealthBarController>();
            SetPrivate(bar, "diff", 1.6f);
            GameObject fill = Child(root.transform, "Fill", Vector3.zero);
            UISprite sprite = fill.AddComponent<UISprite>();
            sprite.spriteName = "health_fill";
            sprite.color = color;
            sprite.fillAmount = 1f;
            Engine.MakePrefab(root);
            return root;
        }

        /// <summary>
        /// A floating text spawned under UIManager.poolUI: the damage number (carried off by its Rigidbody2D) or
        /// the headshot text (popped up), both run by TweenUI.
        /// </summary>
        public static GameObject FloatingText(string name, string text, bool withBody)
        {
            GameObject root = new GameObject(name);
            UILabel label = root.AddComponent<UILabel>();
            label.text = text;
            if (withBody)
            {
                Rigidbody2D body = root.AddComponent<Rigidbody2D>();
                body.gravityScale = 0f;
            }
            root.AddComponent<TweenUI>();
            Engine.MakePrefab(root);
            return root;
        }

        // ---------- bows, arrows, helmets ----------

        public static GameObject Arrow(string name)
        {
            GameObject root = new GameObject(name);
            root.tag = "Arrow";
            root.layer = ArrowLayer;
            // Child 0: the arrow's picture, pointing left (the code mirrors it by scale).
            Sprite(root.transform, "Sprite", Vector3.zero);
            ArrowController arrow = root.AddComponent<ArrowController>();
            Rigidbody2D body = root.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            body.gravityScale = 1f;
            body.simulated = false;
            // The tip: the arrow points left in its own space, so the tip is at -x.
            BoxCollider2D tip = Trigger<BoxCollider2D>(root);
            tip.size = new Vector2(0.5f, 0.2f);
            tip.offset = new Vector2(-0.45f, 0f);
            root.AddComponent<AudioSource>();
            arrow.trailRenderer = root.AddComponent<TrailRenderer>();
            GameObject fire = Child(root.transform, "FireArrow", Vector3.zero);
            fire.AddComponent<ParticleSystem>();
            fire.SetActive(false);
            arrow.effectFireArrow = fire;
            GameObject ice = Child(root.transform, "IceArrow", Vector3.zero);
            ice.AddComponent<SpriteRenderer>();
            ice.SetActive(false);
            arrow.effectIce = ice;
            arrow.effectPierce = Particles(root.transform, "Pierce", Vector3.zero, false);
            SetPrivate(arrow, "timeReset", 1.5f);
            arrow.layerPlayerAndArrow = 1 << StickManLayer;
            Engine.MakePrefab(root);
            return root;
        }

        public static GameObject Bow(string name, GameObject arrow, float damage)
        {
            GameObject root = new GameObject(name);
            Sprite(root.transform, "Sprite", Vector3.zero);
            BowController bow = root.AddComponent<BowController>();
            Rigidbody2D body = root.AddComponent<Rigidbody2D>();
            // Only a dead archer's dropped bow falls (BowController.ReleaseBow switches it on).
            body.simulated = false;
            root.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 1.2f);
            bow.Arrow = arrow;
            bow.damage = damage;
            bow.ratioPerForce = RatioPerForce;
            bow.maxForce = MaxForce;
            bow.range = 5;
            SetPrivate(bow, "diffYToTrippleArrow", 0.35f);
            SetPrivate(bow, "diffAngleToTrippleArrow", 3f);
            bow.timeFire = 2f;
            bow.timeFreeze = 2f;
            bow.damageFire = damage;
            bow.damageFreeze = damage;
            Engine.MakePrefab(root);
            return root;
        }

        public static GameObject Helmet(string name, int countBlockArrow)
        {
            GameObject root = new GameObject(name);
            root.tag = "Helmet";
            Sprite(root.transform, "Sprite", Vector3.zero);
            HelmetController helmet = root.AddComponent<HelmetController>();
            helmet.countBlockArrow = countBlockArrow;
            helmet.crashFx = Particles(root.transform, "Crash", Vector3.zero, true);
            Rigidbody2D body = root.AddComponent<Rigidbody2D>();
            // Held on the head until the code frees it (constraints None) when it is knocked off.
            body.constraints = RigidbodyConstraints2D.FreezeAll;
            Trigger<CircleCollider2D>(root).radius = 0.55f;
            Engine.MakePrefab(root);
            return root;
        }

        public static GameObject Icon(string name)
        {
            GameObject root = new GameObject(name);
            root.AddComponent<UISprite>().spriteName = name;
            Engine.MakePrefab(root);
            return root;
        }

        // ---------- round pieces ----------

        /// <summary>A coin that pops out of a killed enemy and then flies to the gold counter.</summary>
        public static GameObject Coin()
        {
            GameObject root = new GameObject("Coin");
            root.AddComponent<SpriteRenderer>();
            // Light and floaty: the kill's push (a force of about 100-140 up) pops it a few units up and it settles
            // back near the kill before it homes in (a pooled coin keeps its velocity, so a heavy fall would grow).
            Rigidbody2D body = root.AddComponent<Rigidbody2D>();
            body.mass = 0.5f;
            body.gravityScale = 0.3f;
            TweenScale scale = root.AddComponent<TweenScale>();
            scale.from = Vector3.one;
            scale.to = Vector3.one * 1.5f;
            scale.duration = 0.25f;
            scale.enabled = false;
            CoinEffect coin = root.AddComponent<CoinEffect>();
            coin.minSpeed = 20f;
            coin.maxSpeed = 30f;
            Engine.MakePrefab(root);
            return root;
        }

        /// <summary>A dot of the aim hint (found by its tag HintFire; child 0 is the dot the bow scales and tints).</summary>
        public static GameObject HintDot()
        {
            GameObject root = new GameObject("HintDot");
            root.tag = "HintFire";
            Sprite(root.transform, "Dot", Vector3.zero);
            Engine.MakePrefab(root);
            return root;
        }

        // ---------- helpers ----------

        /// <summary>Sets a [SerializeField] private field, as the Inspector does.</summary>
        public static void SetPrivate(object target, string field, object value)
        {
            System.Type type = target.GetType();
            while (type != null)
            {
                System.Reflection.FieldInfo info = type.GetField(field,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
                type = type.BaseType;
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }
    }
}
