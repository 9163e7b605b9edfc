using UnityEngine;

//speed up : the player moves faster for a while
[System.Serializable]
public class SpeedUpItem : Item
{
	public float duration = 10;	//duration (seconds)
	
	public float speedUpValue = 1.5f;	//move speed multiplier of the buff
	
	public override void DoItemEffect()
	{
		// Effect text index 3 equals this item's type.
		PlayerChar.instance.AddSpeedUpBuff(this.duration, this.speedUpValue);
		
		GameManager.instance.ShowItemEffectText(3);
	}
	
	public override int GetItemType()
	{
		return 3;
	}
}
