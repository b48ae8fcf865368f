/*
 * Turns player input into dot launches: while the game is in GamePlay and no ads popup is open, a
 * single new touch or the space key calls DotStack.PushDotStackUpward and hides the tap prompt.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public GameObject tapToPlay;
    bool tapToPlayActivated;
    void Update()
    {

        // Touches with two or more fingers are ignored.
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay && Input.touchCount == 1 && !RemoveAds.adsPopupPresent)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                

                DotStack.Instance.PushDotStackUpward();
                tapToPlay.SetActive(false);
            }
        }


        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay && Input.GetKeyDown(KeyCode.Space) && !RemoveAds.adsPopupPresent)
        {
            DotStack.Instance.PushDotStackUpward();
            tapToPlay.SetActive(false);
        }

        // Runs once per component: the flag is only ever set to true, so the prompt is scheduled
        // to appear .2 seconds after GamePlay is first seen.
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay && !tapToPlayActivated)
        {
            Invoke("acivateTap", .2f);
            tapToPlayActivated = true;
        }
    }

    void acivateTap()
    {
        tapToPlay.SetActive(true);
    }
}
