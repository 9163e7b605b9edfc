/*
 * Gives the player a timed armor buff with a tint colour, shows item effect text 0, and reports
 * item type 0.
 */
using UnityEngine;

[System.Serializable]
public class ArmorUpItem : Item
{
	public float duration;	//유지 시간 (seconds)
	
	public float armorUpValue;	//방어력 버프 수치
	
	public Color destColor;
	
	public override void DoItemEffect()
	{
		PlayerChar.instance.AddArmorUpBuff(this.duration, this.armorUpValue, this.destColor);
		
		GameManager.instance.ShowItemEffectText(0);
	}
	
	public override int GetItemType()
	{
		return 0;
	}
}
