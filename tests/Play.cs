using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does and drives it with the example's typed commands. The licence
// check stays in force: each test begins behind it, closing the refusal itself.
public static class Play
{
	/// <summary>
	/// Kept across Start calls, so that a restart with keepPrefs reads the same saves as a
	/// relaunched game would.
	/// </summary>
	public static string prefsFile;

	// touch points of the HUD (InputManager's rects) and of the text box's yes/no buttons
	public const string Left = "40 270";
	public const string Right = "130 270";
	public const string Yes = "148 236";
	public const string No = "332 236";
	public const string InventoryButton = "100 40";

	public static string Attack(int slot)
	{
		// Slot 0 is the rightmost button and each next slot is 70 to the left: slot 0 is at x 445,
		// slot 1 at 375, slot 2 at 305.
		return (445 - 70 * slot) + " 270";
	}

	public static void Start(HostOptions options = null, bool keepPrefs = false)
	{
		// A fresh start gets a new temp file so that no test sees another's saves, and the last
		// file is deleted first. With keepPrefs but no file yet, a new file is made anyway.
		if(!keepPrefs || prefsFile == null) {
			if(prefsFile != null)
				File.Delete(prefsFile);
			prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		}
		// Set before the host starts, so the saves read at start come from this file.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		// A fixed seed, so that spawns and drops repeat from run to run.
		UnityEngine.Random.seed = 7;
		GameHost.Start(options ?? new HostOptions());
		GameManager.instance.textBox.Show(false);
	}

	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		EngineHost.Output = output.WriteLine;
		foreach(string command in commands)
			Assert.True(GameHost.Run(command, output), command);
		EngineHost.Output = null;
		return output.ToString();
	}

	// runs frames until the screen shows the text; the screens seen
	public static bool WaitFor(string shown, int frames)
	{
		for(int i=0;i<frames;i++)
			if(Do("wait 1", "screen").Contains(shown))
				return true;
		return false;
	}

	public static string Screen()
	{
		return Do("screen");
	}

	// main menu -> save slot -> difficulty -> the stage intro, then the guide's question answered
	public static void NewGame(int slot, string difficultyTap, bool guide)
	{
		// Slot buttons form a grid three wide. Slot 4 is column 1, row 1, so the tap is at 240
		// 222.
		Do("tap 240 124", "tap " + (80 + 160 * (slot % 3)) + " " + (118 + 104 * (slot / 3)), difficultyTap, "wait 160");
		Assert.Equal(0, GameManager.instance.GetCurState());
		Assert.Contains("Do you need the guide?", Screen());
		Do("wait 30", "tap " + (guide ? Yes : No));
	}

	public static void NewGame()
	{
		NewGame(0, "tap 240 75", false);
	}

	public static PlayerChar Player { get { return PlayerChar.instance; } }

	// clears stage 1 with a key and walks into the shop
	public static void ClearStageOne()
	{
		DropItem(ItemManager.instance.keyItemPrefab);
		Do("wait 10");
		MovePlayerTo(9.9f);
		Do("hold " + Right + " 30");
		Assert.Equal(2, GameManager.instance.GetCurState());
		Do("wait 450");
		Assert.Equal(GameManager.GameState.IN_SHOP, GameManager.instance.GetCurState());
	}

	// an item as a dying monster drops it, right above the player
	public static void DropItem(GameObject prefab)
	{
		Vector3 pos = Player.GetTransform().position;
		pos.y += 0.5f;
		pos.z = -0.5f;
		ItemManager.instance.SpawnItemPrefab(prefab, pos);
	}

	// a monster of the stage table, spawned as EnemyManager does, at x
	public static EnemyChar SpawnEnemy(string path, float x)
	{
		GameObject prefab = (GameObject)Resources.Load(path);
		EnemyChar enemy = (EnemyChar)((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.Euler(0, 180, 0))).GetComponent(typeof(EnemyChar));
		EnemyManager.instance.AddEnemy(enemy);
		return enemy;
	}

	// stops the stage's spawning, so that a test meets only its own monsters
	public static void NoSpawns()
	{
		EnemyManager.instance.Clear();
		// Clear removes the monsters already present, and disabling the manager keeps new ones
		// from coming.
		EnemyManager.instance.enabled = false;
	}

	// where a world point shows on the 480 x 320 screen, from the top-left
	public static string ScreenPointOf(Vector3 world)
	{
		Camera cam = Camera.main;
		Vector3 c = cam.transform.position;
		// A point at the camera's x maps to 240, and one half-width (orthographicSize * aspect) to
		// the right maps to 480. y is flipped because the screen counts from the top.
		float x = 240 + (world.x - c.x) / (cam.orthographicSize * cam.aspect) * 240;
		float y = 160 - (world.y - c.y) / cam.orthographicSize * 160;
		return (int)x + " " + (int)y;
	}

	public static void MovePlayerTo(float x)
	{
		Vector3 pos = Player.GetTransform().position;
		pos.x = x;
		// Placed directly, with no walking. The position is copied, changed and written back.
		Player.GetTransform().position = pos;
	}
}
