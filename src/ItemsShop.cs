/*
 * Thin wrapper around an Item array: GetItem returns null and SetItem does nothing for an index
 * past the end, and SetItems replaces the whole array.
 */
using UnityEngine;

public class ItemsShop {

    public Item[] items;

	public ItemsShop(Item[] items){
		this.items = items;
	}

    public Item GetItem(int index)
    {
        if (index > items.Length-1){
            return null;
        }
        return items[index];
    }

    public void SetItem(int index, Item item)
    {
        if (index > items.Length - 1)
        {
            return;
        }
        items[index] = item;
    }	   

    public  Item[] GetItems(){
        return items;
    }

    public void SetItems(Item[] items){
        this.items = items;
    }

}
