using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does and drives it with the example's typed commands. The licence
// check stays in force: each test begins behind it, closing the refusal itself.
public static class Play
{
	public static string prefsFile;

	public static void Start(HostOptions options = null, bool keepPrefs = false)
	{
		if(!keepPrefs || prefsFile == null)
			prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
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

	public static string Screen()
	{
		return Do("screen");
	}

	// main menu -> save slot -> difficulty -> the stage intro, then the guide's question answered
	public static void NewGame(int slot, string difficultyTap, bool guide)
	{
		Do("tap 240 124", "tap " + (80 + 160 * (slot % 3)) + " " + (118 + 104 * (slot / 3)), difficultyTap, "wait 160");
		Assert.Equal(0, GameManager.instance.GetCurState());
		Assert.Contains("Do you need the guide?", Screen());
		Do(guide ? "tap 148 236" : "tap 332 236");
	}

	public static void NewGame()
	{
		NewGame(0, "tap 240 75", false);
	}

	public static PlayerChar Player { get { return PlayerChar.instance; } }

	// where a world point shows on the 480 x 320 screen, from the top-left
	public static string ScreenPointOf(Vector3 world)
	{
		Camera cam = Camera.main;
		Vector3 c = cam.transform.position;
		float x = 240 + (world.x - c.x) / (cam.orthographicSize * cam.aspect) * 240;
		float y = 160 - (world.y - c.y) / cam.orthographicSize * 160;
		return (int)x + " " + (int)y;
	}

	public static void MovePlayerTo(float x)
	{
		Vector3 pos = Player.GetTransform().position;
		pos.x = x;
		Player.GetTransform().position = pos;
	}
}
