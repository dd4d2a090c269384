// Stand-in for the vendor SDK's Common (ads facade): no ad is shown, each request is counted; a banner asked for counts as
// visible, bannerHeight pixels high, until HideAds; the reward video is ready only when a test says so.
using System.Collections.Generic;
using UnityEngine;

public static class Common
{
    public enum AdsPosition
    {
        Top,
        Bottom
    }

    public static bool CHANNEL_TEST = false;
    public static AdsPosition s_lastAdPos;
    public static bool bannerShown;
    public static float bannerHeight = 100f;
    static List<AdsPosition> s_bannerRequests;
    public static int outGameInterstitials;
    public static int resumeInterstitials;

    // Made on first use: Host.Reset sets static fields back to null.
    public static List<AdsPosition> bannerRequests
    {
        get { return s_bannerRequests ?? (s_bannerRequests = new List<AdsPosition>()); }
    }

    public static Vector2 GetAdsRealSize()
    {
        return bannerShown ? new Vector2(Screen.width, bannerHeight) : Vector2.zero;
    }

    public static bool IsGetFreeRewardVideoReady()
    {
        return WJUtils.rewardVideoReady;
    }

    public static bool IsAdsReallyVisible()
    {
        return bannerShown;
    }

    public static bool IsAdsRemoved()
    {
        return WJUtils.adsRemoved;
    }

    public static string GetIapPrice(string iapKey)
    {
        return "¥6.00";
    }

    public static void ShowAds(AdsPosition position)
    {
        s_lastAdPos = position;
        bannerShown = true;
        bannerRequests.Add(position);
    }

    public static AdsPosition GetAdsLastPos()
    {
        return s_lastAdPos;
    }

    public static void ShowChartBoostOutGame()
    {
        outGameInterstitials++;
    }

    public static void ShowChartBoostResume()
    {
        resumeInterstitials++;
    }
}
