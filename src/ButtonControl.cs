/*
 * Level-select button that starts its level only when levelIndex is not above the number of levels
 * crossed. Before starting, it destroys leftover ArrowDummy objects and shows again the first
 * child of every rotating and stacked dot. It then sets LevelManager.currentLevelIndex, fades the
 * UI, empties the pool, switches to GamePlay and calls EventManager.StartGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonControl : MonoBehaviour
{
    public int levelIndex;
  
    private void Start()
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(() => {

            clickMe();
        });

    }

    public void clickMe()
    {
        SoundManager.Instance.PlayAudioSourceWithName("Button");
       
        // Example: with 3 levels crossed, buttons with index up to 3 start a level, while index 4
        // only plays the click sound.
        if (levelIndex <= LevelLockManager.instance.getNumberOfLevelsCrossed())
        {
            AdNetworkManager.Instance.showBannerAds();

            TimerManager.Instance.currentLevelPlayTime = 0f;
            GameObject[] dummyObjects = GameObject.FindGameObjectsWithTag("ArrowDummy");
            foreach (GameObject dummy in dummyObjects)
            {
                Destroy(dummy);
            }
            foreach (GameObject rotatingDot in DotRotator.Instance.listRotatingDot)
            {

                rotatingDot.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            foreach (GameObject stackDot in DotStack.Instance.listDotStack)
            {

                stackDot.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            LevelManager.currentLevelIndex = levelIndex;
            UIManager.Instance.InactiveAllWithFaddingEffect();
            PoolManager.Instance.InactivePool();
            GameManager.Instance.currentState = GameManager.GameState.GamePlay;
             
            Camera.main.GetComponent<CameraSetting>().OnSecondaryCamera();
            EventManager.Instance.StartGame();
        }
    }
}
