/*
 * Runs a resume countdown. OnStart shows the panel and arms the timer, and Update shows the whole
 * seconds left; once timeCountDown has passed it stops and calls the game and UI resume methods.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public GameObject pausePanel;
    public UILabel time;

    [HideInInspector]
    public bool isCountDown = false;
    [SerializeField]
    private float timeCountDown;
    private float curTime;

    public void OnStart()
    {
        pausePanel.SetActive(true);
        curTime = 0f;
        isCountDown = true;
    }

    private void Update()
    {
        if(isCountDown)
        {
            curTime += Time.deltaTime;
            if(curTime > timeCountDown)
            {
                isCountDown = false;
                Manager.instance.Resume();
                UIManager.instance.OnResumeGame();
            }
            else
            {
                // Rounding up keeps the label from showing 0 before resuming: with 3 s set and 2.4
                // s gone it shows 1.
                time.text = "" + Mathf.CeilToInt(timeCountDown - curTime);
            }
        }
    }

}
