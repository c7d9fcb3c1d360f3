/*
 * A timed boost that performs automatic clicks. BoosterManagerScript's coroutine calls End every
 * frequency seconds. Each call auto-clicks the areapianeta_0 Click with autoClickPower when a
 * planet level is loaded, then asks BoostTimeManager whether the time has run out.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostAutoClickTime : BoostInterface
{
    public string boostName;
    public int boostLenght;
    public bool boostEnded;
    /// <summary>
    /// With 0.05 s between End calls, the boost gives about 20 auto-clicks per second.
    /// </summary>
    public float frequency = 0.05f;
    public decimal autoClickPower = 5;
    public BoostAutoClickTime(string boostName, int boostLenght)
    {
        this.boostName = boostName;
        this.boostLenght = boostLenght;
    }
    public void Init()
    {
    }
    public bool End()
    {
        if (GameObject.Find("areapianeta_0")) { 
            if (GameObject.Find("GameData").GetComponent<GameData>().levelIsPlanet(Application.loadedLevelName))
            {
                GameObject.Find("areapianeta_0").GetComponent<Click>().AutoClick(autoClickPower);
            }
        }

        return BoostTimeManager.bm.VerifyBoost(boostLenght, boostName);
    }
    public void Cancel()
    {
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
