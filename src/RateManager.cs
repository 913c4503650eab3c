using TMPro;
using UnityEngine;

public class RateManager : MonoBehaviour
{
    public static RateManager instance;
    public GameObject ratePanel;

    private void Awake()
    {
        // instance is cleared first, so the rate manager of the scene just loaded takes it.
        instance = null;

        if (!instance)
        {
            instance = this;
        }
    }

    public void PressedLaterBtn()
    {
        ratePanel.SetActive(false);
    }

    /// <summary>
    /// Leaving this empty means pressing Rate Now leaves the panel open.
    /// </summary>
    public void PressedRateNowBtn()
    {
    }

    public void PressedBackBtn()
    {
        ratePanel.SetActive(false);
    }

    public void DisplayRatePanel()
    {
        ratePanel.SetActive(true);
    }
}
