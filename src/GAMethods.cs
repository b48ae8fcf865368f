/*
 * Sends analytics events through GameAnalytics: level progression events, plus design events for
 * ads, rating, cross-promotion, screen displays and sound. The component survives scene loads, and
 * other scripts reach it through the static Instance set in Awake.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class GAMethods : MonoBehaviour
{
    public static GAMethods Instance;
    public bool playerSetUpComplete;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    public void levelCompleteProgressionGA(int levelNumber, int timeTaken)
    {
        // The score sent is twice the time passed in, so 30 gives 60; the fail event below uses
        // the same scaling.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level", levelNumber.ToString(), 2 * timeTaken);
    }

    public void levelFailedProgressionGA(int levelNumber, int timeTaken)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level", levelNumber.ToString(), 2 * timeTaken);
    }

    public void gameEndInterestitialShownGA()
    {
        GameAnalytics.NewDesignEvent("ads:game_end:displayed", 1);
    }

    public void gameEndInterestitialNotShownGA()
    {
        GameAnalytics.NewDesignEvent("ads:game_end:not_displayed", 1);
    }
   
    public void oneMoreChanceShownGA()
    {
        GameAnalytics.NewDesignEvent("ads:omc:displayed", 1);
    }

    public void oneMoreChanceNotShownGA()
    {
        GameAnalytics.NewDesignEvent("ads:omc:not_displayed", 1);
    }

    /// <summary>
    /// Type 1 means the popup was shown, 2 a yes and 3 a no; RatePopUpControl passes 2 and 3, and
    /// any other value sends nothing.
    /// </summary>
    public void rateEventGA(int type)
    {
        if (type == 1)
        {
            GameAnalytics.NewDesignEvent("rate:display", 1);
        }
        else if (type == 2)
        {
            GameAnalytics.NewDesignEvent("rate:yes", 1);

        }
        else if (type == 3)
        {
            GameAnalytics.NewDesignEvent("rate:no", 1);
        }
    }

    public void crosspromoClickGA(float AppID)
    {
        // The app id travels as the event's numeric value rather than as part of the event name.
        GameAnalytics.NewDesignEvent("crosspromo:click", AppID);
    }

    public void lobbyShownGA()
    {
        GameAnalytics.NewDesignEvent("display:lobby", 1);
    }

    public void levelShownGA()
    {
        GameAnalytics.NewDesignEvent("display:level", 1);
    }

    public void soundGA(int on_off)
    {
        // Only 0 and 1 send an event; any other value is ignored.
        if (on_off == 0)
        {
            GameAnalytics.NewDesignEvent("options:sound:off", 1);

        }
        else if (on_off == 1)
        {
            GameAnalytics.NewDesignEvent("options:sound:on", 1);

        }
    }
}
