/*
 * Marks an ads popup as open while this component is enabled. InputManager ignores taps and the
 * space key while the static flag is true, and disabling the component by any route clears the
 * flag.
 */
using UnityEngine;

public class RemoveAds : MonoBehaviour
{
    public static bool adsPopupPresent;
    private void OnEnable()
    {
        adsPopupPresent = true;
    }


    void Update()
    {
        
        
    }



	public void SuccessfulyRemoved()
    {
        gameObject.SetActive(false);
        adsPopupPresent = false;
    }

    void OnDisable()
    {
        adsPopupPresent =false;
    }



}
