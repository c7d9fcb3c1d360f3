/*
 * Applies a one-shot boost that grants resources at once and plays a reward animation. Init spawns
 * a counter text and a clock under AnimationNewShops and starts a gem burst. It credits the Click
 * component on areapianeta_0, tints the resource text and locks the shop button. It then runs
 * EmptyTextField on the MonoBehaviour passed to the constructor, because this class is not a
 * component and cannot start coroutines itself. Timing and expiry are delegated to
 * BoostTimeManager, keyed by boostName and boostLenght.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoostAddRpsTime : BoostInterface
{
    public string boostName;
    public int boostLenght;
    public int boostPower;
    public bool boostEnded;
    private decimal resourcesEarned;
    private Text textRes;
    private GameObject clockTimeWarp;
    private MonoBehaviour monClass;
    private decimal divide = 100;
    private int numberOfGemExplosion = 3;
    public float frequency = 1f;
    #region Available
    public BoostAddRpsTime(string boostName, int boostPower, int boostLenght, MonoBehaviour monClass)
    {
        this.boostName = boostName;
        this.boostPower = boostPower;
        this.boostLenght = boostLenght;
        this.monClass = monClass;
    }
    #endregion

    #region Init
    public void Init()
    {        
        GameObject textClick = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("TextResEarn"));
        textClick.transform.SetParent(GameObject.Find("AnimationNewShops").transform);
        textClick.transform.localPosition = new Vector3(0, 125, 0);
        textClick.transform.localScale = new Vector3(2, 2, 2);
        this.textRes = textClick.GetComponent<Text>();

        this.clockTimeWarp = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("ClockTimeWarp"));
        this.clockTimeWarp.transform.SetParent(GameObject.Find("AnimationNewShops").transform);
        this.clockTimeWarp.transform.localPosition = new Vector3(0, 246, 0);
        this.clockTimeWarp.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        Vector3 gemPosition = new Vector3(0, 210, 0);
        this.monClass.StartCoroutine(this.GemsExplosion(this.clockTimeWarp.transform.localPosition));

        // At 1 RPS or less the boost pays boostPower as a flat amount. Otherwise it pays RPS times
        // boostPower, so 50 RPS with power 60 grants 3000.
        if (GameObject.Find("GameData").GetComponent<GameData>().directGetCurrentRPS() <= 1)
        {
            GameObject.Find("areapianeta_0").GetComponent<Click>().resurces += this.boostPower;//guarantee that anyway the player gonna get resources
            this.resourcesEarned = this.boostPower;
        }
        else
        {
            GameObject.Find("areapianeta_0").GetComponent<Click>().resurces += GameObject.Find("GameData").GetComponent<GameData>().directGetCurrentRPS() * this.boostPower;
            this.resourcesEarned = GameObject.Find("GameData").GetComponent<GameData>().directGetCurrentRPS() * this.boostPower;
        }
      

        GameObject.Find("GameData").GetComponent<GameData>().MakeColorResourcesText(new Color(0.2666667f, 0.8666667f, 0.4f));
        GameObject.Find("McShopButton").GetComponent<ShopButtonManager>().canOpen = false;
        // The shop stays locked until EmptyTextField finishes, which takes about 6 seconds of real
        // time.
        this.monClass.StartCoroutine(this.EmptyTextField());
    }
    #endregion


    #region Box
    /// <summary>
    /// Counts the shown gain up toward resourcesEarned. Each step displays earned minus the
    /// remainder in divide, then shrinks divide by divide/(duration/2). With 1000 earned, the first
    /// frame shows +0 and divide becomes 980, so the next frame shows +20. At duration 2 the
    /// divisor is 1, so divide drops to 0 and the last frame shows the full amount. The 51 steps of
    /// 0.05 s use real time, so time scale does not slow them.
    /// </summary>
    IEnumerator EmptyTextField()
    {
        int duration = 100;
        this.divide = this.resourcesEarned;
        while (duration >= 0)
        {
            this.textRes.text = "+" + (this.resourcesEarned - this.divide).ToString("n0");
            // The duration check keeps the final pass, where duration/2 is 0, from dividing by
            // zero.
            if (duration != 0 && this.divide != 0)
                this.divide = this.divide - (this.divide / (duration / 2));;
            duration = duration - 2;

            yield return new WaitForSecondsRealtime(0.05f);
        }

        // Blinks the text between green and white, destroys the clock after the first half second,
        // then destroys the text and unlocks the shop.
        textRes.color = new Color(0.2666667f, 0.8666667f, 0.4f);
        yield return new WaitForSecondsRealtime(0.5f);
        UnityEngine.Object.Destroy(this.clockTimeWarp);
        textRes.color = Color.white;
        yield return new WaitForSecondsRealtime(0.5f);
        textRes.color = new Color(0.2666667f, 0.8666667f, 0.4f);
        yield return new WaitForSecondsRealtime(0.5f);
        textRes.color = Color.white;
        yield return new WaitForSecondsRealtime(0.5f);
        textRes.color = new Color(0.2666667f, 0.8666667f, 0.4f);
        yield return new WaitForSecondsRealtime(0.5f);
        textRes.color = Color.white;
        yield return new WaitForSecondsRealtime(0.5f);
        textRes.color = new Color(0.2666667f, 0.8666667f, 0.4f);
        yield return new WaitForSecondsRealtime(0.5f);
        UnityEngine.Object.Destroy(this.textRes.gameObject);

        GameObject.Find("McShopButton").GetComponent<ShopButtonManager>().canOpen = true;
        yield return 1;
    }

    /// <summary>
    /// Emits 4 bursts of 10 gems, half a second apart. Each gem's RupeeManager fields are set right
    /// after Instantiate so that its Start, which runs later, uses this position, scale and speed
    /// multiplier.
    /// </summary>
    IEnumerator GemsExplosion(Vector3 position)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                GameObject gem = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Gem"));
                gem.transform.SetParent(GameObject.Find("GemsNewShop").transform);
                gem.GetComponent<RupeeManager>().scale = new Vector3(3.5f, 3.5f, 3.5f);
                gem.GetComponent<RupeeManager>().position = position;
                gem.GetComponent<RupeeManager>().multiplier = 1.3f;

            }
            yield return new WaitForSecondsRealtime(.5F);
        }
    }

    #endregion

    public void ExtendBoostEnd()
    {
        BoostTimeManager.bm.ExtendTimeEnd(this.boostLenght, this.boostName);
    }
        
    public string GetName()
    {
        return this.boostName;
    }
    public float GetFrequency(){return this.frequency;}

    #region Cancel
    public void Cancel()
    {
        GameObject.Find("GameData").GetComponent<GameData>().MakeColorResourcesText(Color.white);

    }
    #endregion
    #region Ended
    /// <summary>
    /// Reports whether BoostTimeManager considers this boost's time over.
    /// </summary>
    public bool End()
    {
        return BoostTimeManager.bm.VerifyBoost(this.boostLenght, this.boostName);
    }
    #endregion

}
