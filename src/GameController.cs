/*
 * Keeps player progress and settings in a persistent singleton, loads them from PlayerPrefs in
 * Start, and builds the list of boss skins. Skin indices from 1 up are shuffled and saved as
 * BlackList. RandomBlackList takes a window of 3 to 5 entries starting at the current level,
 * wrapping around the shuffle. It saves that window as SkinBoss with its level range in StartLv
 * and EndLv, and reshuffles when the window crosses a wrap. SetBlackList reloads the saved window,
 * or builds a new one when needed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {
    public static GameController instance;
    public StateGame stateGame;
    [HideInInspector]
    public int sound;
    [HideInInspector]
    public int music;
    public int startLv;
    public int endLv;
    /// <summary>
    /// Counts the windows built so far; RandomBlackList increments and saves it.
    /// </summary>
    public int indexBlackList = 0;
    [HideInInspector]
    public int language;
    [HideInInspector]
    public int gold;
    [HideInInspector]
    public int diamond;
    [HideInInspector]
    public int level;
    [HideInInspector]
    public int bestScore;
    [HideInInspector]
    public int score;
    public int[] blackListSuffle;
    public List<int> blackLists = new List<int>();
    [HideInInspector]
    public int curBlackBlist = -1;
    public List<int> skinUnLock = new List<int>();
    [HideInInspector]
    public int currentSkin;
    [HideInInspector]
    public int isVipAccess;
    [HideInInspector]
    public int isPlayTutorial;
    [HideInInspector]
    public int heal;
    [HideInInspector]
    public int shield;
    [HideInInspector]
    public int pierce;
    [HideInInspector]
    public int buffArrow;
    [HideInInspector]
    public int amountTicketSpin;
    public int exp;
    [HideInInspector]
    public int countPlay;
    [HideInInspector]
    public int isSpawnSuperHintFire;
    [HideInInspector]
    public int countArrow;
    public SkinController[] skins;
    /// <summary>
    /// EnemyController's aim solve uses this as g.
    /// </summary>
    public float gravity = 1f;

    [Header("Effect Arrow")]
    public GameObject effectBloodBody;
    public GameObject effectBloodHead;
    public GameObject effectFireArrow;
    public GameObject effectIceArrow;
    public GameObject effectExplosionArrow;
    public GameObject effectSmallFire;
    public GameObject effectBigFire;
    public GameObject effectTeleport;

    // Use this for initialization
    void Awake() {
        if (instance == null) {
            instance = this;
        } else {
            // A second copy, from the scene loaded again, goes before its Start reads the prefs.
            Destroy(gameObject);
            return;
        }
        // Only the first instance reaches this line, so it and its loaded values survive scene
        // loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Missing keys read as 0 from PlayerPrefs.GetInt.
    /// </summary>
    void Start() {
        startLv = PlayerPrefs.GetInt("StartLv");
        endLv = PlayerPrefs.GetInt("EndLv");
        indexBlackList = PlayerPrefs.GetInt("IndexBlackList");
        level = PlayerPrefs.GetInt("Level");
        gold = PlayerPrefs.GetInt("Gold");
        diamond = PlayerPrefs.GetInt("Diamond");
        sound = PlayerPrefs.GetInt("Sound");
        music = PlayerPrefs.GetInt("Audio");
        language = PlayerPrefs.GetInt("Language");
        bestScore = PlayerPrefs.GetInt("BestScore");
        score = PlayerPrefs.GetInt("CurScore");
        isVipAccess = PlayerPrefs.GetInt("IsVipAccess");
        heal = PlayerPrefs.GetInt("Heal");
        shield = PlayerPrefs.GetInt("Shield");
        pierce = PlayerPrefs.GetInt("Pierce");
        buffArrow = PlayerPrefs.GetInt("BuffArrow");
        isPlayTutorial = PlayerPrefs.GetInt("IsPlayTutorial");
        amountTicketSpin = PlayerPrefs.GetInt("AmountTicketSpin");
        currentSkin = PlayerPrefs.GetInt("CurSkin");

        // Saved unlocked skin ids are appended to whatever skinUnLock already holds.
        int[] skinUnlock = PlayerPrefsX.GetIntArray("SkinUnlocked");
        for (int i = 0; i < skinUnlock.Length; i++) {
            skinUnLock.Add(skinUnlock[i]);
        }
        countPlay = 0;
        SetBlackList();
    }

    public void SetBlackList() {
        blackLists.Clear();
        int[] skinBossList = PlayerPrefsX.GetIntArray("SkinBoss");
        for (int i = 0; i < skinBossList.Length; i++) {
            blackLists.Add(skinBossList[i]);
        }
        // A new window is built when none is saved or the level has passed EndLv. With StartLv 10
        // and EndLv 13, reaching level 14 triggers one.
        if (blackLists.Count == 0 || endLv < level) {
            RandomBlackList();
        }
    }

    public void RandomBlackList() {
        int[] blackList = PlayerPrefsX.GetIntArray("BlackList");
        // Reuses the saved shuffle when there is one; otherwise a new shuffle is created and
        // saved.
        if (blackList.Length == 0) {
            SuffleSkin();
        } else {
            blackListSuffle = PlayerPrefsX.GetIntArray("BlackList");
        }
        // The window length is 3 through level 9, 4 through level 21, and 5 after that.
        int length = 3;
        if (level <= 9) {
            length = 3;
        } else if (level <= 21) {
            length = 4;
        } else {
            length = 5;
        }
        // The window covers levels from level to level + length − 1, so level 10 saves StartLv 10
        // and EndLv 13.
        startLv = level;
        PlayerPrefs.SetInt("StartLv", startLv);
        endLv = level + length - 1;
        PlayerPrefs.SetInt("EndLv", endLv);
        indexBlackList++;
        PlayerPrefs.SetInt("IndexBlackList", indexBlackList);

        blackLists.Clear();
        int startBlack = -1;
        bool isChangeBlackList = false;
        // Entry i comes from position (level − 1 + i) mod the shuffle length. With 6 shuffled
        // skins and level 5, which has length 3, that gives positions 4, 5 and 0. The quotients
        // are 0, 0 and 1, so the window crossed a wrap and isChangeBlackList is set.
        for (int i = 0; i < length; i++) {
            if (i == 0) {
                startBlack = (level - 1) / blackListSuffle.Length;
            } else if (startBlack != (level - 1 + i) / blackListSuffle.Length) {
                isChangeBlackList = true;
            }
            int idAdd = (level - 1 + i) % blackListSuffle.Length;
            blackLists.Add(blackListSuffle[idAdd]);
        }
        // The reshuffle runs after blackLists is filled from the old order. The saved SkinBoss
        // therefore keeps the old entries, and only later windows use the new order.
        if (isChangeBlackList) {
            SuffleSkin();
        }
        PlayerPrefsX.SetIntArray("SkinBoss", blackLists.ToArray());
    }

    public void SuffleSkin() {
        List<int> blackList = new List<int>();
        // Index 0 is left out of the shuffle. The order comes from GamePlayProcess.Shuffle and is
        // both saved and kept in blackListSuffle.
        for (int i = 1; i < skins.Length; i++) {
            blackList.Add(i);
        }
        GamePlayProcess.Shuffle(blackList);
        PlayerPrefsX.SetIntArray("BlackList", blackList.ToArray());
        blackListSuffle = blackList.ToArray();
    }
}
