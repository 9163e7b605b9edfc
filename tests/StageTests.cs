/*
 * Plays stage 1 as a player would: moving, attacking and killing monsters, weapon cooldown on the
 * attack buttons, clearing with a key, losing lives and using the back key. The state numbers read
 * from GameManager are 0 in the stage, 1 after a death, 2 on clearing, 3 at a stage intro and 7 at
 * the main menu.
 */
using UnityEngine;
using UnityScript.Lang;
using Xunit;

public class StageTests
{
	[Fact]
	public void ThePlayerMovesAttacksAndKillsTheStagesMonsters()
	{
		Play.Start();
		Play.NewGame();
		float startX = Play.Player.GetTransform().position.x;
		Play.Do("hold " + Play.Right + " 50");
		Assert.True(Play.Player.GetTransform().position.x > startX + 1);
		// The camera stays 0.75 ahead of the player in x, to one decimal.
		Assert.Equal(Play.Player.GetTransform().position.x + 0.75f, GameCamera.instance.GetTransform().position.x, 1);
		Play.Do("hold " + Play.Left + " 10");
		Assert.True(Play.Player.IsLeftDir());

		// monsters of stage 1's table spawn and fight
		Play.Do("wait 100");
		// This is UnityScript's Array, hence its lowercase length.
		Array enemies = EnemyManager.instance.GetEnemyArray();
		Assert.NotEqual(0, enemies.length);
		EnemyChar enemy = (EnemyChar)enemies[0];
		Assert.StartsWith("Goblin_BalanceType_0", enemy.gameObject.name);

		// the sword (slot 1) hits the monster in front of the player, until it dies
		Play.NoSpawns();
		// The new goblin stands 0.8 to the left, and the last hold turned the player left, so the
		// sword can reach it.
		enemy = Play.SpawnEnemy("Character/Goblin_BalanceType_0", Play.Player.GetTransform().position.x - 0.8f);
		float hp = enemy.GetHP();
		string output = Play.Do("hold " + Play.Attack(1) + " 10");
		Assert.True(enemy.GetHP() < hp);
		Assert.Contains("sound: hit", output);
		// At most ten rounds. Each puts the player 0.8 to the right of the enemy and attacks for
		// 30 frames, stopping once the enemy is dead.
		for(int i=0;i<10 && enemy.GetCurState() != CharacterState.DEATH;i++) {
			Play.MovePlayerTo(enemy.GetTransform().position.x + 0.8f);
			Play.Do("hold " + Play.Attack(1) + " 30");
		}
		Assert.Equal(CharacterState.DEATH, enemy.GetCurState());
		Assert.Equal(1, GameManager.instance.GetCurStageKills());
		Assert.Contains("text KillCountText: KILL 1", Play.Screen());
		Play.Do("wait 100");
		Assert.False(enemy);	// removed after its death animation
		Assert.Equal(0, EnemyManager.instance.GetEnemyArray().length);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AWeaponCoolsDownAndTheButtonShowsIt()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		// the thrown dagger's button darkens while it cools down, the dark part shrinking
		string screen = Play.Do("hold " + Play.Attack(0) + " 3", "screen");
		// Three frames after the throw, the black part covers 55.5 of the 60-pixel button. Thirty
		// frames later it covers only 10.5, shrinking from the top, with the source rect shrinking
		// from 59 to 11 of 64.
		Assert.Contains("sprite (415,260 60x60) src (640,64 64x64) tint (0.8,0.8,0.8)", screen);
		Assert.Contains("sprite (415,264.5 60x55.5) src (640,69 64x59) tint (0,0,0)", screen);
		Assert.Contains("sprite (415,309.5 60x10.5) src (640,117 64x11) tint (0,0,0)", Play.Do("wait 30", "screen"));
		Assert.False(Play.Player.GetWeaponClassObjBySlot(0).IsAttackAvailable());
		// An attack during the cooldown only plays the not-available sound.
		Assert.Contains("sound: attack_not_available", Play.Do("hold " + Play.Attack(0) + " 10"));
		Play.Do("wait 50");
		Assert.True(Play.Player.GetWeaponClassObjBySlot(0).IsAttackAvailable());
		Assert.DoesNotContain("tint", Play.Screen());
	}

	[Fact]
	public void WithAKeyTheDoorClearsTheStageAndTheShopStarts()
	{
		Play.Start();
		Play.NewGame();
		// At x 9.9, holding right without a key leaves the state at 0.
		Play.MovePlayerTo(9.9f);
		Play.Do("hold " + Play.Right + " 30");
		Assert.Equal(0, GameManager.instance.GetCurState());	// no key: the door stays shut

		Play.MovePlayerTo(5);
		Play.DropItem(ItemManager.instance.keyItemPrefab);
		Play.Do("wait 5");
		Assert.Contains("sprite (250,0 30x58)", Play.Screen());	// the key icon
		Play.MovePlayerTo(9.9f);
		string output = Play.Do("hold " + Play.Right + " 30", "screen");
		Assert.Equal(2, GameManager.instance.GetCurState());
		Assert.Contains("text Text: Stage 1 Clear!!", output);
		Assert.Contains("sound: bgm_stage_clear", output);
		// Clearing saves at once: slot 0 is marked as saved, with game state 2.
		Assert.Equal(1, PlayerPrefs.GetInt("Saved0", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("GameState0", 0));
		Assert.DoesNotContain("sprite (250,0 30x58)", Play.Screen());	// the key is used
		Play.Do("wait 150");
		Assert.True(Play.Player.GetTransform().position.x > 11.5f);	// walks out through the door
		Play.Do("wait 300");
		Assert.Equal(GameManager.GameState.IN_SHOP, GameManager.instance.GetCurState());
		Assert.True(Shop.instance.isCurrentShopping());
		Assert.Contains("world Background_Shop(Clone)", Play.Screen());
	}

	[Fact]
	public void DeathCostsALifeAndRestartsTheStage()
	{
		Play.Start();
		// Turned on before NewGame so the lives text is shown.
		Option.lifeCountON = true;
		Play.NewGame();
		Play.NoSpawns();
		Play.Player.Damage(1000, 0, 0, 0.5f);
		Play.Do("wait 80");
		Assert.Equal(1, GameManager.instance.GetCurState());
		string screen = Play.Screen();
		Assert.Contains("text 4: 4", screen);	// four lives left
		Assert.DoesNotContain("GAME OVER", screen);
		Assert.Equal(4, GameManager.instance.GetLife());
		// The lost life is saved at once to slot 0.
		Assert.Equal(4, PlayerPrefs.GetInt("Life0", 0));
		Play.Do("wait 310");
		Assert.Equal(3, GameManager.instance.GetCurState());	// the stage again
		Assert.Equal(1, GameManager.instance.GetCurStage());
		// After 310 more frames, stage 1 starts again with full HP.
		Assert.Equal(Play.Player.maxHP, Play.Player.GetHP());
	}

	[Fact]
	public void AtNoLivesTheSaveIsRemovedAndTheMainMenuReturns()
	{
		Play.Start();
		Option.lifeCountON = true;
		Play.NewGame();
		Play.NoSpawns();
		// With one life left, this death ends the game and removes slot 0's save.
		GameManager.instance.SetLife(1);
		Play.Player.Damage(1000, 0, 0, 0.5f);
		Play.Do("wait 80");
		Assert.Contains("text game over: GAME OVER", Play.Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("Saved0", 1));
		Play.Do("wait 310");
		Assert.Equal(7, GameManager.instance.GetCurState());
		Assert.Contains("button (157,90 165x68)", Play.Screen());	// new game
	}

	[Fact]
	public void TheBackKeyAsksAndYesReturnsToTheMainMenu()
	{
		Play.Start();
		// On the main menu Escape asks whether to exit. In a game it asks whether to return to the
		// menu, and the game is paused until the answer.
		Assert.Contains("Do you want to exit?", Play.Do("key Escape", "wait 30", "screen"));
		Play.Do("tap " + Play.No);
		Play.NewGame();
		Assert.Contains("Do you want to exit to main menu?", Play.Do("key Escape", "wait 30", "screen"));
		Assert.Equal(0, Time.timeScale);
		Play.Do("tap " + Play.No);
		Assert.Equal(0, GameManager.instance.GetCurState());
		Assert.Equal(1, Time.timeScale);
		Play.Do("key Escape", "tap " + Play.Yes);
		Assert.Equal(7, GameManager.instance.GetCurState());
		Assert.Contains("button (157,90 165x68)", Play.Screen());
	}
}
