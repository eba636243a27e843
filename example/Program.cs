using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the engine would: StartScreen first, then frames at a fixed step, driven by
/// typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static readonly string[] Inputs = Enumerable.Range(1, 4)
        .SelectMany(p => new[] { "InteractP" + p, "ThrowP" + p, "XP" + p, "YP" + p }).ToArray();

    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene("StartScreen");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string a_Line)
    {
        string[] words = a_Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string name = words.Length > 1 ? words[1] : "";
        bool isInput = Inputs.Contains(name);
        bool hasNumber = float.TryParse(words.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        switch (words[0])
        {
            case "hold":
            case "release":
            case "axis":
            case "press":
                if (!isInput || (words[0] == "axis" && (words.Length < 3 || !hasNumber)))
                {
                    Console.WriteLine("unknown input: " + a_Line);
                    return;
                }
                Host.SetInput(name, words[0] == "axis" ? number : words[0] == "release" ? 0 : 1);
                Host.Step();
                if (words[0] == "press")
                {
                    Host.SetInput(name, 0);
                    Host.Step();
                }
                break;
            case "key":
                if (!Enum.TryParse(name, out KeyCode key) || !Enum.IsDefined(key))
                {
                    Console.WriteLine("unknown key: " + name);
                    return;
                }
                Host.SetKey(key, true);
                Host.Step();
                Host.SetKey(key, false);
                Host.Step();
                break;
            case "wait":
                if (!hasNumber || words.Length < 2)
                {
                    Console.WriteLine("unknown time: " + name);
                    return;
                }
                for (int frame = (int)Math.Round(number / Time.deltaTime); frame > 0; --frame)
                {
                    Host.Step();
                }
                break;
            case "load":
                Host.LoadScene(name);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Prints each active object in hierarchy order with its position, which way it faces when turned, and what it shows.
    /// </summary>
    private static void Show()
    {
        foreach (GameObject shown in Host.SceneObjects().Where(o => o.activeInHierarchy))
        {
            int depth = 0;
            for (Transform parent = shown.transform.parent; parent != null; parent = parent.parent)
            {
                ++depth;
            }
            string line = new string(' ', depth * 2) + shown.name + " " + Rounded(shown.transform.position);
            line += shown.transform.rotation.Equals(Quaternion.identity) ? "" : " facing " + Rounded(shown.transform.forward);
            Text text = shown.GetComponent<Text>();
            Image image = shown.GetComponent<Image>();
            SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
            line += text == null ? "" : " text \"" + text.text + "\"";
            line += image == null ? "" : " image " + NameOf(image.sprite) + FormattableString.Invariant($" fill {image.fillAmount:0.##}");
            line += sprite == null ? "" : " sprite " + NameOf(sprite.sprite);
            Console.WriteLine(line);
        }
    }

    private static string Rounded(Vector3 a_Vector) => FormattableString.Invariant($"({a_Vector.x:0.##}, {a_Vector.y:0.##}, {a_Vector.z:0.##})");

    private static string NameOf(Sprite a_Sprite) => a_Sprite == null ? "none" : "\"" + a_Sprite.name + "\"";
}
