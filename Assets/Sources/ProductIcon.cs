using System;
using UnityEngine;

//an icon of a product in the shop (touched through its collider)
[Serializable]
public class ProductIcon : MonoBehaviour
{
	public int productType;		//0-8 weapons, 9 shield, 10 armor suit
	
	public virtual int GetProductType() {
		return this.productType;
	}
	
	//the lite version sells only sword(0), mace(2) and hand ax(6)
	protected virtual bool IsLiteProduct() {
		return this.productType == 0 || this.productType == 2 || this.productType == 6;
	}
	
	public virtual void OnTouchBegan() {
		GameToolTip toolTip = Shop.instance.GetToolTip();
		
		// In the lite version, a product it does not sell, or one already owned, shows a message
		// instead of the buy dialog.
		if(GameManager.instance.isLiteVersion) {
			if(!this.IsLiteProduct()) {
				toolTip.StartTextBox(13);
				return;
			}
			if(PlayerChar.instance.GetProductLevelOfType(this.productType) >= 1) {
				toolTip.StartTextBox(11);
				return;
			}
		}
		
		toolTip.OnProductTouched(this);
		GameManager.instance.GetGameEventHandler().OnProductTouched(this);
	}
	
	//the next level for the player, null when there is none left
	public virtual GameObject GetProductPrefab() {
		// Level 0 means not owned, so the first purchase asks for level 1.
		int nextLevel = PlayerChar.instance.GetProductLevelOfType(this.productType) + 1;
		
		if(GameManager.instance.isLiteVersion && (!this.IsLiteProduct() || nextLevel > 1))
			return null;
		
		return Shop.instance.GetShopItemPrefabOf(this.productType, nextLevel);
	}
	
	public virtual void Buy() {
		// Nothing is charged when no next level exists. Money is taken before the item is handed
		// over.
		GameObject prefab = this.GetProductPrefab();
		if(prefab == null)
			return;
		
		ShopItem shopItem = (ShopItem)prefab.GetComponent(typeof(ShopItem));
		if(!GameManager.instance.UseMoney(shopItem.price))
			return;
		
		if(this.productType >= 0 && this.productType <= 8)	//Weapon Item
			PlayerChar.instance.TakeWeapon(prefab, this.productType);
		else if(this.productType == ItemTypeID.SHIELD)	//Shield
			PlayerChar.instance.TakeShield(prefab);
		else if(this.productType == ItemTypeID.ARMOR_SUIT)	//ArmorSuit
			PlayerChar.instance.TakeArmorSuit(prefab);
	}
}
