using UnityEngine;

//아이템을 얻으면 돈이 증가하는 기능
[System.Serializable]
public class CoinItem : Item
{
	public override void DoItemEffect()
	{
		float money = GameManager.instance.GetCoinDrop();

		//±30% 정도 증가량 변경.
		float random = Random.value*0.6f - 0.3f;
		
		// A drop of 100 gives 70 to 130, cut to whole coins.
		int moneyExtra = (int)(money * (1 + random) );
		
		GameManager.instance.AddMoney(moneyExtra);
	}
		
	public override int GetItemType()
	{
		return 5;
	}
}
