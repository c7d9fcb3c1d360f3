using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the map's timers kept in PlayerPrefs in every scene: probe trips (id+"time"), asteroid
/// countdowns (id+"timeElapsed"), comet passages (id+"timestart", then id+"timestop") and moon
/// mining (id+"remaining" into id+"mined"). When one needs the player it sets its notify flag and
/// tells the planet's WarningActivator, if the planet is loaded.
/// </summary>
public class NotificationCenter : MonoBehaviour
{
    private const float betaStep = 5f;
    private List<int> probes = new List<int>();
    private List<string> asteroids = new List<string>();
    private List<string> meteors = new List<string>();
    private List<string> moons = new List<string>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        updateValues();
    }

    /// <summary>
    /// Rereads the lists the map scripts keep: busy probe slots probeCheck1..3 (tile in
    /// probeObject n), asteroidObject1..asteroidNumber, meteorObject1..meteorNumber,
    /// moonObject1..moonNumber.
    /// </summary>
    public void updateValues()
    {
        probes.Clear();
        for (int n = 1; n <= 3; n++)
            if (PlayerPrefs.GetInt("probeCheck" + n) == 1)
                probes.Add(n);
        ReadList(asteroids, "asteroidNumber", "asteroidObject");
        ReadList(meteors, "meteorNumber", "meteorObject");
        ReadList(moons, "moonNumber", "moonObject");
    }

    private void ReadList(List<string> list, string count, string key)
    {
        list.Clear();
        for (int i = 1; i <= PlayerPrefs.GetInt(count); i++)
            list.Add(PlayerPrefs.GetString(key + i));
    }

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (int n in probes.ToArray())
            ProbeStep(n, dt);
        foreach (string id in asteroids)
            if (PlayerPrefs.GetFloat(id + "timeElapsed") > 0)
                PlayerPrefs.SetFloat(id + "timeElapsed", Mathf.Max(0, PlayerPrefs.GetFloat(id + "timeElapsed") - dt));
        foreach (string id in meteors)
            MeteorStep(id, dt);
        foreach (string id in moons)
            if (PlayerPrefs.GetInt(id) == 3)
                MoonStep(id, dt);
    }

    /// <summary>
    /// Takes step seconds off the trip of slot n; on arrival frees the slot and tells the player.
    /// </summary>
    private void ProbeStep(int n, float step)
    {
        string id = PlayerPrefs.GetString("probeObject" + n);
        float time = PlayerPrefs.GetFloat(id + "time");
        if (time <= 0)
            return;
        time = Mathf.Max(0, time - step);
        PlayerPrefs.SetFloat(id + "time", time);
        if (time > 0)
            return;
        PlayerPrefs.SetInt("probeCheck" + n, 0);
        probes.Remove(n);
        PlayerPrefs.SetInt(id + "notifyProbe", 1);
        Tell(w => w.messageProbe());
    }

    /// <summary>
    /// While id+"timestart" runs the comet is away; at 0 the passage opens (notify) and
    /// id+"timestop" runs from beforeAway; at its 0 it stays 0 (the loader hides) while
    /// id+"timestart" restarts from beforeAppear.
    /// </summary>
    private void MeteorStep(string id, float dt)
    {
        float start = PlayerPrefs.GetFloat(id + "timestart");
        if (start > 0)
        {
            start = Mathf.Max(0, start - dt);
            PlayerPrefs.SetFloat(id + "timestart", start);
            if (start == 0)
            {
                PlayerPrefs.SetFloat(id + "timestop", PlayerPrefs.GetFloat(id + "beforeAway"));
                PlayerPrefs.SetFloat(id + "notify", 1);
                Tell(w => w.messageMeteor());
            }
            return;
        }
        float stop = PlayerPrefs.GetFloat(id + "timestop");
        if (stop <= 0)
            return;
        stop = Mathf.Max(0, stop - dt);
        PlayerPrefs.SetFloat(id + "timestop", stop);
        if (stop == 0)
        {
            PlayerPrefs.SetFloat(id + "timestart", PlayerPrefs.GetFloat(id + "beforeAppear"));
            PlayerPrefs.SetFloat(id + "notify", 0);
        }
    }

    /// <summary>
    /// Moves speed x limit per minute from remaining into mined until mined reaches limit; when
    /// full, tells the player (id+"notify").
    /// </summary>
    private void MoonStep(string id, float dt)
    {
        float mined = PlayerPrefs.GetFloat(id + "mined");
        float limit = PlayerPrefs.GetFloat(id + "limit");
        float remaining = PlayerPrefs.GetFloat(id + "remaining");
        if (mined >= limit || remaining <= 0)
            return;
        float moved = Mathf.Min(PlayerPrefs.GetFloat(id + "speed") * limit / 60f * dt, Mathf.Min(remaining, limit - mined));
        PlayerPrefs.SetFloat(id + "remaining", remaining - moved);
        PlayerPrefs.SetFloat(id + "mined", moved == limit - mined ? limit : mined + moved);
        if (moved == limit - mined)
        {
            PlayerPrefs.SetInt(id + "notify", 1);
            Tell(w => w.messageMoon());
        }
    }

    /// <summary>
    /// Lights the planet's warning and shows the message, when a planet is loaded.
    /// </summary>
    private void Tell(System.Action<WarningActivator> message)
    {
        WarningActivator warning = FindObjectOfType<WarningActivator>();
        if (warning != null)
        {
            warning.activateWarning();
            message(warning);
        }
    }

    private int ProbeSlot(string id)
    {
        foreach (int n in probes)
            if (PlayerPrefs.GetString("probeObject" + n) == id)
                return n;
        return 0;
    }

    /// <summary>
    /// Speed-up tap: one second off the trip to tile id.
    /// </summary>
    public void probeClick(string id)
    {
        int n = ProbeSlot(id);
        if (n > 0)
            ProbeStep(n, 1f);
    }

    public void probeClickBeta(string id)
    {
        int n = ProbeSlot(id);
        if (n > 0)
            ProbeStep(n, betaStep);
    }

    /// <summary>
    /// Rewarded ad: halves what is left of the trip to tile id.
    /// </summary>
    public void probeHalf(string id)
    {
        PlayerPrefs.SetFloat(id + "time", PlayerPrefs.GetFloat(id + "time") / 2);
    }
}
