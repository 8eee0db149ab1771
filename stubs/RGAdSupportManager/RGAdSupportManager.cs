// Stand-in for the maker's ads manager (RGAdSupportManager): rewarded videos that play at once while the
// stand-in has an ad, and the cap of extra free spins that Free_Spin ads use up.
using System;
using UnityEngine;

public static class RGAdSupportManager
{
    public enum AdPlacement
    {
        Free_Spin,
        Daily_Bonus,
        Video_Reward
    }

    // Whether an ad is loaded; tests set it false to have none.
    public static bool VideoAdLoaded = true;

    // Extra free spins left; each Free_Spin ad lowers it by one.
    public static int Free_Spin_cap_value = 3;

    public static bool IsVideoAdAvailable(string placement)
    {
        return VideoAdLoaded;
    }

    public static void ShowVideoRewardAd(string placement, Action onReward)
    {
        if (!VideoAdLoaded)
        {
            Debug.Log("RGAdSupportManager: no video ad for " + placement);
            return;
        }
        Debug.Log("RGAdSupportManager: video ad played for " + placement);
        if (placement == AdPlacement.Free_Spin.ToString())
        {
            Free_Spin_cap_value--;
        }
        if (onReward != null)
        {
            onReward();
        }
    }
}
