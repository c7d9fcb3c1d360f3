/*
 * Turns taps on a planet or asteroid into resources. Each mouse, touch or automatic click adds a
 * computed mining value to resurces, spawns effect objects and a floating number, plays a tap
 * sound and saves the total through SaveManager. Every click value also goes into a 13-slot
 * rolling buffer, which Update turns into a per-second rate. Once at least one multiplier level is
 * bought, every multiplyerTrigger counted clicks starts a timed multiplier mode run by
 * multiplyerCoroutine, and MultiplerBoost buys further levels. The click and auto-click boosts
 * drive boostClick and AutoClick from outside.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Click : MonoBehaviour
{

    public Text resurcesDisplay;
    public RectTransform rect;
    public Text displayTimer;
    public decimal resurces;
    public decimal resurcesPerClick;
    public float testSumResurces;
    public float testSumResurcesPerClick;
    /// <summary>
    /// Equals 1 outside multiplier mode and multiplyerValue during it; clickMiningValue multiplies
    /// by it.
    /// </summary>
    int multiplyer;
    bool endResurces;

    public Transform numberSpawn;
    public GameObject prefab;
    int clickCount;
    public float multiplyerCost;
    public float costForMultip;
    float baseMultiplyerCost;
    public int multiplyerTrigger;
    public int multiplyerValue;
    public float multiplyTime;
    private const string multiplyTimeSaver = "multiplyTime";
    public GameObject Generator;
    public Text multipCostText;
    public Text multipLevelText;
    public Text multipRpsText;
    public string idCount;
    public string idCount2;
    /// <summary>
    /// True while no multiplier mode is running; a new mode can only start while it is true.
    /// </summary>
    bool countStop;
    /// <summary>
    /// The number of multiplier levels bought, stored as a float under idCount. Below 1, neither
    /// the multiplier mode nor the bar progress happens.
    /// </summary>
    float count;
    private const string resourceTag = "Resources";
    Vector3 mouse;
    Vector3 random = new Vector3(0, 0, 0);
    Vector3 random2 = new Vector3(0, 0, 0);
    public TextMesh textClickValue;
    public GameObject Rupee;
    public Image redBar;
    float elapsedMultiplyTime;
    public bool isAsteroid;
    bool startFlashing;
    public Animator anim;
    public string id;
    float res;
    public Text resT;
    float saveTimeOut;
    string clickCountTag = "countTag";
    decimal cpps;
    /// <summary>
    /// Holds resource amounts per 0.2 s window, with the oldest at index 0 and the window being
    /// filled at index 12.
    /// </summary>
    public decimal[] cpsClicks;
    float cpsTimer;
    float shakeBlock;
    /// <summary>
    /// A factor on the manual click value; BoostClickTime multiplies it by 10 and later divides it
    /// back.
    /// </summary>
    public int boostClick=1;

    public AudioClip tap1;
    public AudioClip tap2;
    public AudioClip tap3;
    public AudioClip buy;
    public AudioClip boost;
    int audiorandom;
    public AudioClip noBuy;
    float resetMultiplyer;
    decimal autoClickValue;
    public bool auto;

    void Awake ()
    {
    }
    void Start()
    {
        // Integer division happens before the + 1, so 5 resets give 5 / 2 + 1 = 3.
        resetMultiplyer = PlayerPrefs.GetInt("ResetNumbers") / 2 + 1;
        shakeBlock = 0;
        cpsTimer = 0;
        cpps = 0;
        cpsClicks = new decimal[13];
        startFlashing = false;
        resurces = SaveManager.sm.GetSaveResources();
        multiplyer = 1;
        elapsedMultiplyTime = 0;
        clickCount = PlayerPrefs.GetInt(clickCountTag);
        float screenX = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 0)).x;
        float xMin = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
        redBar.fillAmount = 0;
        if(isAsteroid)
        {
            id = GameObject.Find("AsteroidRes").GetComponent<AsteroidRes>().GetID();
            res =PlayerPrefs.GetFloat(id);
        }
        saveTimeOut = 0;
        // The inspector cost must be captured before it is overwritten below, since every later
        // cost is computed from it. For example, base 100, costForMultip 1.5 and count 2 give 225.
        baseMultiplyerCost = multiplyerCost;
        countStop = true;
        count = PlayerPrefs.GetFloat(idCount);
        multiplyerCost = baseMultiplyerCost * Mathf.Pow(costForMultip, count);

        if (PlayerPrefs.GetInt(idCount2) == 1)
        {
            Generator.SetActive(true);
        }
     
        for(int i = 0; i < 13; i++)
        {
            cpsClicks[i] = new decimal(0);
        }

        // A missing key reads as 0, which is then replaced by the 15 s default.
        multiplyTime = PlayerPrefs.GetFloat(multiplyTimeSaver);
        if(multiplyTime==0)
        {
            multiplyTime = 15;
        }
        if ((GameObject.Find("GameData").GetComponent<GameData>().godMode && GameObject.Find("GameData").GetComponent<GameData>().levelIsPlanet(Application.loadedLevelName)) || GameObject.Find("GameData").GetComponent<GameData>().unlimitedResources)
        {
            resurces = 10000000000;
        }
    }

    void Update()
    {
        cpsTimer += Time.deltaTime;
       
        // Each time more than 0.2 s has gathered, the slots shift one place toward index 0,
        // dropping the oldest, and slot 12 restarts at 0.
        if(cpsTimer>0.2f)
        {
            cpsTimer = 0;
            for(int i = 0; i <12; i++)
            {
                cpsClicks[i] = cpsClicks[i+1];
            }
            cpsClicks[12] = 0;
        }
        decimal sum = 0;
        // Sums all 13 0.2 s windows, the one still filling too, and divides by their 2.6 s.
        // Slots hold resource amounts, not tap counts, so 26 resources across them give 10.
        for (int i = 0; i <13; i++)
        {
            sum += cpsClicks[i];
        }
        cpps = sum / (decimal)(2.6);

        if (count >= 1)
        {
            if (multiplyer == 1)
            {
                elapsedMultiplyTime = 0;
                // The idle bar fills toward the next trigger: with multiplyerTrigger 50 and 30
                // counted clicks it shows 0.6. multiplyerTrigger must not be 0, because int % 0
                // throws.
                redBar.fillAmount = ((float)(clickCount % multiplyerTrigger)) / multiplyerTrigger;
            }
            else
            {
                elapsedMultiplyTime += Time.deltaTime;
                // While the mode runs, the bar drains from 1 to 0 over multiplyTime seconds.
                redBar.fillAmount = 1 - elapsedMultiplyTime / multiplyTime;
            }
        }
        resurcesDisplay.text = "" + resurces.ToString("n0", LanguageManager.Instance.currentCulture);
        displayTimer.text = "Next Multiplyer in\t" + multiplyerTrigger + "sec";
        multipCostText.text = "" + ((double) multiplyerCost).ToString("n0");
        multipLevelText.text = "" + count;
        // Shows multiplyTime + 5, the duration the next purchase in MultiplerBoost would give.
        multipRpsText.text = "" + Mathf.Round(multiplyTime + 5).ToString("n0");
        // Each frame picks new random spots for the next Rupee and floating number.
        random = new Vector3(UnityEngine.Random.Range(-1.9f, 1.9f), UnityEngine.Random.Range(-1.9f, 1.9f), 0);
        random2 = new Vector3(UnityEngine.Random.Range(-1.9f, 1.9f), UnityEngine.Random.Range(-1.9f, 1.9f), 0);
        if (isAsteroid)
        {
            resT.text = "" + res;
        }
        if (startFlashing)
        {
            anim.SetBool("Glow", true);
            redBar.color = new Color32((byte)UnityEngine.Random.Range(1, 255), (byte)UnityEngine.Random.Range(1, 255), (byte)UnityEngine.Random.Range(1, 255), 255);
        }
        saveTimeOut += Time.deltaTime;
        // Saves after every 0.5 s of accumulated frame time, in addition to the save on each
        // click.
        if (saveTimeOut >= 0.5f)
        {
            SaveManager.sm.SetSaveResources(resurces);
            saveTimeOut = 0;
        }

        // The ranges share their end points and a later match overrides an earlier one, so 1000
        // lands at 25, not 20. Below 10 or above 10^13, the position is left as it was.
        if(resurces>=10 &&resurces<=99)
            rect.anchoredPosition=new Vector2(14, 0);

        if(resurces>=100&& resurces<=1000)
            rect.anchoredPosition=new Vector2(20, 0);

        if(resurces>=1000&& resurces<=10000)
            rect.anchoredPosition=new Vector2(25, 0);

        if(resurces>=10000&& resurces<=100000)
            rect.anchoredPosition=new Vector2(29, 0);

        if(resurces>=100000&& resurces<=1000000)
            rect.anchoredPosition=new Vector2(35, 0);

        if(resurces>=1000000&& resurces<=10000000)
            rect.anchoredPosition=new Vector2(41, 0);

        if(resurces>=10000000&& resurces<=100000000)
            rect.anchoredPosition=new Vector2(47, 0);

        if(resurces>=100000000&& resurces<=1000000000)
            rect.anchoredPosition=new Vector2(54, 0);

        if(resurces>=1000000000&& resurces<=10000000000)
            rect.anchoredPosition=new Vector2(58, 0);

        if(resurces>=10000000000&& resurces<=100000000000)
            rect.anchoredPosition=new Vector2(62, 0);

        if(resurces>=100000000000&& resurces<=1000000000000)
            rect.anchoredPosition=new Vector2(67, 0);

        if(resurces>=1000000000000&& resurces<=10000000000000)
            rect.anchoredPosition=new Vector2(71, 0);

        shakeBlock += Time.deltaTime;
        // The shake stops once 0.05 s pass with no click, but not while a multiplier runs.
        if (shakeBlock >= 0.05f&&multiplyer==1)
        {
            Shaker.stop();
        }

       
    }

    public void Clicker(Vector3 position,bool auto)
    {
        // Start allocates the buffer, so a click that arrives before Start has run returns without
        // effect.
        if(cpsClicks==null)
        {
            return;
        }
     
        if (count >= 1)
        {
            // With no braces, only the increment depends on multiplyer and the save runs whenever
            // count >= 1, so clicks during multiplier mode are not counted.
            if (multiplyer == 1)
                clickCount++; PlayerPrefs.SetInt(clickCountTag, clickCount);
        }
        if (!endResurces)
         {

            if(auto)
            {
                cpsClicks[12]+=ClickMiningValueAutoClick();
            }
            else
            {
                cpsClicks[12] += clickMiningValue();
            }
            decimal oldResurces = 1;
            decimal newResurces = 1;
            if (auto)
            {
                resurces += ClickMiningValueAutoClick();
            }
            else
            {
                resurces += clickMiningValue();
            }
            mouse = Camera.main.ScreenToWorldPoint(position);
            Instantiate(prefab, mouse, Quaternion.identity);
            Instantiate(Rupee, random2, Quaternion.identity);
            TextMesh text = Instantiate(textClickValue, random, Quaternion.identity);
            // Green text marks a click boost; an auto click then overrides it with blue.
            if(boostClick>1)
            {
                text.color = new Color(170 / 255f, 255 / 255f, 187 / 255f, 1);
            }
            if (auto)
            {
                text.color = new Color(129/255f, 218/255f, 255 /255f, 1);
                GameObject autoClickClone = (GameObject)Instantiate(Resources.Load("AutoClick"));
                Instantiate(prefab, random2, Quaternion.identity);
                autoClickClone.transform.localPosition = random2;


                // The auto-click marker lives for the length of its animator's current state.
                Destroy(autoClickClone, autoClickClone.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            }
            decimal finalClick;
            // Auto clicks show the auto-click value; otherwise the shown number includes
            // multiplyerValue only while countStop is false, that is during multiplier mode.
            if (auto)
            {
                finalClick = ClickMiningValueAutoClick();
            }
            else if(countStop)
            {
                finalClick = resurcesPerClick *(decimal) resetMultiplyer*boostClick;
                text.text = "+" + finalClick.ToString("n0");
            }
            else
            {
                finalClick = resurcesPerClick* multiplyerValue* (decimal)resetMultiplyer* boostClick;
            }
            text.text = "+" + finalClick.ToString("n0");
            Shaker.shake(0.03f);
            shakeBlock = 0;
            SaveManager.sm.SetSaveResources(resurces);
            audiorandom = UnityEngine.Random.Range(0, 3);
            if (audiorandom == 0 && Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(tap1, Vector3.zero);
            }
            if (audiorandom == 1 && Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(tap2, Vector3.zero);
            }
            if (audiorandom == 2 && Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(tap3, Vector3.zero);
            }
        }
        // With multiplyerTrigger 50, this fires on the 50th, 100th and each later multiple of 50
        // counted clicks, provided no mode is running and at least one level is owned.
        if (clickCount % multiplyerTrigger == 0 && countStop && count >= 1)
        {
            Shaker.shake(0.03f);
            countStop = false;
            multiplyer = multiplyerValue;
            startFlashing = true;

            StartCoroutine(multiplyerCoroutine());
            if (Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(boost, Vector3.zero);
            }
        }

    }
    public void ClickerTouch()
    {
        // The loop leaves touch as the last active touch, and that touch's position is used with z
        // 5.
        Touch touch = Input.GetTouch(0);
        Touch[] touches = Input.touches;
        for (int i = 0; i < Input.touchCount; ++i)
        {
            touch = Input.GetTouch(i);
        }

        if (count >= 1)
        {
            if (multiplyer == 1)
                clickCount++; PlayerPrefs.SetInt(clickCountTag, clickCount);
        }
        if (!endResurces)
        {

            resurces += clickMiningValue();
            cpsClicks[12] += clickMiningValue();
            mouse = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 5));
            Instantiate(prefab, mouse, Quaternion.identity);
            Instantiate(Rupee, random2, Quaternion.identity);
            Instantiate(textClickValue, random, Quaternion.identity);
            Shaker.shake(0.03f);
            shakeBlock = 0;
            SaveManager.sm.SetSaveResources(resurces);
            audiorandom = UnityEngine.Random.Range(0, 3);
            if (audiorandom == 0 && Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(tap1, Vector3.zero);
            }
            if (audiorandom == 1 && Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(tap2, Vector3.zero);
            }
            if (audiorandom == 2 && Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(tap3, Vector3.zero);
            }
        }
        if (clickCount % multiplyerTrigger == 0 && countStop && count >= 1)
        {
            Shaker.shake(0.03f);
            countStop = false;
            multiplyer = multiplyerValue;
            startFlashing = true;
            StartCoroutine(multiplyerCoroutine());
            if (Options.getSfx())
            {
                AudioSource.PlayClipAtPoint(boost, Vector3.zero);
            }
        }
    }

    void OnMouseDown()
    {
        auto = false;
        // z 5 is the distance from the camera that ScreenToWorldPoint uses in Clicker.
        Vector3 pos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,5);
        Clicker(pos, false);

    }

    public void AutoClick(decimal autoClick)
    {
        autoClickValue = autoClick;
        auto = true;
        Vector2 min = GameObject.Find("GameData").GetComponent<GameData>().min;
        Vector2 max = GameObject.Find("GameData").GetComponent<GameData>().max;
        // A random point between GameData's min and max is passed to Clicker as the click
        // position.
        Vector2 randomPoint = new Vector2(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y));
        Clicker(randomPoint, true);
      

    }

    public decimal clickMiningValue()
    {
        if(GameObject.Find("GameData").GetComponent<GameData>().godMode)
        {
            return 10000;
        }
        // Example: resurcesPerClick 2, boostClick 10, multiplyer 3 and resetMultiplyer 3 give 180.
        // God mode returns a flat 10000 instead.
        return resurcesPerClick* boostClick  * multiplyer * (decimal)resetMultiplyer;
    }
    public decimal ClickMiningValueAutoClick()
    {
        // Ignores boostClick and multiplyer: resurcesPerClick 2, autoClickValue 5 and
        // resetMultiplyer 3 give 30.
        return resurcesPerClick * autoClickValue * (decimal)resetMultiplyer;
    }

    public IEnumerator multiplyerCoroutine()
    {
        // After multiplyTime seconds everything returns to idle, and clickCount restarts at 0, so
        // the next trigger needs a full multiplyerTrigger clicks.
        yield return new WaitForSeconds(multiplyTime);
        multiplyer = 1;
        Shaker.stop();
        startFlashing = false;
        anim.SetBool("Glow", false);
        redBar.color = Color.red;
        clickCount = 0;
        countStop = true;
    }

    public void AddResouces()
    {
        // clickMiningValue already includes multiplyer, so during a multiplier mode
        // multiplyerValue is applied twice.
        resurces += clickMiningValue() * multiplyerValue;
    }

    public void MultiplerBoost()
    {
        if (resurces >= (decimal)multiplyerCost)
        {
            if (Options.getSfx())
            {
                SoundManager.sm.PlayBuyAudio();
            }
            // The check uses the full float cost, but the deduction truncates it through ulong, so
            // a cost of 225.7 removes 225.
            resurces = resurces - ((decimal)(ulong)multiplyerCost);
            count++;
            PlayerPrefs.SetFloat(idCount, count);
            multiplyerCost = baseMultiplyerCost * Mathf.Pow(costForMultip, count);
            // Each level adds 5 s to the mode's duration, while the new cost above grows
            // geometrically with count.
            multiplyTime = multiplyTime + 5;
            PlayerPrefs.SetFloat(multiplyTimeSaver, multiplyTime);
            // With idCount2 set to 1, Start shows the Generator again in later sessions.
            Generator.SetActive(true);
            PlayerPrefs.SetInt(idCount2, 1);

        }
        else
        {
            if (Options.getSfx())
            {
                SoundManager.sm.PlayNoBuyAudio();
            }

        }


    }

    public decimal GetCpps()
    {
        return cpps;
    }

    public void BetaRes()
    {
        // Adds 600 times GameData's current RPS.
        resurces += GameObject.Find("GameData").GetComponent<GameData>().getCurrentRPS()*600;
    }

    public int getBoosterLevel()
    {
        // count is a float, so the cast truncates it.
        return (int) count;
    }

    public void startBoost()
    {
        // Setting clickCount to the trigger value and starting the mode directly skips the count
        // >= 1 and countStop checks that the click path uses.
        clickCount = multiplyerTrigger;
        Shaker.shake(0.03f);
        countStop = false;
        multiplyer = multiplyerValue;
        startFlashing = true;

        StartCoroutine(multiplyerCoroutine());
        if (Options.getSfx())
        {
            AudioSource.PlayClipAtPoint(boost, Vector3.zero);
        }

    }
}
