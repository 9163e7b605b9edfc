using UnityEngine;
[System.Serializable]
public class Shield : ShopItem {
	
	public float knockBackForce = 0;
	public AudioClip blockSound;
	public int heartAddCount = 0;
	
	protected GameObject gameObj; 
	public override void Awake(){
		gameObj = this.gameObject;
	}
	
	public override void Enable(bool bEnable){
		gameObj.active = bEnable;
	}
	public override bool IsEnabled(){
		return gameObj.active;
	}
}
