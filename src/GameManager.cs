/*
 * Holds the game state and the rotation and dot settings for the level being played. On
 * EventBeforePlay, raised by EventManager.StartGame, Initialization copies every setting from
 * LevelManager.CurrentLevelDetail into these fields, so readers see the new level's values once
 * play begins.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        None,
        GamePlay,
        Pause
    }

    public static GameManager Instance;

    public float distanceBetweenPlayingDot;
    public float dotUpwardSpeed;

    public float rotationalSpeed;
    public int initialDot;
    public int playingDot;
    public int initialDirection;
    public bool isDirectionChange;
    public float timeAfterDirectionIsChange;
    public bool isRotationalSpeedChange;
    public float timeAfterRotationalSpeedIsChange;
    public float newRotationalSpeed;


    /// <summary>
    /// InputManager reads this to accept input only in GamePlay.
    /// </summary>
    public GameState currentState;

    private void Awake()
    {
        Instance = this;
    }


    private void OnEnable()
    {

        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
        // holding a disabled or destroyed instance.
        EventManager.EventBeforePlay += Initialization;

    }

    private void OnDisable()
    {

        EventManager.EventBeforePlay -= Initialization;

    }
    private void Initialization()
    {
        // Throws a NullReferenceException when no level entry matches the current index, because
        // CurrentLevelDetail then returns null.
        rotationalSpeed = LevelManager.Instance.CurrentLevelDetail.rotationalSpeed;
        initialDot = LevelManager.Instance.CurrentLevelDetail.initialDot;
        playingDot = LevelManager.Instance.CurrentLevelDetail.playingDot;
        // The Direction enum is stored as its int value.
        initialDirection = (int)LevelManager.Instance.CurrentLevelDetail.initialDirection;
        isDirectionChange = LevelManager.Instance.CurrentLevelDetail.isDirectionChange;
        timeAfterDirectionIsChange = LevelManager.Instance.CurrentLevelDetail.timeAfterDirectionIsChange;
        isRotationalSpeedChange = LevelManager.Instance.CurrentLevelDetail.isRotationalSpeedChange;
        timeAfterRotationalSpeedIsChange = LevelManager.Instance.CurrentLevelDetail.timeAfterRotationalSpeedIsChange;
        newRotationalSpeed = LevelManager.Instance.CurrentLevelDetail.newRotationalSpeed;

    }

}
