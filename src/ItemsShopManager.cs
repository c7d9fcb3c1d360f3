/*
 * Holds two catalogues as ItemsShop instances: itemShop with five consumable coin packs carrying
 * virtual coin amounts, and itemMc with twelve items priced only by a string. Instance points at
 * the first manager to wake. Both catalogues are built in Awake, so other scripts should read them
 * no earlier than their own Start, as BankShopPopulator does.
 */
using UnityEngine;

public class ItemsShopManager : MonoBehaviour {

    public static ItemsShopManager Instance;

    /// <summary>
    /// The fourth argument sets virtualCoin, and every pack is consumable.
    /// </summary>
    Item item1 = new Item("pack1", "description_a", "---", 50, true);
	Item item2 = new Item("pack2", "description_b", "---", 275, true);
    Item item3 = new Item("pack3", "description_c", "---", 600, true);
    Item item4 = new Item("pack4", "description_d", "---", 1300, true);
    Item item5 = new Item("pack5", "description_e", "---", 3000, true);
	
	Item itemMc1 = new Item("LunarFries", "20");
	Item itemMc2 = new Item("StarNuggets", "35"); 
	Item itemMc3 = new Item("GalaxyBurger", "40");
	Item itemMc4 = new Item("GalaxyDouble", "55"); 
	Item itemMc5 = new Item("GigaMac", "70"); 
	Item itemMc6 = new Item("SpaceGassosa", "20");
	Item itemMc7 = new Item("SpaceCola", "35"); 
	Item itemMc8 = new Item("MenuMedium", "100"); 
	Item itemMc9 = new Item("MenuLarge", "150"); 
	Item itemMc10 = new Item("MilkyShake", "200"); 
	Item itemMc11 = new Item("MeteorCream", "350"); 
	Item itemMc12 = new Item("McWarp", "600"); 

    public ItemsShop itemShop;
	public ItemsShop itemMc;


    void Awake()
    {
        // Later copies never replace Instance, but they still build their own catalogues.
        if (Instance == null)
        {
            Instance = this;
        }


        var items = new Item[] {
            item1,
            item2,
            item3,
            item4,
            item5
        };
        itemShop = new ItemsShop(items); 
		
		var itemsMc = new Item[] {
            itemMc1,
            itemMc2,
            itemMc3,
            itemMc4,
            itemMc5,
			itemMc6,
			itemMc7,
			itemMc8,
			itemMc9,
			itemMc10,
			itemMc11,
			itemMc12
        };
        itemMc = new ItemsShop(itemsMc); 
    }

    void Start()
    {
      
    }

    void Update()
    {

    }
}
