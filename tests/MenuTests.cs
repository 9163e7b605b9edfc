/*
 * Drives the menus with taps and checks the screen dump: the rating and support screens, the lite
 * build's store link and banner, the Korean Android store link, and the tablet layout with Korean
 * images. The options passed to Play.Start choose the build variant before the game starts.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Scans the live objects for a MyUIManager component and returns the first one found, or null
	/// if there is none; the screen-change calls go straight to it.
	/// </summary>
	static MyUIManager UI()
	{
		foreach(GameObject go in EngineHost.LiveObjects())
			if(go.GetComponent(typeof(MyUIManager)) != null)
				return (MyUIManager)go.GetComponent(typeof(MyUIManager));
		return null;
	}

	[Fact]
	public void RatingAndSupportScreensGoBackToTheMenu()
	{
		Play.Start();
		UI().ChangeToRatingGUI();
		Assert.Contains("image (112,24 256x256): rating_ui", Play.Do("wait 1", "screen"));
		// The same tap point closes both the rating and the support screen back to the title.
		Play.Do("tap 240 298");
		Assert.Contains("image (20,-5 440x146): title", Play.Do("wait 1", "screen"));
		UI().ChangeToSupportGUI();
		string screen = Play.Do("wait 1", "screen");
		Assert.Contains("image (112,24 256x256): support_ui", screen);
		Assert.Contains("button (176,200 128x48)", screen);
		Play.Do("tap 240 298");
		Assert.Contains("button (157,90 165x68)", Play.Screen());
	}

	[Fact]
	public void TheLiteVersionOpensTheStoreAndShowsTheBannerAfterStageFive()
	{
		Play.Start(new HostOptions { lite = true });
		string screen = Play.Screen();
		Assert.DoesNotContain("-Best Record-", screen);
		Assert.Contains("button (130,162 220x57)", screen);	// full version, no continue
		// Tapping the full-version button shows up as a store link in the command output.
		Assert.Contains("url: http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=IOS_APP_ID&mt=8", Play.Do("tap 240 190"));

		Play.NewGame();
		Play.Do("wait 100");
		// The lite build spawns the Lite_-prefixed monsters of the stage table.
		Assert.StartsWith("Lite_Goblin_BalanceType_0", ((EnemyChar)EnemyManager.instance.GetEnemyArray()[0]).gameObject.name);

		// after the shop of stage 5, the banner
		GameManager.instance.SetCurStage(5);
		Play.ClearStageOne();
		// Starting at x 3.9 and holding right for 30 frames walks the player out of the shop, as
		// in ShopTests.
		Play.MovePlayerTo(3.9f);
		Play.Do("hold " + Play.Right + " 30", "wait 160");
		// State 8 is the banner. It stays for 300 more frames until a tap moves to state 7, the
		// main menu.
		Assert.Equal(8, GameManager.instance.GetCurState());
		screen = Play.Do("wait 10", "screen");
		Assert.Contains("image (0,0 480x320): Banner0", screen);
		Assert.Contains("image (0,0 391x175): BannerText", screen);
		Play.Do("wait 300");
		Assert.Equal(8, GameManager.instance.GetCurState());
		Play.Do("tap 240 160");
		Assert.Equal(7, GameManager.instance.GetCurState());
		Assert.Contains("button (157,90 165x68)", Play.Screen());
	}

	[Fact]
	public void TheKoreanAndroidVersionOpensItsStore()
	{
		Play.Start(new HostOptions { lite = true, korea = true, android = true });
		Assert.Contains("url: http://m.tstore.co.kr/userpoc/mp.jsp?pid=TSTORE_PRODUCT_ID", Play.Do("tap 240 190"));
	}
}

public class SettingTests
{
	[Fact]
	public void TheTabletLayoutAndTheKoreanImages()
	{
		Play.Start(new HostOptions { tablet = true, korea = true });
		// These are the same taps Play.NewGame sends for slot 0 with its default difficulty,
		// written out so the guide's screen can be read before it is answered.
		Play.Do("tap 240 124", "tap 80 118", "tap 240 75", "wait 160");
		string screen = Play.Screen();
		Assert.Contains(": Guide0", screen);	// the guide's texts are images
		Assert.Contains("button (-30,270 50x50)", screen);	// the tablet's left button
		Play.Do("wait 30", "tap " + Play.No);
		float x = Play.Player.GetTransform().position.x;
		// A hold at x 20 lands on the tablet's left button, whose rect starts at x -30, so the
		// player must move left.
		Play.Do("hold 20 285 30");
		Assert.True(Play.Player.GetTransform().position.x < x);
	}
}
