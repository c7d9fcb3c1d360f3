// The start: registers the scenes, runs the timestamp server stand-in (or points at the given server), opens the
// first scene and lets the launch's timestamp request be answered.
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
        // The launch's timestamp request is answered within the loading screen's 3 real seconds, as on a device.
        Host.AwaitRequests(3);
    }
}
