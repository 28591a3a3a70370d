// Stand-ins for the ad services: Unity Ads (UnityEngine.Advertisements), Vungle and SponsorPay.
// No ad network is reachable here: no ad is ever ready or available, a requested show fails.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return Application.platform == RuntimePlatform.Android; } }

        public static void Initialize(string gameId, bool testMode = false)
        {
            Debug.Log("[UnityAds] Initialize(" + gameId + ", " + testMode + ")");
        }

        public static bool IsReady(string placementId = null) { return false; }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Debug.Log("[UnityAds] Show(" + placementId + "): no ad ready");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
        }
    }
}

public static class Vungle
{
    public static bool isAdvertAvailable(string placementId) { return false; }

    public static void playAd(Dictionary<string, object> options, string placementId)
    {
        Debug.Log("[Vungle] playAd(" + placementId + "): no ad available");
    }
}

public static class VungleScript
{
    // placement ids (set in the Unity inspector in the game)
    public static string[] placements = new string[] { string.Empty, string.Empty, string.Empty };
}

namespace SponsorPay
{
    public class SponsorPayPlugin { }
}
