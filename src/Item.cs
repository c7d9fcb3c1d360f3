/*
 * Plain data for a purchasable item, with the price held as a string; the two-argument constructor
 * leaves description, virtualCoin and isConsumable at their defaults, and neither constructor sets
 * name.
 */
using UnityEngine;

public class Item {

    public string id;
    public string name;
    public string description;
    public string price;
	public int virtualCoin;
    public bool isConsumable;

    public Item(string id, string description, string price, int virtualCoin, bool isConsumable){
        this.id = id;
        this.description = description;
        this.price = price;
        this.virtualCoin = virtualCoin;
        this.isConsumable = isConsumable;
    }    

	public Item(string id, string price){
		this.id = id;
		this.price = price;
	}

}
