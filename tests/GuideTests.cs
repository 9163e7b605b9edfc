/*
 * Plays through the stage-one guide and checks that its texts come in order, once each, and only
 * when the guide is taken. Next waits, taps the middle of the default 480×320 screen to move the
 * guide on, and returns the next screen dump. The guide tests start NewGame with extra arguments,
 * while the last test uses plain NewGame and expects none of the guide's text.
 */
using UnityEngine;
using Xunit;

public class GuideTests
{
	static string Next()
	{
		return Play.Do("wait 30", "tap 240 160", "wait 30", "screen");
	}

	[Fact]
	public void OnStageOneTheGuideExplainsTheButtonsHpMoneyAndKey()
	{
		Play.Start();
		Play.NewGame(0, "tap 240 75", true);
		string screen = Play.Do("wait 30", "screen");
		Assert.Contains("Touch this button to move your character", screen);
		Assert.Contains("arrow_down", screen);
		Assert.Contains("Touch this button to use weapons and attack enemys", Next());
		Assert.Contains("This is the HP of your character.", Next());
		Assert.Contains("This is the money you have.", Next());
		Assert.Contains("kill the monsters until one is dropped.", Next());
		// The game stays paused at timeScale 0 while the guide talks, and the tap after the last
		// text sets it back to 1.
		Assert.Equal(0, Time.timeScale);
		Next();
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EachItemIsExplainedOnceAndTheInventoryOnce()
	{
		Play.Start();
		Play.NewGame(0, "tap 240 75", true);
		for(int i=0;i<5;i++)
			Next();
		Play.NoSpawns();
		Play.DropItem(ItemManager.instance.coinPrefab);
		Assert.Contains("This is money.", Play.Do("wait 30", "screen"));
		Next();
		Play.DropItem(ItemManager.instance.coinPrefab);
		// A second coin must bring no money text, since each item is explained only once.
		Assert.DoesNotContain("This is money.", Play.Do("wait 30", "screen"));
		Play.DropItem(ItemManager.instance.keyItemPrefab);
		Assert.Contains("This is a key.", Play.Do("wait 30", "screen"));
		Next();

		Play.Do("tap " + Play.InventoryButton);
		Assert.Contains("This is the weapon inventory.", Play.Do("wait 30", "screen"));
		// After the explanation is dismissed, the inventory button is tapped twice more, and the
		// explanation must not appear again.
		Play.Do("tap 240 160", "wait 5", "tap " + Play.InventoryButton, "tap " + Play.InventoryButton);
		Assert.DoesNotContain("This is the weapon inventory.", Play.Do("wait 30", "screen"));
	}

	[Fact]
	public void TheShopIsExplainedOnStageOne()
	{
		Play.Start();
		Play.NewGame(0, "tap 240 75", true);
		for(int i=0;i<5;i++)
			Next();
		Play.DropItem(ItemManager.instance.keyItemPrefab);
		Next();
		Play.MovePlayerTo(9.9f);
		// Starting from x 9.9, the player walks right for 30 and then waits 450 before the shop
		// text is expected.
		Play.Do("hold " + Play.Right + " 30", "wait 450");
		Assert.Contains("This is the item shop.", Play.Do("wait 30", "screen"));
		Assert.Contains("Melee weapons have a short range", Next());
		Assert.Contains("check out your weapon in the inventory", Next());
	}

	[Fact]
	public void DecliningTheGuideLeavesTheGameToItself()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		Play.DropItem(ItemManager.instance.coinPrefab);
		Assert.DoesNotContain("This is money.", Play.Do("wait 30", "screen"));
		Assert.Equal(1, Time.timeScale);
	}
}
