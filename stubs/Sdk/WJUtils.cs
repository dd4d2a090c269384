// Stand-in for the vendor SDK's WJUtils (ads, billing, channel, native calls): ads not ready, billing unpaid; every request is recorded and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WJUtils
{
    // Test hooks: the store channel (a CommonTemplate key), a reward video being ready (it then plays to the
    // end), and the ids bought already. Made on first use: Host.Reset sets static fields back to null.
    static string s_channelName;
    static HashSet<string> s_purchasedIds;
    public static bool rewardVideoReady;
    // The code InAppPurchase answers with: billing is not there, so every purchase fails, unless a test
    // sets payPurchases: then it answers PURCHASE_PAID (the game's success code) and the id counts as bought.
    public const int PURCHASE_FAILED = 0;
    public const int PURCHASE_PAID = -1;
    public static bool payPurchases;

    public static bool s_removeAdsByPurchaseAnything;
    public static string startedPackage;
    public static string startedKey;
    public static int nativeAndroidVersion;
    public static bool iapDisabled;
    public static bool adsRemoved;
    public static bool promoteInitialized;
    public static int hideAdsCount;
    static List<KeyValuePair<int, string>> s_actions;
    static List<string> s_rewardVideoRequests;
    static List<string> s_purchaseRequests;
    static Dictionary<string, bool> s_getFreeUnlocked;
    static List<string> s_openedURLs;
    static List<string> s_messageBoxes;
    static List<KeyValuePair<string, string>> s_parentDialogs;

    public static string channelName
    {
        get { return s_channelName ?? "GOOGLE_PLAY"; }
        set { s_channelName = value; }
    }

    public static HashSet<string> purchasedIds
    {
        get { return s_purchasedIds ?? (s_purchasedIds = new HashSet<string>()); }
    }

    public static List<KeyValuePair<int, string>> actions
    {
        get { return s_actions ?? (s_actions = new List<KeyValuePair<int, string>>()); }
    }

    public static List<string> rewardVideoRequests
    {
        get { return s_rewardVideoRequests ?? (s_rewardVideoRequests = new List<string>()); }
    }

    public static List<string> purchaseRequests
    {
        get { return s_purchaseRequests ?? (s_purchaseRequests = new List<string>()); }
    }

    static Dictionary<string, bool> getFreeUnlocked
    {
        get { return s_getFreeUnlocked ?? (s_getFreeUnlocked = new Dictionary<string, bool>()); }
    }

    public static List<string> openedURLs
    {
        get { return s_openedURLs ?? (s_openedURLs = new List<string>()); }
    }

    public static List<string> messageBoxes
    {
        get { return s_messageBoxes ?? (s_messageBoxes = new List<string>()); }
    }

    public static List<KeyValuePair<string, string>> parentDialogs
    {
        get { return s_parentDialogs ?? (s_parentDialogs = new List<KeyValuePair<string, string>>()); }
    }

    public static void Start(string packageName, string key)
    {
        startedPackage = packageName;
        startedKey = key;
        Debug.Log("[SDK] Start " + packageName);
    }

    public static string GetChannelName()
    {
        return channelName;
    }

    public static void SetTorvilorNativeAndroidVersion(int version)
    {
        nativeAndroidVersion = version;
    }

    public static bool IsUseNewAndroidAdRule()
    {
        return false;
    }

    public static bool IsNetworkAvailable()
    {
        return false;
    }

    public static void SetIapDisabled(bool disabled)
    {
        iapDisabled = disabled;
    }

    public static void SetAdsRemoved(bool removed)
    {
        adsRemoved = removed;
    }

    public static void CallAction_Void(int action, string value)
    {
        actions.Add(new KeyValuePair<int, string>(action, value));
        Debug.Log("[SDK] CallAction_Void " + action + " " + value);
    }

    public static void HideAds()
    {
        hideAdsCount++;
        Common.bannerShown = false;
    }

    public static bool IsAdsReallyVisible()
    {
        return Common.IsAdsReallyVisible();
    }

    // The result is reported as the SDK does, through CalneNor.instance: currentGetFreeKey becomes the key
    // when the video was watched (and the key counts as unlocked), or getFreeFailed when none could be played.
    public static void PlayGetFreeRewardVideo(string key, bool showLoading)
    {
        rewardVideoRequests.Add(key);
        Debug.Log("[SDK] PlayGetFreeRewardVideo " + key + (rewardVideoReady ? " watched" : " failed: no video"));
        CalneNor.CalneNor sdk = CalneNor.CalneNor.instance;
        sdk.currentGetFreeKey = rewardVideoReady ? key : sdk.getFreeFailed;
        if (rewardVideoReady)
        {
            SetGetFreeUnlocked(key);
        }
    }

    public static void SetGetFreeUnlocked(string key, bool unlocked = true)
    {
        getFreeUnlocked[key] = unlocked;
    }

    public static bool IsGetFreeUnlocked(string key)
    {
        bool unlocked;
        return getFreeUnlocked.TryGetValue(key, out unlocked) && unlocked;
    }

    public static void InAppPurchase(int tag, string iapId, Action<int, string> callback)
    {
        purchaseRequests.Add(iapId);
        Debug.Log("[SDK] InAppPurchase " + iapId + (payPurchases ? " paid" : " failed: no billing"));
        if (payPurchases)
        {
            purchasedIds.Add(iapId);
        }
        if (callback != null)
        {
            callback(payPurchases ? PURCHASE_PAID : PURCHASE_FAILED, "");
        }
    }

    public static bool IsInAppPurchased(string iapId)
    {
        return purchasedIds.Contains(iapId);
    }

    public static bool IsMoreGameEnabled()
    {
        return false;
    }

    public static void InitPromote()
    {
        promoteInitialized = true;
    }

    public static void OpenURL(string url, bool inApp)
    {
        openedURLs.Add(url);
        Debug.Log("[SDK] OpenURL " + url);
    }

    public static void ShowMessageBox(string text)
    {
        messageBoxes.Add(text);
        Debug.Log("[SDK] MessageBox " + text);
    }

    public static void ShowForParentDialog(string appId, string url)
    {
        parentDialogs.Add(new KeyValuePair<string, string>(appId, url));
        Debug.Log("[SDK] ForParentDialog " + appId + " " + url);
    }
}
