/*
 * Starts the Tenjin SDK only after GDPRConsentManager reports the consent answer, opting in or out
 * to match before connecting. The created instance is kept in a static field, and both the first
 * connect and later resume connects use APIKEY_GOOGLE.
 */
using UnityEngine;

public class TenjinController : MonoBehaviour
{
    [SerializeField]
    private string APIKEY_IOS;
    [SerializeField]
    private string APIKEY_GOOGLE;

    private bool isSDKInitialized;

    public static BaseTenjin instance = null;

    private void OnEnable()
    {
        GDPRConsentManager.OnGDPRVerified += OnGDPRVerifiedEvent;
    }

    private void OnDisable()
    {
        GDPRConsentManager.OnGDPRVerified -= OnGDPRVerifiedEvent;
    }

    private void OnGDPRVerifiedEvent(bool status)
    {
        InitSDK(status);
    }

    private void InitSDK(bool consentStatus)
    {
        // Each consent event repeats the whole setup with the new answer and connects again.
        instance = Tenjin.getInstance(APIKEY_GOOGLE);

        if (consentStatus)
        {
            instance.OptIn();
        }
        else
        {
            instance.OptOut();
        }

        instance.Connect();
        isSDKInitialized = true;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && isSDKInitialized)
        {
            // Reconnects on every resume once InitSDK has run, so no session is sent before the
            // consent answer.
            Tenjin.getInstance(APIKEY_GOOGLE).Connect();
        }
    }
}
