// Test helpers: a fresh save folder and a scene from the example's builders, driven frame by frame
// with the same press, release and click the example uses.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static Game() { Scenes.Register(); }

    // Starts scene s0 (or another) on a new save holding the given keys (JSON values).
    public static GM Start(string save = "", string ab = "", string scene = "s0")
    {
        Engine.Reset();
        VoodooSauce.SetPremiumForTest(false);
        Scenes.abFlags.Clear();
        Scenes.abFlags.UnionWith(ab.Split(',', StringSplitOptions.RemoveEmptyEntries));
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "dive-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string pair in save.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            File.WriteAllText(Path.Combine(Application.persistentDataPath, pair.Split('=')[0]), pair.Split('=')[1]);
        Engine.LoadScene(scene);
        Engine.Frame();
        return CurrentGM;
    }

    public static GM CurrentGM => GameObject.FindGameObjectWithTag("GM")?.GetComponent<GM>();

    public static string Saved(string key)
    {
        string path = Path.Combine(Application.persistentDataPath, key);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static string Text(string name) => GameObject.Find(name)?.GetComponent<TMP_Text>()?.text;
    public static bool Active(string name) => GameObject.Find(name) != null;
    public static bool Logged(string line) => Engine.log.Any(l => l.Contains(line));

    public static void Dive(float hold = 0.5f, float tuck = 0, float after = 6)
    {
        Engine.Press(); Engine.Wait(hold); Engine.Release();
        if (tuck > 0) { Engine.Wait(0.2f); Engine.Press(); Engine.Wait(tuck); Engine.Release(); }
        Engine.Wait(after);
    }

    // Ends the dive with the given results, as Diver does once the body stops sinking.
    public static void GameOver(GM gm, float flips = 0, int depth = 0, int entry = 0, int index = 1)
    {
        gm.diver_cs.flipCount = flips; gm.diver_cs.depth = depth; gm.diver_cs.entryScore = entry;
        gm.StartCoroutine(gm.GameOver(index));
        Engine.Frame();
    }
}
