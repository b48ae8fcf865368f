/*
 * Counts whole seconds of gameplay in two counters, ticking once a second and only while
 * GameManager is in the GamePlay state.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{

    public static TimerManager Instance;
    [HideInInspector]
    public float AdTimer = 0f;

    [HideInInspector]
    public float currentLevelPlayTime = 0f;
    float recordCurrentTime = 0f;

    public bool GamePlay = false;
    bool currentTimeRecorded = false;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        if (!IsInvoking("IncreseTimer"))
        {
            // The first tick comes after 1 second and then one comes every second; the IsInvoking
            // check keeps a single repeating call on this object.
            InvokeRepeating("IncreseTimer", 1, 1);
        }
    }

    public void IncreseTimer()
    {
        if (GameManager.Instance.currentState == GameManager.GameState.GamePlay)
        {
            // Thirty seconds of play adds 30 to both counters.
            AdTimer++;
            currentLevelPlayTime++;
        }
    }

}
