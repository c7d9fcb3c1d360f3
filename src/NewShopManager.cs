/*
 * Drives one shop entry and the confirmation panel it opens. Start fills the entry's labels, and
 * for the McShop reads its price from the shared item list by the object's own name.
 * RequestConfirm or InstantiateRandomOffer builds a panel, and ManageOfferPanel then parents it
 * under OfferImage and locks the shop behind a darker overlay. DeniesConfirm or a successful
 * ConfirmedPurchase removes it again. The open panel, the price in boostCost and the item id in
 * confirmObjectName are shared fields read by the buy button's callback. Bank items are handed to
 * the purchase manager instead of spending coins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewShopManager : MonoBehaviour {

	/// <summary>
	/// Item id used for the price lookup, localization keys, icon paths and booster requests. It is
	/// set to the GameObject's name in Awake and RequestConfirm, and to the offer's id in
	/// InstantiateRandomOffer.
	/// </summary>
	[HideInInspector]
	public string confirmObjectName;
	/// <summary>
	/// Local scale and position given to each confirmation panel once it is parented under
	/// OfferImage; both are set in Start.
	/// </summary>
	private float confirmObjectScale;
	private Vector2 confirmObjectPosition;
	public string currentShopName;
    public string currentObjectName;

    private GameObject currentShop;

	/// <summary>
	/// Filled by Localize from the base_ key; Start shows it uppercased on the entry.
	/// </summary>
	private string base_text;

	/// <summary>
	/// Filled by Localize from the offer_ key and shown on the McShop confirmation panel.
	/// </summary>
	private string offer_text;

    /// <summary>
    /// Discount in percent. When above zero, Start writes it to the PercentageDiscMcShop label, and
    /// InstantiateRandomOffer subtracts it from the offer price.
    /// </summary>
    public int percentageDiscount;

    /// <summary>
    /// Item returned by RequestWeekOffer; InstantiateRandomOffer reads its id and price.
    /// </summary>
    private Item itemOffer;

    /// <summary>
    /// Id of the last week offer, passed back to CreateAndGetNewOfferBuyable on the next request.
    /// </summary>
    private string currentOffer = string.Empty;

    public Item itemBank;

    /// <summary>
    /// Coin price charged by ConfirmedPurchase. Start overwrites it from the item list, and
    /// InstantiateRandomOffer overwrites it with the discounted price.
    /// </summary>
    public ObscuredInt boostCost;

    public ObscuredString boostMcCost;

    /// <summary>
    /// Currently open confirmation panel, destroyed on close or on a successful purchase.
    /// </summary>
    private GameObject confirmObjectGO;

	// Use this for initialization
	void Awake () {
		// Set in Awake so Localize, which builds its keys from this name, can run before Start.
		confirmObjectName = transform.name;
	}

	void Start () {
        // Found by name; ManageOfferPanel, RequestWeekOffer and DeniesConfirm toggle its
        // CanvasGroup.
        currentShop = GameObject.Find(currentShopName);

        if(currentShopName=="McShop")
        {
            transform.FindChild("NameText").gameObject.GetComponent<Text>().resizeTextMaxSize = 17;
            transform.FindChild("NameText").gameObject.GetComponent<Text>().fontSize = 17;
            transform.FindChild("NameText").gameObject.GetComponent<Text>().text = currentObjectName;
            transform.FindChild("CostText").gameObject.GetComponent<Text>().text = boostCost.ToString();
            // base_text is only set by Localize, so for a McShop entry Localize has to run between
            // Awake and Start.
            transform.FindChild("DescriptionText").gameObject.GetComponent<Text>().text = base_text.ToUpper();
            GUIManager.Instance.ModifyText(transform.FindChild("DescriptionText").gameObject.GetComponent<Text>(), 5, 16, 16.425f, 0.4f, 100, 12.3f, TextAnchor.MiddleLeft);
            transform.FindChild("DescriptionText").gameObject.GetComponent<Text>().font = Resources.Load<Font>("Fonts/PixelUniCode"); 
            // Japanese and Chinese locales get a description size of 9, all others 11.
            if (LanguageManager.Instance.locale == "ja" || LanguageManager.Instance.locale == "zh")
            {
                transform.FindChild("DescriptionText").gameObject.GetComponent<Text>().fontSize = 9;
                transform.FindChild("DescriptionText").gameObject.GetComponent<Text>().resizeTextMaxSize = 9;
            }
            else
            {
                transform.FindChild("DescriptionText").gameObject.GetComponent<Text>().fontSize = 11;
                transform.FindChild("DescriptionText").gameObject.GetComponent<Text>().resizeTextMaxSize = 11;
            }

            // The inspector cost shown first is replaced by the parsed price of the item whose id
            // equals this object's name, and stays unchanged if none matches. int.Parse throws on
            // a non-numeric price.
            foreach (Item i in ItemsShopManager.Instance.itemMc.items)
            {
                if (i.id == confirmObjectName)
                {
                    boostCost = int.Parse(i.price);
                    transform.FindChild("CostText").gameObject.GetComponent<Text>().text = boostCost.ToString();
                }
            }
        }
        if(percentageDiscount>0)
        {
            GameObject.Find("PercentageDiscMcShop").GetComponent<Text>().text = "-" + percentageDiscount.ToString() + "%";
        }

		confirmObjectPosition = new Vector2 (-0.3f, 15.8f); 
		confirmObjectScale = 1;


        
	}

	/// <summary>
	/// Opens this entry's confirmation panel. For McShop it is built from a prefab and filled from
	/// this entry's fields; for BankShop, GUIManager builds it for itemBank.
	/// </summary>
	public void RequestConfirm(){

        SoundManager.sm.PlayOpenMenuAudio();
		confirmObjectName = transform.name;
        if (currentShopName == "McShop")
        {
            confirmObjectGO = (GameObject)Instantiate(Resources.Load("NewShopOffer/Offer"+currentShopName));
            confirmObjectGO.transform.FindChild("OfferCostText").GetComponent<Text>().text = boostCost.ToString();
            confirmObjectGO.transform.FindChild("NameOfferText").GetComponent<Text>().text = currentObjectName;
            confirmObjectGO.transform.FindChild("ImageFoodOffer").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Mc/offer_icon_"+confirmObjectName.ToLower());
            confirmObjectGO.transform.FindChild("DescriptionOfferText").GetComponent<Text>().text = offer_text.ToUpper();
            // The buy callback runs on this instance, so the charge uses this entry's boostCost
            // and confirmObjectName.
            confirmObjectGO.transform.FindChild("ButtonBuy").GetComponent<Button>().onClick.AddListener(() =>
            {
                ConfirmedPurchase();
            });
        }
        if(currentShopName=="BankShop")
        {
            confirmObjectGO = GUIManager.Instance.InitOfferGUIBankItem(itemBank);
            confirmObjectGO.transform.FindChild("ButtonBuy").GetComponent<Button>().onClick.AddListener(() =>
            {
                ConfirmedBankPurchase();
            });
        }
        ManageOfferPanel();
	}

	/// <summary>
	/// Common finish for a confirmation panel: wires the close button to DeniesConfirm, places and
	/// scales the panel under OfferImage, stops input to the shop behind it, and moves the overlay
	/// to BlackImagePosition2 at 0.85 alpha.
	/// </summary>
	private void ManageOfferPanel()
	{
        confirmObjectGO.transform.FindChild("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            DeniesConfirm();
        });
        confirmObjectGO.transform.SetParent(GameObject.Find("OfferImage").transform);
		confirmObjectGO.transform.localPosition = confirmObjectPosition;
		confirmObjectGO.transform.localScale = new Vector3(confirmObjectScale, confirmObjectScale, confirmObjectScale);
        currentShop.GetComponent<CanvasGroup>().interactable = false;
        currentShop.GetComponent<CanvasGroup>().blocksRaycasts = false;
        GameObject.Find("BlackImageNewShops").transform.SetParent(GameObject.Find("BlackImagePosition2").transform);
        GameObject.Find("BlackImageNewShops").GetComponent<Image>().color = new Color(0, 0, 0, 0.85f);
	}


    /// <summary>
    /// Opens the week-offer prompt on the McShop. When no offer item comes back, the prompt only
    /// has a close action. Otherwise it offers a RandomMcOffer ad video. Closing either one calls
    /// DeniesConfirm.
    /// </summary>
    public void RequestWeekOffer()
    {
        SoundManager.sm.PlayOpenMenuAudio();
        currentShopName = "McShop";
        currentShop = GameObject.Find(currentShopName);
        itemOffer = BoosterManagerScript.bm.CreateAndGetNewOfferBuyable((currentOffer), percentageDiscount);
        if(itemOffer==null)
        {
            GUIManager.Instance.InitOfferGUINoMcVideo(()=> {
                DeniesConfirm();
            });
        }
        else
        {
            GUIManager.Instance.InitOfferGUIMcVideo(percentageDiscount, () => {
                GameObject.Find("GameData").GetComponent<GameData>().ShowVideo(UnityAds_CS.Advertise.RandomMcOffer, string.Empty);
            },()=> {
                DeniesConfirm();
            });
        }
        currentShop.GetComponent<CanvasGroup>().interactable = false;
        currentShop.GetComponent<CanvasGroup>().blocksRaycasts = false;
        GameObject.Find("BlackImageNewShops").transform.SetParent(GameObject.Find("BlackImagePosition2").transform);
        GameObject.Find("BlackImageNewShops").GetComponent<Image>().color = new Color(0, 0, 0, 0.85f);
    }

    /// <summary>
    /// Builds the discounted week-offer panel from itemOffer, so RequestWeekOffer must have
    /// produced a non-null item first.
    /// </summary>
    public void InstantiateRandomOffer()
    {
        currentOffer = itemOffer.id;
        confirmObjectName = itemOffer.id;
        int cost = int.Parse(itemOffer.price);
        // The discount is rounded down before subtracting, so the rest of the price is kept. For
        // example, a price of 99 at 15% gives floor(14.85) = 14 off, for a total of 85.
        int totalCost = cost - (int)System.Math.Floor(cost * (percentageDiscount / 100.0));
        boostCost = totalCost;
        print("SCOOOONTOOO" + totalCost);
        confirmObjectGO = (GameObject)Instantiate(Resources.Load("NewShopOffer/WeekOffer"));
        confirmObjectGO.transform.FindChild("PercentageDisc").GetComponent<Text>().text = "-" + percentageDiscount.ToString() + "%";
        // The undiscounted price is looked up again by the new confirmObjectName and shown beside
        // the discounted total.
        confirmObjectGO.transform.FindChild("OfferCostText").GetComponent<Text>().text = GetItem().price;
        confirmObjectGO.transform.FindChild("OfferCostText2").GetComponent<Text>().text = totalCost.ToString();
        print("OOOFFFERTAAA" + confirmObjectName);
        // The display name comes from the scene object named after the offer's id, which must
        // carry a NewShopManager.
        confirmObjectGO.transform.FindChild("NameOfferText").GetComponent<Text>().text = GameObject.Find(confirmObjectName).GetComponent<NewShopManager>().currentObjectName;
        confirmObjectGO.transform.FindChild("ImageFoodOffer").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Mc/offer_icon_" + confirmObjectName.ToLower());
        confirmObjectGO.transform.FindChild("DescriptionOfferText").GetComponent<Text>().text = LanguageManager.Instance.GetLocalizedString("offer_" + confirmObjectName).ToUpper();
        confirmObjectGO.transform.FindChild("ButtonBuy").GetComponent<Button>().onClick.AddListener(() =>
        {
            ConfirmedPurchase();
        });
        ManageOfferPanel();
    }

	/// <summary>
	/// Closing restores input to the shop, returns the overlay to BlackImagePosition1 at its
	/// lighter alpha and destroys the panel.
	/// </summary>
	public void DeniesConfirm()
	{
        SoundManager.sm.PlayCloseMenuAudio();
        currentShop.GetComponent<CanvasGroup>().interactable = true;
        currentShop.GetComponent<CanvasGroup>().blocksRaycasts = true;
       
        GameObject.Find("BlackImageNewShops").transform.SetParent(GameObject.Find("BlackImagePosition1").transform);
        GameObject.Find("BlackImageNewShops").GetComponent<Image>().color = new Color(0, 0, 0, 0.5921569f);

        Destroy(confirmObjectGO);
	}

    /// <summary>
    /// Coins are spent only when the balance covers boostCost; otherwise only the refusal sound
    /// plays.
    /// </summary>
    public void ConfirmedPurchase()
    {
        if (CoinManagerScript.cm.GetCoin()>=(int)boostCost)
        {
            SoundManager.sm.PlayBuyAudio();
            BoosterManagerScript.bm.ManageBoosterRequest(confirmObjectName);
            // Goes through the shop's button MenuManager, which closes the shop when it is open.
            GameObject.Find(currentShopName+"Button").GetComponent<ShopButtonManager>().MenuManager();
            Destroy(confirmObjectGO);
            // The balance is reduced by boostCost, then the new total is written to the save.
            CoinManagerScript.cm.AddSaveShowCoin(-(int)boostCost);
            SaveManager.sm.SetSaveCoinValue(CoinManagerScript.cm.GetCoin());
            GameObject.Find("BlackImageNewShops").transform.SetParent(GameObject.Find("BlackImagePosition1").transform);
            GameObject.Find("BlackImageNewShops").GetComponent<Image>().color = new Color(0, 0, 0, 0.5921569f);
        }
        else
        {
            SoundManager.sm.PlayNoBuyAudio();
        }
        
    }

    /// <summary>
    /// Starts a store purchase for a fixed product prefix joined to itemBank's id; no coins change
    /// here.
    /// </summary>
    public void ConfirmedBankPurchase()
    {
        print("BANCA CONFERMATOOOO");
        PurchaseManager.Instance.StartPurchase("it.norbero.tapgalaxy." + itemBank.id);
    }

    /// <summary>
    /// Both keys are built from confirmObjectName, so this must run after that name is set.
    /// </summary>
    public void Localize()
    {
        base_text = LanguageManager.Instance.GetLocalizedString("base_" + confirmObjectName);
        offer_text = LanguageManager.Instance.GetLocalizedString("offer_" + confirmObjectName);
    }

    /// <summary>
    /// Linear search of the shop item list by confirmObjectName; returns null when no id matches.
    /// </summary>
    private Item GetItem()
    {
        foreach (Item i in ItemsShopManager.Instance.itemMc.items)
        {
            if (i.id == confirmObjectName)
            {
                return i;
            }
        }
        return null;
    }
}
