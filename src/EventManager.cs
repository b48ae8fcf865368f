/*
 * Starts a round: switches the main camera to its secondary view, shows the level text, then
 * raises the three static events in before, on, after order.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public delegate void ThisDelegate();
    public static event ThisDelegate EventBeforePlay;
    public static event ThisDelegate EventOnPlay;
    public static event ThisDelegate EventAfterPlay;
    public GameObject LevelText;
    public static EventManager Instance;
    private void Awake()
    {
        Instance = this;
    }
    public void StartGame()
    {
        Camera.main.GetComponent<CameraSetting>().OnSecondaryCamera();
        LevelText.gameObject.SetActive(true);

        // Each event is checked for null first, because raising an event with no subscribers would
        // throw.
        if(EventBeforePlay != null)
        EventBeforePlay();

        if(EventOnPlay != null)
        EventOnPlay();

        if (EventAfterPlay != null)
        EventAfterPlay();


    }
}
