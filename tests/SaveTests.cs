/*
 * Checks saving and continuing through the save slots: a game saved on leaving the shop, the slot
 * summaries, the kill count reset, an empty slot, the best record, and an old single-slot save
 * moved into slot 0. Each second Play.Start passes keepPrefs true, so it reuses the same
 * preferences file and reads what the first run saved.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// Product icons are indexed by product type; their world position is turned into a tap point.
	/// </summary>
	static ProductIcon Icon(int type)
	{
		return Shop.instance.productIcons[type];
	}

	[Fact]
	public void ContinueResumesTheSavedSlotWithItsEquipment()
	{
		Play.Start();
		// By Play.NewGame's formula, slot 2 is tapped at x 80 + 160 × 2 = 400 on the first row,
		// the same point used later to continue it. The slot summary shows this difficulty as
		// Normal.
		Play.NewGame(2, "tap 240 145", false);
		Play.ClearStageOne();
		// Buys product 1, the axe: tap its icon, tap the text, then answer yes.
		Play.Do("tap " + Play.ScreenPointOf(Icon(1).transform.position), "wait 30", "tap 240 160", "wait 30", "tap " + Play.Yes);
		Assert.Equal(0, GameManager.instance.GetMoney());	// the axe costs 300
		// HP is lowered by 5 so that the continued game's HP of 25 can be compared.
		Play.Player.Heal(-5);
		Play.MovePlayerTo(3.9f);
		Play.Do("hold " + Play.Right + " 5", "wait 200");	// walks out of the shop: saved
		Assert.Equal(2, GameManager.instance.GetCurStage());

		Play.Start(null, true);
		Play.Do("tap 240 189");
		Assert.Contains("text (327.68,70 148x96): Warrior / 1 Stage / 0 Kills / Normal", Play.Screen());
		Play.Do("tap 400 118");
		Assert.Equal(3, GameManager.instance.GetCurState());	// the stage intro
		Assert.Equal(2, GameManager.instance.GetCurStage());
		Assert.Equal(1, GameManager.instance.GetDifficulty());
		Assert.Equal(0, GameManager.instance.GetMoney());
		Assert.Equal(5, GameManager.instance.GetLife());
		Assert.Equal(1, Play.Player.GetProductLevelOfType(1));
		// The axe went into weapon slot 2 and comes back there.
		Assert.Equal(1, Play.Player.GetWeaponSlot(2));
		Assert.Equal(25, Play.Player.GetHP());
	}

	[Fact]
	public void ANewGameStartsWithNoKills()
	{
		Play.Start();
		Play.NewGame();
		Play.SpawnEnemy("Character/Goblin_BalanceType_0", 5).Damage(1000, 0, 0, 0);
		Play.Do("wait 100");
		Assert.Equal(1, GameManager.instance.GetTotalKills());
		// Escape, then yes, returns to the main menu, where the next new game starts.
		Play.Do("key Escape", "tap " + Play.Yes);
		Play.NewGame(1, "tap 240 75", false);
		Assert.Equal(0, GameManager.instance.GetTotalKills());
		Play.Do("key Escape", "tap " + Play.Yes, "tap 240 189");
		Assert.Contains("text (167.84,70 148x96): Warrior / 0 Stage / 0 Kills / Easy", Play.Screen());
	}

	[Fact]
	public void ContinueFromTheShopAndAnEmptySlotDoesNothing()
	{
		Play.Start();
		Play.NewGame();
		Play.ClearStageOne();
		Play.Start(null, true);
		// Slot 2 has no save, so tapping it leaves state 7. Slot 0 then resumes straight into the
		// shop, state 4.
		Play.Do("tap 240 189", "tap 400 118");
		Assert.Equal(7, GameManager.instance.GetCurState());	// slot 2 is empty
		Play.Do("tap 80 118");
		Assert.Equal(4, GameManager.instance.GetCurState());	// into the shop
		// The key used to clear the stage is not carried into the resumed game.
		Assert.Equal(0, Play.Player.GetKeyCount());
	}

	[Fact]
	public void SixSlotsTheBestRecordAndAnOldSaveConverted()
	{
		Play.Start();
		Play.NewGame(4, "tap 240 215", false);	// hard, slot 4
		Play.ClearStageOne();
		Play.Do("key Escape", "tap " + Play.Yes);
		string screen = Play.Screen();
		Assert.Contains("-Best Record- / Stage : 1 / Kills : 0 / Difficulty : Hard", screen);

		// a save of the old single-slot kind moves into the first free slot
		PlayerPrefs.SetInt("Saved", 1);
		// Keys without a slot number are the old format. On the next start they move into the
		// first free slot, slot 0, and Saved is set back to 0.
		PlayerPrefs.SetInt("Stage", 7);
		PlayerPrefs.SetInt("Money", 999);
		PlayerPrefs.SetInt("Life", 3);
		Play.Start(null, true);
		Assert.Equal(0, PlayerPrefs.GetInt("Saved", 0));
		Assert.Equal(7, PlayerPrefs.GetInt("Stage0", 0));
		Play.Do("tap 240 189");
		screen = Play.Screen();
		Assert.Contains("text (8,70 148x96): Warrior / 7 Stage / 0 Kills / Easy", screen);
		Assert.Contains("text (168,174 148x96): Warrior / 1 Stage / 0 Kills / Hard", screen);
		Assert.Contains("text (327.84,174 148x96): Empty", screen);
		Play.Do("tap 80 118");
		Assert.Equal(999, GameManager.instance.GetMoney());
		Assert.Equal(3, GameManager.instance.GetLife());
	}
}
