/*
 * Spawns random item drops and keeps a list of live items, so items can be removed one at a time
 * or destroyed together when a stage starts. OnStageStart must run first in each stage, since it
 * sets the kill count at which keys start to drop.
 */
using UnityEngine;

[System.Serializable]
public class ItemManager : MonoBehaviour 
{
//variables configurated from Inspector
public static ItemManager instance;
public GameObject coinPrefab;
public GameObject healingItemPrefab;
public GameObject powerupItemPrefab;
public GameObject armorupItemPrefab;
public GameObject speedupItemPrefab;
public GameObject keyItemPrefab;

//protected item
protected UnityScript.Lang.Array itemArray;

/// <summary>
/// Kills needed this stage before a key can drop: 30 plus the stage number, e.g. 32 on stage 2.
/// </summary>
protected int coinSpawnKillCount;
	
public ItemManager()
{
	itemArray = new UnityScript.Lang.Array();
}

public virtual void SpawnItem(Vector3 pos)
{
	float randValue = Random.value;
	
	GameObject prefab = null;
	
	int killCount = GameManager.instance.GetCurStageKills();
	int keyCount = PlayerChar.instance.GetKeyCount();
	
	//spawn a key item
	if(killCount >= coinSpawnKillCount && keyCount <= 0)
	{
		if(randValue <= 0.3f)
		{
			SpawnItemPrefab(keyItemPrefab,pos);
			return;
		}
	
		randValue -= 0.3f;//change value to not-including-a-key-probs
		randValue *= 1.4275714f;
	}

	// Bands: below 0.7 a coin, then 0.05 each for healing, power, armor and speed, and from 0.9
	// upward a coin again.
	if(randValue < 0.7f)
		prefab = coinPrefab;
	else if(randValue < 0.75f)
		prefab = healingItemPrefab;
	else if(randValue < 0.8f)
		prefab = powerupItemPrefab;
	else if(randValue < 0.85f)
		prefab = armorupItemPrefab;
	else if(randValue < 0.9f)
		prefab = speedupItemPrefab;
	else
		prefab = coinPrefab;
		
	SpawnItemPrefab(prefab,pos);
}

public virtual Item SpawnItemPrefab(GameObject prefab, Vector3 pos)
{
	GameObject gameObj = (GameObject)Instantiate(prefab,pos,prefab.transform.rotation);
	Item item = gameObj.GetComponent<Item>();
	itemArray.Push(item);
	
	return item;
}
	
public virtual void RemoveItem(Item item)
{
	// Removes only the first matching entry; an item not in the list is ignored.
	for(int i=0;i<itemArray.length;i++)
	{
		if(Equals(item, itemArray[i]))
		{
			itemArray.RemoveAt(i);
			break;
		}
	}
}
	
public virtual void OnStageStart()
{
	Clear();
	coinSpawnKillCount = 30 + GameManager.instance.GetCurStage();
}
	
public virtual void Clear()
{
	//destroy all items and destroy game objects
	foreach(Item item in itemArray)
		Destroy(item.gameObject);
		
	itemArray.Clear();
}

///////////////////////
//messages of MonoBehaviour
///////////////////////
public virtual void Awake()
{
	instance = this;
}
}
