/*
 * Runs one buyable upgrade whose owned count is stored in PlayerPrefs under id and whose cost
 * grows geometrically from the inspector cost. Each frame it refreshes the level, cost and tick
 * texts. PurchaseItem spends click.resurces, saves the new balance, raises the count and reveals
 * extra character objects recorded under idC. It then flags a short Purchased animation and, when
 * this level is above the saved house level, swaps the house objects. Start must run before any
 * purchase because it captures baseCost and reloads count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour {

    public Text costText;
    public Text levelText;
    public Text rpsText;
    public Click click;

    /// <summary>
    /// The inspector value is the base price; Start copies it to baseCost and then overwrites it
    /// with the price for the saved count.
    /// </summary>
    public float cost;
    public float multiplier;
    public float tickValue;
    public float count;
    public String itemName;

    public String id;
    public String idC;

    public bool haveMultipleCharacters;
	public GameObject activateGameobject1;
	public GameObject activateGameobject2;
	public GameObject activateGameobject3;
	public GameObject activateGameobject4;
	public GameObject activateGameobject5;
	

    public bool isDeactivator;
    public GameObject deactivateGameobject1;
    public GameObject deactivateGameobject2;

    float baseCost;
    public Animator anim;
    public GameData data;
    public int level;
    public GameObject houseToActivate;
    int houseCount;
	const string houseLeft = "house";
	const string resourceTag = "Resources";
	
	public AudioClip buy;
    public AudioClip noBuy;
	
	//Houses
	public GameObject house1;
	public GameObject house2;
	public GameObject house3;
	public GameObject house4;
	public GameObject house5;
	public GameObject house6;
	public GameObject house7;
	public GameObject house8;
	public GameObject house9;
	public GameObject house10;
	public GameObject house11;
	public GameObject house12;
	public GameObject house13;
	public GameObject house14;
	public GameObject house15;
	public GameObject house16;
	public GameObject house17;
	 
	public GameObject cloudOn;
	
	int countForDeactivate;
    /// <summary>
    /// animCount times the Purchased flag, counting down one second from baseAnimCount after a
    /// purchase while stop is false.
    /// </summary>
    float baseAnimCount;
    float animCount;
    bool stop;

    ResPerSecond rps;

    // Use this for initialization
    void Awake () {
    	
    }

    void Start()
    {
        data = GameObject.Find("GameData").GetComponent<GameData>();
        stop = true;
        baseAnimCount = 1.0f;
        animCount = baseAnimCount;
        countForDeactivate = 0;
        houseCount = 0;
        baseCost = cost;
        // A missing key reads as 0, so a new save starts at count 0 with cost equal to baseCost.
        count = PlayerPrefs.GetFloat(id);
        // Example: cost 10, multiplier 1.15 and count 2 give 10 × 1.15² = 13.225.
        cost = baseCost * Mathf.Pow(multiplier, count);

        // Each branch enables slots 1 to n for a saved value of n; 5 or more enables all five, and
        // 0 enables none.
        if (PlayerPrefs.GetInt(idC) == 1)
        {
            activateGameobject1.SetActive(true);
        }
        if (PlayerPrefs.GetInt(idC) == 2)
        {
            activateGameobject1.SetActive(true);
			activateGameobject2.SetActive(true);
        }
		if (PlayerPrefs.GetInt(idC) == 3)
        {
            activateGameobject1.SetActive(true);
			activateGameobject2.SetActive(true);
			activateGameobject3.SetActive(true);
        }
		if (PlayerPrefs.GetInt(idC) == 4)
        {
            activateGameobject1.SetActive(true);
			activateGameobject2.SetActive(true);
			activateGameobject3.SetActive(true);
			activateGameobject4.SetActive(true);

        }
		if (PlayerPrefs.GetInt(idC) >= 5)
        {
			activateGameobject1.SetActive(true);
			activateGameobject2.SetActive(true);
			activateGameobject3.SetActive(true);
			activateGameobject4.SetActive(true);
			activateGameobject5.SetActive(true);

            
        }
        
    }

    void Update()
    {
        levelText.text = "" + count;
        costText.text = "" + cost.ToString("n0");
        rpsText.text = "+" + tickValue.ToString("n0");

        if (!stop)
        {
            animCount -= Time.deltaTime;
            // After one second the flag is cleared, the timer is rearmed and stop is set, which
            // ends the countdown until the next purchase.
            if (animCount <= 0)
            {
                anim.SetBool("Purchased", false);
                animCount = baseAnimCount;
                stop = true;
            }

            if (stop)
                anim.SetBool("Purchased", false);
        }
    }
    
    public void PurchaseItem()
    {
        if(click.resurces >= (decimal)cost)
        {
            if (Options.getSfx())
            	SoundManager.sm.PlayBuyAudio();
            click.resurces -= (decimal)cost;
            SaveManager.sm.SetSaveResources(click.resurces);
            count += 1;
            PlayerPrefs.SetFloat(id, count);
            // The price is recomputed from baseCost instead of being multiplied in place, so it
            // always matches the current count.
            cost = baseCost * Mathf.Pow(multiplier, count);

			// Both branches enable the first slot and record 1 under idC, whether or not there are
			// multiple characters; the checks below then raise this for counts 2 to 5 or more.
			if(haveMultipleCharacters && count == 1)
            {
				activateGameobject1.SetActive(true);
				PlayerPrefs.SetInt(idC, 1);
            }
            else
            {
				activateGameobject1.SetActive(true);
				PlayerPrefs.SetInt(idC, 1);
            }
            
		    if(haveMultipleCharacters && count == 2)
            {
				activateGameobject2.SetActive(true);
    			PlayerPrefs.SetInt(idC, 2);
            }
            
			if(haveMultipleCharacters && count == 3)
            {
	            activateGameobject3.SetActive(true);
    			PlayerPrefs.SetInt(idC, 3);
            }
            
			if(haveMultipleCharacters && count == 4)
            {
				activateGameobject4.SetActive(true);
    			PlayerPrefs.SetInt(idC, 4);
            }
            
			if(haveMultipleCharacters && count >= 5)
            {
				activateGameobject5.SetActive(true);
    			PlayerPrefs.SetInt(idC, 5);
            }

            data.invalidateCachedValues();
            anim.SetBool("Purchased", true);
            // Starts the countdown in Update that clears Purchased.
            stop = false;

            if (isDeactivator)
            {
                deactivateGameobject1.SetActive(false);
                deactivateGameobject2.SetActive(false);
            }
            

            // houseCount limits the swap to once per component lifetime, and the saved house level
            // only moves upward: level 3 against a saved 2 swaps, and afterwards any level up to 3
            // is skipped.
            if (houseCount == 0 && level > PlayerPrefs.GetInt(houseLeft))
            {
                houseCount++;
                PlayerPrefs.SetInt(houseLeft, level);
                house1.SetActive(false);
                house2.SetActive(false);
				house3.SetActive(false);
				house4.SetActive(false);
				house5.SetActive(false);
				house6.SetActive(false);
				house7.SetActive(false);
				house8.SetActive(false);
				house9.SetActive(false);
				house10.SetActive(false);
				house11.SetActive(false);
				house12.SetActive(false);
				house13.SetActive(false);
				house14.SetActive(false);
				house15.SetActive(false);
				house16.SetActive(false);
				house17.SetActive(false);
                
                houseToActivate.SetActive(true);
				 
				cloudOn.SetActive(true);
            }
        }
        else
        {
            // Without enough resources only the refusal sound plays, and nothing is saved or
            // changed.
            if (Options.getSfx())
                SoundManager.sm.PlayNoBuyAudio();
            return;
        }
    }
    
}
