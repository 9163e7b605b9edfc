using UnityEngine;

//power up : the player's attack grows for a while (and the player scales up)
[System.Serializable]
public class PowerUpItem : Item
{
	public float duration = 10;	//duration (seconds)
	
	public float powerUpValue = 2;	//attack damage multiplier of the buff
	
	public float scaleUp = 1.3f;	//scale of the player during the buff
	
	public override void DoItemEffect()
	{
		// Effect text index 2 equals this item's type. The values are handed unchanged to the
		// player's buff.
		PlayerChar.instance.AddPowerUpBuff(this.duration, this.powerUpValue, this.scaleUp);
		
		GameManager.instance.ShowItemEffectText(2);
	}
	
	public override int GetItemType()
	{
		return 2;
	}
}
