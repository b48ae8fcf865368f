/*
 * Toggles a two-button settings menu: each press either expands the audio and restore buttons with
 * short chained scale tweens or collapses them in reverse.
 */
using DG.Tweening;
using UnityEngine;

public class settingsButtonControl : MonoBehaviour
{
    public static settingsButtonControl Instance;

    private GameObject AudioButton;
    private GameObject RestoreButton;
    public bool OpenState;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Initialize();   
    }

    public void Initialize() 
    {
        // The first two children must be the audio and restore buttons, in that order.
        AudioButton = transform.GetChild(0).gameObject;
        RestoreButton = transform.GetChild(1).gameObject;

        AudioButton.SetActive(false);
        RestoreButton.SetActive(false);

        AudioButton.transform.localScale = Vector3.zero;
        RestoreButton.transform.localScale = Vector3.zero;

        OpenState = false;
    }

    void Update()
    {

    }

    public void SettingsButtonPressed()
    {
        // Opening takes about .2 seconds: audio scales to 0.9, then restore scales to 1, and only
        // then does OpenState become true.
        if (!OpenState)
        {
            AudioButton.SetActive(true);
            AudioButton.transform.DOScale(0.9f, 0.1f).OnComplete(() => {
                RestoreButton.SetActive(true); 
                RestoreButton.transform.DOScale(1f, 0.1f).OnComplete(() => {
                    OpenState = true;
                });
            });
        }

        // OpenState changes only inside tween callbacks, so this check never sees the change made
        // by the branch above during the same press.
        if(OpenState)
        {
            RestoreButton.transform.DOScale(0f, 0.1f).OnComplete(() => {
                RestoreButton.SetActive(false);
                AudioButton.transform.DOScale(0f, 0.1f).OnComplete(() => { 
                    AudioButton.SetActive(false);
                    OpenState = false;
                });
            });
        }
    }
}
