using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host's boot, as host/ does, and reaches its objects by name.</summary>
public static class Play
{
    public static string Save;

    /// <summary>A fresh save (or the given one); loads LoadingScreen, then the scene when one is named.</summary>
    public static void Start(string scene = null, string save = null, string timestampServer = null)
    {
        Save = save ?? Path.GetTempFileName();
        Boot.Start(Save, timestampServer);
        if (scene != null) Host.LoadScene(scene);
        Host.Step();
    }

    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, "no active object " + name);
        return go;
    }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static void Tap(string name) { Assert.True(Host.Tap(Find(name)), name + " takes no tap"); Host.Step(); }
    public static void Press(string name) { Assert.True(Host.Press(Get<Button>(name)), name + " is not interactable"); Host.Step(); }
    public static string Text(string name) { return Get<Text>(name).text; }
    public static decimal Resources { get { return Get<Click>("areapianeta_0").resurces; } }
}
