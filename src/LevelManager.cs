/*
 * Defines the per-level settings record and exposes the entry for the level currently being
 * played.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelDetail
{
    public string levelIndex;
    public float rotationalSpeed;
    public int initialDot;
    public int playingDot;
    public Direction initialDirection;
    public bool isDirectionChange;
    public float timeAfterDirectionIsChange;
    public bool isRotationalSpeedChange;       
    public float timeAfterRotationalSpeedIsChange;
    public float newRotationalSpeed;
}

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    /// <summary>
    /// Static, so the index is shared by all scripts and kept across scene loads.
    /// </summary>
    public static int currentLevelIndex = 0;
    public LevelData levelInfo;

    public LevelDetail CurrentLevelDetail
    {
        get
        {
           // Matches on the string form of currentLevelIndex minus one, so index 5 finds
           // levelIndex "4"; when nothing matches, Find returns null.
           return levelInfo.levelData.Find(o => o.levelIndex == (currentLevelIndex - 1).ToString());
        }
    }

    void Awake()
    {
        Instance = this;     
    }
}
