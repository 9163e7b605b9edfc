/*
 * Drives the game headlessly through Play to check two start-up paths: the genuineness refusal
 * shown over the main menu, and a fresh new game reaching stage one with its starting money, lives
 * and HUD text.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheLoadingSceneShowsTheMainMenuUnderTheRefusal()
	{
		// With no prefs file, the menu's best-record line is expected to read stage 0.
		Play.prefsFile = null;
		Play.Start();
		GameManager.instance.textBox.Show(true);
		GameManager.instance.CheckGenuine();
		string screen = Play.Do("wait 30", "screen");
		Assert.Contains("This is not a Genuine Application", screen);
		// Checks by method name which handler the text box runs when touched.
		Assert.Equal("Callback_Quit", GameManager.instance.textBox.callback_onTouched.Method.Name);
		Assert.Contains("image (20,-5 440x146): title", screen);
		Assert.Contains("-Best Record- / Stage : 0", screen);
		Assert.Contains("button (157,90 165x68)", screen);	// new game
		Assert.Contains("button (157,155 165x68)", screen);	// continue
		Assert.Contains("button (157,220 165x68)", screen);	// option
		Assert.Equal(7, GameManager.instance.GetCurState());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void NewGameStartsStageOneWithMoneyLivesAndHud()
	{
		Play.Start();
		Play.Do("tap 240 124");
		// This tap must open a screen listing an Empty slot before the new game is chosen.
		Assert.Contains("text (8,70 148x96): Empty", Play.Screen());
		Play.NewGame(1, "tap 240 75", false);
		Assert.Equal(1, GameManager.instance.GetCurStage());
		Assert.Equal(300, GameManager.instance.GetMoney());
		Assert.Equal(5, GameManager.instance.GetLife());
		string screen = Play.Screen();
		Assert.Contains("text MoneyText: 300", screen);
		Assert.Contains("text StageNumText: Stage 1", screen);
		Assert.Contains("text KillCountText: KILL 0", screen);
		Assert.Empty(EngineHost.Errors);
	}
}
