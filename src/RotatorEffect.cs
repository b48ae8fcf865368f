/*
 * Runs the end of a level once ApplyEffect is called. It records the highest level reached, waits
 * briefly, may show an interstitial ad, then shows the fail or success panel and sends the
 * matching progression event. The effect field picks failure or success, and a success at certain
 * levels queues the rating popup in place of the ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotatorEffect : MonoBehaviour
{
    public static RotatorEffect Instance;
    public enum Effect
    {
        GameOver = 0,
        LevelClear = 1,
    }
    public Effect effect;
    /// <summary>
    /// Fail is a UIManager panel key; Success only selects the branch in showScreens, which opens
    /// panel index 2 directly.
    /// </summary>
    string PanelName => effect == Effect.GameOver ? "Fail" : "Success";
    Color ColorValue => effect == Effect.GameOver ? Color.red : Color.green;

    public GameObject LevelText;

    void Awake()
    {
        Instance = this;
    }

    public void ApplyEffect(bool shouldShowInterestitial, bool shouldShowSkipLevel)
    {
        StartCoroutine(ApplyEffectAndSetPanel(shouldShowInterestitial,shouldShowSkipLevel));
    }
    
    private void OnEnable()
    {
        Invoke("RegisterFirebaseEvent", 1);
    }
   
    bool shouldShowReviewPopup;
    /// <summary>
    /// Clearing one of these levels while Rated is still 0 queues the rating popup and drops the
    /// interstitial, so clearing level 20 unrated shows the popup and no ad.
    /// </summary>
    List<int> reviewLevels = new List<int> { 10, 20, 30 };
    IEnumerator ApplyEffectAndSetPanel(bool shouldShowInterestitial, bool shouldShowSkipLevel)
    {

        shouldShowReviewPopup = false;
        if (reviewLevels.Contains(LevelManager.currentLevelIndex) && effect == Effect.LevelClear)
        {
            if (PlayerPrefs.GetInt("Rated", 0) == 0)
            {
                shouldShowReviewPopup = true;
                shouldShowInterestitial = false;
            }

        }

        // lastlevel only ever increases, so it holds the highest index at which this has run.
        if (PlayerPrefs.GetInt("lastlevel", 0) < LevelManager.currentLevelIndex)
        {
            PlayerPrefs.SetInt("lastlevel", LevelManager.currentLevelIndex);
        }


            float count = 0;
        float rate = 2;
        float timer = 0;
        // Ends when count reaches 1 (about half a second with rate 2) or after 35 frames,
        // whichever comes first; at 60 fps, count reaches 1 after about 30 frames.
        while (timer < .7f && count < 1)
        {
            timer += .02f;
            count += Time.deltaTime * rate;
            yield return null;
        }
        if (shouldShowInterestitial)
        {
            if (Singleton<AdController>.Instance.isInterstitialAvailable())
            {
                GAMethods.Instance.gameEndInterestitialShownGA();
            }

            else if (!Singleton<AdController>.Instance.isInterstitialAvailable())
            {
                GAMethods.Instance.gameEndInterestitialNotShownGA();
            }
        }

        if (shouldShowInterestitial)
        {
            
            // With an ad available, the panels appear .25 seconds later; otherwise they appear at
            // once. showInterestitial is called in both cases.
            if (Singleton<AdController>.Instance.isInterstitialAvailable())
            {
                Invoke("showScreens", .25f);
            }
            else
            {
                showScreens();
                
            }
               AdNetworkManager.Instance.showInterestitial();
        }
        else
        {
            showScreens();
        }
        yield return null;

    }

    public void showScreens()
    {
        if (PanelName == "Success")
        {
            UIManager.Instance.InactiveAllButSuccess();
            UIManager.Instance.listOfPanels[2].panel.SetActive(true);

            AppsFlyerMethods.Instance.methodToSetCurrentLevel();
            // Play time is cut to whole seconds here, and GAMethods then doubles it.
            GAMethods.Instance.levelCompleteProgressionGA(LevelManager.currentLevelIndex,(int)TimerManager.Instance.currentLevelPlayTime);


            if (shouldShowReviewPopup)
            {
                // The popup, panel index 5, opens half a second after the success panel.
                Invoke("ShowReviewPopup", .5f);
            }

        }
        else
        {
            UIManager.Instance.ActivePanelForThisKeyWithoutFadding(PanelName);
            GAMethods.Instance.levelFailedProgressionGA(LevelManager.currentLevelIndex, (int)TimerManager.Instance.currentLevelPlayTime);
        }
    }

    void ShowReviewPopup()
    {
        UIManager.Instance.listOfPanels[5].panel.SetActive(true);
    }


    public static float iOSVersion
    {

        get
        {
           
            float value = -1;
            // Strips "iOS" and parses with the invariant culture, so a string such as "iOS 12.1"
            // gives 12.1 whatever the device locale; text that cannot be parsed gives 0.
            string versionString = SystemInfo.operatingSystem.Replace("iOS", string.Empty);
            float.TryParse(versionString.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            Debug.Log("Version String : " + versionString + " OS Version : " + value);
            return value;
        }
    }

}
