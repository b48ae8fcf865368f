/*
 * Handles a level button's click. It reads the level number from the GameObject's name and stores
 * it as the current level, fades out the panels, switches to gameplay on the secondary camera and
 * fires the start event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSetup : MonoBehaviour {

    public GameObject myText;
    public GameObject myLock;
    public Button myButton;

    public void clickMe()
    {

        SoundManager.Instance.PlayAudioSourceWithName("Button");
        // Needs the "Level - Button N" name format; any other name fails to parse.
        LevelManager.currentLevelIndex = int.Parse(gameObject.name.Substring(15, gameObject.name.Length - 15).Trim());
        UIManager.Instance.InactiveAllWithFaddingEffect();
        PoolManager.Instance.InactivePool();
        GameManager.Instance.currentState = GameManager.GameState.GamePlay;
        Camera.main.GetComponent<CameraSetting>().OnSecondaryCamera();
        EventManager.Instance.StartGame();
    }

    void Start()
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(() => { clickMe(); });
    }

}
