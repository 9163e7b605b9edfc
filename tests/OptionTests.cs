using UnityEngine;
using Xunit;

public class OptionTests
{
	[Fact]
	public void EachOptionFlipsItsButtonIsSavedAndApplied()
	{
		Play.Start();
		Play.Do("tap 240 254");
		Assert.Contains("button (160,20 167x60) src (167,811 167x56)", Play.Screen());	// BGM on
		Play.Do("tap 243 50", "tap 242 168", "tap 240 228");	// BGM off, life count on, blood off
		string screen = Play.Screen();
		Assert.Contains("button (160,20 167x60) src (167,867 167x56)", screen);	// BGM off
		Assert.Contains("button (152,150 180x36) src (512,951 180x36)", screen);	// life count on
		Assert.Contains("button (159,210 162x36) src (702,987 162x36)", screen);	// blood off
		Assert.False(Option.bgmON);
		Assert.False(GameManager.instance.bgmManager.audioObj.isPlaying);
		// Each default is the opposite of the expected value, so a key that was never saved fails
		// the check.
		Assert.Equal(0, PlayerPrefs.GetInt("BGM_ON", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("LifeCount_ON", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("Blood_ON", 1));
		Play.Do("tap 235 110");	// sound off
		Assert.Equal(0, PlayerPrefs.GetInt("Sound_ON", 1));
		// With sound off, even a button tap plays nothing.
		Assert.DoesNotContain("sound:", Play.Do("tap 237 296"));

		// applied in the game: no music, life count in the kill text, green blood, no sounds
		Play.NewGame();
		Assert.Contains("text KillCountText: KILL 0 Life : 5", Play.Screen());
		Play.Player.Damage(5, Play.Player.GetTransform().position.x + 1, 0, 0.5f);
		string output = Play.Do("wait 2", "screen");
		Assert.Contains("world BloodGreen(Clone)", output);
		Assert.DoesNotContain("sound:", output);

		// kept for the next start
		Play.Start(null, true);
		Assert.False(Option.bgmON);
		Assert.True(Option.lifeCountON);
	}

	[Fact]
	public void TurningTheMusicBackOnPlaysIt()
	{
		Play.Start();
		Play.Do("tap 240 254", "tap 243 50");
		// Switching music back on starts a track at once.
		Assert.Contains("sound: bgm_", Play.Do("tap 243 50"));
		Assert.True(GameManager.instance.bgmManager.audioObj.isPlaying);
	}
}
