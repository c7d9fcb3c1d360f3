using UnityEngine;

/// <summary>
/// Player settings. Sound effects stay on unless "SfxOff" is saved as 1.
/// </summary>
public static class Options {

    public static bool getSfx()
    {
        return PlayerPrefs.GetInt("SfxOff") != 1;
    }
}
