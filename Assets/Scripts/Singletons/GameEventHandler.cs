/*
 * Groups empty virtual callbacks for stage, item, shop, product and inventory events, each doing
 * nothing unless overridden.
 */
using UnityEngine;

[System.Serializable]
public class GameEventHandler {
	public virtual void OnStageStarted(){
	}
	
	public virtual void OnGotItem( Item item ){
	}
	
	public virtual void OnShopStarted(){
	}
	
	public virtual void OnProductTouched( ProductIcon productIcon ){
	}
	
	public virtual void OnInventory( bool isShow ){
	}
}
