/*
 * Each time the panel is enabled it shows the current level in French or English, chosen by system
 * language, and pops the panel in from zero scale. When the pop ends it may open the rate dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FailPanel : MonoBehaviour
{
    public Text currentLevel;

    void Awake()
    {

    }

    void OnEnable()
    {
        if (Application.systemLanguage == SystemLanguage.French)
        {
            currentLevel.text = "Niveaux " + LevelManager.currentLevelIndex.ToString();
        }
        else
        {
            currentLevel.text = "Level " + LevelManager.currentLevelIndex.ToString();
        }
        // The panel scales from 0 to 1 over 0.25 seconds, and OutBack overshoots past 1 before
        // settling.
        transform.localScale = 0 * Vector3.one;
        transform.DOScale(1, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            bool network_status = true;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                network_status = false;
            }
            // The dialog opens only when the flag is 1 and some network is reachable; the flag is
            // reset to 0 in either case.
            if (PlayerPrefs.GetInt("has_to_show_rate") == 1 && network_status)
            {
                PanelSwitch.Instance.RateClick();
                PlayerPrefs.SetInt("has_to_show_rate", 0);
            }
            PlayerPrefs.SetInt("has_to_show_rate", 0);
        });
    }

    void OnDisable()
    {
    }

}
