// The start: loads s0 and reads one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The save directory defaults to "save". Any argument other than "--ab" and its value
        // replaces it, so the last such argument wins.
        string save = "save";
        for (int i = 0; i < args.Length; i++)
        {
            // "--ab" takes the next argument as comma-separated flag names, so "--ab
            // AB_addShop,AB_bullsEye" adds two flags. A trailing "--ab" with nothing after it
            // fails the bounds check and becomes the save path instead.
            if (args[i] == "--ab" && i + 1 < args.Length) Scenes.abFlags.UnionWith(args[++i].Split(',', StringSplitOptions.RemoveEmptyEntries));
            else save = args[i];
        }
        // Relative paths are resolved against the current directory before any scene is built.
        Application.persistentDataPath = Path.GetFullPath(save);
        // The scene names registered here are the ones LoadScene is given, starting with "s0".
        Scenes.Register();
        Engine.LoadScene("s0");
        Engine.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Text after '#' is dropped, and runs of spaces collapse, so "wait 0.5   # settle"
            // gives ["wait", "0.5"].
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + string.Join(" ", words));
            switch (words[0])
            {
                case "press": Engine.Press(); break;
                case "release": Engine.Release(); break;
                // The invariant culture makes "0.5" parse the same under every locale. A command
                // without its number throws out of Main.
                case "wait": Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "click": Engine.Click(words[1]); break;
                case "slide": Engine.Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        // Once standard input ends, the final screen is printed.
        Show();
        return 0;
    }

    static void Show()
    {
        Console.WriteLine($"--- screen ({Engine.activeScene}, t={Time.time:0.00}s) ---");
        foreach (string l in Engine.Show()) Console.WriteLine(l);
        Console.WriteLine("---");
    }
}
