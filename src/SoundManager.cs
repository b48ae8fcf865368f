/*
 * Plays, stops and mutes a list of named AudioSources through a static Instance, and listens to
 * the play event while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager Instance;
    [System.Serializable]
    public class AudioSourceDetail {
        public string name;
        public AudioSource audioSource;
    }

    public List<AudioSourceDetail> audioSourceList;

    void Awake() {
        // Instance is whichever manager woke last.
        Instance = this;
    }

    void Start() {
        // "SoundActive" 1 means muted; applied at launch, not only once the sound button shows.
        if (PlayerPrefs.GetInt("SoundActive") == 1) muteSound();
    }

    void OnEnable() {
        // Paired with the unsubscribe in OnDisable, so a disabled manager gets no event calls and
        // enabling it again does not add a second handler.
        EventManager.EventOnPlay += StartInGameMusic;
    }

    void OnDisable() {
        EventManager.EventOnPlay -= StartInGameMusic;
    }

    public void PlayAudioSourceWithName(string name) {
        // Uses the first exact name match; for an unknown name Find returns null and the
        // .audioSource access throws.
        AudioSource audioSource = audioSourceList.Find(p => p.name.Equals(name)).audioSource;
        audioSource.Play();
    }

    public void StopAllAudioSource() {
        foreach (AudioSourceDetail item in audioSourceList) {
            if (item.audioSource.isPlaying) {
                item.audioSource.Stop();
            }
        }
    }

    public void ToggleSound() {
        foreach (AudioSourceDetail item in audioSourceList) {
            // Each source flips on its own, so sources that are already out of step stay out of
            // step.
            item.audioSource.mute = !item.audioSource.mute;
        }
    }

    public void muteSound() {
        foreach (AudioSourceDetail item in audioSourceList) {
            item.audioSource.mute = true;
        }
    }

    void StartInGameMusic() {
       
    }
}
