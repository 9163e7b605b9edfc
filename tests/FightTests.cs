/*
 * Drives the game through Play's scripted commands to check combat: thrown, piercing and blast
 * weapons, shields, hit stop, weapon effects, knock-back, and what each monster AI strategy does.
 * Each test starts the game with Play.Start, NewGame and NoSpawns before placing its own monsters
 * at an x offset from the player. It then runs frames with Play.Do and checks hit points,
 * positions, or the sounds and screen dump in the text Play returns. Take puts a shop weapon in
 * the player's hands, and the tests that use it attack with Play.Attack(2).
 */
using UnityEngine;
using Xunit;

public class FightTests
{
	static float PlayerX { get { return Play.Player.GetTransform().position.x; } }

	/// <summary>
	/// Sets maxSpeed to zero and runs "wait 2", so the monster keeps the x it was spawned at and
	/// the test's distances stay as placed.
	/// </summary>
	static EnemyChar Still(EnemyChar enemy)
	{
		enemy.maxSpeed = 0;	// it stands where it was put, facing the player
		Play.Do("wait 2");
		return enemy;
	}

	/// <summary>
	/// Gives the player the shop's prefab for this weapon type and level, and passes the type as
	/// the weapon's id. The first test shows that Take(5, 1) lands in slot 2.
	/// </summary>
	static void Take(int type, int level)
	{
		Play.Player.TakeWeapon(Shop.instance.GetShopItemPrefabOf(type, level), type);
	}

	[Fact]
	public void AThrownDaggerHitsAndIsRemovedAJavelinPierces()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		EnemyChar near = Still(Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 2));
		EnemyChar far = Still(Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 2.5f));
		float hp = near.GetHP();
		// The goblins stand 2 and 2.5 units ahead. The dagger must hurt only the nearer one and be
		// gone from the screen afterwards, while the javelin below must reach both.
		Play.Do("hold " + Play.Attack(0) + " 3", "wait 30");	// the dagger
		Assert.True(near.GetHP() < hp);
		Assert.Equal(far.maxHP, far.GetHP());
		Assert.DoesNotContain("DaggerProjectile", Play.Screen());

		Take(5, 1);
		Assert.Equal(5, Play.Player.GetWeaponSlot(2));
		hp = near.GetHP();
		Play.Do("hold " + Play.Attack(2) + " 3", "wait 30");	// the javelin goes through both
		Assert.True(near.GetHP() < hp);
		Assert.True(far.GetHP() < far.maxHP);
	}

	[Fact]
	public void AShieldBlocksThrownWeaponsButNotTheJavelinsPath()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		EnemyChar shielded = Still(Play.SpawnEnemy("Character/Goblin_DefenseType_0", PlayerX + 2));
		EnemyChar behind = Still(Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 2.5f));
		// A shielded goblin stands in front of an unshielded one. A blocked dagger plays the block
		// sound and leaves both goblins at full hit points.
		string output = Play.Do("hold " + Play.Attack(0) + " 3", "wait 30", "screen");
		Assert.Contains("sound: shield_block", output);
		Assert.Equal(shielded.maxHP, shielded.GetHP());
		Assert.Equal(behind.maxHP, behind.GetHP());
		// Only the text after the "--- screen" header is searched, so log lines written during the
		// throw cannot fail the check.
		Assert.DoesNotContain("DaggerProjectile", output.Substring(output.IndexOf("--- screen")));

		Take(5, 1);
		// The javelin leaves the shielded goblin unhurt but still reaches the goblin behind it.
		Play.Do("hold " + Play.Attack(2) + " 3", "wait 30");
		Assert.Equal(shielded.maxHP, shielded.GetHP());
		Assert.True(behind.GetHP() < behind.maxHP);
	}

	[Fact]
	public void ABombDamagesEveryMonsterInItsRadiusShieldsOrNot()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		// The goblins at 6.5 and 7.2 units ahead should be inside the blast and the one at 10
		// outside it. The first one carries a shield, which the bomb should ignore.
		EnemyChar a = Still(Play.SpawnEnemy("Character/Goblin_DefenseType_0", PlayerX + 6.5f));
		EnemyChar b = Still(Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 7.2f));
		EnemyChar c = Still(Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 10));
		Take(8, 1);
		// After "wait 20" the bomb is still on screen. The 40 more below let it explode, and by
		// then its object must be gone.
		string output = Play.Do("hold " + Play.Attack(2) + " 3", "wait 20", "screen");
		Assert.Contains("world BombBall1(Clone)", output);
		output = Play.Do("wait 40", "screen");
		Assert.Contains("sound: explosion", output);
		Assert.Contains("world Explosion(Clone)", output);
		Assert.True(a.GetHP() < a.maxHP);
		Assert.True(b.GetHP() < b.maxHP);
		Assert.Equal(c.maxHP, c.GetHP());
		Assert.DoesNotContain("BombBall1(Clone)", output);

		Take(8, 2);	// a meteor falls along its own direction at the throw's speed
		Play.Do("wait 100", "hold " + Play.Attack(2) + " 3");
		Assert.True(Play.WaitFor("world Meteor2(Clone)", 20));
		// 8 × 0.3 / √1.09 ≈ 2.30 is the x part of a speed of 8 along a direction with components
		// of size 0.3 and 1, because √1.09 = √(0.3² + 1²). Every meteor found is compared to two
		// decimal places.
		foreach(GameObject go in EngineHost.LiveObjects())
			if(go.name == "Meteor2(Clone)")
				Assert.Equal(8 * 0.3f / Mathf.Sqrt(1.09f), ((Rigidbody)go.GetComponent(typeof(Rigidbody))).velocity.x, 2);
	}

	// the sword's hit stops the swing though a monster waiting to jump in behind rejects it
	[Fact]
	public void AHitStopsTheSwingThoughAnotherMonsterRejectsIt()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		// Both monsters stand 0.8 units ahead, within the sword's reach. The second one is put in
		// its pre-spawn state and must take no damage while the giant in front is hit.
		EnemyChar hit = Still(Play.SpawnEnemy("Character/Goblin_GiantType_0", PlayerX + 0.8f));
		EnemyChar waiting = Still(Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 0.8f));
		waiting.StateToPreSpawn();
		Play.Do("hold " + Play.Attack(1) + " 3");
		bool stopped = false;
		// The stop lasts only part of the swing, so the Attack animation's speed is sampled once a
		// frame for 15 frames, and any zero counts.
		for(int i=0;i<15;i++) {
			Play.Do("wait 1");
			stopped |= Play.Player.animation["Attack"].speed == 0;
		}
		Assert.True(hit.GetHP() < hit.maxHP);
		Assert.Equal(waiting.maxHP, waiting.GetHP());
		Assert.True(stopped);
	}

	[Fact]
	public void LightningStrikesTheClosestMonster()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 0.9f);
		EnemyChar closest = Play.SpawnEnemy("Character/Goblin_BalanceType_0", PlayerX + 0.5f);
		// No frames run between spawning and the query, so the monsters are where they were
		// placed. The closer one is spawned second, so spawn order cannot produce the answer.
		LightningWeapon lightning = new GameObject("Staff").AddComponent<LightningWeapon>();
		Assert.Same(closest, lightning.FindClosestEnemyChar(Play.Player, lightning.attackRange));
	}

	[Fact]
	public void HigherLevelHandAxesFreezeAndDaggersBurn()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		EnemyChar enemy = Still(Play.SpawnEnemy("Character/Goblin_GiantType_0", PlayerX + 2));
		// The same giant is hit first with the slot 2 weapon after Take(6, 2), then with the slot
		// 0 weapon after Take(7, 2). Each hit must leave its own buff type on the giant.
		Take(6, 2);
		Play.Do("hold " + Play.Attack(2) + " 3", "wait 30");
		Assert.NotNull(enemy.GetBuffOfType(5));
		Take(7, 2);
		Play.Do("wait 100", "hold " + Play.Attack(0) + " 3", "wait 30");
		Assert.NotNull(enemy.GetBuffOfType(4));
	}

	// a blow throws the one hit up and back; it comes down again
	[Fact]
	public void TheMaceAndTheChieftensLightningKnockBackToTheGround()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		EnemyChar giant = Still(Play.SpawnEnemy("Character/Goblin_GiantType_0", PlayerX + 1));
		Take(2, 1);
		// After "wait 20" the giant must be in the air, and after 150 more it must be back at
		// exactly zero height. It is then killed so that only the chieftain faces the player.
		Play.Do("hold " + Play.Attack(2) + " 3", "wait 20");	// the mace
		Assert.True(giant.GetTransform().position.y > 0);
		Play.Do("wait 150");
		Assert.Equal(0, giant.GetTransform().position.y);
		giant.Damage(1000, 0, 0, 0);

		// The chieftain is not held still and gets up to 500 to cast. Right after the bolt appears
		// it is killed, and the player must still be thrown up and land at zero height.
		EnemyChar chief = Play.SpawnEnemy("Character/Skeleton_Chieften", PlayerX + 2.5f);
		Assert.True(Play.WaitFor("world Lightning(Clone)", 500));
		chief.Damage(1000, 0, 0, 0);
		Play.Do("wait 5");
		Assert.True(Play.Player.GetTransform().position.y > 0);
		Play.Do("wait 150");
		Assert.Equal(0, Play.Player.GetTransform().position.y);
	}

	[Fact]
	public void MonstersThrowAndCastLightningAtThePlayer()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		// The range goblin stands 4 units away and must hurt the player within "wait 300", with no
		// player input.
		EnemyChar thrower = Play.SpawnEnemy("Character/Goblin_RangeType_0", PlayerX + 4);
		Play.Do("wait 300");
		Assert.True(Play.Player.GetHP() < Play.Player.maxHP);
		thrower.Damage(1000, 0, 0, 0);

		// Hit points are restored first, so any loss checked after the lightning comes from the
		// chieftain alone. The last check requires that no engine errors were logged during the
		// whole run.
		Play.Player.SetHP(Play.Player.maxHP);
		Play.SpawnEnemy("Character/Skeleton_Chieften", PlayerX + 2.5f);
		Assert.True(Play.WaitFor("world Lightning(Clone)", 500));
		Assert.True(Play.Player.GetHP() < Play.Player.maxHP);
		Assert.Empty(EngineHost.Errors);
	}
}

/// <summary>
/// Places one monster at a time with Alone, which gives a single AI strategy weight 1 and every
/// other strategy 0. Each monster is killed with a 1000-point hit before the next is placed.
/// </summary>
public class AITests
{
	// a monster that acts by one of its AI strategies only
	static EnemyChar Alone(string path, float offset, System.Type strategy)
	{
		EnemyChar enemy = Play.SpawnEnemy(path, Play.Player.GetTransform().position.x + offset);
		foreach(AIStrategy ai in enemy.aiArray)
			ai.weight = (ai.GetType() == strategy) ? 1 : 0;
		return enemy;
	}

	/// <summary>
	/// Signed distance: positive when the monster is at a greater x than the player, negative when
	/// it is at a lower one.
	/// </summary>
	static float Offset(EnemyChar enemy)
	{
		return enemy.GetTransform().position.x - Play.Player.GetTransform().position.x;
	}

	static void Begin()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		// Moves the player to x 0, so every test's offsets start from the same place.
		Play.MovePlayerTo(0);
	}

	[Fact]
	public void PursueAndRushComeToAttack()
	{
		Begin();
		EnemyChar pursuer = Alone("Character/Goblin_BalanceType_0", 4, typeof(AIPursueAttack));
		Play.Do("wait 150");
		Assert.True(Offset(pursuer) < 2.5f);
		Assert.True(Play.Player.GetHP() < Play.Player.maxHP);
		pursuer.Damage(1000, 0, 0, 0);

		EnemyChar rusher = Alone("Character/Goblin_SpeedType_0", -5, typeof(AIRushAttack));
		bool rushed = false;
		for(int i=0;i<100;i++) {
			Play.Do("wait 1");
			// The speed-up may reach 2 only during the rush, so it is checked on every one of the
			// 100 frames.
			rushed |= rusher.GetSpeedUp() == 2;
		}
		Assert.True(rushed);
	}

	[Fact]
	public void KeepDistanceFakeAttackAndMoveToOpposite()
	{
		Begin();
		EnemyChar keeper = Alone("Character/Goblin_RangeType_0", 1.5f, typeof(AIKeepDistance));
		Play.Do("wait 150");
		// The keeper starts too close, at 1.5, and must back off to between 2.5 and 4.
		Assert.InRange(Offset(keeper), 2.5f, 4);
		keeper.Damage(1000, 0, 0, 0);

		EnemyChar faker = Alone("Character/Goblin_DefenseType_0", 5, typeof(AIFakeAttack));
		bool rushedIn = false, fled = false;
		for(int i=0;i<200;i++) {
			Play.Do("wait 1");
			// fled can only become true once rushedIn has, so the check needs an approach within 2
			// followed by a retreat beyond 3, in that order.
			rushedIn |= Offset(faker) < 2;
			fled |= rushedIn && Offset(faker) > 3;
		}
		Assert.True(fled);
		faker.Damage(1000, 0, 0, 0);

		EnemyChar mover = Alone("Character/Goblin_DefenseType_1", 2, typeof(AIMoveToOpposite));
		bool crossed = false;
		for(int i=0;i<200;i++) {
			Play.Do("wait 1");
			crossed |= Offset(mover) < -3.5f;
		}
		Assert.True(crossed);	// moved through to the player's other side, moveDist further than it stood
	}

	[Fact]
	public void TheChieftenCastsArmorUpOnAMonster()
	{
		Begin();
		// The chieftain is the only monster present, so its armour-up buff is expected on itself.
		EnemyChar chief = Alone("Character/Skeleton_Chieften", 5, typeof(AICastArmorUp));
		Play.Do("wait 100");
		Assert.NotNull(chief.GetBuffOfType(3));
		Assert.True(chief.GetArmorUp() > 0);
	}
}
