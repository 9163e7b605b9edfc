using UnityEngine;

//heal potion : restores the player's HP
[System.Serializable]
public class HealingItem : Item
{
	public float healAmount = 5;	//HP to restore
	
	public override void DoItemEffect()
	{
		// PlayerChar.Heal also refreshes the HP display.
		PlayerChar.instance.Heal(this.healAmount);
		
		GameManager.instance.ShowItemEffectText(1);
	}
	
	public override int GetItemType()
	{
		return 1;
	}
}
