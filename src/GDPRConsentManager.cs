using System;
using UnityEngine;

/// <summary>
/// Answers the consent question once, at Start. There is no consent dialog, so consent is granted
/// unless "isGDPRApplicable" is saved as 1, where it is refused.
/// </summary>
public class GDPRConsentManager : MonoBehaviour
{
    public static event Action<bool> OnGDPRVerified;

    void Start()
    {
        bool granted = PlayerPrefs.GetInt("isGDPRApplicable", 0) != 1;
        Debug.Log("GDPR consent " + (granted ? "granted" : "refused"));
        if (OnGDPRVerified != null)
        {
            OnGDPRVerified(granted);
        }
    }
}
