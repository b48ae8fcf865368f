/*
 * Level-complete panel that shows the current level number, in French or English, and pops in with
 * a scale tween. When the tween completes, it opens the rate panel if a rate prompt is pending and
 * the device has network access. While the tween runs, activateTapForSuccessPanel stays true when
 * a prompt is pending, which blocks PanelSwitch's success replay.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using DG.Tweening;

public class SuccessPanel : MonoBehaviour
{
    public Text textMaxLevelCrossed;
    public bool activateTapForSuccessPanel = false;
    public static SuccessPanel Instance;

    private void Awake()
    {
    }
    private void OnEnable()
    {
        // Instance is assigned on every enable, not in Awake.
        Instance = this;

        if (PlayerPrefs.GetInt("has_to_show_rate") == 1)
        {
            activateTapForSuccessPanel = true;
        }
        if (Application.systemLanguage == SystemLanguage.French)
        {
            textMaxLevelCrossed.text = "Niveaux " + LevelManager.currentLevelIndex.ToString();
        }
        else
        {
            textMaxLevelCrossed.text = "Level " + LevelManager.currentLevelIndex.ToString();
        }

        // Starts from zero scale so the tween grows the panel from nothing to full size.
        this.transform.localScale = 0 * Vector3.one;

        this.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            bool isInternet = true;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                isInternet = false;
            }


            if (PlayerPrefs.GetInt("has_to_show_rate") == 1 && isInternet)
            {
                PanelSwitch.Instance.RateClick();
                PlayerPrefs.SetInt("has_to_show_rate", 0);
            }

            // The pending prompt is cleared even when offline, so it is dropped rather than
            // retried.
            PlayerPrefs.SetInt("has_to_show_rate", 0);

            activateTapForSuccessPanel = false;

        });
    }

    private void OnDisable()
    {
    }
}
