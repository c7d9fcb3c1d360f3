/*
 * Builds uGUI objects entirely in code. Make creates a sized RectTransform object, AddText and
 * AddButton put a label or a button on it, and Panel makes a dark 220x160 backdrop under a named
 * scene object. The public Init methods combine these into shop rows, offer panels, locked-shop
 * panels and a paged tutorial, and return the root object to the caller. A panel passed to
 * AddButton removes itself on press before the caller's action runs. ModifyText and ModifyText2
 * reposition and resize texts that already exist.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the shop rows, offer panels and tutorial pages, and lays out texts.
/// </summary>
public class GUIManager
{
    public static GUIManager Instance = new GUIManager();

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local values, so position and
    /// size apply relative to the parent's anchors. A null parent leaves the object at the scene
    /// root.
    /// </summary>
    private GameObject Make(string name, Transform parent, Vector2 position, Vector2 size)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.GetComponent<RectTransform>().anchoredPosition = position;
        go.GetComponent<RectTransform>().sizeDelta = size;
        return go;
    }

    private Text AddText(Transform parent, string name, string value, Vector2 position, Vector2 size)
    {
        Text t = Make(name, parent, position, size).AddComponent<Text>();
        t.font = Resources.Load<Font>("Fonts/PixelUniCode");
        t.fontSize = 14;
        t.alignment = TextAnchor.MiddleCenter;
        t.text = value;
        return t;
    }

    /// <summary>
    /// A button with a label. With a panel given, a press destroys that panel, then runs action.
    /// </summary>
    private Button AddButton(Transform parent, string name, string label, Vector2 position, GameObject panel, UnityAction action)
    {
        GameObject go = Make(name, parent, position, new Vector2(60, 24));
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        AddText(go.transform, "Text", label, Vector2.zero, new Vector2(60, 24));
        // With panel null, no listener is added at all, so action is ignored and the caller has to
        // wire the returned button, as the tutorial's next button is.
        if (panel != null)
        {
            b.onClick.AddListener(() =>
            {
                // Unity defers Destroy to the end of the frame, so action still runs while the
                // panel exists.
                UnityEngine.Object.Destroy(panel);
                if (action != null)
                    action();
            });
        }
        return b;
    }

    private GameObject Panel(string name, string parentName)
    {
        // GameObject.Find returns null when no active object named parentName exists, and reading
        // transform then throws.
        GameObject p = Make(name, GameObject.Find(parentName).transform, Vector2.zero, new Vector2(220, 160));
        p.AddComponent<Image>().color = new Color(0.1f, 0.1f, 0.2f, 0.95f);
        return p;
    }

    /// <summary>
    /// One coin pack row of the bank; pressing it asks for confirmation.
    /// </summary>
    public GameObject InitBaseGUIBankItem(Item item, string name)
    {
        // The row is created without a parent, so the caller must attach it under a canvas for it
        // to show.
        GameObject row = Make(name, null, Vector2.zero, new Vector2(200, 40));
        row.AddComponent<Image>();
        // The NewShopManager on the row carries the shop name and item, and the row's button calls
        // its RequestConfirm.
        NewShopManager shop = row.AddComponent<NewShopManager>();
        shop.currentShopName = "BankShop";
        shop.itemBank = item;
        row.AddComponent<Button>().onClick.AddListener(shop.RequestConfirm);
        // n0 groups thousands with no decimals in the current culture; for example, 15000 becomes
        // 15,000 under en-US.
        AddText(row.transform, "NameText", item.virtualCoin.ToString("n0"), new Vector2(-50, 0), new Vector2(90, 30));
        AddText(row.transform, "CostText", item.price, new Vector2(60, 0), new Vector2(70, 30));
        Make("ImageLine", row.transform, new Vector2(0, -20), new Vector2(200, 1)).AddComponent<Image>();
        return row;
    }

    /// <summary>
    /// Confirmation panel of a coin pack; the caller wires ButtonBuy and ButtonClose.
    /// </summary>
    public GameObject InitOfferGUIBankItem(Item item)
    {
        GameObject p = Make("OfferBankShop", null, Vector2.zero, new Vector2(220, 160));
        p.AddComponent<Image>();
        AddText(p.transform, "NameOfferText", item.virtualCoin.ToString("n0"), new Vector2(0, 40), new Vector2(200, 30));
        AddText(p.transform, "OfferCostText", item.price, new Vector2(0, 0), new Vector2(200, 30));
        // Both buttons come back without listeners because no panel is passed, so the caller finds
        // them by name.
        AddButton(p.transform, "ButtonBuy", "OK", new Vector2(0, -50), null, null);
        AddButton(p.transform, "ButtonClose", "X", new Vector2(95, 65), null, null);
        return p;
    }

    public GameObject InitOfferGUIMcVideo(int percentageDiscount, UnityAction watch, UnityAction close)
    {
        GameObject p = Panel("OfferMcVideo", "OfferImage");
        AddText(p.transform, "PercentageDisc", "-" + percentageDiscount + "%", new Vector2(0, 40), new Vector2(200, 30));
        AddText(p.transform, "DescriptionOfferText", LanguageManager.Instance.GetLocalizedString("week_offer_video").ToUpper(), new Vector2(0, 0), new Vector2(200, 40));
        // Passing p makes each button destroy this panel before its callback runs.
        AddButton(p.transform, "ButtonWatch", ">", new Vector2(0, -50), p, watch);
        AddButton(p.transform, "ButtonClose", "X", new Vector2(95, 65), p, close);
        return p;
    }

    public GameObject InitOfferGUINoMcVideo(UnityAction close)
    {
        GameObject p = Panel("OfferNoMcVideo", "OfferImage");
        AddText(p.transform, "DescriptionOfferText", LanguageManager.Instance.GetLocalizedString("week_offer_no_video").ToUpper(), new Vector2(0, 10), new Vector2(200, 60));
        AddButton(p.transform, "ButtonClose", "X", new Vector2(95, 65), p, close);
        return p;
    }

    /// <summary>
    /// Tells the player a shop (shop "Mc" or "Bank") is still locked and what it takes to open it.
    /// </summary>
    public GameObject InitPanelNewShopDeactive(string shop, string cost)
    {
        GameObject p = Panel("PanelNewShopDeactive" + shop, "ResourcesCanvas");
        AddText(p.transform, "DescriptionText", LanguageManager.Instance.GetLocalizedString("new_shop_locked").ToUpper(), new Vector2(0, 20), new Vector2(200, 60));
        AddText(p.transform, "CostText", cost, new Vector2(0, -30), new Vector2(200, 30));
        AddButton(p.transform, "ButtonClose", "X", new Vector2(95, 65), p, null);
        return p;
    }

    /// <summary>
    /// Shows the localized pages one at a time; ButtonNext turns the page, ButtonClose removes the
    /// panel and runs callback (which may be null).
    /// </summary>
    public GameObject InitTutorialGUI(ArrayList pages, string name, UnityAction callback)
    {
        GameObject p = Panel(name, "ResourcesCanvas");
        int page = 0;
        // pages must hold at least one key, because an empty list throws here.
        Text text = AddText(p.transform, "Text", LanguageManager.Instance.GetLocalizedString((string)pages[0]), new Vector2(0, 10), new Vector2(200, 100));
        // next is declared before it is assigned so the listener can refer to its own button and
        // hide it.
        Button next = null;
        next = AddButton(p.transform, "ButtonNext", ">", new Vector2(0, -60), null, null);
        next.onClick.AddListener(() =>
        {
            page++;
            text.text = LanguageManager.Instance.GetLocalizedString((string)pages[page]);
            // With three pages, the panel starts on page 0 with next shown. The first press shows
            // page 1 and keeps next (1 < 2). The second press shows page 2 and hides next (2 < 2
            // is false), so page never passes the last index.
            next.gameObject.SetActive(page < pages.Count - 1);
        });
        // A single page has nothing to turn to, so next starts hidden.
        next.gameObject.SetActive(pages.Count > 1);
        AddButton(p.transform, "ButtonClose", "X", new Vector2(95, 65), p, callback);
        return p;
    }

    /// <summary>
    /// Best fit between min and max font size, then position, size and alignment.
    /// </summary>
    public void ModifyText(Text text, int min, int max, float x, float y, float w, float h, TextAnchor anchor)
    {
        // Best fit lets Unity shrink or grow the font between min and max so the text fits the
        // rect set next.
        text.resizeTextForBestFit = true;
        text.resizeTextMinSize = min;
        text.resizeTextMaxSize = max;
        ModifyText2(text, x, y, w, h, anchor);
    }

    /// <summary>
    /// Changes only position, size and alignment, and leaves any best-fit settings as they were.
    /// </summary>
    public void ModifyText2(Text text, float x, float y, float w, float h, TextAnchor anchor)
    {
        text.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        text.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        text.alignment = anchor;
    }
}
