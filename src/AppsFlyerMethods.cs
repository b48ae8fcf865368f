/*
 * Sends gameplay and purchase events to Facebook App Events through a persistent static Instance.
 * Each event is logged only when AdNetworkManager reports FBActivated, so events raised before
 * activation are dropped rather than queued.
 */
using UnityEngine;
using Facebook.Unity;
using GameAnalyticsSDK;

public class AppsFlyerMethods : MonoBehaviour
{
    public static AppsFlyerMethods Instance;
     void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update

    void Start()
    { }

    public void methodToSetCurrentLevel()
    {
        if(AdNetworkManager.Instance.FBActivated==true)
        FB.LogAppEvent("level_achieved", 1, null);
    }

    public void playerPurchasedNoAds()
    {
        // The purchase is always logged as a fixed 1.99 in USD.
        if (AdNetworkManager.Instance.FBActivated == true)
            FB.LogPurchase(1.99f,"USD",null);

    }

    public void GameEndInterestitialShown()
    {
        if (AdNetworkManager.Instance.FBActivated == true)
            FB.LogAppEvent("ad_shown_interstitial", 1, null);

    }

    public void skipLevelInterestitialShown()
    {
    }

    public void OneMoreLifeShown()
    {
        if (AdNetworkManager.Instance.FBActivated == true)
            FB.LogAppEvent("omc_shown", 1, null);

    }

    public void InGameBannerIsShown()
    {
        if (AdNetworkManager.Instance.FBActivated == true)
            FB.LogAppEvent("banner_shown", 1, null);

    }
}
