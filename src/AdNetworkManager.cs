/*
 * Persistent entry point that gameplay code calls for ads and Facebook activation. Awake stores
 * the static Instance and activates the Facebook SDK, initializing it first if needed. In that
 * init callback it logs game_start and sets FBActivated. Awake also resets the saved Success
 * counter and keeps the object across scene loads. The interstitial and rewarded methods forward
 * to AdController, and the one-more-life and skip-level variants share the same rewarded unit.
 */
using UnityEngine;
using Facebook.Unity;

public class AdNetworkManager : MonoBehaviour
{
    public static AdNetworkManager Instance;

    public long CurrentLevel;

    private bool assignedIdsDone = false;
  
    private bool BannerInitialized;
    private bool BannerShown = false;
    /// <summary>
    /// Set true only inside the FB.Init callback. AppsFlyerMethods checks it before logging any
    /// Facebook event.
    /// </summary>
    public bool FBActivated;
    public bool firstTimeAdShown = false;

    
    private void Awake()
    {
        Instance = this;
        if (FB.IsInitialized)
            FB.ActivateApp();
        else
            FB.Init(() => {
                FB.ActivateApp();
                FB.LogAppEvent("game_start", 1, null);
                FBActivated = true;
            });

        // Zeroing Success at each launch means ArrowPrefeb's count of game overs toward the next
        // interstitial starts fresh every session.
        PlayerPrefs.SetInt("Success", 0);
        DontDestroyOnLoad(this);
        firstTimeAdShown = false;
    }

    private void Start()
    {
        assignedIdsDone = false;
        // CurrentLevel is read once at start and is not refreshed in this class as more levels are
        // crossed.
        CurrentLevel = LevelLockManager.instance.getNumberOfLevelsCrossed();
        assignedIdsDone = true;      

    }

    public void submitBannerEventAfter20Sec()

    { }

    public void showInterestitial()
    {

        Singleton<AdController>.Instance.ShowInterstitials();

    }

    public bool isRewardAvailableForOneMoreLife()
    {
        return Singleton<AdController>.Instance.isRewardedVideoAvailable();
    }

    public bool isRewardAvailableForSkipLevel()
    {
        return Singleton<AdController>.Instance.isRewardedVideoAvailable();
    }

    public void showRewardForOneMoreLife()
    {
        Singleton<AdController>.Instance.ShowRewardedVideo();
    }

    public void showRewardForSkipLevel()
    {
        Singleton<AdController>.Instance.ShowRewardedVideo();
    }

    public void DestroyBannerAd()
    {
        if (BannerInitialized)
        {          
           

        }
    }

    public void showBannerAds()
    {

        if (BannerInitialized)
        {
           

        }
    }

    public void OnResumeAfterAd(string placementName)
    {
        
    }

    public void OnUserEarnedIncentive(string placementName)
    {
       
    }

    
} 
