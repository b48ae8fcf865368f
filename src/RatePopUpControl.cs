/*
 * Handles the rating popup's buttons. Yes opens an external page, stores Rated as 1, hides the
 * popup and reports type 2. No hides it and reports type 3 without storing anything, so
 * RotatorEffect may offer the popup again at a later review level.
 */
using UnityEngine;

public class RatePopUpControl : MonoBehaviour
{

    private void Start()
    {

    }

    private void Update()
    {

    }



    public static float iOSVersion
    {
       
        get
        {

            float value = -1;
            string versionString = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
            // Parses only the first character left after the prefix; TryParse writes 0 when that
            // character is not a digit.
            float.TryParse(versionString.Substring(0, 1), out value);
            return value;
        }
    }

    public void rateYes()
    {
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belvotec.twistyarrow");

                PlayerPrefs.SetInt("Rated", 1);
                gameObject.SetActive(false);
        GAMethods.Instance.rateEventGA(2);
    }
    public void rateNo()
    {
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        gameObject.SetActive(false);

        GAMethods.Instance.rateEventGA(3);
    }
}
