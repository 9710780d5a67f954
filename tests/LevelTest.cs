using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared world and an empty save, and plays the example's level scene.
/// </summary>
public abstract class LevelTest : IDisposable
{
    readonly string save = Path.Combine(Path.GetTempPath(), "lane-defence-test-" + Guid.NewGuid());
    protected Level L;

    protected LevelTest()
    {
        Application.persistentDataPath = save;
        Engine.Reset();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Starts the level; unless asked for the tutorial, the save says it was finished.</summary>
    protected Level Play(bool tutorial = false)
    {
        if (!tutorial)
        {
            PlayerPrefs.SetInt("Totorial", 1);
            PlayerPrefs.Save();
        }
        L = Level.Build();
        L.Start();
        Engine.Run(Engine.Step);
        return L;
    }

    /// <summary>Stores a saved game before the level starts.</summary>
    protected static void Saved(int level = 1, int coins = 1000, int souls = 0)
    {
        SaveData.Instance = new SaveData(false, level, coins, souls);
        GSF_SaveLoad.SaveProgress();
    }

    protected static Movement[] Enemies()
    {
        return UnityEngine.Object.FindObjectsOfType<Movement>().Where(m => m.CompareTag("Enemy")).ToArray();
    }

    protected static void Kill(Component c)
    {
        c.GetComponent<HealthTracker>().ReduceHealth(1e6f);
    }

    protected static string Text(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    /// <summary>Runs the action with the console captured and returns what it printed.</summary>
    protected static string Printed(Action a)
    {
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(save)) Directory.Delete(save, true);
    }
}
