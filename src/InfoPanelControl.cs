/*
 * Pops the info panel in from 0.25 to full size and fills in the app version. It shows the consent
 * management button only when a stored flag is 1, and the reset consent button only in development
 * builds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class InfoPanelControl : MonoBehaviour
{
    public Button btnManageGDPRConsent;
    public Button btnResetConsent;

    public Text txtVersion;

    void Start()
    {
        if (txtVersion != null)
            txtVersion.text = "Version " + Application.version;
    }
    void OnEnable()
    {
        transform.localScale = 0.25f * Vector3.one;
        transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);

        // A missing key reads as 0, so the button stays hidden until the flag is set.
        if (PlayerPrefs.GetInt("isGDPRApplicable", 0) == 1)
        {
            btnManageGDPRConsent.gameObject.SetActive(true);
        }
        else
        {
            btnManageGDPRConsent.gameObject.SetActive(false);
        }

        if (Debug.isDebugBuild)
        {
            if (btnResetConsent != null)
                btnResetConsent.gameObject.SetActive(true);
        }
        else
        {
            if (btnResetConsent != null)
                btnResetConsent.gameObject.SetActive(false);
        }

    }
}
