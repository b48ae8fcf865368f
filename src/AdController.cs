/*
 * Drives one banner, one interstitial and one rewarded-video ad unit through the MoPub Android
 * plugin, as a singleton that other code reaches through Singleton<AdController>.Instance. Awake
 * reads the saved no-ads flag. Start initializes the SDK and plugins, then schedules the first
 * interstitial and rewarded loads for one second later. The GDPR consent answer schedules the
 * banner. SDK callbacks, subscribed in OnEnable, keep two readiness flags in step and reload each
 * ad after it is dismissed, closed or expires, or when it fails. Failed interstitial and rewarded
 * loads are retried up to five times, and resuming the app after a long enough pause can show an
 * interstitial.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class AdController : Singleton<AdController>
{
    /// <summary>
    /// ArrowPrefeb.GameOverEffect compares this threshold with TimerManager.Instance.AdTimer. With
    /// the default 25, an AdTimer of 25 or more makes the next game over request an interstitial.
    /// OnInterstitialDismissedEvent sets that timer back to 0.
    /// </summary>
    public int maxAdDelay = 25;
    /// <summary>
    /// Minimum pause, in whole seconds, before a resume may show an interstitial.
    /// OnApplicationPause truncates the elapsed time to an int, so with 60 a pause of 59.9 seconds
    /// counts as 59 and shows nothing.
    /// </summary>
    public int appResumeAdTime = 60;

    public int bannerSize;

    /// <summary>
    /// Caps how many failed interstitial loads in a row get a retry. The counter goes up on each
    /// failure and returns to 0 only after a successful load. After five failures in a row, the
    /// failure handler schedules no more loads.
    /// </summary>
    private int maxInterstitialRetryCount = 5;
    private int interstitialRetryCount = 0;
    /// <summary>
    /// Same retry rule for the rewarded unit, with its own counter.
    /// </summary>
    private int maxRewardedRetryCount = 5;
    private int rewardedRetryCount = 0;
    private bool isTabletDevice;

    private readonly string bannerAdUnit = "YOUR_BANNER_AD_UNIT_ID";
    private readonly string interstitialAdUnit = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private readonly string rewardedVideoAdUnit = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    /// <summary>
    /// Set only by the loaded callbacks. isInterstitialAvailable trusts this flag alone, while the
    /// rewarded check also asks the SDK whether it holds a video.
    /// </summary>
    private bool _isInterstitialAvailable = false;
    private bool _isRewardedVideoAvailable = false;

    /// <summary>
    /// Local clock time taken when the app pauses and read again on resume. It is written only for
    /// non-premium users.
    /// </summary>
    private System.DateTime pauseTime;
    /// <summary>
    /// True once the saved no-ads flag equals 1. It suppresses the interstitial preload, banners
    /// and resume interstitials, but rewarded videos still load and show.
    /// </summary>
    [HideInInspector]public bool isPremiumUser = false;

    void Awake()
    {
        // This runs in Awake so the flag is set before Init, called from Start, decides whether to
        // preload interstitials. Any stored value other than 1 leaves the user non-premium.
        if(PlayerPrefs.GetInt("NoAdsPurchased", 0)==1)
        {
            isPremiumUser = true;
        }
    }

    void Start()
    {
       Init();
    }

    private void Init()
    {
        MoPubAndroid.InitializeSdk(bannerAdUnit);
        MoPubAndroid.InitializeSdk(interstitialAdUnit);
        MoPubAndroid.InitializeSdk(rewardedVideoAdUnit);

        MoPubAndroid.LoadBannerPluginsForAdUnits(new string[] { bannerAdUnit });
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(new string[] { interstitialAdUnit });
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new string[] { rewardedVideoAdUnit });


        if (!isPremiumUser)
        {
            // Invoke calls the method by its string name one second later, so renaming
            // LoadInterstitials or LoadRewardedVideo breaks this call without a compile error.
            Invoke("LoadInterstitials", 1.0f);
        }

        Invoke("LoadRewardedVideo", 1.0f);
    }

    private void InitAnalytics()
    {
    }

    /// <summary>
    /// Answers only from the cached flag. When the flag is false, it also sends a new load request,
    /// so each poll made while no ad is ready issues another request.
    /// </summary>
    public bool isInterstitialAvailable()
    {
        if(_isInterstitialAvailable)
        {
            return true;
        }
        else
        {
            LoadInterstitials();
            return false;
        }
    }

    /// <summary>
    /// Ready if the SDK reports a rewarded video or the loaded flag is still set. Otherwise it
    /// requests one and returns false, so the continue and skip-level checks start loading just by
    /// asking.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        if (MoPubAndroid.HasRewardedVideo(rewardedVideoAdUnit) || _isRewardedVideoAvailable )
        {
            return true;
        }
        else
        {
            LoadRewardedVideo();
            return false;
        }
    }

    #region METHODS
    /// <summary>
    /// Creates the banner at bottom centre and shows it. The consent and banner-failure handlers
    /// call this again by name, and premium users never get a banner.
    /// </summary>
    public void LoadBanner()
    {
        if (!isPremiumUser)
        {
            MoPubAndroid.CreateBanner(bannerAdUnit, MoPubBase.AdPosition.BottomCenter);
            MoPubAndroid.ShowBanner(bannerAdUnit, true);
        }
    }

    /// <summary>
    /// Destroys the banner whatever the premium status. LoadBanner has to run again to bring it
    /// back.
    /// </summary>
    public void RemoveBannerAd()
    {
        MoPubAndroid.DestroyBanner(bannerAdUnit);
    }

    private void LoadInterstitials()
    {
        MoPubAndroid.RequestInterstitialAd(interstitialAdUnit, string.Empty, string.Empty);
    }

    /// <summary>
    /// The availability check may itself start a load. A shown ad is replaced only through the
    /// dismissed or expired callbacks, which clear the flag and reload.
    /// </summary>
    public void ShowInterstitials()
    {
        if (isInterstitialAvailable() && !isPremiumUser)
        {
            MoPubAndroid.ShowInterstitialAd(interstitialAdUnit);
        }
    }

    public void LoadRewardedVideo()
    {
        MoPubAndroid.RequestRewardedVideo(rewardedVideoAdUnit, null, null, null, 99999, 99999, null);
    }

    /// <summary>
    /// Not gated on isPremiumUser, so rewarded ads stay available after the no-ads purchase.
    /// OnRewardedVideoReceivedRewardEvent in this class is empty and grants nothing.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (isRewardedVideoAvailable())
        {
            MoPubAndroid.ShowRewardedVideo(rewardedVideoAdUnit, null);
        }
    }
    #endregion

    #region UNITY EVENT HANDLERS
    /// <summary>
    /// OnDisable removes exactly the handlers added here, so a new SDK event needs a matching line
    /// in both methods.
    /// </summary>
    private void OnEnable()
    {
        MoPubManager.OnSdkInitalizedEvent += OnSdkInitializedEvent;
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;

        GDPRConsentManager.OnGDPRVerified += OnGDPRVerifiedEvent;
    }

    private void OnDisable()
    {
        MoPubManager.OnSdkInitalizedEvent -= OnSdkInitializedEvent;

        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent -= OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent -= OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent -= OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent -= OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent -= OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent -= OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;

        GDPRConsentManager.OnGDPRVerified -= OnGDPRVerifiedEvent;
    }

    /// <summary>
    /// A true answer grants MoPub consent and starts GameAnalytics and Fabric. A false answer
    /// revokes consent and ends the GameAnalytics session. Either answer then schedules the banner
    /// one second later for non-premium users, so showing the banner does not depend on consent
    /// being granted.
    /// </summary>
    private void OnGDPRVerifiedEvent(bool status)
    {
        if(status)
        {
            MoPubAndroid.PartnerApi.GrantConsent();
            GameAnalyticsSDK.GameAnalytics.Initialize();
            Fabric.Runtime.Fabric.Initialize();
        }
        else
        {
            MoPubAndroid.PartnerApi.RevokeConsent();
            GameAnalyticsSDK.GameAnalytics.EndSession();
        }

        if(!isPremiumUser)
        {
            Invoke("LoadBanner", 1.0f);
        }
       
    }

    private void OnSdkInitializedEvent(string adUnitId)
    {
    }

    private void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus,
        MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
    }

    private void OnConsentDialogLoadedEvent()
    {
    }

    private void OnConsentDialogFailedEvent(string err)
    {
    }

    private void OnConsentDialogShownEvent()
    {
    }

    private void OnAdLoadedEvent(string adUnitId, float height)
    {
    }

    /// <summary>
    /// Each failure reported here schedules LoadBanner again after five seconds. Unlike the
    /// interstitial and rewarded paths, there is no retry counter.
    /// </summary>
    private void OnAdFailedEvent(string adUnitId, string error)
    {
        if(!isPremiumUser)
        {
            Invoke("LoadBanner", 5f);
        }
    }

    private void OnAdClickedEvent(string adUnitId)
    {
    }

    private void OnAdExpandedEvent(string adUnitId)
    {
    }

    private void OnAdCollapsedEvent(string adUnitId)
    {
    }

    /// <summary>
    /// A successful load marks the ad ready and resets the retry budget, so a later run of failures
    /// gets five fresh retries.
    /// </summary>
    private void OnInterstitialLoadedEvent(string adUnitId)
    {
        _isInterstitialAvailable = true;
        interstitialRetryCount = 0;
    }

    /// <summary>
    /// Example: five failures in a row raise the counter from 0 to 5, and each one schedules a load
    /// one second later. The sixth failure finds 5 &lt; 5 false and stops retrying.
    /// </summary>
    private void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        if (interstitialRetryCount < maxInterstitialRetryCount)
        {
            interstitialRetryCount++;
            Invoke("LoadInterstitials", 1.0f);
        }
    }

    private void OnInterstitialShownEvent(string adUnitId)
    {
    }


    private void OnInterstitialClickedEvent(string adUnitId)
    {
    }

    /// <summary>
    /// Clears readiness and requests the next interstitial at once. It also zeroes TimerManager's
    /// AdTimer, so the maxAdDelay check in ArrowPrefeb counts from this ad.
    /// </summary>
    private void OnInterstitialDismissedEvent(string adUnitId)
    {
        _isInterstitialAvailable = false;
        LoadInterstitials();
        TimerManager.Instance.AdTimer = 0;
    }

    /// <summary>
    /// Handled like a dismissal for readiness and reloading, but AdTimer is left unchanged.
    /// </summary>
    private void OnInterstitialExpiredEvent(string adUnitId)
    {
        _isInterstitialAvailable = false;
        LoadInterstitials();
    }

    private void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        _isRewardedVideoAvailable = true;
        rewardedRetryCount = 0;
    }

    /// <summary>
    /// Same capped retry rule as the interstitial failure handler, using rewardedRetryCount.
    /// </summary>
    private void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        if(rewardedRetryCount< maxRewardedRetryCount)
        {
            rewardedRetryCount++;
            Invoke("LoadRewardedVideo", 1.0f);
        }
    }

    private void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        _isRewardedVideoAvailable = false;
        LoadRewardedVideo();
    }

    private void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoShownEvent: " + adUnitId);
    }

    private void OnRewardedVideoClickedEvent(string adUnitId)
    {
    }

    /// <summary>
    /// Failing to play and closing both clear the flag and reload. Until the new load arrives,
    /// isRewardedVideoAvailable depends on the SDK's own check.
    /// </summary>
    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        _isRewardedVideoAvailable = false;
        LoadRewardedVideo();
    }

    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
    }

    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        _isRewardedVideoAvailable = false;
        LoadRewardedVideo();
    }

    private void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
    }

    #endregion

    /// <summary>
    /// Premium users skip both branches, so pauseTime is never set for them. For everyone else, a
    /// resume at least appResumeAdTime seconds after the pause shows a ready interstitial, and
    /// ShowInterstitials checks availability again.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if(!isPremiumUser)
        {
            if (pauseStatus)
            {
                // On pause
                pauseTime = System.DateTime.Now;
            }
            else
            {
                //On Resume
                System.TimeSpan difference = System.DateTime.Now.Subtract(pauseTime);
                if ((int)difference.TotalSeconds >= appResumeAdTime)
                {
                    if (isInterstitialAvailable())
                    {
                        ShowInterstitials();
                    }
                }
            }
        }      
    }

}
