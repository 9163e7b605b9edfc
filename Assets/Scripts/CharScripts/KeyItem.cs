using UnityEngine;

//key : opens the door at the end of the stage
[System.Serializable]
public class KeyItem : Item
{
	public override void DoItemEffect()
	{
		// PlayerChar.FixedUpdate uses up all keys at the stage exit.
		PlayerChar.instance.AddKey(1);
	}
	
	public override int GetItemType()
	{
		return 4;
	}
}
