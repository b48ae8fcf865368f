/*
 * While the level panel is enabled, it removes the banner ad, reports the level screen to
 * analytics, and hides the continue canvas every frame.
 */
using UnityEngine;

public class LevelPanelControl : MonoBehaviour
{
    public GameObject continueCanvas;
    void OnEnable()
    {
        AdNetworkManager.Instance.DestroyBannerAd();
        GAMethods.Instance.levelShownGA();
    }
    void Start()
    {
    }

    void Update()
    {
        continueCanvas.gameObject.SetActive(false);
    }

    void OnDisable()
    {
      
    }

}
