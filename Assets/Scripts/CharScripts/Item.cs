using UnityEngine;

//base of the items a dying monster drops : falls to the ground, taken by the player
[System.Serializable]
public class Item : MonoBehaviour
{
	protected bool isTaken = false;	//picked up already (taken only once)
	
	//effect on the player, done by each kind of item
	public virtual void DoItemEffect()
	{
	}
	
	//0 armor up, 1 heal potion, 2 power up, 3 speed up, 4 key, 5 coin
	public virtual int GetItemType()
	{
		// -1 means no item type.
		return -1;
	}
	
	//sent by Ground : stop on the ground
	public virtual void OnGroundCollided()
	{
		// Holds the item where it landed. Without a Rigidbody nothing changes.
		Rigidbody rigidbodyObj = (Rigidbody)GetComponent(typeof(Rigidbody));
		if(rigidbodyObj)
		{
			rigidbodyObj.velocity = Vector3.zero;
			rigidbodyObj.useGravity = false;
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		if(IsPlayerObj(collision.gameObject))
			TakeItem();
	}
	
	protected virtual bool IsPlayerObj(GameObject gameObj)
	{
		return PlayerChar.instance != null && gameObj == PlayerChar.instance.gameObject;
	}
	
	protected virtual void TakeItem()
	{
		// Keeps a second collision before Destroy takes effect at frame end from applying the
		// effect twice.
		if(isTaken)
			return;
		isTaken = true;
		
		DoItemEffect();
		GameManager.instance.GetGameEventHandler().OnGotItem(this);
		ItemManager.instance.RemoveItem(this);
		
		Destroy(gameObject);
	}
}
