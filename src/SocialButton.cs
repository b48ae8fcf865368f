/*
 * Plays the button sound and opens a fixed profile through an app URL scheme.
 */
using UnityEngine;

public class SocialButton : MonoBehaviour
{
    public void OnInstagramFollwButtonPressed()
    {
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        Application.OpenURL("instagram://user?username=belvotecgames");
    }
}
