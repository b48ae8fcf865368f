/*
 * Checks the rules underneath the player jobs: when interstitials, continue offers and rewarded
 * videos show or are withheld, what happens when ads fail to load, expire or fail to play, and how
 * consent, premium status and purchases change ad and analytics output. Further tests cover how
 * saved progress is encoded and migrated and how it wraps at level 111, the object pool and the UI
 * panel lookups with their exceptions, and the iPhone notch layout. Fault paths are forced either
 * through MoPubAndroid's flags, set in a Launch setup or before a click, or by writing PlayerPrefs
 * keys and manager fields directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Runs a first loss and a replay before calling before, so the values it sets apply only to
    /// the second loss; clearing Printed means the checks afterwards see only that second round's
    /// output.
    /// </summary>
    static void LoseSecondRound(Action before)
    {
        StartLevel(1);
        LoseLevel();
        Click("Replay");
        Wait(1);
        before();
        Engine.Printed.Clear();
        LoseLevel();
    }

    [Theory]
    [InlineData(4, 0, false, true)]
    [InlineData(3, 0, false, false)]
    [InlineData(0, 25, false, true)]
    [InlineData(4, 25, true, false)]
    public void InterstitialAtRoundEndEveryFifthOrAfterMaxDelayUnlessNoAdsSaved(int rounds, int adTimer, bool noAds, bool shown)
    {
        LoseSecondRound(() =>
        {
            PlayerPrefs.SetInt("Success", rounds);
            TimerManager.Instance.AdTimer = adTimer;
            if (noAds) PlayerPrefs.SetInt("NoAdsPurchased", 1);
        });
        Assert.True(Active("Fail"));
        Assert.Equal(shown, Printed("[MoPub] interstitial shown"));
        Assert.Equal(shown, Printed("ads:game_end:displayed"));
        Assert.Equal(shown ? 0 : rounds + 1, PlayerPrefs.GetInt("Success"));
    }

    [Fact]
    public void ContinueIsOfferedOnceALevel()
    {
        ReachContinue();
        Wait(1);
        // After the video the continue is spent, so a second loss in the same level goes straight
        // to Fail without another offer.
        Click("Watch");
        Engine.Printed.Clear();
        LoseLevel();
        Assert.True(Printed("Arrow_Collide"));
        Assert.False(Printed("omc:displayed"));
        Assert.True(Active("Fail"));
    }

    [Fact]
    public void WithNothingLoadedNoContinueNorInterstitialShowsAndTheRoundFails()
    {
        Launch(setup: () => MoPubAndroid.NoFill = true);
        ReachContinue();
        Wait(1.5f);
        // With no fill, both the continue and the round-end placements report not_displayed, and
        // the round still fails.
        Assert.True(Printed("ads:omc:not_displayed") && Printed("ads:game_end:not_displayed"));
        Assert.False(Active("ContinueCanvas") || Printed("interstitial shown"));
        Assert.True(Active("Fail"));
    }

    [Fact]
    public void RewardedVideoThatFailsToPlayEndsTheRound()
    {
        ReachContinue();
        Wait(1);
        // The flag is set only after the offer is showing, so the earlier loads succeed and only
        // this play fails.
        MoPubAndroid.RewardedFailsToPlay = true;
        Engine.Printed.Clear();
        Click("Watch");
        Wait(1);
        Assert.True(Printed("failed to play"));
        // After the failed play a new rewarded request must follow, and the round ends in Fail
        // instead of resuming.
        Assert.True(Printed("[MoPub] rewarded request"));
        Assert.True(Active("Fail"));
        Assert.False(Playing);
    }

    [Fact]
    public void ExpiredAdsAreLoadedAgainSoTheResumeAdAndTheContinueVideoStillShow()
    {
        Wait(2);
        // Every loaded ad is marked expired; both the resume interstitial and the continue video
        // must still show, so they are loaded again.
        MoPubAndroid.ExpireAll();
        AdController.Instance.appResumeAdTime = 0;
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.True(Printed("[MoPub] interstitial shown"));
        ReachContinue();
        Wait(1);
        Click("Watch");
        Assert.True(Printed("[MoPub] rewarded video shown"));
        Assert.True(Playing);
    }

    [Fact]
    public void SkipLevelVideoOnTheLastLevelPutsNoArrowBack()
    {
        // With 111 crossed, the last level is playable; its skip video shows but gives no arrow
        // back and does not resume play.
        LevelLockManager.instance.setNumberOfLevelsCrossed(111);
        StartLevel(111);
        LoseLevel();
        string left = ArrowsLeft;
        Click("Skip");
        Click("YesPlease");
        Assert.True(Printed("[MoPub] rewarded video shown"));
        Assert.Equal(left, ArrowsLeft);
        Assert.False(Playing);
    }

    [Fact]
    public void FailedLoadsRetryAtMostFiveTimes()
    {
        Launch(setup: () => MoPubAndroid.NoFill = true);
        Wait(10);
        // Six requests per ad type means one first load plus at most five retries within ten
        // seconds of no fill.
        Assert.Equal(6, Count("[MoPub] interstitial request"));
        Assert.Equal(6, Count("[MoPub] rewarded request"));
    }

    [Fact]
    public void BannerIsAskedOnlyAfterConsentAndNeverForPremium()
    {
        // With the no-ads key saved before start, consent still runs, but no banner or
        // interstitial is requested and the NoAds button is hidden.
        Launch(setup: () => PlayerPrefs.SetInt("NoAdsPurchased", 1));
        Wait(3);
        Assert.True(Printed("GDPR consent granted"));
        Assert.False(Printed("banner request") || Printed("interstitial request"));
        Assert.False(Active("NoAds"));
    }

    [Fact]
    public void RefusedConsentRevokesAdConsentAndEndsTheAnalyticsSession()
    {
        // Marking GDPR as applicable makes consent be refused; ads revoke consent, analytics ends
        // its session and attribution opts out without ever starting.
        Launch(setup: () => PlayerPrefs.SetInt("isGDPRApplicable", 1));
        Assert.True(Printed("GDPR consent refused"));
        Assert.True(Printed("[MoPub] consent revoked") && Printed("[GameAnalytics] end session") && Printed("[Tenjin] opt out"));
        Assert.False(Printed("[GameAnalytics] initialize") || Printed("[Fabric] initialize"));
    }

    [Fact]
    public void ResumeBeforeTheConsentAnswerSendsNoAttributionSession()
    {
        // A pause and resume before start must not add a second attribution connect; exactly one
        // is expected.
        Launch(beforeStart: () => { Engine.Pause(true); Engine.Pause(false); });
        Assert.True(Printed("[Tenjin] opt in"));
        Assert.Equal(1, Count("[Tenjin] connect"));
    }

    [Fact]
    public void FirstRunSeedsLevelOneEncoded()
    {
        Assert.Equal(EncryptionHandler64.Encrypt("1"), PlayerPrefs.GetString("LEVELS-CROSSED-NEW"));
        // The stored value must differ from the plain text, so progress is never saved readable.
        Assert.NotEqual("1", PlayerPrefs.GetString("LEVELS-CROSSED-NEW"));
        Assert.Equal(1, LevelLockManager.instance.getNumberOfLevelsCrossed());
    }

    [Theory]
    [InlineData(5, 5)]
    [InlineData(200, 1)]
    public void OldPlainProgressMovesIntoTheEncodedKeyOnce(int saved, long crossed)
    {
        Launch(setup: () => PlayerPrefs.SetInt("LEVELS-CROSSED", saved));
        Assert.Equal(crossed, LevelLockManager.instance.getNumberOfLevelsCrossed());
        Assert.False(PlayerPrefs.HasKey("LEVELS-CROSSED"));
    }

    [Fact]
    public void ClearingLevel111WrapsProgressNextStaysOnItAndTheLevelSelectStillWorks()
    {
        // Rated is set so the rate panel cannot appear over Success after level 111.
        PlayerPrefs.SetInt("Rated", 1);
        LevelLockManager.instance.setNumberOfLevelsCrossed(111);
        StartLevel(111);
        ClearLevel();
        Assert.True(Active("Success"));
        // Clearing the last level wraps the crossed count back to 1, yet Next replays level 111.
        Assert.Equal(1, LevelLockManager.instance.getNumberOfLevelsCrossed());
        Click("Next");
        Wait(1);
        Assert.Equal("LEVEL 111", LevelText);
        LoseLevel();
        Engine.Printed.Clear();
        Click("FailChangeLevel");
        Wait(1);
        // Opening the grid after the wrap must print no exception and must still mark level 1
        // current and let the wheel turn.
        Assert.False(Printed("Exception"));
        Assert.Equal("current", Sprite("Level- 1"));
        Transform wheel = Engine.Find("WheelButtons").transform;
        float angle = wheel.eulerAngles.z;
        Engine.Swipe(300);
        Assert.NotEqual(angle, wheel.eulerAngles.z);
    }

    [Fact]
    public void LevelWithNoDataThrowsInGameManager()
    {
        // Index 112 is one past the last level.
        LevelManager.currentLevelIndex = 112;
        var e = Assert.Throws<NullReferenceException>(() => EventManager.Instance.StartGame());
        Assert.Contains("GameManager.Initialization", e.StackTrace);
    }

    [Fact]
    public void PaidPurchaseMakesThePlayerPremiumAndReportsTheReceipt()
    {
        Click("PromoClose");
        Click("NoAds");
        Engine.Find("Buy").GetComponent<IAPButton>().PayForTest();
        Assert.True(AdController.Instance.isPremiumUser);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAdsPurchased"));
        Assert.True(Printed("[MoPub] banner destroyed") && Printed("[Facebook] purchase 1.99 USD"));
        Assert.False(Active("RemoveAdsPopup"));
        string transaction = Engine.Printed.Single(l => l.StartsWith("[Tenjin] transaction"));
        // The transaction line carries the product id, currency, quantity 1, price 1.99 and the
        // receipt JSON with purchase state 0.
        Assert.Contains("com.belvotec.twistyarrow.removegameads USD 1 1.99  {\"productId\":\"com.belvotec.twistyarrow.removegameads\",\"purchaseState\":0} ", transaction);
        Assert.True(Active("NoAds"));
        // The NoAds button stays visible briefly after the purchase and is hidden once 2.1 s have
        // passed.
        Wait(2.1f);
        Assert.False(Active("NoAds"));
    }

    /// <summary>
    /// Builds a pool entry holding a single inactive object, so growth is the only way to serve a
    /// second request.
    /// </summary>
    static PoolManager.PoolingObjDetail Pool(string key, bool canGrow) => new PoolManager.PoolingObjDetail
    {
        key = key, poolingObjWithSameKey = new List<GameObject> { new GameObject("Thing") }, poolSize = 1, canGrow = canGrow
    };

    [Fact]
    public void PoolRejectsRepeatedAndUnknownKeysAndGrowsOnlyWhenAllowed()
    {
        PoolManager pool = PoolManager.Instance;
        // Dot is already pooled at start, so pooling it again throws, as does asking for a key
        // never pooled.
        Assert.Throws<Exception>(() => pool.PoolThisObject(Pool("Dot", true)));
        Assert.Throws<Exception>(() => pool.GetPooledObj("Nothing"));
        pool.PoolThisObject(Pool("Fixed", false));
        pool.GetPooledObj("Fixed").SetActive(true);
        // With its one object taken, a fixed pool returns null, while a growing pool still returns
        // an object.
        Assert.Null(pool.GetPooledObj("Fixed"));
        pool.PoolThisObject(Pool("Growing", true));
        pool.GetPooledObj("Growing").SetActive(true);
        Assert.NotNull(pool.GetPooledObj("Growing"));
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, 1125, true)]
    [InlineData(RuntimePlatform.LinuxPlayer, 1125, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, 1080, false)]
    public void OnlyAn1125WideIPhoneGetsTheNotchLayoutAndItsLongerGridRow(RuntimePlatform platform, int width, bool notch)
    {
        // Progress is set to 26 crossed so that the grid's vertical offset depends on it on
        // layouts without the notch.
        Launch(setup: () => { Application.platform = platform; Screen.width = width; PlayerPrefs.SetString("LEVELS-CROSSED-NEW", EncryptionHandler64.Encrypt("26")); });
        // Only the iPhone at 1125 pixels wide uses camera size 6.2, the shifted Info button and
        // 150-wide grid cells.
        Assert.Equal(notch ? 6.2f : 5f, Camera.main.orthographicSize);
        Assert.Equal(notch ? new Vector2(73, -150) : new Vector2(0, 0), Engine.Find("Info").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(notch ? 150f : 0f, Engine.Find("Grid").GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize.x);
        // Without the notch, the grid sits at 26 / 4 × 180 = 1170; with the notch it stays at 0.
        Assert.Equal(notch ? 0f : 26 / 4f * 180, Engine.Find("Grid").GetComponent<RectTransform>().anchoredPosition.y);
    }

    [Fact]
    public void UIManagerRejectsAnUnknownPanel()
    {
        // An unknown panel key such as Shop throws from both the faded and the unfaded activation.
        Assert.Throws<Exception>(() => UIManager.Instance.ActivePanelForThisKeyWithoutFadding("Shop"));
        Assert.Throws<Exception>(() => UIManager.Instance.ActivePanelForThisKeyWithFadding("Shop"));
    }
}
