// Stand-in for the ad network SDK: an interstitial is always available once loaded, showing one
// prints a line, and the remove-ads purchase is never made here.
using System;
using UnityEngine;

public class AdmobSDKManager
{
    const string InterTimerKey = "inter_timer";
    const int InterTimerSeconds = 60;

    static AdmobSDKManager instance;

    public static AdmobSDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdmobSDKManager();
            }
            return instance;
        }
    }

    public static void TouchInstance()
    {
        _ = Instance;
    }

    /// <summary>
    /// The remove-ads purchase; only tests set it.
    /// </summary>
    public static bool AdsRemoved { get; private set; }

    public static void SetAdsRemovedForTest(bool value)
    {
        AdsRemoved = value;
    }

    bool hasInterstitial;

    /// <summary>
    /// The ad network loads an interstitial when none is ready.
    /// </summary>
    public void CheckAdInventory()
    {
        if (!hasInterstitial)
        {
            hasInterstitial = true;
            Debug.Log("[Admob] interstitial loaded");
        }
    }

    public bool HasInterstitial()
    {
        return hasInterstitial;
    }

    public void ShowInterstitial()
    {
        hasInterstitial = false;
        Debug.Log("[Admob] interstitial shown");
    }

    public bool IsInterTimerCompleted()
    {
        return DalTimer.GetRemainingTime(InterTimerKey).TotalSeconds <= 0;
    }

    public void ResetInterTimer()
    {
        DalTimer.SetupTimer(InterTimerKey, DateTime.Now.AddSeconds(InterTimerSeconds));
    }
}
