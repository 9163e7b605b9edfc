/*
 * Tests the game's helper components one at a time. These are the tween curves, object animators
 * and their chained relays, timed destruction, effect fading, music switching, the door, the
 * skeleton spawn effects and CommonAction's utilities. Most tests start a game, place objects, run
 * frames and then read transforms, materials or the screen dump, with Find looking objects up by
 * name.
 */
using UnityEngine;
using Xunit;

public class PartTests
{
	/// <summary>
	/// Returns the first live object with exactly this name, or null. If several share the name,
	/// which one comes back depends on the order of LiveObjects.
	/// </summary>
	static GameObject Find(string name)
	{
		foreach(GameObject go in EngineHost.LiveObjects())
			if(go.name == name)
				return go;
		return null;
	}

	[Fact]
	public void EveryTweenGoesFromItsStartToItsEnd()
	{
		MotionTweener.Init();
		// For each of types 0 to 20, with arguments 2, 3 and 1, the result must be 2 at time 0 and
		// 2 + 3 = 5 at time 1.
		for(int type=0;type<=20;type++) {
			Assert.Equal(2, MotionTweener.TweenMotion(type, 0, 2, 3, 1), 2);
			Assert.Equal(5, MotionTweener.TweenMotion(type, 1, 2, 3, 1), 2);
		}
		// Type 0 is linear, so halfway gives 2 + 3 × 0.5 = 3.5.
		Assert.Equal(3.5f, MotionTweener.TweenMotion(0, 0.5f, 2, 3, 1), 3);
		Assert.Equal(5, MotionTweener.TweenMotion(99, 1, 2, 3, 1), 2);	// past the last: the last one
	}

	[Fact]
	public void TheStageTextAnimatesInMovesUpAndGoes()
	{
		Play.Start();
		Play.Do("tap 240 124", "tap 80 118", "tap 240 75", "wait 1");
		GameObject text = Find("Text");
		Assert.True(text.transform.localScale.x < 0.9f);	// GameObjAnimator: scaling in
		Play.Do("wait 40");
		Assert.Equal(1, text.transform.localScale.x, 2);
		Play.Do("wait 120", "wait 30", "tap " + Play.No);	// the stage intro, then the guide declined
		Assert.True(text.transform.localPosition.y > 0.5f);	// moving up
		Play.Do("wait 20");
		// A destroyed Unity object compares as false, so this passes once the object is gone, even
		// though the test still holds the reference.
		Assert.False(text);	// destroyed (CommonAction.SafeDestroy)
		Play.Do("wait 20");
		Assert.Null(Find("StageScene(Clone)"));	// DestroyAfterTime
	}

	[Fact]
	public void ChainedAnimationsSpinTheCoinAndMakeTheSpeedUpGlow()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		Play.MovePlayerTo(0);
		Vector3 pos = new Vector3(5, 2, -0.5f);
		ItemManager.instance.SpawnItemPrefab(ItemManager.instance.coinPrefab, pos);
		Item speedUp = ItemManager.instance.SpawnItemPrefab(ItemManager.instance.speedupItemPrefab, pos);
		// The shared material is kept so its colour can be read again in later frames.
		Material glow = speedUp.renderer.sharedMaterial;
		Transform coin = Find("Coin(Clone)").transform;
		Play.Do("wait 13");
		// After 13 frames the coin has turned about a quarter; the range allows for frame timing.
		Assert.InRange(coin.localEulerAngles.y, 60, 120);
		Assert.True(glow.color.r < 0.8f);
		Play.Do("wait 37");
		Assert.True(glow.color.r > 0.8f);	// relayed back to white
		Play.Do("wait 13");
		Assert.InRange(coin.localEulerAngles.y, 60, 130);	// relayed to itself: spinning again
		Assert.True(glow.color.r < 0.8f);
	}

	[Fact]
	public void AnAnimatorSetToGameTimeCountsFromItsStart()
	{
		Play.Start();
		// With the time scale at 0 for 50 frames, real time runs a second ahead of game time. An
		// animator set to game time must not count that gap.
		Time.timeScale = 0;
		Play.Do("wait 50");	// paused: real time runs on, game time stands
		Time.timeScale = 1;
		GameObjAnimator target = new GameObject("Target").AddComponent<GameObjAnimator>();
		Animator animator = new PositionAnimator(target, 0, 1, Vector3.zero, Vector3.one);
		animator.useRealTime = false;
		Play.Do("wait 25");
		// Update is called by hand after 25 frames, half a second of game time, so x is halfway: 0
		// + (1 - 0) × 0.5 = 0.5.
		animator.Update();
		Assert.Equal(0.5f, target.transform.localPosition.x, 2);
		Assert.True(animator.IsActive);
		// At 55 frames in all, past its one-second span, the animator is no longer active.
		Play.Do("wait 30");
		Assert.False(animator.IsActive);
	}

	/// <summary>
	/// Counts OnDestroy calls so the test can show the object is destroyed exactly once.
	/// </summary>
	class OnDestroyCounter : MonoBehaviour
	{
		public int count;
		void OnDestroy() { count++; }
	}

	// the end animation plays once and stays; the object goes with one OnDestroy
	[Fact]
	public void AnEndAnimationPlaysOnceAndTheObjectGoesOnce()
	{
		Play.Start();
		GameObject go = new GameObject("Target");
		GameObjAnimator animator = go.AddComponent<GameObjAnimator>();
		// The start animation is empty. The end animation moves y by 2 over 0.2 s starting at 0.2
		// s, and the object is destroyed at 1 s.
		animator._startAnim = new AnimParam();
		animator._endAnim = new AnimParam();
		animator._endAnim._duration = 0.2f;
		animator._endAnim._deltaValue1 = new Vector3(0, 2, 0);
		animator._endAnimStartTime = 0.2f;
		animator._gameObjDestroyTime = 1;
		OnDestroyCounter counter = go.AddComponent<OnDestroyCounter>();
		Play.Do("wait 25");
		// By frame 25 (0.5 s) the end animation has finished, and for 20 more frames y must stay
		// at 2 rather than play again.
		for(int i=0;i<20;i++) {
			Play.Do("wait 1");
			Assert.Equal(2, go.transform.localPosition.y, 2);
		}
		// At 55 frames, 1.1 s, the object is past its destroy time of 1 and must be gone, with one
		// OnDestroy.
		Play.Do("wait 10");
		Assert.False(go);
		Assert.Equal(1, counter.count);
	}

	[Fact]
	public void TheKeyPopsInAndTheFireFlickers()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		Play.MovePlayerTo(0);
		ItemManager.instance.SpawnItemPrefab(ItemManager.instance.keyItemPrefab, new Vector3(5, 2, -0.5f));
		Play.Do("wait 2");
		Transform key = Find("Key(Clone)").transform;
		Assert.True(key.localScale.x < 0.2f);	// ScaleTweener
		Play.Do("wait 20");
		Assert.Equal(0.3f, key.localScale.x, 2);
		ScaleTweener tweener = new GameObject("Tweened").AddComponent<ScaleTweener>();
		tweener._duration = 0.21f;	// its last frame falls before the end
		Play.Do("wait 20");
		// Twenty frames is 0.4 s, well past 0.21, and the scale must have settled exactly on 1.
		Assert.Equal(1, tweener.transform.localScale.x, 3);

		Projectile dagger = ItemTests.Thrown(7, 2);
		// The fire effect is put on the player here, for 3 seconds at 1 damage a second.
		Play.Player.AddFireDebuff(dagger.fireEffectPrefab, 3, 1);
		Play.Do("wait 2");
		GameObject flame0 = Find("Flame0");
		GameObject flame1 = Find("Flame1");
		// The two flames show in turn: one is active while the other is not, and five frames later
		// flame0 has switched.
		bool first = flame0.active;
		Assert.NotEqual(first, flame1.active);
		Play.Do("wait 5");
		Assert.NotEqual(first, flame0.active);	// VisibleSwitch
	}

	[Fact]
	public void CommonActionHelpers()
	{
		Play.Start();
		// 3725 s is 1 h 2 min 5 s, so an hour field appears; 187 s is 3 min 7 s and is shown
		// without one.
		Assert.Equal("01 : 02 : 05", CommonAction.GetTimeString(3725));
		Assert.Equal("03 : 07", CommonAction.GetTimeString(187));
		for(int i=0;i<20;i++)
			Assert.InRange(CommonAction.RandomValue(3, 5), 3, 5);
		// x may vary by up to 2 around 1, so it stays in 0 to 2, while y, with no variation, stays
		// at 1.
		Vector3 varied = CommonAction.GetVariedPos(new Vector3(1, 1, 1), new Vector3(2, 0, 0));
		Assert.InRange(varied.x, 0, 2);
		Assert.Equal(1, varied.y);

		GameObject prefab = GameManager.instance.stageScenePrefab;
		GameObject attached = CommonAction.CreateGameObjectToCamera(prefab);
		Assert.Equal(Camera.main.transform, attached.transform.parent);
		GameObject big = CommonAction.CreateGameObject(prefab, new Vector3(3, 0, 0), 2);
		Assert.Equal(3, big.transform.position.x);
		Assert.Equal(2, big.transform.localScale.x);
		Assert.Equal(0.5f, CommonAction.CreateGameObject(prefab, attached.transform, 0.5f).transform.localScale.y);
		Assert.NotNull(CommonAction.CreateGameObject(prefab));

		// A velocity of (1,-1) points 45° below the x axis, which reads as 315° of z rotation.
		CommonAction.RotateOnVelocity(big.transform, new Vector3(1, -1, 0));
		Assert.Equal(315, big.transform.localEulerAngles.z, 1);
		CommonAction.SetRotationByPos(Vector3.zero, new Vector3(-1, 5, 0), big.transform);
		Assert.Equal(270, big.transform.rotation.eulerAngles.y, 1);
		// SafeDestroy has taken effect by the next frame.
		CommonAction.SafeDestroy(big);
		Play.Do("wait 1");
		Assert.False(big);
	}

	[Fact]
	public void EffectsShowThenGo()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		// The hit comes from x 100 and leaves blood.
		Play.Player.Damage(5, 100, 0, 0.5f);
		Play.Do("wait 2");
		GameObject blood = Find("Blood(Clone)");
		Assert.True(blood.renderer.enabled);
		Play.Do("wait 25");
		Assert.False(blood.renderer.enabled);	// EffectDestroy: hidden after its visible time
		Play.Do("wait 30");
		Assert.False(blood);	// and destroyed

		EnemyChar enemy = Play.SpawnEnemy("Character/Goblin_GiantType_0", 5);
		Projectile ax = ItemTests.Thrown(6, 2);
		// The ice is put on the giant goblin for 2 seconds, and its material's alpha rises toward
		// 0.7.
		enemy.AddIceDebuff(ax.iceEffectPrefab, 2);
		Play.Do("wait 2");
		Material ice = Find("IceEffect(Clone)").renderer.material;
		float alpha = ice.color.a;
		Assert.InRange(alpha, 0.01f, 0.69f);	// IceEffect: fading in
		Play.Do("wait 20");
		Assert.Equal(0.7f, ice.color.a, 2);

		Assert.Contains("text FPS: 50.00", Play.Screen());	// FramesPerSecond
		Transform far = Find("Far").transform;
		// The far layer follows the camera at 0.8 of its x.
		Assert.Equal(GameCamera.instance.GetTransform().position.x * 0.8f, far.position.x, 2);	// ObjFollowCamera
	}

	[Fact]
	public void MusicPlaysInTurnAndForClearAndDeath()
	{
		Play.Start();
		Play.NewGame();
		Play.NoSpawns();
		AudioSource music = GameManager.instance.bgmManager.audioObj;
		AudioClip first = music.clip;
		Assert.True(music.isPlaying);
		// The wait is the first clip's length in frames at 50 a second, plus 5, so the next track
		// has begun.
		Assert.Contains("sound: bgm_", Play.Do("wait " + (int)(first.length * 50 + 5)));	// the next one, at random
		GameManager.instance.bgmManager.PlayStageClearBGM();
		Assert.Equal("bgm_stage_clear", music.clip.name);
		// The player's death switches the music to bgm_death within 80 frames.
		Play.Player.Damage(1000, 0, 0, 0);
		Play.Do("wait 80");
		Assert.Equal("bgm_death", music.clip.name);
	}

	[Fact]
	public void TheDoorOpensAndClosesWithTheStagesTexture()
	{
		Play.Start();
		Play.NewGame();
		Animation doorLeft = (Animation)Find("DoorLeft").GetComponent(typeof(Animation));
		Assert.Equal("Close", doorLeft.clipName);
		Assert.Equal("door", Find("DoorLeft").renderer.material.mainTexture.name);
		// Stage 11 opens the door and shows the second door texture, and the shop start hides the
		// door.
		GameManager.instance.doorClass.OnStageStart(11);
		Assert.Equal("Open", doorLeft.clipName);
		Assert.Equal("door2", Find("DoorLeft").renderer.material.mainTexture.name);
		GameManager.instance.doorClass.OnShopStart();
		Assert.False(Find("DoorLeft").active);
	}

	[Fact]
	public void SkeletonsRiseFromTheirSpawnSceneAndCrumble()
	{
		Play.Start();
		Play.NewGame();
		// At stage 11 skeletons come through their rise scene. After 55 frames the scene and its
		// sound exist but no enemy is registered yet, and 50 frames later a skeleton is in the
		// array.
		GameManager.instance.SetCurStage(11);
		EnemyManager.instance.OnStageStart();
		string output = Play.Do("wait 55", "screen");
		Assert.Contains("world SkeletonRise(Clone)", output);
		Assert.Contains("sound: skeleton_rise", output);
		Assert.Equal(0, EnemyManager.instance.GetEnemyArray().length);
		Play.Do("wait 50");
		EnemyChar skeleton = (EnemyChar)EnemyManager.instance.GetEnemyArray()[0];
		Assert.StartsWith("Skeleton(Clone)", skeleton.gameObject.name);
		Play.NoSpawns();
		skeleton = Play.SpawnEnemy("Character/Skeleton", 0);
		// A killed skeleton leaves a crumble object with its own sound and is taken out of the
		// enemy array at once; the crumble object is gone 60 frames later.
		skeleton.Damage(1000, 0, 0, 0);
		output = Play.Do("wait 2", "screen");
		Assert.Contains("world SkeletonCrumble(Clone)", output);
		AudioSource crumble = (AudioSource)Find("SkeletonCrumble(Clone)").GetComponent(typeof(AudioSource));
		Assert.Equal("skeleton_crumble", crumble.clip.name);
		Assert.True(crumble.isPlaying);
		Assert.Equal(0, EnemyManager.instance.GetEnemyArray().length);
		Play.Do("wait 60");
		Assert.DoesNotContain("SkeletonCrumble", Play.Screen());
	}
}
