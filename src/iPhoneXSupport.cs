/*
 * On enable, on an iPhone build or in the macOS editor, and only when the screen is exactly 1125
 * pixels wide, moves the info, audio, cancel, home and skip buttons and the level panel to fixed
 * anchored positions. Any other width or platform leaves the layout as authored.
 */
using UnityEngine;
using UnityEngine.UI;

public class iPhoneXSupport : MonoBehaviour
{
    public Button infoButton;
    public Button AudioButton;
    public Button infoCancelButton;
    public Button HomeFail;
    public Button HomeSuccess;
    public Button skipButton;
    public Image levelPanel;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {

            if (Screen.width == 1125) // Original device width and height (2436 x 1125)
            {

                RectTransform pos = infoButton.gameObject.GetComponent<RectTransform>();
                // Each Vector3 becomes a Vector2 for anchoredPosition, dropping z; the negative y
                // values place elements lower relative to their anchors.
                pos.anchoredPosition = new Vector3(73, -150);

                pos = AudioButton.gameObject.GetComponent<RectTransform>();
                pos.anchoredPosition = new Vector3(-94, -150);

                pos = infoCancelButton.gameObject.GetComponent<RectTransform>();
                pos.anchoredPosition = new Vector3(108, -150);

                pos = levelPanel.gameObject.GetComponent<RectTransform>();
                pos.anchoredPosition = new Vector3(0, -100);


                //Fail Home
                pos = HomeFail.gameObject.GetComponent<RectTransform>();
                pos.anchoredPosition = new Vector3(118, -150);
                //Success Home
                pos = HomeSuccess.gameObject.GetComponent<RectTransform>();
                pos.anchoredPosition = new Vector3(118, -150);

                //skip button
                pos = skipButton.gameObject.GetComponent<RectTransform>();
                pos.anchoredPosition = new Vector3(-187, -230);

            }
        }
    }
}
