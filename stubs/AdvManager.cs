// Stand-in for AdvManager and the ad network behind it: no ad is fetched or shown. Whether an ad is
// ready comes from the AD_READY setting (ready unless "0"); a shown ad is printed, and a rewarded
// video reports its finish to UIController as the network's callback would.
using System;
using UnityEngine;

public class AdvManager : MonoBehaviour
{
    public static AdvManager instance;
    public bool adReady = Environment.GetEnvironmentVariable("AD_READY") != "0";

    void Awake()
    {
        instance = this;
    }

    public bool isIncentivizedAvailable() => adReady;
    public bool canShowAd() => adReady;
    public void showAd() => Debug.Log("[ad] interstitial shown");

    public void showVideo()
    {
        Debug.Log("[ad] rewarded video shown");
        UIController.instance.VideoRewardFinished(true);
    }
}
