/*
 * Checks buying in the shop. Each test enters the shop by clearing stage 1, sets the money, and
 * buys a product by tapping its icon, tapping the text and answering yes. The money asserted
 * follows the buying order: 3000 - 300 - 300 - 500 - 500 = 1400.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	static void EnterShop(HostOptions options)
	{
		Play.Start(options);
		Play.NewGame();
		Play.ClearStageOne();
	}

	/// <summary>
	/// Returns the screen 30 frames after the icon is tapped, while the product's description is
	/// shown.
	/// </summary>
	static string Touch(int productType)
	{
		return Play.Do("tap " + Play.ScreenPointOf(Shop.instance.productIcons[productType].transform.position), "wait 30", "screen");
	}

	// the product's text, touched on to the question, answered yes
	static string Buy(int productType)
	{
		// The description screen is returned, not the question, so callers can check its text;
		// tapping the text brings up the buy question.
		string screen = Touch(productType);
		Play.Do("tap 240 160", "wait 30");
		Assert.Contains("Do you want to buy it?", Play.Screen());
		Play.Do("tap " + Play.Yes);
		return screen;
	}

	[Fact]
	public void BuyingPaysAndEquipsTheProduct()
	{
		EnterShop(null);
		GameManager.instance.SetMoney(3000);
		Assert.Contains("Axe has high critical hit chance.", Buy(1));
		Assert.Equal(2700, GameManager.instance.GetMoney());
		Assert.Equal(1, Play.Player.GetWeaponSlot(2));	// into the first free slot
		Assert.Contains("text MoneyText: 2700", Play.Screen());
		Assert.Contains("button (275,260 60x60)", Play.Screen());

		Assert.Contains("Shield can block throwing attacks.", Buy(9));
		Assert.Equal(40, Play.Player.maxHP);
		Assert.Contains("sprite (152,20 24x24)", Play.Screen());	// a fourth heart
		Assert.Contains("world Warrior(Clone)/Bones/ShieldBone/Shield1(Clone)", Play.Screen());

		Buy(10);
		Assert.Equal(2, Play.Player.armor);
		// Product 10 raises armor to 2 and changes the player's texture.
		Assert.Equal("armor_suit1", Play.Player.GetMaterial().mainTexture.name);

		Buy(0);	// the sword's next level
		Assert.Equal(2, Play.Player.GetProductLevelOfType(0));
		Assert.Equal(3000 - 300 - 300 - 500 - 500, GameManager.instance.GetMoney());
	}

	[Fact]
	public void AnUpgradeOfAWeaponNotHeldStaysHidden()
	{
		EnterShop(null);
		GameManager.instance.SetMoney(3000);
		// Holding attack slot 0 for 3 frames makes the dagger the held weapon, so the new sword
		// model must not appear until slot 1 is used.
		Play.Do("hold " + Play.Attack(0) + " 3", "wait 50");	// the dagger is held
		Buy(0);	// the sword's next level
		Assert.DoesNotContain("Sword2(Clone)", Play.Screen());
		Play.Do("wait 50", "hold " + Play.Attack(1) + " 3");
		Assert.Contains("world Warrior(Clone)/Bones/WeaponBone/Sword2(Clone)", Play.Screen());
	}

	[Fact]
	public void TooLittleMoneyBuysNothing()
	{
		EnterShop(null);
		GameManager.instance.SetMoney(100);
		Buy(4);	// the dragon slayer costs 1000
		Assert.Equal(100, GameManager.instance.GetMoney());
		Assert.Equal(0, Play.Player.GetProductLevelOfType(4));
		// A time scale of 1 shows that the refused purchase did not leave the game paused.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void WalkingOutOfTheShopStartsTheNextStage()
	{
		EnterShop(null);
		Play.MovePlayerTo(3.9f);
		Play.Do("hold " + Play.Right + " 30");
		// The state is 6 while walking out, then 3 after 160 frames, which is stage 2's intro.
		Assert.Equal(6, GameManager.instance.GetCurState());
		Play.Do("wait 160");
		Assert.Equal(3, GameManager.instance.GetCurState());
		Assert.Equal(2, GameManager.instance.GetCurStage());
		Assert.False(Shop.instance.isCurrentShopping());
		Assert.Contains("text Text: Stage 2 Start", Play.Screen());
	}

	[Fact]
	public void TheLiteVersionSellsOnlyLevelOneSwordMaceAndHandAx()
	{
		EnterShop(new HostOptions { lite = true });
		GameManager.instance.SetMoney(3000);
		Assert.Contains("You can only buy sword, mace and hand ax in the lite version", Touch(3));
		Play.Do("tap 240 160", "wait 30");
		Assert.Contains("You can only buy level 1 weapons", Touch(0));	// the sword is had already
		Play.Do("tap 240 160", "wait 30");
		// Product 2 is allowed in the lite build and costs 300.
		Buy(2);
		Assert.Equal(1, Play.Player.GetProductLevelOfType(2));
		Assert.Equal(2700, GameManager.instance.GetMoney());
	}

	[Fact]
	public void TheInventoryPausesAndSetsAnAttackSlotByDragging()
	{
		Play.Start();
		Play.NewGame();
		Play.Do("tap " + Play.InventoryButton);
		// Opening the inventory pauses the game with a time scale of 0; closing it sets 1 again.
		Assert.Equal(0, Time.timeScale);
		string screen = Play.Screen();
		Assert.Contains("button (40,80 80x80)", screen);	// the sword's place
		Assert.Contains("sprite (40,80 80x80) src (512,0 64x64)", screen);	// the sword
		Assert.Contains("sprite (280,160 80x80) src (640,64 64x64)", screen);	// the dagger
		Assert.Contains("button (30,180 80x32)", screen);	// menu
		// The drag starts at the centre of the sword's place (80,120) and ends on Attack(0), at x
		// 445 - 70 × 0 = 445.
		Play.Do("drag 80 120 445 290");	// the sword onto the first attack button
		Assert.Equal(0, Play.Player.GetWeaponSlot(0));
		Play.Do("tap 70 196", "wait 30");
		Assert.Contains("Do you want to exit to main menu?", Play.Screen());
		Play.Do("tap " + Play.No, "tap " + Play.InventoryButton);
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("button (40,80 80x80)", Play.Screen());
	}
}
