using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the game's scripts. It loads scene 0, then reads one command a
/// line (click NAME, type TEXT, hero N, enemy N); after each it lets one second pass and prints the
/// scene's active Texts and Images. It ends at the end of input, or when the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string error = Command(line);
            if (error != null)
            {
                Console.WriteLine(error);
            }
            Print();
        }
    }

    /// <summary>
    /// Runs one command as a user's click or typing, then lets one second pass; returns what stood
    /// in its way, or null.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        string error = null;
        if (words[0] == "click")
        {
            Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == argument);
            if (button == null)
            {
                error = "no button " + argument + " here";
            }
            else
            {
                button.Click();
            }
        }
        else if (words[0] == "type")
        {
            InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault();
            if (field == null)
            {
                error = "no name field here";
            }
            else
            {
                field.text = argument;
            }
        }
        else if (words[0] == "hero" || words[0] == "enemy")
        {
            string panelName = words[0] == "hero" ? "HeroMon" : "ThatMon";
            Transform panel = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.name == panelName);
            if (panel == null || !int.TryParse(argument, out int card) || card < 0 || card >= panel.childCount)
            {
                error = "no card " + argument + " in " + panelName;
            }
            else
            {
                panel.GetChild(card).GetComponent<Button>().Click();
            }
        }
        else
        {
            error = "commands: click NAME, type TEXT, hero N, enemy N";
        }
        Host.Advance(1f);
        return error;
    }

    /// <summary>
    /// Every active Text as "path of GameObject names: text", and every active Image with its
    /// sprite's name.
    /// </summary>
    public static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (GameObject root in Host.Scene)
        {
            Lines(root.transform, "", lines);
        }
        return lines;
    }

    static void Lines(Transform transform, string path, List<string> lines)
    {
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        path += transform.gameObject.name;
        Text text = transform.GetComponent<Text>();
        if (text != null)
        {
            lines.Add(path + ": " + text.text);
        }
        Image image = transform.GetComponent<Image>();
        if (image != null)
        {
            lines.Add(path + ": [" + image.sprite.name + "]");
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Lines(transform.GetChild(i), path + "/", lines);
        }
    }

    static void Print()
    {
        Console.WriteLine(string.Join("\n", Screen()));
        Console.WriteLine();
    }
}
