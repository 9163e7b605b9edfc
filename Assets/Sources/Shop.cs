using System;
using UnityEngine;

//the shop between the stages : holds the products and shows their icons
[Serializable]
public class Shop : MonoBehaviour
{
	public static Shop instance;
	
	public GameObject[] shopItemPrefabs;	//every ShopItem prefab (all types, all levels)
	public ProductIcon[] productIcons;		//one icon per product type, shown only in the shop
	
	protected GameToolTip toolTip;
	protected bool isShopping;
	
	/// <summary>
	/// Icons stay hidden except between BeginShop and EndShop.
	/// </summary>
	public virtual void Awake() {
		instance = this;
		this.isShopping = false;
		this.ShowProductIcons(false);
	}
	
	public virtual void BeginShop() {
		this.ShowProductIcons(true);
		
		// Created on the first shop visit; GetToolTip returns null before then.
		if(this.toolTip == null)
			this.toolTip = new GameToolTip(GameManager.instance.textBox);
		
		this.isShopping = true;
	}
	
	public virtual void EndShop() {
		this.ShowProductIcons(false);
		this.isShopping = false;
	}
	
	public virtual bool isCurrentShopping() {
		return this.isShopping;
	}
	
	public virtual GameToolTip GetToolTip() {
		return this.toolTip;
	}
	
	//the prefab of the product type and level, null where there is none (level 0 : not owned)
	public virtual GameObject GetShopItemPrefabOf(int productType, int productLevel) {
		if(productLevel <= 0 || this.shopItemPrefabs == null)
			return null;
		
		// If duplicates exist, the first matching prefab in the array wins.
		for(int i = 0; i < this.shopItemPrefabs.Length; i++) {
			GameObject prefab = this.shopItemPrefabs[i];
			if(prefab == null)
				continue;
			
			ShopItem shopItem = (ShopItem)prefab.GetComponent(typeof(ShopItem));
			if(shopItem != null && shopItem.productType == productType && shopItem.productLevel == productLevel)
				return prefab;
		}
		return null;
	}
	
	protected virtual void ShowProductIcons(bool bShow) {
		if(this.productIcons == null)
			return;
		
		for(int i = 0; i < this.productIcons.Length; i++) {
			if(this.productIcons[i] != null)
				this.productIcons[i].gameObject.SetActiveRecursively(bShow);
		}
	}
}
