/*
 * Shop shield with block sound, knock-back force and extra hearts, shown or hidden by toggling its
 * GameObject's active flag.
 */
using UnityEngine;
[System.Serializable]
public class Shield : ShopItem {
	
	public float knockBackForce = 0;
	public AudioClip blockSound;
	public int heartAddCount = 0;
	
	protected GameObject gameObj; 
	public virtual void Awake(){
		gameObj = this.gameObject;
	}
	
	public virtual void Enable(bool bEnable){
		gameObj.active = bEnable;
	}
	public virtual bool IsEnabled(){
		return gameObj.active;
	}
}
