// Stand-in for the ads and revenue service (ServiceController, with its Iron ad network): SetMoney records revenue;
// no ad is shown: a rewarded video counts as watched to the end (unless a test sets IronService.RewardedAvailable
// to false), an interstitial closes at once.
using System;
using System.Collections.Generic;

public class ServiceController
{
    static ServiceController current;

    public static ServiceController instance
    {
        get
        {
            if (current == null) current = new ServiceController();
            return current;
        }
    }

    public IronService Iron = new IronService();
}

public class IronService
{
    // Stub-only switch for tests: false makes rewarded videos unavailable.
    public static bool RewardedAvailable = true;

    // Revenue recorded by SetMoney, in order, and their sum.
    public readonly List<float> payments = new List<float>();
    public float revenue;

    public void SetMoney(float money)
    {
        payments.Add(money);
        revenue += money;
    }

    public bool ShowRewardedVideo(Action onSuccess, Action onFailed)
    {
        if (RewardedAvailable)
        {
            if (onSuccess != null) onSuccess();
            return true;
        }
        if (onFailed != null) onFailed();
        return false;
    }

    public void ShowInterstitial(Action onClosed)
    {
        if (onClosed != null) onClosed();
    }
}
