/*
 * During play, the Escape key (also the Android back button) opens a quit confirmation panel if it
 * is not already shown; the panel's buttons quit the app or close it.
 */
using UnityEngine;

public class QuitManager : MonoBehaviour {
    public GameObject quitPanel;
	void Update ()
	{
		if (GameManager.Instance.currentState == GameManager.GameState.GamePlay&&Input.GetKeyDown (KeyCode.Escape)&&!quitPanel.activeInHierarchy) {
			SoundManager.Instance.PlayAudioSourceWithName("Button");
			quitPanel.SetActive (true);
		}
	}
	public void onQuitYes()
	{
		SoundManager.Instance.PlayAudioSourceWithName("Button");
		Application.Quit ();
	}
	public void onQuitNo()
	{
		SoundManager.Instance.PlayAudioSourceWithName("Button");
		quitPanel.SetActive (false);
	}

  
}
