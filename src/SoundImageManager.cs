/*
 * Sound toggle whose sprite and the SoundActive PlayerPrefs value follow the mute state.
 * SoundActive stores 1 when sound is off and 0 when it is on. Each press flips the sprite, stores
 * the value, calls soundGA and toggles SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundImageManager : MonoBehaviour
{
    public Button soundButton;

    public Sprite SoundActive;
    public Sprite SoundDeActive;

    public void onSoundButtonPress()
    {
        SoundManager.Instance.PlayAudioSourceWithName("Button");
        if (soundButton.image.sprite == SoundActive)
        {
            soundButton.image.sprite = SoundDeActive;
            PlayerPrefs.SetInt("SoundActive", 1);
            GAMethods.Instance.soundGA(0);
        }
        else
        {
            soundButton.image.sprite = SoundActive;
            PlayerPrefs.SetInt("SoundActive", 0);
            GAMethods.Instance.soundGA(1);
        }
        SoundManager.Instance.ToggleSound();
    }
    void Update()
    {
        // Checked every frame: while the stored value says muted, it keeps muting and forces the
        // off sprite, so a stored mute holds across sessions.
        if (PlayerPrefs.GetInt("SoundActive") == 1)
        {
            SoundManager.Instance.muteSound();
            soundButton.image.sprite = SoundDeActive;
        }

    }



}
