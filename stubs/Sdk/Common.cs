// Stand-in for the vendor SDK's Common (ads facade): no banner or interstitial is shown, each request is counted; the reward video is ready only when a test says so.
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
        return Vector2.zero;
    }

    public static bool IsGetFreeRewardVideoReady()
    {
        return WJUtils.rewardVideoReady;
    }

    public static bool IsAdsReallyVisible()
    {
        return false;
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
