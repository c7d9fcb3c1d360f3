/*
 * A timed boost that multiplies the areapianeta_0 Click's boostClick by 10 in Init and divides it
 * back by 10 in Cancel, so manual clicks are worth ten times more while it runs; End only asks
 * BoostTimeManager whether the time has run out.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostClickTime : BoostInterface
{
    public string boostName;
    public int boostLenght;
    public bool boostEnded;
    public float frequency=1;
    public BoostClickTime(string boostName,int boostLenght)
    {
        this.boostName = boostName;
        this.boostLenght = boostLenght;
    }
    public void Init()
    {
        GameObject.Find("areapianeta_0").GetComponent<Click>().boostClick = GameObject.Find("areapianeta_0").GetComponent<Click>().boostClick * 10;
     
    }
    public bool End()
    {
        return BoostTimeManager.bm.VerifyBoost(boostLenght, boostName);
    }
    public void Cancel()
    {
        Debug.Log(boostName +"è stato cancellato");
        if (GameObject.Find("areapianeta_0"))
        {
            // Integer division undoes one Init: 10 goes back to 1, and 100 goes back to 10.
            GameObject.Find("areapianeta_0").GetComponent<Click>().boostClick = GameObject.Find("areapianeta_0").GetComponent<Click>().boostClick / 10;

        }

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
