/*
 * Builds one bank row per coin pack from ItemsShopManager.itemShop under the Scroll View's
 * Content. It can later rewrite each row's cost text with the current price strings of the packs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BankShopPopulator : MonoBehaviour {

    void Start()
    {
       PopulateBank();
    }

    //COINS SHOP
    public void PopulateBank()
    {
        // Counting from 1 gives keys coin_1, coin_2 and so on, and lets the last row be found by
        // comparing with the array length so its ImageLine is removed.
        int count = 1;
        foreach (var item in ItemsShopManager.Instance.itemShop.items)
        {
            GameObject GItem = GUIManager.Instance.InitBaseGUIBankItem(item, "coin_" + count.ToString());
            GItem.transform.SetParent(transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content"));
			GItem.transform.localScale = new Vector3(1f, 1f, 1f);
            if (count == ItemsShopManager.Instance.itemShop.items.Length) {
                Destroy(GItem.transform.FindChild("ImageLine").gameObject);
            }
            count++;
        }
    }

    public void ModifyPrice()
    {        
        foreach (var item in ItemsShopManager.Instance.itemShop.items)
        {
            foreach (Transform itemT in transform.FindChild("Scroll View").FindChild("Viewport").FindChild("Content"))
            {
                // Rows are matched by id rather than by order, and each row needs a NewShopManager
                // component.
                if (item.id == itemT.GetComponent<NewShopManager>().itemBank.id)
                {
                    itemT.FindChild("CostText").GetComponent<Text>().text = item.price;
                }
            }
        }
    }
}
