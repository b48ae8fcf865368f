using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then plays the engine's part, one command a line from standard input,
/// printing the screen after each. Progress is kept in ~/.arrow-circle/prefs.json.
/// </summary>
public static class Program
{
    const float Settle = 0.12f;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.UseFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".arrow-circle", "prefs.json"));
        Scene.Build();
        Engine.Load();
        Engine.Frame();
        Show();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim().Trim('"') : "";
            switch (words[0])
            {
                case "": continue;
                case "quit": return;
                case "tap": Engine.Touch(); break;
                case "key" when argument == "space": Engine.Press(KeyCode.Space); break;
                case "key" when argument == "escape": Engine.Press(KeyCode.Escape); break;
                case "click":
                    if (!Engine.Click(argument)) Console.WriteLine("nothing to click: " + argument);
                    Engine.Frame();
                    break;
                case "swipe" when float.TryParse(argument, out float dy): Engine.Swipe(dy); break;
                case "wait" when float.TryParse(argument, out float seconds): Engine.Run(seconds); break;
                case "background" when float.TryParse(argument, out float seconds):
                    Engine.Pause(true);
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                    Engine.Pause(false);
                    Engine.Frame();
                    break;
                default:
                    Console.WriteLine("commands: tap | key space | key escape | click NAME | swipe DY | wait S | background S | quit");
                    continue;
            }
            if (words[0] != "wait") Engine.Run(Settle);
            Show();
        }
    }

    /// <summary>A plain stand-in for the renderer: open panels, buttons, texts and where each sprite stands.</summary>
    static void Show()
    {
        var active = Engine.Active.ToList();
        Console.WriteLine("---- open: " + string.Join(", ", active.Where(g => Scene.Panels.Contains(g.name)).Select(g => g.name)));
        var buttons = active.Select(g => g.GetComponent<Button>()).Where(b => b != null)
            .Select(b => b.name + (b.image.sprite != null ? " [" + b.image.sprite.name + "]" : "") + (b.enabled ? "" : " [off]")
                + (b.transform.localPosition.x != 0 || b.transform.localPosition.y != 0 ? $" ({b.transform.position.x:0.0}, {b.transform.position.y:0.0})" : ""));
        Console.WriteLine("buttons: " + string.Join(", ", buttons));
        foreach (GameObject g in active)
        {
            string name = g.name == "Text" ? g.transform.parent.name : g.name;
            var text = g.GetComponent<Text>();
            var mesh = g.GetComponent<TextMesh>();
            var sprite = g.GetComponent<SpriteRenderer>();
            if (text != null) Console.WriteLine($"{name}: {text.text}");
            if (mesh != null) Console.WriteLine($"{name}: {mesh.text}");
            if (sprite != null) Console.WriteLine($"{name} ({g.transform.position.x:0.00}, {g.transform.position.y:0.00})");
        }
        Console.WriteLine("----");
    }
}
