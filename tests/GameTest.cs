using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test launches the scene as Play/Scene.cs builds it and drives it as the start does.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest() => Launch();

    public void Dispose() => Engine.Unload();

    /// <summary>A fresh start of the program: the game's statics as a new process has them, prefs from file when one is named.</summary>
    protected static void Launch(string prefsFile = null)
    {
        Engine.Unload();
        PlayerPrefs.UseFile(prefsFile);
        LevelManager.currentLevelIndex = 0;
        ButtonGenerationScript.once = false;
        DotRotator.playStart = false;
        DotStack.moveArrow = false;
        Scene.Build();
        Engine.Load();
        Engine.Frame();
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

    protected static void OpenGrid()
    {
        Click("PromoClose");
        Click("Play");
        Wait(1);
    }

    protected static void StartLevel(int level)
    {
        OpenGrid();
        Click("Level- " + level);
        Wait(1);
    }

    protected static void Shoot()
    {
        Engine.Touch();
        Wait(0.12f);
    }

    /// <summary>Angles of the arrows on the circle, in degrees from the circle's centre.</summary>
    static float[] Angles() => DotRotator.Instance.listRotatingDot.Select(a =>
    {
        Vector3 d = a.transform.position - DotRotator.Instance.transform.position;
        return (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI);
    }).ToArray();

    static float Gap(float a, float b) => Math.Abs((((a - b) % 360) + 540) % 360 - 180);

    /// <summary>A well-timed tap: waits until no arrow will be near the bottom when the shot lands, then shoots.</summary>
    protected static void ShootSafely()
    {
        for (int frame = 0; frame < 600; frame++)
        {
            float[] before = Angles();
            Engine.Frame();
            float[] now = Angles();
            if (now.Select((a, i) => (a, 9 * ((((a - before[i]) % 360) + 540) % 360 - 180))).All(p => Gap(p.a + p.Item2, -90) > 13 && Gap(p.a - p.Item2, -90) > 13)) break;
        }
        System.Console.Error.WriteLine("shoot at " + string.Join(" ", Angles().Select(a => a.ToString("0"))));
        Engine.Touch();
        for (int i = 0; i < 15; i++) { Engine.Frame(); System.Console.Error.WriteLine("  f " + DotStack.Instance.listDotStack.Count + " : " + string.Join(" ", Angles().Select(a => a.ToString("0.0"))) + " " + GameManager.Instance.currentState); }
    }

    protected static void ClearLevel()
    {
        while (DotStack.Instance.listDotStack.Count > 0 && GameManager.Instance.currentState == GameManager.GameState.GamePlay) ShootSafely();
        Wait(1.5f);
    }
}
