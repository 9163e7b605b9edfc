/*
 * Checks the heads-up display by reading the sprites and sounds in Play's output: how a damaged
 * heart is drawn, and what a critical hit shows, plays and does to the camera.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void APartialHeartShowsWhatIsLeft()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		Play.Player.Damage(5, 0, 0, 0);
		string screen = Play.Do("wait 1", "screen");
		// After 5 damage, the heart at x 128 is drawn gray with a red heart cut to half over it.
		// Both its screen width (24 to 12) and its source width (56 to 28) are halved.
		Assert.Contains("sprite (80,20 24x24) src (432,360 56x56)", screen);	// red
		Assert.Contains("sprite (128,20 24x24) src (432,289 56x56)", screen);	// gray
		Assert.Contains("sprite (128,20 12x24) src (432,360 28x56)", screen);	// half of a red one over it
	}

	[Fact]
	public void ACriticalHitShowsItsTextPlaysItsSoundAndShakesTheCamera()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		Play.Player.TakeWeapon(Shop.instance.GetShopItemPrefabOf(4, 1), 4);
		// criticalPercentage 1 should make the hit critical. The camera's height is recorded first
		// to detect the shake and its return after "wait 120".
		Play.Player.GetWeaponClassObj(4).criticalPercentage = 1;
		EnemyChar enemy = Play.SpawnEnemy("Character/Goblin_GiantType_0", Play.Player.GetTransform().position.x + 1.2f);
		enemy.maxSpeed = 0;
		float cameraY = GameCamera.instance.GetTransform().position.y;
		string output = Play.Do("hold " + Play.Attack(2) + " 8");
		Assert.Contains("sound: critical_hit", output);
		Assert.NotEqual(cameraY, GameCamera.instance.GetTransform().position.y);
		Assert.Contains("src (832,448 192x64)", Play.Do("wait 10", "screen"));
		Assert.Contains("world Slash(Clone)", output + Play.Screen());
		Play.Do("wait 120");
		Assert.Equal(cameraY, GameCamera.instance.GetTransform().position.y);
		Assert.DoesNotContain("src (832,448 192x64)", Play.Screen());
	}
}
