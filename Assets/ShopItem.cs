using UnityEngine;

//base of every product sold in the shop (Weapon, Shield, ArmorSuit)
[System.Serializable]
public class ShopItem : MonoBehaviour {
	
	/// <summary>
	/// Shop.GetShopItemPrefabOf finds a prefab by productType and productLevel together.
	/// </summary>
	public int productType = 0;		//0-8 weapons, 9 shield, 10 armor suit
	public int productLevel = 1;	//1 is the first level (0 means not owned)
	public Vector2 iconIndex = Vector2.zero;	//icon cell in the UI texture
	public int price = 0;			//money to pay when bought in the shop
	
}
