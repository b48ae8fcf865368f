/*
 * Button handlers for the home, info, rate, fail and success panels. Each plays the button sound
 * and switches panels through the shared UI, pool, rotator and event managers. The fail and
 * success replays share one reset sequence: zero the level timer, fade out the UI, deactivate
 * pooled objects, set the state to GamePlay, start the game, destroy tagged dummy arrows, show the
 * first child of every rotating and stacked dot, and hide the continue canvas. Awake publishes the
 * static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSwitch : MonoBehaviour
{
    public GameObject infoPanel;
    public GameObject ratePanel;
    public GameObject continueCanvas;
    public static PanelSwitch Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void RateClick()
    {
        // Shows the rate panel and calls rateEventGA with 1.
        ratePanel.SetActive(true);
		GAMethods.Instance.rateEventGA(1);
    }

    public void RateToDirectAppStore()
    {
        // Records Rated as 1 in PlayerPrefs before the store page opens.
        PlayerPrefs.SetInt("Rated", 1);
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        Application.OpenURL("https://play.google.com/store/apps/details?id="+"com.belvotec.twistyarrow");
    }

    public void OnPlayClickHome()
    {
        // Clears the continue and skip flags so the level starts without a pending continue.
        DotRotator.Instance.continueSeen = false;
        DotRotator.Instance.continueTaken = false;
        DotRotator.Instance.skipped = false;
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        UIManager.Instance.ActivePanelForThisKeyWithFadding("Level");
    }
    public void OnPlayClickFail()
    {

        // Replays the same level, because currentLevelIndex is left unchanged on this path.
        TimerManager.Instance.currentLevelPlayTime = 0;
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        UIManager.Instance.InactiveAllWithFaddingEffect();
        PoolManager.Instance.InactivePool();
        DotRotator.Instance.continueSeen = false;
        DotRotator.Instance.continueTaken = false;
        DotRotator.Instance.skipped = false;
        GameManager.Instance.currentState = GameManager.GameState.GamePlay;
        EventManager.Instance.StartGame();
        ///// destroy arrow dummys for continue
        GameObject[] gos = GameObject.FindGameObjectsWithTag("ArrowDummy");
        foreach (GameObject go in gos)
        {
            Object.Destroy(go);
        }
        ///reset child active 
        foreach (GameObject g in DotRotator.Instance.listRotatingDot)
        {
            // Re-enables child 0 of each rotating dot; a dot without children makes GetChild
            // throw.
            g.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        ///reset child active 
        foreach (GameObject g in DotStack.Instance.listDotStack)
        {
            g.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

        continueCanvas.gameObject.SetActive(false);
    }
    public void OnPlayClickSuccess()
    {
        // Ignored while the success panel's pop-in tween is still running with a rate prompt
        // pending.
        if (!SuccessPanel.Instance.activateTapForSuccessPanel)
        {
            TimerManager.Instance.currentLevelPlayTime = 0;
            // Sets FailForSkip back to 0 after a win.
            PlayerPrefs.SetInt("FailForSkip", 0);
            SoundManager.Instance.PlayAudioSourceWithName("Button");
            // Only continueSeen is cleared here, while the fail path also clears continueTaken and
            // skipped.
            DotRotator.Instance.continueSeen = false;
            // Advances unless the index already equals the level count; with 50 levels, an index
            // of 50 stays at 50 and the last level repeats.
            if (LevelManager.currentLevelIndex != LevelManager.Instance.levelInfo.levelData.Count)
            {
                LevelManager.currentLevelIndex++;
            }
            UIManager.Instance.InactiveAllWithFaddingEffect();
            PoolManager.Instance.InactivePool();
            GameManager.Instance.currentState = GameManager.GameState.GamePlay;
            EventManager.Instance.StartGame();

            ///// destroy arrow dummys for continue
            GameObject[] gos = GameObject.FindGameObjectsWithTag("ArrowDummy");
            foreach (GameObject go in gos)
            {
                Object.Destroy(go);
            }
            ///reset child active 
            foreach (GameObject g in DotRotator.Instance.listRotatingDot)
            {
                g.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            ///reset child active 
            foreach (GameObject g in DotStack.Instance.listDotStack)
            {
                g.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            continueCanvas.gameObject.SetActive(false);
        }

    }

    public void OnHomeFromInfo()
    {
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        // Shrinks the info panel with a back-eased tween and deactivates it only when the tween
        // completes.
        infoPanel.transform.DOScale(0.25f, 0.3f).SetEase(Ease.InBack).OnComplete(() => infoPanel.SetActive(false));
    }

    public void OnBackButtonPressed()
    {
        DotRotator.Instance.continueSeen = false;
        // Going home also sets continueSeen to false and FailForSkip to 0.
        PlayerPrefs.SetInt("FailForSkip", 0);
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        UIManager.Instance.ActivePanelForThisKeyWithFadding("Home");
    }

    /// <summary>
    /// Removes "iOS" from the OS description and parses the rest as an invariant-culture float, so
    /// "iOS 12.1" gives 12.1. TryParse writes 0 when the text is not a single number, such as "iOS
    /// 12.1.4".
    /// </summary>
    public static float iOSVersion
    {
        get
        {
            float value = -1;

            string versionString = UnityEngine.SystemInfo.operatingSystem.Replace("iOS", string.Empty);
            float.TryParse(versionString.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);

            Debug.Log("Version String : " + versionString + " OS Version : " + value);

            return value;
        }
    }
}
