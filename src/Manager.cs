/*
 * Runs one round of a stickman archery game: OnStartGame resets round state, scales enemy and boss
 * stats by GameController level, decides once whether characters move, and spawns the player and
 * enemies under characterTF. Every spawned prefab keeps its character at child 0, where the spawn
 * methods wire a bow (and sometimes a helmet) to the StickManController and set its facing.
 * listIdPosEnemy records the vertical slots (indices into posYSpawn) already in use, so later
 * spawns pick a free one. OnResumeGame spawns either the boss, once exp reaches expEnough, or
 * another creep wave; the boss entrance runs through two chained coroutines. OnWinGame and
 * OnLoseGame stop those coroutines, destroy every child of characterTF, update PlayerPrefs
 * counters and hand off to the UI and the interstitial ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeTix.Bridge;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first Manager to wake; every other class reaches this one through it.
    /// </summary>
    public static Manager instance = null;
    public int amountSkin;
    public SpriteRenderer bg;
    /// <summary>
    /// Vertical offsets added to the camera's y, indexed by slot id; the spawn code indexes slots 0
    /// to 3, so it needs at least four entries.
    /// </summary>
    public float[] posYSpawn;
    /// <summary>
    /// Screen-edge coordinates in world units, taken once in Start; the spawn code treats +width
    /// and -width as the right and left edges, which matches while the camera x is 0, as
    /// OnStartGame sets it.
    /// </summary>
    [HideInInspector] public float width;
    [HideInInspector] public float height;
    public Color[] colorBg;
    /// <summary>
    /// Slot ids taken this round; cleared in OnStartGame and grown by every placed spawn, so free
    /// slots shrink as enemies appear.
    /// </summary>
    public List<int> listIdPosEnemy = new List<int>();
    [SerializeField] [Header("Prefab")] public GameObject creepPrefab;

    [HideInInspector] public bool isEndGame;
    [HideInInspector] public bool isRevive;
    [HideInInspector] public bool isPause;
    [HideInInspector] public bool isSpawnBoss;

    /// <summary>
    /// Chosen once per round in OnStartGame and copied to each stickman spawned; while true, the
    /// extra creeps per wave are not spawned.
    /// </summary>
    [HideInInspector]
    public bool isMove;

    public GameObject bossPrefab;

    /// <summary>
    /// These three counters are zeroed in OnStartGame; countGoldBonus is set to 300 + 30 * level on
    /// a win.
    /// </summary>
    public int countKill;
    public int countHeadshot;
    public int countGoldBonus;

    public float startExpEnough;
    public float startHp;
    /// <summary>
    /// Inset range from the screen edge: posX = width - Random.Range(min, max), so with width 5,
    /// min 1 and max 2 an enemy lands between x 3 and 4.
    /// </summary>
    public float minXSpawn;
    public float maxXSpawn;
    /// <summary>
    /// The player's y is the camera y minus this value.
    /// </summary>
    public float diffYFromCam;

    /// <summary>
    /// Parent of every spawned character; both end-of-round methods destroy all of its children.
    /// </summary>
    public Transform poolTF;
    public Transform characterTF;
    [HideInInspector] public PlayerController player;
    /// <summary>
    /// Holds only the creep made by SpawnStickManEnemy; RespawnStickManEnemy does not update it.
    /// </summary>
    public CreepController creep;

    public GameObject playerPrefab;

    public GameObject prefabCoinEffect;
    public GameObject hintFire;

    /// <summary>
    /// Side the player faces; OnStartGame resets it to Right before SpawnStickManPlayer reads it.
    /// </summary>
    public DirectionFire curDirOfPlayer;

    public float hpEnemy;
    public float hpBoss;
    public float damageBoss;
    public float damageEnemy;
    public Vector3 posEnemy;
    /// <summary>
    /// Experience threshold that makes OnResumeGame spawn the boss instead of another wave.
    /// </summary>
    public float expEnough;
    public float maxAngleFire;

    public AudioSource audioGold;

    /// <summary>
    /// A later Manager finds instance already set and leaves it pointing at the first one.
    /// </summary>
    private void Awake()
    {
        // instance initialized if equal null
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Projecting the screen's right edge and top edge gives the visible half-width and
        // half-height when the camera is centred on x 0 and y 0.
        width = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        height = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
        posEnemy = new Vector3();
    }

    /// <summary>
    /// Spawn Enemy while the game starts
    /// </summary>
    public int SpawnStickManEnemy()
    {
        // The prefab's child 0 carries CreepController and StickManController; each lookup below
        // goes through it.
        GameObject enemy = Instantiate(creepPrefab, characterTF);
        // The int overload excludes its upper bound, so rdPos is a slot from 0 to 3.
        int rdPos = UnityEngine.Random.Range(0, 4);
        // With the tutorial flag at 0 the prefab keeps its own position, idPostion is not set and
        // the slot is not recorded, though rdPos is still returned.
        if (GameController.instance.isPlayTutorial != 0)
        {
            float posX = width - UnityEngine.Random.Range(minXSpawn, maxXSpawn);
            float posY = UnityEngine.Random.Range(0f, 10f);
            // Adding the camera y keeps slots relative to the current view rather than the world
            // origin.
            posY = posYSpawn[rdPos] + Camera.main.transform.position.y;
            enemy.transform.GetChild(0).GetComponent<CreepController>().idPostion = rdPos;
            enemy.transform.position = new Vector3(posX, posY, 0);
            // Recording the slot keeps RespawnStickManEnemy and the boss spawn from reusing it.
            listIdPosEnemy.Add(rdPos);
        }

        enemy.transform.GetChild(0).GetComponent<CreepController>().OnStart(damageEnemy, hpEnemy);

        // This first enemy always stands on the right, so it is flipped and fires left toward the
        // player.
        enemy.transform.GetChild(0).GetComponent<CreepController>().skeletonAnimController.skeletonAnimation.Skeleton
            .FlipX = true;
        enemy.transform.GetChild(0).GetComponent<StickManController>().directionFire = DirectionFire.Left;

        // The bow comes from skins[0] through the pool Spawn call, is reset to the parent's
        // origin, then linked both ways to the stickman before OnStart gives it the enemy damage.
        GameObject bow = GameController.instance.skins[0].bow.Spawn(enemy.transform.GetChild(0)
            .GetComponent<StickManController>().bowParent);
        bow.GetComponent<BowController>().OnPreStart();
        bow.transform.localPosition = Vector3.zero;

        bow.GetComponent<BowController>().stickMan =
            enemy.transform.GetChild(0).GetComponent<StickManController>();
        enemy.transform.GetChild(0).GetComponent<StickManController>().bow =
            bow.GetComponent<BowController>();
        bow.GetComponent<BowController>().OnStart(damageEnemy);

        if (isMove)
        {
            // With movement on, the prefab's second child is moved under the character so it
            // follows it.
            enemy.transform.GetChild(1).parent = enemy.transform.GetChild(0);
        }

        enemy.transform.GetChild(0).GetComponent<CreepController>().SpawnHealthBar();
        // The platform is reparented under the character, so it travels with it.
        enemy.transform.GetChild(0).GetComponent<StickManController>().platform.parent = enemy.transform.GetChild(0);
        enemy.transform.GetChild(0).GetComponent<StickManController>().isMove = isMove;
        creep = enemy.transform.GetChild(0).GetComponent<CreepController>();

        return rdPos;
    }

    /// <summary>
    /// Builds the free slots as 0 to 3 minus listIdPosEnemy; e.g. taken {2, 0} leaves {1, 3}. At
    /// least one slot must be free: with all four taken, temp is empty and temp[0] throws.
    /// </summary>
    public void RespawnStickManEnemy(DirectionFire directionPlayerFire)
    {
        // set posY spawn respawn stickman
        List<int> temp = new List<int>();
        for (int k = 0; k < 4; k++)
        {
            temp.Add(k);
        }

        for (int k = 0; k < listIdPosEnemy.Count; k++)
        {
            // Remove drops only the first match and ignores ids not present, so repeated ids do no
            // harm.
            temp.Remove(listIdPosEnemy[k]);
        }

        // The enemy goes on the side the player is firing toward: width 5 and inset 1.5 give x 3.5
        // for Right and -3.5 for Left.
        float posX = width - UnityEngine.Random.Range(minXSpawn, maxXSpawn);
        if (directionPlayerFire == DirectionFire.Left)
        {
            posX = -posX;
        }

        int rdMissId = UnityEngine.Random.Range(0, temp.Count);

        // The chosen slot is recorded before spawning, so the next respawn in the same wave picks
        // another.
        listIdPosEnemy.Add(temp[rdMissId]);

        // newest enemy spawn current camera position + posYSpawn[newest element in List]
        float posY = posYSpawn[temp[rdMissId]] + Camera.main.transform.position.y;

        GameObject enemy = Instantiate(creepPrefab, characterTF);

        enemy.transform.GetChild(0).GetComponent<CreepController>().OnStart(damageEnemy, hpEnemy);
        enemy.transform.GetChild(0).GetComponent<CreepController>().idPostion = temp[rdMissId];


        GameObject bow = GameController.instance.skins[0].bow.Spawn(enemy.transform.GetChild(0)
            .GetComponent<StickManController>().bowParent);
        bow.GetComponent<BowController>().OnPreStart();
        bow.transform.localPosition = Vector3.zero;

        bow.GetComponent<BowController>().stickMan =
            enemy.transform.GetChild(0).GetComponent<StickManController>();
        enemy.transform.GetChild(0).GetComponent<StickManController>().bow =
            bow.GetComponent<BowController>();
        bow.GetComponent<BowController>().OnStart(damageEnemy);

        enemy.transform.position = new Vector3(posX, posY, 0);

        // Facing is opposite the player's fire direction: an enemy placed on the left (player
        // firing Left) is unflipped and fires Right.
        if (directionPlayerFire == DirectionFire.Left)
        {
            enemy.transform.GetChild(0).GetComponent<CreepController>().skeletonAnimController.skeletonAnimation
                .Skeleton.FlipX = false;
            enemy.transform.GetChild(0).GetComponent<StickManController>().directionFire = DirectionFire.Right;
        }
        else
        {
            enemy.transform.GetChild(0).GetComponent<CreepController>().skeletonAnimController.skeletonAnimation
                .Skeleton.FlipX = true;
            enemy.transform.GetChild(0).GetComponent<StickManController>().directionFire = DirectionFire.Left;
        }

        enemy.transform.GetChild(0).GetComponent<CreepController>().SpawnHealthBar();
        enemy.transform.GetChild(0).GetComponent<StickManController>().platform.parent = enemy.transform.GetChild(0);

        enemy.transform.GetChild(0).GetComponent<StickManController>().isMove = isMove;
    }

    public void SpawnStickManBoss(DirectionFire directionFire)
    {
        // Returns at once; the boss appears after the coroutine's one-second wait.
        StartCoroutine(CoroutineSpawnBoss(directionFire));
    }

    public IEnumerator CoroutineSpawnBoss(DirectionFire directionFire)
    {
        // WaitForSeconds uses scaled time, so a zero time scale holds the boss back.
        yield return new WaitForSeconds(1f);
        List<int> temp = new List<int>();
        // The boss may only take slots 0 to 2; slot 3 entries are skipped since they are not
        // candidates. E.g. taken {0, 3, 1} leaves {2}; with 0, 1 and 2 all taken, temp is empty
        // and temp[rdPosY] throws.
        for (int k = 0; k < 3; k++)
        {
            temp.Add(k);
        }

        for (int j = 0; j < listIdPosEnemy.Count; j++)
        {
            if (listIdPosEnemy[j] != 3)
                temp.Remove(listIdPosEnemy[j]);
        }


        float posX = width - UnityEngine.Random.Range(minXSpawn, maxXSpawn);
        if (directionFire == DirectionFire.Left)
        {
            posX = -posX;
        }

        int rdPosY = UnityEngine.Random.Range(0, temp.Count);

        float posY = posYSpawn[temp[rdPosY]] + Camera.main.transform.position.y;
        listIdPosEnemy.Add(temp[rdPosY]);

        GameObject obj = Instantiate(bossPrefab, characterTF);

        obj.transform.GetChild(0).GetComponent<BossController>().OnStart(damageBoss, hpBoss);
        obj.transform.GetChild(0).GetComponent<BossController>().idPostion = temp[rdPosY];
        // The boss skin is skins[blackLists[level - startLv]]: level 12 with startLv 10 reads
        // blackLists[2], so level must be at least startLv and the offset within blackLists.
        obj.transform.GetChild(0).GetComponent<SkeletonAnimController>().SetSkinAndWeapon(GameController.instance
            .skins[GameController.instance.blackLists[(GameController.instance.level -
                GameController.instance.startLv)]].idAnim);
        // The helmet is optional per skin; when present it is zeroed under headParent and linked
        // both ways to the stickman.
        if (GameController.instance.skins[GameController.instance.blackLists[(GameController.instance.level -
                GameController.instance.startLv)]].helmet != null)
        {
            GameObject helmet =
                Instantiate(
                    GameController.instance.skins[GameController.instance.blackLists[(GameController.instance.level -
                        GameController.instance.startLv)]].helmet,
                    obj.transform.GetChild(0).GetComponent<StickManController>().headParent);
            helmet.transform.localPosition = Vector3.zero;
            helmet.transform.localRotation = Quaternion.identity;
            obj.transform.GetChild(0).GetComponent<StickManController>().helmet = helmet;

            helmet.GetComponent<HelmetController>().stickMan =
                obj.transform.GetChild(0).GetComponent<StickManController>();
        }

        // The boss bow is instantiated directly rather than taken from the pool like creep bows.
        GameObject bow =
            Instantiate(
                GameController.instance.skins[GameController.instance.blackLists[(GameController.instance.level -
                    GameController.instance.startLv)]].bow,
                obj.transform.GetChild(0).GetComponent<StickManController>().bowParent);
        bow.transform.localPosition = Vector3.zero;

        bow.GetComponent<BowController>().stickMan =
            obj.transform.GetChild(0).GetComponent<StickManController>();
        obj.transform.GetChild(0).GetComponent<StickManController>().bow =
            bow.GetComponent<BowController>();
        // isJump stays true through the entrance and is cleared in OnBossEndAppear.
        obj.transform.GetChild(0).GetComponent<BossController>().isJump = true;
        bow.GetComponent<BowController>().OnStart(damageBoss);

        // The root sits at the final spot, and posEnemy keeps a copy of it.
        obj.transform.position = new Vector3(posX, posY, 0);
        posEnemy = new Vector3(posX, posY, 0);

        // The body starts a further width beyond the root on the side away from the player, faced
        // toward the player; Jump runs only after offset and facing are set.
        if (directionFire == DirectionFire.Right)
        {
            obj.transform.GetChild(0).GetComponent<StickManController>()
                .directionFire = DirectionFire.Left;

            obj.transform.GetChild(0).GetComponent<BossController>().skeletonAnimController
                .skeletonAnimation.Skeleton
                .FlipX = true;

            obj.transform.GetChild(0).localPosition = new Vector3(width, 0, 0);
        }
        else
        {
            obj.transform.GetChild(0).localPosition = new Vector3(-width, 0, 0);

            obj.transform.GetChild(0).GetComponent<BossController>().skeletonAnimController
                .skeletonAnimation.Skeleton
                .FlipX = false;


            obj.transform.GetChild(0).GetComponent<StickManController>()
                .directionFire = DirectionFire.Right;
        }

        obj.transform.GetChild(0).GetComponent<BossController>().Jump();

        // Chained from this coroutine, so StopAllCoroutines in the end-of-round methods cancels
        // either stage.
        StartCoroutine(OnBossEndAppear(obj));
    }

    /// <summary>
    /// Half a second after Jump starts, movement and the platform are attached, isJump is cleared
    /// and the player resumes, matching the player.OnPauseGame call in OnResumeGame.
    /// </summary>
    public IEnumerator OnBossEndAppear(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        obj.transform.GetChild(0).GetComponent<StickManController>().isMove = isMove;
        obj.transform.GetChild(0).GetComponent<StickManController>().platform.parent = obj.transform.GetChild(0);
        obj.transform.GetChild(0).GetComponent<BossController>().isJump = false;
        player.OnResumeGame();
        // The health bar is made only after the entrance, once isJump is false.
        obj.transform.GetChild(0).GetComponent<BossController>().SpawnHealthBar();
        UIManager.instance.OnBossEndAppear();
    }

    /// <summary>
    /// Spawn Player while the game starts
    /// </summary>
    public void SpawnStickManPlayer(bool isSpawnShield)
    {
        // The player stands inset from the left edge, below the camera by diffYFromCam.
        float posX = -width + UnityEngine.Random.Range(minXSpawn, maxXSpawn);
        float posY = Camera.main.transform.position.y - diffYFromCam;
        GameObject newStickman = Instantiate(playerPrefab, characterTF);
        if (isSpawnShield)
        {
            // The shield goes on before the skin, helmet and bow are set up.
            newStickman.transform.GetChild(0).GetComponent<StickManController>().GetShieldItem(2f, true);
        }

        newStickman.transform.GetChild(0).GetComponent<StickManController>().skeletonAnimController
            .SetSkinAndWeapon(GameController.instance.skins[GameController.instance.currentSkin].idAnim);

        if (GameController.instance.skins[GameController.instance.currentSkin].helmet != null)
        {
            GameObject helmet =
                Instantiate(GameController.instance.skins[GameController.instance.currentSkin].helmet,
                    newStickman.transform.GetChild(0).GetComponent<StickManController>().headParent);
            helmet.transform.localPosition = Vector3.zero;
            helmet.transform.localRotation = Quaternion.identity;

            helmet.GetComponent<HelmetController>().stickMan =
                newStickman.transform.GetChild(0).GetComponent<StickManController>();
            newStickman.transform.GetChild(0).GetComponent<StickManController>().helmet = helmet;
        }

        // PlayerController.OnStart runs before facing and position are set below.
        newStickman.transform.GetChild(0).GetComponent<PlayerController>().OnStart();

        // Facing Right keeps the player left of centre; facing Left mirrors x to the right side
        // and flips the skeleton. With the tutorial flag at 0 the prefab's own position is kept
        // either way.
        if (curDirOfPlayer == DirectionFire.Right)
        {
            if (GameController.instance.isPlayTutorial != 0)
            {
                newStickman.transform.position = new Vector3(posX, posY, 0);
            }

            newStickman.transform.GetChild(0).GetComponent<StickManController>().directionFire =
                DirectionFire.Right;

            newStickman.transform.GetChild(0).GetComponent<PlayerController>().skeletonAnimController
                .skeletonAnimation
                .Skeleton.FlipX = false;

            newStickman.transform.GetChild(0).GetComponent<StickManController>().isMove = isMove;

            curDirOfPlayer = DirectionFire.Right;
        }
        else
        {
            if (GameController.instance.isPlayTutorial != 0)
            {
                newStickman.transform.position = new Vector3(-posX, posY, 0);
            }

            newStickman.transform.GetChild(0).GetComponent<StickManController>().directionFire =
                DirectionFire.Left;

            newStickman.transform.GetChild(0).GetComponent<PlayerController>().skeletonAnimController
                .skeletonAnimation
                .Skeleton.FlipX = true;

            newStickman.transform.GetChild(0).GetComponent<StickManController>().isMove = isMove;

            curDirOfPlayer = DirectionFire.Left;
        }

        // The player bow's OnStart takes no damage value, unlike the enemy and boss bows.
        GameObject bow = Instantiate(GameController.instance.skins[GameController.instance.currentSkin].bow,
            newStickman.transform.GetChild(0)
                .GetComponent<StickManController>().bowParent);
        bow.GetComponent<BowController>().stickMan =
            newStickman.transform.GetChild(0).GetComponent<StickManController>();
        newStickman.transform.GetChild(0).GetComponent<StickManController>().bow =
            bow.GetComponent<BowController>();
        bow.GetComponent<BowController>().OnStart();

        // Later calls to OnResumeGame, Resume and OnWinGame read this field, so a player must be
        // spawned first.
        player = newStickman.transform.GetChild(0).GetComponent<PlayerController>();


        newStickman.transform.GetChild(0).GetComponent<PlayerController>().SpawnHealthBar();
        newStickman.transform.GetChild(0).GetComponent<PlayerController>().platform.parent =
            newStickman.transform.GetChild(0);


        // The heal text refreshes only on shielded spawns.
        if (isSpawnShield)
        {
            UIManager.instance.SetHealTxt();
        }
    }

    public void OnStartGame()
    {
        // The guard makes a second call during a running round do nothing, so nothing is spawned
        // twice.
        if (GameController.instance.stateGame != StateGame.RunningGame)
        {
            countGoldBonus = 0;
            countKill = 0;
            countHeadshot = 0;

            BGController.instance.OnStart();
            isPause = false;
            // colorBg must hold at least one colour, or the index throws.
            int rdColor = UnityEngine.Random.Range(0, colorBg.Length);
            bg.color = colorBg[rdColor];
            listIdPosEnemy.Clear();
            curDirOfPlayer = DirectionFire.Right;
            // Resetting the camera to the origin makes width, posYSpawn and the camera-relative
            // offsets line up again.
            Camera.main.transform.position = new Vector3(0, 0, -10);


            isEndGame = false;
            isRevive = false;
            isSpawnBoss = false;
            GameController.instance.exp = 0;
            GameController.instance.stateGame = StateGame.RunningGame;


            // Level 1 gives 7 + 1.03^0 = 8; level 50 gives 7 + 4.26, rounded to 11; from level 88
            // the power passes 13 and the cap of 20 holds. The floor of 7 never binds, since the
            // power is at least 1.
            expEnough = Mathf.Clamp(7 + Mathf.Pow(1.03f, GameController.instance.level - 1), 7f, 20f);
            // The rounded int is stored back in the float field.
            expEnough = Mathf.RoundToInt(expEnough);

            // Creep hp is 3 through level 20; level 21 gives round(3 + 1.81) = 5, level 100 gives
            // round(3 + 18.66) = 22, and past 100 it adds 0.5 per level from that same base.
            if (GameController.instance.level > 100)
            {
                hpEnemy = Mathf.Round(3 + Mathf.Pow(1.03f, 99) + 0.5f * (GameController.instance.level - 100));
            }
            else if (GameController.instance.level > 20)
            {
                hpEnemy = Mathf.Round(3 + Mathf.Pow(1.03f, GameController.instance.level - 1));
            }
            else
            {
                hpEnemy = 3;
            }

            // Boss hp goes 10 at level 1 to 307 at level 100, then 5 per level (312 at 101), with
            // no jump at the seam.
            if (GameController.instance.level <= 100)
            {
                hpBoss = 10 + 3 * (GameController.instance.level - 1);
            }
            else
            {
                hpBoss = 307 + 5 * (GameController.instance.level - 100);
            }


            // Boss damage is 6 at level 1 and about 24.1 at level 150; beyond that it grows 0.2
            // per level from the same value.
            if (GameController.instance.level <= 150)
            {
                damageBoss = 5 + Mathf.Pow(1.02f, GameController.instance.level - 1);
            }
            else
            {
                damageBoss = 5 + Mathf.Pow(1.02f, 149) + (GameController.instance.level - 150) * 0.2f;
            }

            // Creeps deal 1 below level 20; from 20 they deal a third of boss damage, about 2.15
            // at level 20.
            if (GameController.instance.level < 20)
            {
                damageEnemy = 1;
            }
            else
            {
                damageEnemy = damageBoss / 3;
            }

            UIManager.instance.SetProgressBarLevel(expEnough);
            UIManager.instance.SetLeveltxtInGame();
            // spawn move
            int rdMove = UnityEngine.Random.Range(0, 100);

            // Movement chance is min(2 * level, 50) percent: 20 % at level 10, 50 % from level 25;
            // level 1 never moves.
            int rdInc = Mathf.Clamp((2 * GameController.instance.level), 0, 50);
            if (rdMove < rdInc)
            {
                if (GameController.instance.level > 1)
                {
                    isMove = true;
                }
                else
                {
                    isMove = false;
                }
            }
            else
            {
                isMove = false;
            }

            // spawn player and enemy
            SpawnStickManPlayer(false);
            SpawnStickManEnemy();

            // Static rounds add creeps on the right: 2 in all for levels 31 to 100, 3 above 100, 1
            // otherwise.
            if (!isMove)
            {
                if (GameController.instance.level > 100)
                {
                    RespawnStickManEnemy(DirectionFire.Right);
                    RespawnStickManEnemy(DirectionFire.Right);
                }
                else if (GameController.instance.level > 30)
                {
                    RespawnStickManEnemy(DirectionFire.Right);
                }
            }
        }
    }

    /// <summary>
    /// Win Game
    /// </summary>
    public void OnWinGame()
    {
        UIManager.instance.linePoint.gameObject.SetActive(false);
        UIManager.instance.endPoint.SetActive(false);
        UIManager.instance.startPoint.SetActive(false);
        PlayerPrefs.SetInt("PlayGameNTime", PlayerPrefs.GetInt("PlayGameNTime") + 1);

        // The bonus is fixed from the level before the increment below.
        countGoldBonus = 300 + 30 * GameController.instance.level;
        GameController.instance.stateGame = StateGame.EndGame;

        player.bow.ClearHintFire();
        UIManager.instance.animBoss.SetActive(false);
        GameController.instance.countPlay++;
        // The ad-bonus notice shows only after a revive with AmountWatchAds exactly 5.
        if (isRevive && PlayerPrefs.GetInt("AmountWatchAds") == 5)
        {
            UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus();
            UIManager.instance.notiPanel.SetActive(true);
        }

        // Stops this Manager's coroutines, including a boss entrance still under way.
        StopAllCoroutines();
        // A win at full hp counts as absolute and turns the win effect on.
        if (player.curHp == player.hp)
        {
            PlayerPrefs.SetInt("WinAbsoluteNTime", PlayerPrefs.GetInt("WinAbsoluteNTime") + 1);
            UIManager.instance.fxWin.SetActive(true);
        }
        else
        {
            UIManager.instance.fxWin.SetActive(false);
        }

        // Destroy takes effect after the frame, so the loop still walks every child of
        // characterTF.
        foreach (Transform child in characterTF)
        {
            // if xa thu thi xoa gun
            if (child.GetChild(0).GetComponent<StickManController>().bow != null)
            {
                child.GetChild(0).GetComponent<StickManController>().bow.OnEndGame();
            }

            // Creep and player health bars go back to the pool; the boss's is left to go with its
            // object.
            if (child.GetChild(0).GetComponent<StickManController>().healthBar != null &&
                child.GetChild(0).GetComponent<StickManController>().typeStickMan != TypeStickMan.Boss)
            {
                if (child.GetChild(0).GetComponent<StickManController>().animHeathBar != null)
                {
                    StopCoroutine(child.GetChild(0).GetComponent<StickManController>().animHeathBar);
                }

                child.GetChild(0).GetComponent<StickManController>().healthBar.transform.parent.gameObject.Recycle();
            }

            Destroy(child.gameObject);
        }

        // The level rises before the follow-up choice, which is why BonusItem shifts its
        // thresholds on a win. The first play shows the daily bonus, passing endLv shows the
        // completion panel, and otherwise a level bonus may be granted.
        GameController.instance.level++;
        if (GameController.instance.countPlay == 1)
        {
            DailyBonusManager.instance.OnStart(true);
        }
        else if (GameController.instance.level > GameController.instance.endLv)
        {
            UIManager.instance.OnCompleteBlackListPanel(true);
        }
        else
        {
            BonusItem(true);
        }

        // The new level is saved before the UI reads it.
        PlayerPrefs.SetInt("Level", GameController.instance.level);
        UIManager.instance.SetLevelTxtMainPanel();
        UIManager.instance.OnWinGame();

        BridgeController.instance.ShowIntersitialAd(null);
    }

    /// <summary>
    /// Lose Game
    /// </summary>
    public void OnLoseGame()
    {
        // Unlike OnWinGame, the level stays the same, and BonusItem runs before coroutines are
        // stopped.
        UIManager.instance.linePoint.gameObject.SetActive(false);
        UIManager.instance.endPoint.SetActive(false);
        UIManager.instance.startPoint.SetActive(false);
        PlayerPrefs.SetInt("PlayGameNTime", PlayerPrefs.GetInt("PlayGameNTime") + 1);

        GameController.instance.stateGame = StateGame.EndGame;
        GameController.instance.countPlay++;
        if (GameController.instance.countPlay == 1)
        {
            DailyBonusManager.instance.OnStart(false);
        }
        else
        {
            BonusItem(false);
        }

        if (isRevive && PlayerPrefs.GetInt("AmountWatchAds") == 5)
        {
            UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowCharWatchAdsBonus();
            UIManager.instance.notiPanel.SetActive(true);
        }

        StopAllCoroutines();
        UIManager.instance.animBoss.SetActive(false);
        foreach (Transform child in characterTF)
        {
            if (child.GetChild(0).GetComponent<StickManController>().bow != null)
            {
                child.GetChild(0).GetComponent<StickManController>().bow.OnEndGame();
            }

            // Only living creeps and the living player return their health bars to the pool; the
            // boss and dead characters are just destroyed.
            if (child.GetChild(0).GetComponent<StickManController>().typeStickMan == TypeStickMan.Creep && !child
                    .GetChild(0).GetComponent<StickManController>().isDie)
            {
                child.GetChild(0).GetComponent<StickManController>().healthBar.transform.parent.gameObject.Recycle();
            }
            else if (child.GetChild(0).GetComponent<StickManController>().typeStickMan == TypeStickMan.Player && !child
                         .GetChild(0).GetComponent<StickManController>().isDie)
            {
                if (child.GetChild(0).GetComponent<StickManController>().animHeathBar != null)
                {
                    StopCoroutine(child.GetChild(0).GetComponent<StickManController>().animHeathBar);
                }

                child.GetChild(0).GetComponent<StickManController>().healthBar.transform.parent.gameObject.Recycle();
            }

            Destroy(child.gameObject);
        }

        // A loss resets the score and saves it as CurScore.
        GameController.instance.score = 0;
        PlayerPrefs.SetInt("CurScore", GameController.instance.score);
        BridgeController.instance.ShowIntersitialAd(null);
    }

    public void OnResumeGame()
    {
        // While paused, the state and player controls are left as they are, but the spawn below
        // still runs.
        if (!isPause)
        {
            GameController.instance.stateGame = StateGame.RunningGame;
            player.canFire = true;
            player.isMove = isMove;
        }

        // Once exp reaches expEnough the player is paused and the boss spawns on the side the
        // player faces; otherwise one creep plus the same static-round extras as OnStartGame.
        if (GameController.instance.exp >= expEnough)
        {
            isSpawnBoss = true;
            player.OnPauseGame();
            UIManager.instance.OnBossStartAppear();
            SpawnStickManBoss(player.directionFire);
        }
        else
        {
            RespawnStickManEnemy(player.directionFire);
            if (!isMove)
            {
                if (GameController.instance.level > 100)
                {
                    RespawnStickManEnemy(player.directionFire);
                    RespawnStickManEnemy(player.directionFire);
                }
                else if (GameController.instance.level > 30)
                {
                    RespawnStickManEnemy(player.directionFire);
                }
            }
        }
    }

    /// <summary>
    /// Unlike OnResumeGame, this only lifts the pause and spawns nothing.
    /// </summary>
    public void Resume()
    {
        isPause = false;
        GameController.instance.stateGame = StateGame.RunningGame;
        player.canFire = true;
        player.isMove = isMove;
    }

    /// <summary>
    /// Sets only the flag and state; player.canFire is left alone until Resume.
    /// </summary>
    public void Pause()
    {
        isPause = true;
        GameController.instance.stateGame = StateGame.PauseGame;
    }

    /// <summary>
    /// Thresholds are levels 1, 3 and 6 on a loss and 2, 4 and 7 on a win, because OnWinGame has
    /// already raised the level: winning level 1 lands on 2 and grants pierce. Each call grants at
    /// most one item, +3, saved to PlayerPrefs with its notice.
    /// </summary>
    public void BonusItem(bool isWin)
    {
        int level1 = 1;
        int level2 = 3;
        int level3 = 6;
        if (isWin)
        {
            level1 += 1;
            level2 += 1;
            level3 += 1;
        }

        if (GameController.instance.level == level1)
        {
            GameController.instance.pierce += 3;

            PlayerPrefs.SetInt("Pierce", GameController.instance.pierce);
            UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowItemBonus1();
            UIManager.instance.notiPanel.SetActive(true);
        }
        else if (GameController.instance.level == level2)
        {
            GameController.instance.heal += 3;
            PlayerPrefs.SetInt("Heal", GameController.instance.heal);
            UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowItemBonus2();
            UIManager.instance.notiPanel.SetActive(true);
        }
        else if (GameController.instance.level == level3)
        {
            GameController.instance.shield += 3;
            PlayerPrefs.SetInt("Shield", GameController.instance.shield);
            UIManager.instance.notiPanel.GetComponent<NotiPanel>().OnShowItemBonus3();
            UIManager.instance.notiPanel.SetActive(true);
        }
    }
}
