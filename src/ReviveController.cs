/*
 * Runs the revive offer after the player's first death. OnStart shows the panel and starts a
 * countdown of timeCountDown seconds, and Update drains the progress bar and label until time runs
 * out, which ends the game. The revive button plays a rewarded ad through BridgeController and
 * pauses the countdown while it runs; success respawns the player and failure resumes counting.
 * The no-thanks button ends the game at once.
 */
using LormeTix.CrossPromotion;
using LormeTix.Bridge;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ReviveController : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake keeps the static slot; later ones leave it as it is.
    /// </summary>
    public static ReviveController instance;
    public GameObject revivePanel;
    [SerializeField] private float timeCountDown;
    private float curTime;
    public UILabel time;
    public UISprite progress;               
    public bool isCountDown;                
    public GameObject noThankBtn;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    /// <summary>
    /// Hides no-thanks, refills the bar and restarts the count from zero; the cross-promotion icon
    /// shows only when enabled, otherwise its parent is hidden.
    /// </summary>
    public void OnStart()
    {
        noThankBtn.SetActive(false);
        revivePanel.SetActive(true);

        progress.fillAmount = 1f;
        curTime = 0f;
        isCountDown = true;

        if (CrossPromotionController.instance.EnableCrossPromotion)
        {
            CrossPromotionManager.instance.ShowIcon(CrossPromotionManager.instance.sprIconRevive);
        }
        else
        {
            CrossPromotionManager.instance.sprIconRevive.transform.parent.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (isCountDown)
        {
            curTime += Time.deltaTime;

            // Once the time runs out, counting stops and the loss is reported to both UIManager
            // and Manager.
            if (curTime > timeCountDown)
            {
                isCountDown = false;
                UIManager.instance.OnLoseGame();
                Manager.instance.OnLoseGame();
                revivePanel.SetActive(false);
            }
            else
            {
                // The no-thanks button appears only after 3 s of counting.
                if (curTime >= 3f)
                {
                    noThankBtn.SetActive(true);
                }

                // The bar and label show remaining time: with timeCountDown 5 and curTime 1.2,
                // fill is 0.76 and the label reads 4.
                progress.fillAmount = (timeCountDown - curTime) / timeCountDown;
                time.text = "" + Mathf.CeilToInt(timeCountDown - curTime);
            }
        }
    }

    public void PressedReviveBtn()
    {
        UnityEvent successAction = new UnityEvent();
        successAction.AddListener(() =>
        {
            // Counts watched ads; exactly the fifth in AmountWatchAds adds skin 5 to the unlocked
            // list and saves it.
            PlayerPrefs.SetInt("WatchAds", PlayerPrefs.GetInt("WatchAds") + 1);
            PlayerPrefs.SetInt("AmountWatchAds", PlayerPrefs.GetInt("AmountWatchAds") + 1);
            if (PlayerPrefs.GetInt("AmountWatchAds") == 5)
            {
                GameController.instance.skinUnLock.Add(5);
                PlayerPrefsX.SetIntArray("SkinUnlocked", GameController.instance.skinUnLock.ToArray());
            }
            Manager.instance.SpawnStickManPlayer(true);
            revivePanel.SetActive(false);    
        });
        UnityEvent failedAction = new UnityEvent();
        failedAction.AddListener(() =>
        {
            isCountDown = true;
        });
        // Counting stops while ShowRewardedAd returns true and continues when it returns false;
        // the failed callback resumes it.
        isCountDown = !BridgeController.instance.ShowRewardedAd(successAction, failedAction);
    }

    public void PressedNoThanksBtn()
    {
        isCountDown = false;
        UIManager.instance.OnLoseGame();
        Manager.instance.OnLoseGame();
        revivePanel.SetActive(false);
    }
}
