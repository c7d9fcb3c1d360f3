// The start: registers the scenes, runs the timestamp server stand-in (or points at the given server) and opens the
// first scene.
using UnityEngine;

public static class Boot
{
    static int port;

    public static void Start(string prefsPath, string timestampServer = null)
    {
        Host.Reset(prefsPath);
        PlanetScenes.Register();
        MapScenes.Register();
        PlanetEncounters.Register();
        if (port == 0) port = new TimestampServer().Start();
        Host.HostMap["api.redbitgames.com"] = timestampServer ?? "127.0.0.1:" + port;
        Host.LoadScene("LoadingScreen");
        // One frame of no time: the kept objects start (as on the first frame), so any scene can be loaded next.
        Host.Step(0);
    }
}
