using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test launches the scene as Play/Scene.cs builds it and drives it as the start does.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest() => Launch();

    public void Dispose() => Engine.Unload();

    /// <summary>A fresh start of the program: the game's statics as a new process has them; prefs from the file
    /// when one is named; setup runs before the scene loads (saved prefs, the ad network's test switches),
    /// beforeStart after Awake and OnEnable, before the first frame's Start.</summary>
    protected static void Launch(string prefsFile = null, Action setup = null, Action beforeStart = null)
    {
        Engine.Unload();
        PlayerPrefs.UseFile(prefsFile);
        setup?.Invoke();
        LevelManager.currentLevelIndex = 0;
        ButtonGenerationScript.once = false;
        DotRotator.playStart = false;
        DotStack.moveArrow = false;
        Scene.Build();
        Engine.Load();
        beforeStart?.Invoke();
        Engine.Frame();
    }

    /// <summary>An empty prefs file, as on a first start with a file.</summary>
    protected static string NewPrefsFile()
    {
        string file = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(file, "{}");
        return file;
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    protected static void Click(string name)
    {
        Assert.True(Engine.Click(name), "no click on " + name);
        Engine.Frame();
    }

    protected static bool Printed(string text) => Engine.Printed.Any(l => l.Contains(text));
    protected static int Count(string text) => Engine.Printed.Count(l => l.Contains(text));
    protected static bool Active(string name) => Engine.Active.Any(g => g.name == name);
    protected static string Text(string name) => Engine.Active.First(g => g.name == name).GetComponent<Text>().text;
    protected static string ArrowsLeft => DotRotator.Instance.arrowsLeft.text;
    protected static string LevelText => Engine.Find("LevelText").GetComponent<TextMesh>().text;
    protected static string Sprite(string button) => Engine.Find(button).GetComponent<Image>().sprite.name;
    protected static bool Playing => GameManager.Instance.currentState == GameManager.GameState.GamePlay;

    protected static void OpenGrid()
    {
        if (Active("Promo")) Click("PromoClose");
        Click("Play");
        Wait(1);
    }

    protected static void StartLevel(int level)
    {
        OpenGrid();
        Click("Level- " + level);
        Wait(0.5f);
    }

    /// <summary>A tap, and the time the start gives it: the arrow flies and sticks.</summary>
    protected static void Shoot()
    {
        Engine.Touch();
        Wait(0.12f);
    }

    static float[] Angles() => DotRotator.Instance.listRotatingDot.Select(a =>
    {
        Vector3 d = a.transform.position - DotRotator.Instance.transform.position;
        return (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI);
    }).ToArray();

    static float Turn(float from, float to) => (((to - from) % 360) + 540) % 360 - 180;

    static readonly FieldInfo NextDirectionChange = typeof(DotRotator).GetField("timeForChangeDirection", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>A well-timed tap: waits until no arrow will be near the bottom when the shot lands, seven frames on,
    /// and no change of direction falls in that time.</summary>
    protected static void ShootSafely()
    {
        for (int frame = 0; frame < 600; frame++)
        {
            float[] before = Angles();
            Engine.Frame();
            float[] now = Angles();
            bool turnSoon = GameManager.Instance.isDirectionChange && (float)NextDirectionChange.GetValue(DotRotator.Instance) - Time.time < 0.2f;
            if (!turnSoon && now.Select((a, i) => a + 7 * Turn(before[i], a)).All(a => Math.Abs(Turn(a, -90)) > 13)) break;
        }
        Shoot();
    }

    protected static void ClearLevel()
    {
        while (DotStack.Instance.listDotStack.Count > 0 && Playing) ShootSafely();
        Wait(1.5f);
    }

    /// <summary>Level 1 with three arrows left in the stack, then a tap too soon: the continue offer's case.</summary>
    protected static void ReachContinue()
    {
        StartLevel(1);
        for (int i = 0; i < 3; i++) ShootSafely();
        Shoot();
    }

    /// <summary>Loses the current level: one good shot, then a tap too soon after it.</summary>
    protected static void LoseLevel()
    {
        ShootSafely();
        Shoot();
        Wait(1.5f);
    }
}
