/*
 * Maps shop item ids to boost objects and starts each bought boost as a coroutine that polls it
 * until it ends. It also persists which boosts are active, so they restart after a planet scene
 * loads. A purchase goes through ManageBoosterRequest and InitBoost to ActiveBoost, which either
 * runs Init and starts ExecuteBoost or extends the running boost of the same name. Active boosts
 * are tracked by name in boosterActived, and an ObscuredPrefs flag per name is set to 1 on
 * purchase and to 0 when ExecuteBoost finishes. CreateAndGetNewOfferBuyable separately picks a
 * random affordable shop item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Classe che istanzia e aggiunge boost man mano che vengono chiamati dal negozio
/// esegue in autonomia i boost tramite una coroutine
/// Attualmente considera due tipologie di boost:
/// Boost che dependono da valori presenti nel gamedata hanno bisogno di un reset (bloccato in esecuzione)
/// </summary>
public class BoosterManagerScript : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to start becomes bm, but every instance subscribes to sceneLoaded
    /// until it is destroyed.
    /// </summary>
    public static BoosterManagerScript bm;
    /// <summary>
    /// Maps each shop id to one boost instance that is reused on every purchase. The two menu ids
    /// map to null because ManageMenu builds their boosts.
    /// </summary>
    public OrderedDictionary shop2boost;

    public ArrayList boosterActived;
    IEnumerator exec;
  
    // Use this for initialization
    void Start()
    {
        if (bm == null)
        {

            bm = this;
        }
        UnityEngine.SceneManagement.SceneManager.sceneLoaded+=OnLevelLoaded;
        boosterActived = new ArrayList();
        shop2boost = new OrderedDictionary();
        // Several ids share a boost name, such as LunarFries and StarNuggets. Buying one while the
        // other runs extends the running boost with the new item's length instead of stacking a
        // second boost.
        shop2boost.Add("LunarFries", new BoostClickTime("boostClickTimePer4", 30));
        shop2boost.Add("StarNuggets", new BoostClickTime("boostClickTimePer4", 60));
        shop2boost.Add("GalaxyBurger", new BoostAutoClickTime("boostAutoClickTime0025Sec",70));
        shop2boost.Add("GalaxyDouble", new BoostAutoClickTime("boostAutoClickTime0025Sec", 100));
        shop2boost.Add("GigaMac", new BoostAutoClickTime("boostAutoClickTime0025Sec", 130));
        shop2boost.Add("SpaceGassosa", new BoostRpsTime("boostRpsTimePer10",30));
        shop2boost.Add("SpaceCola", new BoostRpsTime("boostRpsTimePer10", 60));
        shop2boost.Add("MenuMedium", null);
        shop2boost.Add("MenuLarge", null);
        shop2boost.Add("MilkyShake", new BoostAddRpsTime("boostAddRpsTime", 36000, 0,this));
        shop2boost.Add("MeteorCream", new BoostAddRpsTime("boostAddRpsTime", 18000*2*2, 0, this));
        shop2boost.Add("McWarp", new BoostAddRpsTime("boostAddRpsTime", 18000 * 2*2*2, 0, this));
 
    }
 
    void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    public void ManageBoosterRequest(String boostRequest)
    {
        InitBoost(boostRequest);
    }
 
    void ActivateMenu(BoostInterface[] menuBoost, bool canExtend)
    {
        foreach (BoostInterface b in menuBoost)
        {
            ActiveBoost(b,canExtend);
            ObscuredPrefs.SetInt("Active_Boost_" + b.GetName(), 1);
        }
    }

    void ManageMenu(String menu, bool canExtend)
    {
        if (menu == "MenuMedium")
        {
            BoostInterface[] m = new BoostInterface[3] { new BoostClickTime("boostClickTimePer4", 90), new BoostRpsTime("boostRpsTimePer10", 90), new BoostAutoClickTime("boostAutoClickTime0025Sec", 90) };
            ActivateMenu(m, canExtend);
        }
        if (menu == "MenuLarge")
        {
            BoostInterface[] m = new BoostInterface[3] { new BoostClickTime("boostClickTimePer4", 150), new BoostRpsTime("boostRpsTimePer10", 150), new BoostAutoClickTime("boostAutoClickTime0025Sec", 150) };
            ActivateMenu(m, canExtend);

        }

    }
    
    void InitBoost(String boostRequest)
    {
        // Any request containing "Menu" goes to ManageMenu; every other request must be a key of
        // shop2boost with a non-null value.
        if (boostRequest.Contains("Menu"))
        {
   
            ManageMenu(boostRequest, true);
            return;
        }
   
        BoostInterface boost=(BoostInterface)shop2boost[boostRequest];
        ActiveBoost(boost,true);
   
        ObscuredPrefs.SetInt("Active_Boost_" + boost.GetName(), 1);
    }


    void ActiveBoost(BoostInterface boost,bool canExtend)
    {
        // Active status is checked by name, so a second boost with the same name never runs its
        // own Init or coroutine.
        if (!isActived(boost.GetName()))
        {
            boost.Init();
            exec = ExecuteBoost(boost);
            StopCoroutine(exec);
            StartCoroutine(exec);

        }
        else if(canExtend)
        {
            boost.ExtendBoostEnd();
        }
    }

    public IEnumerator ExecuteBoost(BoostInterface boost)
    {

        SetBoostActived(boost.GetName());

        // End is polled once right away and then every GetFrequency seconds; for the auto-click
        // boost, the poll itself does the clicking.
        while (!boost.End())
        {
            yield return new WaitForSeconds(boost.GetFrequency());

        }
        // The flag goes to 0 so OnLevelLoaded no longer restarts this boost, and Cancel then
        // undoes the boost's effect.
        ObscuredPrefs.SetInt("Active_Boost_" + boost.GetName(), 0);
        RemoveBoostActivated(boost.GetName());
        boost.Cancel();

    }

    public Item CreateAndGetNewOfferBuyable(String oldOffer, double percentageDiscount)
    {
        bool hasBuyable = false;
        ArrayList buyableItems = new ArrayList();
        foreach (Item i  in ItemsShopManager.Instance.itemMc.items)
        {
            int priceBase = int.Parse(i.price);
            // Discount example: a price of "250" at 10 percent gives floor(25) = 25 off, so 225.
            // The item qualifies if it is not oldOffer and the player's coins cover that price.
            int price = priceBase - (int)Math.Floor(priceBase * (percentageDiscount / 100));
            if (i.id!=oldOffer&& CoinManagerScript.cm.GetCoin()>=price)
            {
                buyableItems.Add(i);
                hasBuyable = true;
            }
          

        }
        if (hasBuyable)
        {
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count
            // - 1 can be picked; null is returned when nothing qualifies.
            return (Item) buyableItems[UnityEngine.Random.Range(0, buyableItems.Count)];
        }

        return null;
    }

    void OnLevelLoaded (Scene scene, LoadSceneMode mode)
    {
        if (GameObject.Find("GameData").GetComponent<GameData>().levelIsPlanet(scene.name))
        {
            // On planet scenes every coroutine stops and the active list is emptied, and each
            // boost whose saved flag is 1 starts again without extending, so its Init runs anew.
            // boostAddRpsTime boosts are left out of this restart.
            StopAllCoroutines();
            boosterActived = new ArrayList();
            foreach (BoostInterface boost in shop2boost.Values)
            {

                if (boost != null)
                {
                    if (ObscuredPrefs.GetInt("Active_Boost_" + boost.GetName()) == 1)
                    {
                        // If an instance with the same name already restarted earlier in this
                        // loop, ActiveBoost with canExtend false does nothing for this one.
                        if (boost.GetName() != "boostAddRpsTime")
                        {
                            ActiveBoost(boost, false);
                     
                        }
                        
                    }
                }


            }
        }


    }

    void SetBoostActived(String boostName)
    {
        // The Contains check keeps each name only once, so the single Remove in
        // RemoveBoostActivated clears it fully.
        if (!boosterActived.Contains(boostName))
            boosterActived.Add(boostName);
    }
    public void RemoveBoostActivated(String boostName)
    {
        boosterActived.Remove(boostName);
    }
    bool isActived (String boostName)
    {
        return boosterActived.Contains(boostName);
    }
}
