/*
 * Checks items and buffs through the Play harness. Each test starts a new game with spawning
 * stopped, then drops items, adds buffs or applies debuffs directly, and runs frames before it
 * checks the player's or enemy's values and the screen dump. Frame counts assume 50 frames a
 * second, so "wait 50" is about one second of game time.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
	/// <summary>
	/// Each row is 32 pixels tall, starting at y 320, so index 2 gives src (896,384 128x32). The
	/// tests use row 0 for armor, 1 for healing, 2 for power and 3 for speed.
	/// </summary>
	static string EffectText(int index)
	{
		// the item effect texts in the UI texture, one row each
		return "src (896," + (320 + 32 * index) + " 128x32)";
	}

	[Fact]
	public void ADyingMonsterDropsAnItemThatFallsToTheGround()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		// The goblin stands four units to the right of the player, and spawning is stopped, so it
		// is the only monster.
		EnemyChar enemy = Play.SpawnEnemy("Character/Goblin_BalanceType_0", Play.Player.GetTransform().position.x + 4);
		enemy.Damage(1000, 0, 0, 0);
		Play.Do("wait 50");
		string screen = Play.Screen();
		// The drop is random, so any of the six item names passes. The y of 0.1… shows the item
		// has come down to the ground after 50 frames.
		Assert.Matches("world (Coin|HealingPotion|PowerUp|ArmorUp|SpeedUp|Key)\\(Clone\\) at \\([0-9.-]+,0\\.1[0-9]*\\)", screen);
	}

	[Fact]
	public void PickingUpEachItemGivesItsEffectAndText()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		PlayerChar player = Play.Player;
		ItemManager items = ItemManager.instance;

		// DropItem places the coin half a unit above the player, and two frames are enough for it
		// to be picked up.
		Play.DropItem(items.coinPrefab);
		Play.Do("wait 2");
		Assert.InRange(GameManager.instance.GetMoney(), 300 + 7, 300 + 10);	// stage 1 on easy: 7.5 +-30%

		// HP is set to 10 first so the potion's gain can be seen; it must end at 20.
		player.SetHP(10);
		Play.DropItem(items.healingItemPrefab);
		string screen = Play.Do("wait 20", "screen");
		Assert.Equal(20, player.GetHP());
		Assert.Contains(EffectText(1), screen);

		Play.DropItem(items.powerupItemPrefab);
		screen = Play.Do("wait 60", "screen");
		Assert.Equal(2, player.GetPowerUp());
		// The power-up also enlarges the player to 1.3 times, checked to two decimals.
		Assert.Equal(1.3f, player.GetTransform().localScale.x, 2);
		Assert.Contains(EffectText(2), screen);

		Play.DropItem(items.armorupItemPrefab);
		screen = Play.Do("wait 60", "screen");
		Assert.Equal(5, player.GetArmorUp());
		// The armor-up tints the material; red drops to 0.5, as in the colour (0.5,0.5,1) that
		// BuffsRunOut passes.
		Assert.Equal(0.5f, player.GetMaterial().color.r, 2);
		Assert.Contains(EffectText(0), screen);

		Play.DropItem(items.speedupItemPrefab);
		screen = Play.Do("wait 20", "screen");
		Assert.Equal(1.5f, player.GetSpeedUp());
		Assert.Contains(EffectText(3), screen);

		Play.DropItem(items.keyItemPrefab);
		Play.Do("wait 2");
		Assert.Equal(1, player.GetKeyCount());
		Assert.Contains("sprite (250,0 30x58)", Play.Screen());
		// No engine error may have been logged during the whole pickup sequence.
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BuffsRunOut()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		PlayerChar player = Play.Player;
		// Each buff is given 3 seconds. At 100 frames (2 s) they still hold, and at 250 frames (5
		// s) every value is back to neutral.
		player.AddSpeedUpBuff(3, 1.5f);
		player.AddPowerUpBuff(3, 2, 1.3f);
		player.AddArmorUpBuff(3, 5, new Color(0.5f, 0.5f, 1));
		Play.Do("wait 100");
		Assert.Equal(1.5f, player.GetSpeedUp());
		Assert.Equal(2, player.GetPowerUp());
		Play.Do("wait 150");
		Assert.Equal(1, player.GetSpeedUp());
		Assert.Equal(1, player.GetPowerUp());
		Assert.Equal(0, player.GetArmorUp());
		Assert.Equal(1, player.GetTransform().localScale.x, 2);
		Assert.Equal(1, player.GetMaterial().color.b, 2);
		Assert.Null(player.GetBuffOfType(1));
		Assert.Null(player.GetBuffOfType(2));
		Assert.Null(player.GetBuffOfType(3));
	}

	[Fact]
	public void IceFreezesAndFireBurnsOverTime()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		EnemyChar enemy = Play.SpawnEnemy("Character/Goblin_GiantType_0", Play.Player.GetTransform().position.x + 3);
		Play.Do("wait 2");
		// Weapon types 6 and 7 at level 2 are used only for their projectiles' ice and fire
		// settings.
		Projectile iceAx = Thrown(6, 2);
		Projectile fireDagger = Thrown(7, 2);

		enemy.AddIceDebuff(iceAx.iceEffectPrefab, iceAx.iceDuration);
		Assert.Equal(CharacterState.NEUTRALIZED, enemy.GetCurState());	// frozen
		Assert.Contains("world Goblin_GiantType_0(Clone)/IceEffect(Clone)", Play.Do("wait 30", "screen"));
		// At 120 frames in all, the ice has run out, so the frozen state and buff type 5 must both
		// be gone.
		Play.Do("wait 90");
		Assert.NotEqual(CharacterState.NEUTRALIZED, enemy.GetCurState());
		Assert.Null(enemy.GetBuffOfType(5));

		float hp = enemy.GetHP();
		enemy.AddFireDebuff(fireDagger.fireEffectPrefab, fireDagger.fireDuration, fireDagger.fireDamagePerSec);
		Play.Do("wait 26");
		// After 26 frames, about half a second, half the per-second damage has landed, with the
		// enemy's armor added back: expected HP = hp - dps × 0.5 + armor.
		Assert.Equal(hp - fireDagger.fireDamagePerSec * 0.5f + enemy.armor, enemy.GetHP(), 1);
		Play.Do("wait 200");
		Assert.Null(enemy.GetBuffOfType(4));
	}

	// the projectile of a thrown weapon of the shop
	public static Projectile Thrown(int type, int level)
	{
		// Both components are read from the shop's prefabs, so nothing is added to the scene.
		ThrowWeapon weapon = (ThrowWeapon)Shop.instance.GetShopItemPrefabOf(type, level).GetComponent(typeof(ThrowWeapon));
		return (Projectile)weapon.projectilePrefab.GetComponent(typeof(Projectile));
	}
}
