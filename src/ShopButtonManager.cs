/*
 * Controls a shop's toggle button and its unlock state. Outside the Planet scene, Start marks the
 * button active and raises the GameData unlock flags for tutorials already seen. VerifyIsActive
 * polls those flags every second until the one for this shop is set. InitNewShop then unlocks the
 * button, cancels the polling and starts a repeating animation pulse. MenuManager shows a one-time
 * tutorial on the first press and a locked panel while inactive; otherwise it toggles the shop
 * through OpenMenu and CloseMenu, tracked in isOpen.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShopButtonManager : MonoBehaviour {

    public bool isActive;

    public string shopName;

    private Animator buttonAnim;

    /// <summary>
    /// Whether the shop is showing; flipped by MenuManager and cleared by CloseShop.
    /// </summary>
    private bool isOpen;

    private GameObject inputBlock;

    private bool buttonIsActive;

    /// <summary>
    /// When false, MenuManager will not open the shop but can still close it.
    /// </summary>
    public bool canOpen = true;

	// Use this for initialization
	void Start () {
        buttonAnim = GetComponent<Animator>();
        inputBlock = GameObject.Find("InputBlockShop");
        if(Application.loadedLevelName!="Planet")
        {
            print("STO DENTROOOOOOOOOOO");
            buttonIsActive = true;
            if(PlayerPrefs.GetInt("mc_tutorial")==1)
            {
                GameObject.Find("GameData").GetComponent<GameData>().mcActive = true;
            }

            if(PlayerPrefs.GetInt("bank_tutorial") == 1)
            {
                GameObject.Find("GameData").GetComponent<GameData>().bankActive = true;
            }
           
        }
        
        // Polls immediately and then every second until InitNewShop cancels it.
        InvokeRepeating("VerifyIsActive", 0, 1);
	}

    /// <summary>
    /// Pulses StartAnim for 0.1 s and schedules itself again 15 to 40 s later, so once started the
    /// pulse keeps repeating.
    /// </summary>
    private void StartAnimation()
    {
        buttonAnim.SetBool("StartAnim",true);
        Invoke("StopAnimation", 0.1f);
        Invoke("StartAnimation", UnityEngine.Random.Range(15f, 40f));
    }

    private void StopAnimation()
    {
        buttonAnim.SetBool("StartAnim", false);
    }

    public void MenuManager()
    {
        if(buttonIsActive)
        {
            // The first press of an active button runs the tutorial instead of opening the shop,
            // records it in PlayerPrefs and grants 50 coins. Any shop name other than McShop takes
            // the bank branch.
            if(shopName=="McShop")
            {
                if (PlayerPrefs.GetInt("mc_tutorial") == 0)
                {
                    McTutorial();
                    SoundManager.sm.PlayClickAudio();
                    GameObject.Find("GameData").GetComponent<GameData>().mcActive = true;
                    return;
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("bank_tutorial") == 0)
                {
                    BankTutorial();
                    SoundManager.sm.PlayClickAudio();
                    GameObject.Find("GameData").GetComponent<GameData>().bankActive = true;
                    return;
                }
                
            }
            
        }

        if(!buttonIsActive)
        {
            SoundManager.sm.PlayClickAudio();
            if (shopName == "McShop")
            {
                // The locked panel receives the shop type and a fixed amount string.
                GUIManager.Instance.InitPanelNewShopDeactive("Mc", "15.000");
            }
            else
            {
                GUIManager.Instance.InitPanelNewShopDeactive("Bank", "20.000");
            }
            return;
        }
        if(isOpen)
        {
            SoundManager.sm.PlayCloseMenuAudio();
            CloseMenu();
            isOpen = false;
        }
        else
        {
            if(canOpen)
            {
                SoundManager.sm.PlayOpenMenuAudio();
                // Prices are refreshed and the bank list repriced on every opening, whichever shop
                // this button controls.
                PurchaseManager.Instance.RetrievePrices();
                GameObject.Find("BankShop").GetComponent<BankShopPopulator>().ModifyPrice();
                OpenMenu();
                isOpen = true;
            }
        }
    }

    public void CloseShop()
    {
        SoundManager.sm.PlayCloseMenuAudio();
        CloseMenu();
        isOpen = false;
    }


    /// <summary>
    /// Shows the shop and the overlay and enables the input-block collider. The McShop also
    /// restarts the first clip of the AlienImage animator from time 0.
    /// </summary>
    public void OpenMenu()
    {
        GameObject.Find(shopName).GetComponent<CanvasGroup>().alpha = 1;
        GameObject.Find(shopName).GetComponent<CanvasGroup>().interactable = true;
        GameObject.Find(shopName).GetComponent<CanvasGroup>().blocksRaycasts = true;
        GameObject.Find("BlackImageNewShops").GetComponent<CanvasGroup>().alpha = 1;
        inputBlock.GetComponent<BoxCollider2D>().enabled = true;
        if(shopName=="McShop")
        {
            GameObject.Find("AlienImage").GetComponent<Animator>().Play((GameObject.Find("AlienImage").GetComponent<Animator>().runtimeAnimatorController.animationClips[0].name), -1, 0);
        }
    }

    public void CloseMenu()
    {
        GameObject.Find(shopName).GetComponent<CanvasGroup>().alpha = 0;
        GameObject.Find(shopName).GetComponent<CanvasGroup>().interactable = false;
        GameObject.Find(shopName).GetComponent<CanvasGroup>().blocksRaycasts = false;
        GameObject.Find("BlackImageNewShops").GetComponent<CanvasGroup>().alpha = 0;
        inputBlock.GetComponent<BoxCollider2D>().enabled = false;
    }

    /// <summary>
    /// Runs once a second until the GameData flag for this shop is true, then unlocks through
    /// InitNewShop.
    /// </summary>
    private void VerifyIsActive()
    {
        if(shopName == "McShop" && GameObject.Find("GameData").GetComponent<GameData>().mcActive)
        {
            if (PlayerPrefs.GetInt("mc_tutorial") == 0)
            {
                buttonIsActive = true;
            }
            InitNewShop();
        }
        if (shopName == "BankShop" && GameObject.Find("GameData").GetComponent<GameData>().bankActive)
        {
            if (PlayerPrefs.GetInt("bank_tutorial") == 0)
            {
                buttonIsActive = true;
            }
            InitNewShop();
        }
    }

    /// <summary>
    /// Six pages for the McShop, four for the bank; both tutorials set their PlayerPrefs flag so
    /// they show only once.
    /// </summary>
    private void McTutorial()
    {
        ArrayList pages = new ArrayList();
        pages.Add("mc_tutorial_1");
        pages.Add("mc_tutorial_2");
        pages.Add("mc_tutorial_3");
        pages.Add("mc_tutorial_4");
        pages.Add("mc_tutorial_5");
        pages.Add("mc_tutorial_6");
        GUIManager.Instance.InitTutorialGUI(pages, "TutorialMc", null);
        PlayerPrefs.SetInt("mc_tutorial", 1);
        CoinManagerScript.cm.AddSaveCoin(50L);
    }
    private void BankTutorial()
    {
        ArrayList pages = new ArrayList();
        pages.Add("bank_tutorial_1");
        pages.Add("bank_tutorial_2");
        pages.Add("bank_tutorial_3");
        pages.Add("bank_tutorial_4");
        GUIManager.Instance.InitTutorialGUI(pages, "TutorialBank", null);
        PlayerPrefs.SetInt("bank_tutorial", 1);
        CoinManagerScript.cm.AddSaveCoin(50L);
    }

    private void InitNewShop()
    {
        buttonAnim.SetBool("Unlocked", true);
        buttonIsActive = true;
        // The first animation pulse comes 2 to 30 s after unlocking.
        Invoke("StartAnimation", UnityEngine.Random.Range(2f, 30f));
        CancelInvoke("VerifyIsActive");
    }
}
