// Stand-in for the MoPub ad network SDK (MoPubManager, MoPubAndroid, MoPubBase): a network that fills at once and prints each call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MoPubBase
{
    public enum AdPosition { BottomCenter }

    public static class Consent
    {
        public enum Status { Unknown }
    }
}

/// <summary>The SDK's callbacks, raised by MoPubAndroid.</summary>
public static class MoPubManager
{
    public static Action<string> OnSdkInitalizedEvent;
    public static Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static Action OnConsentDialogLoadedEvent, OnConsentDialogShownEvent;
    public static Action<string> OnConsentDialogFailedEvent;

    public static Action<string, float> OnAdLoadedEvent;
    public static Action<string, string> OnAdFailedEvent;
    public static Action<string> OnAdClickedEvent, OnAdExpandedEvent, OnAdCollapsedEvent;

    public static Action<string> OnInterstitialLoadedEvent, OnInterstitialShownEvent, OnInterstitialClickedEvent, OnInterstitialDismissedEvent, OnInterstitialExpiredEvent;
    public static Action<string, string> OnInterstitialFailedEvent;

    public static Action<string> OnRewardedVideoLoadedEvent, OnRewardedVideoExpiredEvent, OnRewardedVideoShownEvent, OnRewardedVideoClickedEvent,
        OnRewardedVideoClosedEvent, OnRewardedVideoLeavingApplicationEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent, OnRewardedVideoFailedToPlayEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
}

public static class MoPubAndroid
{
    /// <summary>Switches that only a test sets: loads fail with no fill; a rewarded video fails to play.</summary>
    public static bool NoFill, RewardedFailsToPlay;
    /// <summary>Loaded ad units and their kind, "interstitial" or "rewarded".</summary>
    static readonly Dictionary<string, string> loaded = new Dictionary<string, string>();

    static void Say(string line) => Debug.Log("[MoPub] " + line);

    internal static void Reset()
    {
        NoFill = RewardedFailsToPlay = false;
        loaded.Clear();
    }

    public static class PartnerApi
    {
        public static void GrantConsent() => Say("consent granted");
        public static void RevokeConsent() => Say("consent revoked");
    }

    /// <summary>
    /// Raises OnSdkInitalizedEvent inside the call, so handlers must be attached first; the real
    /// SDK reports this later, from native code.
    /// </summary>
    public static void InitializeSdk(string adUnitId)
    {
        Say("initialize " + adUnitId);
        MoPubManager.OnSdkInitalizedEvent?.Invoke(adUnitId);
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) => Say("banner plugins " + string.Join(",", adUnitIds));
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) => Say("interstitial plugins " + string.Join(",", adUnitIds));
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) => Say("rewarded plugins " + string.Join(",", adUnitIds));

    /// <summary>
    /// Fills or fails inside the call, ignores position and always reports a height of 50; the real
    /// SDK answers later.
    /// </summary>
    public static void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
    {
        Say("banner request " + adUnitId + (NoFill ? ": no fill" : ""));
        if (NoFill) MoPubManager.OnAdFailedEvent?.Invoke(adUnitId, "no fill");
        else MoPubManager.OnAdLoadedEvent?.Invoke(adUnitId, 50);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow) => Say((shouldShow ? "banner shown " : "banner hidden ") + adUnitId);
    public static void DestroyBanner(string adUnitId) => Say("banner destroyed " + adUnitId);

    static void Load(string adUnitId, string kind, Action<string> onLoaded, Action<string, string> onFailed)
    {
        Say(kind + " request " + adUnitId + (NoFill ? ": no fill" : ""));
        if (NoFill) { onFailed?.Invoke(adUnitId, "no fill"); return; }
        loaded[adUnitId] = kind;
        onLoaded?.Invoke(adUnitId);
    }

    /// <summary>Only a test calls this: every loaded ad expires, as the network's ads do when left unshown.</summary>
    public static void ExpireAll()
    {
        foreach (var (adUnitId, kind) in loaded.ToList())
        {
            loaded.Remove(adUnitId);
            Say(kind + " expired " + adUnitId);
            (kind == "interstitial" ? MoPubManager.OnInterstitialExpiredEvent : MoPubManager.OnRewardedVideoExpiredEvent)?.Invoke(adUnitId);
        }
    }

    public static void RequestInterstitialAd(string adUnitId, string keywords, string userDataKeywords) =>
        Load(adUnitId, "interstitial", MoPubManager.OnInterstitialLoadedEvent, MoPubManager.OnInterstitialFailedEvent);

    /// <summary>
    /// Raises Shown and then Dismissed at once, as if the player closed the ad straight away; the
    /// real SDK raises Dismissed only when the player closes it.
    /// </summary>
    public static void ShowInterstitialAd(string adUnitId)
    {
        if (!loaded.Remove(adUnitId)) { Say("no interstitial loaded " + adUnitId); return; }
        Say("interstitial shown " + adUnitId);
        MoPubManager.OnInterstitialShownEvent?.Invoke(adUnitId);
        MoPubManager.OnInterstitialDismissedEvent?.Invoke(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId, object mediationSettings, string keywords, string userDataKeywords,
        double latitude, double longitude, string customerId) =>
        Load(adUnitId, "rewarded", MoPubManager.OnRewardedVideoLoadedEvent, MoPubManager.OnRewardedVideoFailedEvent);

    public static bool HasRewardedVideo(string adUnitId) => loaded.ContainsKey(adUnitId);

    /// <summary>
    /// The reward is always 1 with an empty label, and customData is ignored here.
    /// </summary>
    public static void ShowRewardedVideo(string adUnitId, string customData)
    {
        if (!loaded.Remove(adUnitId)) { Say("no rewarded video loaded " + adUnitId); return; }
        if (RewardedFailsToPlay)
        {
            Say("rewarded video failed to play " + adUnitId);
            MoPubManager.OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, "failed to play");
            return;
        }
        Say("rewarded video shown " + adUnitId);
        MoPubManager.OnRewardedVideoShownEvent?.Invoke(adUnitId);
        MoPubManager.OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "", 1);
        MoPubManager.OnRewardedVideoClosedEvent?.Invoke(adUnitId);
    }
}
