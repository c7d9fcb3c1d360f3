/*
 * A timed boost on GameData's boostRps. Init sets it to 50 and tints the RPS text green, and End
 * repaints that green on each one-second poll before asking BoostTimeManager whether the time is
 * up. Cancel restores white text and divides boostRps by 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostRpsTime : BoostInterface
{
    public string boostName;
    public int boostLenght;
    public bool boostEnded;
    public float frequency = 1;
    public BoostRpsTime(string boostName, int boostLenght)
    {
        this.boostName = boostName;
        this.boostLenght = boostLenght;
    }
    public void Init()
    {
        GameObject.Find("GameData").GetComponent<GameData>().boostRps = GameObject.Find("GameData").GetComponent<GameData>().boostRps = 50;
        GameObject.Find("GameData").GetComponent<GameData>().MakeColorRpsText(new Color(68 / 255f, 221 / 255f, 102 / 255f, 1));
        Debug.Log("STAMPAAA"+ GameObject.Find("areapianeta_0").GetComponent<Click>().boostClick);
    }
    public bool End()
    {
        // This runs on every poll, so the green tint is reapplied each second while the boost
        // lasts.
        GameObject.Find("GameData").GetComponent<GameData>().MakeColorRpsText(new Color(68 / 255f, 221 / 255f, 102 / 255f, 1));
        return BoostTimeManager.bm.VerifyBoost(boostLenght, boostName);
    }
    public void Cancel()
    {
        GameObject.Find("GameData").GetComponent<GameData>().MakeColorRpsText(Color.white);
        // Dividing by 50 turns the 50 set in Init back into 1.
        GameObject.Find("GameData").GetComponent<GameData>().boostRps = GameObject.Find("GameData").GetComponent<GameData>().boostRps / 50;
    }
    public void ExtendBoostEnd()
    {

        BoostTimeManager.bm.ExtendTimeEnd(boostLenght, boostName);
    }
    public string GetName()
    {
        return boostName;
    }
    public float GetFrequency()
    {
        return frequency;
    }
}
