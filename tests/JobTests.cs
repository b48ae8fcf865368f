/*
 * Drives the game end to end as a player would, one test per job, from the home screen through the
 * level grid and wheel, shooting, winning, losing, ad videos, settings and purchases. Each test
 * clicks named objects, advances game time with Wait and then checks which objects are active and
 * which lines the game, its ad, analytics and sound layers have printed. Waits follow clicks that
 * start animations or delayed work, so the checks after them see the settled state. Tests that
 * relaunch on a file from NewPrefsFile carry saved progress or settings across launches and delete
 * that file when done.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, as a player runs it from the start.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void LaunchShowsHomeWithPromoStartsServicesAfterConsentThenBanner()
    {
        // Right after launch the promo overlays the home screen, and none of the play, grid or
        // fail screens may be up yet.
        Assert.True(Active("Home") && Active("Promo"));
        Assert.False(Active("Play") || Active("Level-Panel") || Active("Fail"));
        // Every service line must already be printed at launch, and consent comes before the
        // analytics and attribution lines, so they start only after it.
        foreach (string line in new[] { "[MoPub] initialize", "[Facebook] event game_start", "GDPR consent granted", "[GameAnalytics] initialize",
            "[Fabric] initialize", "[Tenjin] opt in", "[Tenjin] connect" })
            Assert.True(Printed(line), line);
        // The banner is deliberately late: it is absent at launch and present only after two
        // seconds of game time.
        Assert.False(Printed("banner shown"));
        Wait(2);
        Assert.True(Printed("[MoPub] banner shown"));
    }

    [Theory]
    [InlineData("PromoClose", false)]
    [InlineData("Promo", true)]
    public void PromoRevealsTheHomeButtons(string clicked, bool opensAddress)
    {
        // Both ways out of the promo reveal the same home buttons; only tapping the promo itself
        // also opens a store page.
        Click(clicked);
        Assert.True(new[] { "Play", "Rate", "NoAds", "NewLevels", "LeaderBoard" }.All(Active));
        Assert.False(Active("Promo"));
        Assert.Equal(opensAddress, Printed("[Application] OpenURL https://play.google.com/store/apps/details?id=com.galleza.sniper"));
    }

    [Fact]
    public void GridShowsLevelOneCurrentOthersLockedAndStartsOnlyLevelOne()
    {
        OpenGrid();
        Assert.Equal("current", Sprite("Level- 1"));
        // Range(2, 110) yields levels 2 through 111, so every level but the first starts locked on
        // a fresh run.
        Assert.All(Enumerable.Range(2, 110), n => Assert.Equal("locked", Sprite("Level- " + n)));
        // A locked level takes the click but starts nothing, so even after a second no level title
        // shows.
        Click("Level- 3");
        Wait(1);
        Assert.False(Active("LevelText"));
        Click("Level- 1");
        Wait(0.5f);
        Assert.Equal("LEVEL 1", LevelText);
        // Level 1 starts with 7 arrows to shoot and 2 dots already turning on the target.
        Assert.Equal("7", ArrowsLeft);
        Assert.Equal(2, DotRotator.Instance.listRotatingDot.Count);
        Assert.Equal(7, DotStack.Instance.listDotStack.Count);
        Assert.True(Active("TapToPlay") && Playing);
    }

    [Fact]
    public void WheelOpensTurnedToTheSavedLevelStartsUnlockedLevelsTakesNoClickOnLockedOnesAndTurns()
    {
        OpenGrid();
        // Level 1's position on a first run is kept so that a later run can show that the wheel
        // has turned to the saved level.
        Vector2 levelOneAtFirstRun = Engine.Find("Level - Button 1").transform.position;
        // Relaunching with 5 levels crossed should open the wheel turned so that button 5 stands
        // where button 1 stood before.
        Launch(setup: () => PlayerPrefs.SetString("LEVELS-CROSSED-NEW", EncryptionHandler64.Encrypt("5")));
        StartLevel(1);
        LoseLevel();
        Click("FailChangeLevel");
        Wait(1);
        Assert.True(Active("Level-Panel"));
        Assert.True(Vector2.Distance(levelOneAtFirstRun, Engine.Find("Level - Button 5").transform.position) < 0.01f);
        // Engine.Click returns false here because the locked button 6 takes no click.
        Assert.False(Engine.Click("Level - Button 6"));
        Transform wheel = Engine.Find("WheelButtons").transform;
        float angle = wheel.eulerAngles.z;
        // A 300-unit swipe must change the wheel's z rotation within half a second.
        Engine.Swipe(300);
        Wait(0.5f);
        Assert.NotEqual(angle, wheel.eulerAngles.z);
        Click("Level - Button 5");
        Wait(1);
        Assert.Equal("LEVEL 5", LevelText);
        Assert.True(Playing);
        // Level 5 has 11 objects tagged Arrow once it is playing.
        Assert.Equal(11, GameObject.FindGameObjectsWithTag("Arrow").Length);
    }

    [Fact]
    public void TapAndSpaceEachShootOneArrowThatSticks()
    {
        StartLevel(1);
        ShootSafely();
        Assert.Equal("6", ArrowsLeft);
        Assert.Equal(3, DotRotator.Instance.listRotatingDot.Count);
        // The shot arrow ends up as the third rotating dot, parented to the rotator so that it
        // turns with the target.
        Assert.Equal(DotRotator.Instance.transform, DotRotator.Instance.listRotatingDot[2].transform.parent);
        Assert.True(Printed("[Sound] Arrow_Push sound"));
        // The 1.2 s pause keeps the Space shot from hitting the previous arrow; a shot fired
        // straight after another collides, as the fail test shows.
        Wait(1.2f);
        Engine.Press(KeyCode.Space);
        Wait(0.2f);
        Assert.Equal("5", ArrowsLeft);
    }

    [Fact]
    public void ClearingLevelOneShowsSuccessReportsItAndNextStartsLevelTwo()
    {
        StartLevel(1);
        ClearLevel();
        Assert.True(Active("Success"));
        Assert.Equal("Level 1", Text("SuccessLevel"));
        Assert.True(Printed("[Sound] Success sound"));
        // The play time is cut to whole seconds; the analytics line reports double that, so 3.7 s
        // gives 3 and a score of 6.
        int seconds = (int)TimerManager.Instance.currentLevelPlayTime;
        Assert.True(seconds > 0);
        Assert.True(Printed($"[GameAnalytics] progression Complete Level:1 {2 * seconds}"));
        Assert.True(Printed("[Facebook] event level_achieved"));
        Assert.True(Printed("[MoPub] interstitial shown"));
        // Clearing level 1 raises the crossed count from 1 to 2, which unlocks level 2 for Next.
        Assert.Equal(2, LevelLockManager.instance.getNumberOfLevelsCrossed());
        Click("Next");
        Wait(1);
        Assert.Equal("LEVEL 2", LevelText);
        Assert.True(Playing && !Active("Success"));
    }

    [Fact]
    public void TapTooSoonLosesTheLevelAndReplayHomeWork()
    {
        StartLevel(1);
        ShootSafely();
        // A second shot fired at once collides with the arrow just stuck, leaving one ArrowDummy
        // and failing the level.
        Shoot();
        Assert.True(Printed("[Sound] Arrow_Collide sound"));
        Assert.Single(GameObject.FindGameObjectsWithTag("ArrowDummy"));
        Wait(1.5f);
        Assert.True(Active("Fail"));
        Assert.Equal("Level 1", Text("FailLevel"));
        Assert.True(Printed("[GameAnalytics] progression Fail Level:1"));
        // No continue offer appears on this path, only the fail screen.
        Assert.False(Printed("omc:displayed"));
        Click("Replay");
        Wait(1);
        // Replay restarts level 1 with its full 7 arrows.
        Assert.Equal("7", ArrowsLeft);
        Assert.True(Playing && !Active("Fail"));
        LoseLevel();
        Click("HomeFail");
        Wait(1);
        Assert.True(Active("Home") && !Active("Fail"));
    }

    [Fact]
    public void ContinueWithVideoPutsTheArrowBackAndPlayGoesOn()
    {
        // The continue offer counts down, showing 5 one second after it appears.
        ReachContinue();
        Assert.True(Active("ContinueCanvas"));
        Assert.True(Printed("ads:omc:displayed"));
        Wait(1);
        Assert.Equal("5", Text("Counter"));
        Click("Watch");
        Assert.True(Printed("[MoPub] rewarded video shown"));
        Assert.False(Active("ContinueCanvas"));
        // Watching the video gives the lost arrow back, so play resumes with 4 arrows rather than
        // 3.
        Assert.Equal("4", ArrowsLeft);
        Assert.True(Playing);
        ShootSafely();
        Assert.Equal("3", ArrowsLeft);
    }

    [Theory]
    [InlineData(null, 7)]
    [InlineData("SkipContinue", 1)]
    public void ContinueLeftAloneOrSkippedEndsInFail(string clicked, float seconds)
    {
        ReachContinue();
        Wait(1);
        if (clicked != null) Click(clicked);
        Wait(seconds);
        Assert.True(Active("Fail"));
        Assert.True(Printed("progression Fail Level:1"));
    }

    [Fact]
    public void SkipLevelWithVideoUnlocksAndStartsTheNextLevel()
    {
        StartLevel(1);
        LoseLevel();
        Click("Skip");
        // NoThanks only closes the popup, so Skip must be pressed again before YesPlease plays the
        // video.
        Click("NoThanks");
        Assert.False(Active("SkipLevelPopUp"));
        Click("Skip");
        Click("YesPlease");
        Wait(1);
        Assert.True(Printed("[MoPub] rewarded video shown"));
        Assert.Equal(2, LevelLockManager.instance.getNumberOfLevelsCrossed());
        Assert.Equal("LEVEL 2", LevelText);
        Assert.True(Playing);
    }

    [Theory]
    [InlineData("RateYes", 1, "rate:yes")]
    [InlineData("RateNo", 0, "rate:no")]
    public void RateOpensTheStoreAndClearingLevelTenAsks(string answer, int rated, string gaEvent)
    {
        // The Rate button's store page must open at once from the home screen.
        Click("PromoClose");
        Click("Rate");
        Assert.True(Printed("OpenURL https://play.google.com/store/apps/details?id=com.belvotec.twistyarrow"));
        // Clearing Rated and setting progress to 10 makes level 10 playable and the rate question
        // eligible.
        PlayerPrefs.SetInt("Rated", 0);
        LevelLockManager.instance.setNumberOfLevelsCrossed(10);
        OpenGrid();
        Click("Level- 10");
        Wait(0.5f);
        ClearLevel();
        Assert.True(Active("RatePanel"));
        // The printed lines are cleared so that the OpenURL check below sees only what the answer
        // printed.
        Engine.Printed.Clear();
        Click(answer);
        Assert.False(Active("RatePanel"));
        Assert.Equal(rated, PlayerPrefs.GetInt("Rated"));
        // Only RateYes opens the store and stores Rated as 1.
        Assert.Equal(rated == 1, Printed("OpenURL"));
        Assert.True(Printed(gaEvent));
    }

    [Fact]
    public void InfoShowsTheVersionAndCloses()
    {
        Click("PromoClose");
        Click("Info");
        Assert.Equal("Version " + Application.version, Text("Version"));
        Click("CloseInfo");
        Wait(0.5f);
        Assert.False(Active("InfoPanel"));
    }

    [Fact]
    public void SettingsOpenAndCloseAndSoundStaysMutedAfterRelaunch()
    {
        // Both launches share this prefs file, so the muted setting must survive the relaunch.
        string file = NewPrefsFile();
        Launch(file);
        Click("PromoClose");
        Click("Settings");
        Wait(0.5f);
        Assert.True(Active("Sound") && Active("Restore"));
        Click("Sound");
        Assert.True(Printed("options:sound:off"));
        // A second tap on Settings folds away the Sound and Restore buttons.
        Click("Settings");
        Wait(0.5f);
        Assert.False(Active("Sound") || Active("Restore"));
        Click("Play");
        Assert.True(Printed("[Sound] Button sound (muted)"));
        Launch(file);
        Click("PromoClose");
        Click("Play");
        Assert.True(Printed("[Sound] Button sound (muted)"));
        // No exact unmuted button-sound line may appear after the relaunch.
        Assert.DoesNotContain("[Sound] Button sound", Engine.Printed);
        File.Delete(file);
    }

    [Fact]
    public void NoAdsPurchaseAnswersUnpaidAndRestoreFindsNothing()
    {
        Click("PromoClose");
        Click("NoAds");
        Click("Buy");
        // The loading overlay stays up until the unpaid answer arrives, about half a second later.
        Assert.True(Active("IapLoading"));
        Wait(0.6f);
        Assert.True(Printed("failed (unpaid)"));
        Assert.False(Active("IapLoading"));
        Assert.True(Active("NoAds") && Active("RemoveAdsPopup"));
        // A failed purchase leaves the player non-premium and writes no purchase key.
        Assert.False(AdController.Instance.isPremiumUser || PlayerPrefs.HasKey("NoAdsPurchased"));
        Click("CloseRemoveAds");
        Click("Settings");
        Wait(0.5f);
        Click("Restore");
        Assert.True(Printed("nothing to restore"));
    }

    [Fact]
    public void EscapeInPlayAsksToQuit()
    {
        StartLevel(1);
        Engine.Press(KeyCode.Escape);
        Assert.True(Active("QuitPanel"));
        Click("QuitNo");
        // Answering no closes the panel and asks for no quit.
        Assert.False(Active("QuitPanel") || Engine.QuitRequested);
        Engine.Press(KeyCode.Escape);
        Click("QuitYes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void FollowOpensInstagram()
    {
        Click("PromoClose");
        Click("Follow");
        Assert.True(Printed("OpenURL instagram://user?username=belvotecgames"));
    }

    [Fact]
    public void FrenchLabelsAndLevelTitle()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        // The old LANG value is restored in finally, so the French locale cannot leak into other
        // tests even when an assertion fails.
        Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
        try
        {
            Launch();
            Click("PromoClose");
            Assert.Equal("Jouer", Text("PlayText"));
            StartLevel(1);
            // The level title is translated as NIVEAUX, followed by the level number.
            Assert.Equal("NIVEAUX 1", LevelText);
            Assert.Equal("Cliquer pour jouer", Text("TapToPlay"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
    }

    [Fact]
    public void ReturningFromTheBackgroundShowsAnInterstitial()
    {
        // Setting appResumeAdTime to zero lets a resume straight after the short wait show an
        // interstitial.
        AdController.Instance.appResumeAdTime = 0;
        Wait(2);
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.True(Printed("[MoPub] interstitial shown"));
    }

    [Fact]
    public void RelaunchKeepsUnlockedLevels()
    {
        string file = NewPrefsFile();
        Launch(file);
        StartLevel(1);
        ClearLevel();
        Launch(file);
        OpenGrid();
        // After the relaunch level 1 shows as done, level 2 as current and level 3 as locked, read
        // back from the shared prefs file.
        Assert.Equal("done", Sprite("Level- 1"));
        Assert.Equal("current", Sprite("Level- 2"));
        Assert.Equal("locked", Sprite("Level- 3"));
        File.Delete(file);
    }
}
