using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Keeps each boost's end timestamp in ObscuredPrefs ("BoostEnd_" + name), so a boost outlives
/// scene loads and restarts.
/// </summary>
public class BoostTimeManager
{
    public static BoostTimeManager bm = new BoostTimeManager();
    private const string endKey = "BoostEnd_";

    /// <summary>
    /// Returns true once the boost is over. The first call stores now+length as the end and returns
    /// false; the call that finds the timestamp at or past the end clears it and returns true.
    /// </summary>
    public bool VerifyBoost(int length, string name)
    {
        int now = TimeManager.Instance.GetTimestamp();
        if (!ObscuredPrefs.HasKey(endKey + name))
        {
            ObscuredPrefs.SetInt(endKey + name, now + length);
            return false;
        }
        if (now < ObscuredPrefs.GetInt(endKey + name))
            return false;
        ObscuredPrefs.DeleteKey(endKey + name);
        return true;
    }

    public void ExtendTimeEnd(int length, string name)
    {
        ObscuredPrefs.SetInt(endKey + name, ObscuredPrefs.GetInt(endKey + name) + length);
    }
}
