/*
 * Runs one game session as a numbered state machine held in curState: menu, stage intro, gameplay,
 * death, stage clear, shop intro, shopping, shop exit and end banner. Each transition method sets
 * curState, stamps stateBeginTime, switches input through inputManager and calls into the
 * PlayerChar, EnemyManager, ItemManager, Shop and door objects. FixedUpdate moves through the
 * timed states by comparing Time.time with stateBeginTime. Money, lives, kills and timers live
 * here and are saved to the chosen slot at new game, stage clear, shop exit and death. Other
 * scripts reach the manager through the static instance set in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; GameToolTip and other scripts reach the manager through this one reference.
	/// </summary>
	public static GameManager instance;
	
	/// <summary>
	/// Only the shop state has a named constant; the rest are bare numbers: 0 gameplay, 1 died, 2
	/// stage clear, 3 stage intro, 4 shop intro, 6 shop exit, 7 menu, 8 banner.
	/// </summary>
	public class GameState {
		public const int IN_SHOP = 5;
	}
	
	/// <summary>
	/// When set, stages from 4 on use the skeleton background, and leaving the shop at stage 5 or
	/// later shows the banner instead of starting another stage.
	/// </summary>
	public bool isLiteVersion;
	
	public PlayerChar playerCharPrefab;
	public InputManager inputManager;
	public BGMManager bgmManager;
	public OverlayDisplay overlayDisplay;
	public Door doorClass;
	
	public GUIText moneyTextObj;
	public GameObject stageScenePrefab;
	public GameObject diedScenePrefab;
	public GUIText killCountText;
	public GUIText stageNumText;
	
	public GameObject textBoxGameObj;
	public TextBox textBox;

	/// <summary>
	/// Each is created from Resources on first use and afterwards only shown or hidden, so it
	/// exists at most once.
	/// </summary>
	protected GameObject background_Goblin;
	protected GameObject background_Skeleton;
	protected GameObject background_Shop;
	
	protected GameEventHandler gameEventHandler;
	
	protected bool paused;
	
	/// <summary>
	/// StartStage or StartShop copies these from Constants. The world bounds go to the camera, and
	/// charMaxX sets the speed of the exit walk in FixedUpdate.
	/// </summary>
	protected float worldMinX;
	protected float worldMaxX;
	protected float charMinX;
	protected float charMaxX;
	
	/// <summary>
	/// The player is placed at spawnPosX and walks 3 units to startPosX during an intro; the exit
	/// walk speed comes from endPosX minus charMaxX.
	/// </summary>
	protected float spawnPosX;
	protected float startPosX;
	protected float endPosX;
	
	/// <summary>
	/// stateBeginTime holds the Time.time at which curState last changed; FixedUpdate measures each
	/// timed state's delay from it.
	/// </summary>
	protected int curState;
	protected float stateBeginTime;
	
	protected int curStage;
	protected int difficulty;
	/// <summary>
	/// The value of a coin drop, recomputed by SetCurStage from the stage and the difficulty.
	/// </summary>
	protected float coinDrop;
	
	protected int money;
	protected int life;
	protected int totalKills;
	protected int curStageKills;
	/// <summary>
	/// totalGameTime counts all time since the run began, totalGameplayTime only time spent inside
	/// stages; CalcTime brings both up to date.
	/// </summary>
	protected float totalGameTime;
	protected float totalGameplayTime;
	
	protected float stagePlayTime;
	protected float stageStartTime;
	/// <summary>
	/// Time.time at which totalGameTime was last brought up to date; CalcTime adds the time since
	/// then.
	/// </summary>
	protected float totalTimeCounter;
	
	protected int saveSlot;
	
	public virtual GameEventHandler GetGameEventHandler() {
		return this.gameEventHandler;
	}
	
	/// <summary>
	/// Replaces the Guide created by StartNewGame or ContinueSavedGame with a plain handler and
	/// hides the text box.
	/// </summary>
	public virtual void SetEmptyGameEventHandler() {
		this.gameEventHandler = new GameEventHandler();
		textBoxGameObj.active = false;
	}

	public virtual float GetTotalGameTime() {
		return this.totalGameTime;
	}

	public virtual void SetTotalGameTime(float t) {
		this.totalGameTime = t;
	}
	
	public virtual float GetTotalGameplayTime() {
		return this.totalGameplayTime;
	}
	public virtual void SetTotalGameplayTime(float t) {
		this.totalGameplayTime = t;
	}
	
	public virtual float GetStagePlayTime() {
		return this.stagePlayTime;
	}
	
	public virtual void SetStagePlayTime(float t) {
		this.stagePlayTime = t;
	}
	
	public virtual bool IsPaused() {
		return this.paused;
	}

	/// <summary>
	/// Time.timeScale 0 stops Time.time from advancing and stops FixedUpdate from running, so every
	/// timed state holds still until unpaused.
	/// </summary>
	public virtual void Pause(bool bPause) {
		this.paused = bPause;
		if(bPause)
			Time.timeScale = 0;
		else
			Time.timeScale = 1;
	}
	
	public virtual int GetCurState() {
		return this.curState;
	}
	
	public virtual int GetCurStage() {
		return this.curStage;
	}
	
	/// <summary>
	/// Also recomputes coinDrop as the stage times 5, capped at 100, times 1.25 for NORMAL, 1.0 for
	/// difficulty 2 and 1.5 otherwise. Stage 3 on NORMAL gives min(15, 100) × 1.25 = 18.75; stage
	/// 30 on difficulty 2 gives 100. The difficulty must be set before this is called.
	/// </summary>
	public virtual void SetCurStage(int stageNum) {
		this.curStage = stageNum;
		this.stageNumText.text = "Stage " + this.curStage;
		float coef = 1.5f;
		if(difficulty == DifficultyLevel.NORMAL)
			coef = 1.25f;
		else if(difficulty == 2)
			coef = 1.0f;
		this.coinDrop = Mathf.Min((this.curStage*5), 100) * coef;
	}
	
	public virtual int GetDifficulty() {
		return this.difficulty;
	}
	
	public virtual void SetDifficulty(int difficulty) {
		this.difficulty = difficulty;
	}
	
	/// <summary>
	/// Only state 0 counts; the intro, death, clear and shop states all return false.
	/// </summary>
	public virtual bool IsGameplayState() {
		return (this.curState == 0);
	}

	public virtual float GetWorldMinX() {
		return this.worldMinX;
	}

	public virtual float GetWorldMaxX() {
		return this.worldMaxX;
	}

	public virtual float GetCharMinX() {
		return this.charMinX;
	}
	
	public virtual float GetCharMaxX() {
		return this.charMaxX;
	}
	
	public virtual float GetCoinDrop() {
		return this.coinDrop;
	}

	public virtual int GetLife() {
		return this.life;
	}
	
	public virtual void SetLife(int count) {
		this.life = count;
	}
	
	/// <summary>
	/// Refreshes the kill label because that label also shows lives when the life option is on.
	/// </summary>
	public virtual void AddLifeCount(int count) {
		this.life += count;
		this.RefreshKillCountText();
	}
	
	public virtual void AddKillsCount(int count) {
		this.totalKills += count;
		this.curStageKills += count;
		this.RefreshKillCountText();
	}
	
	/// <summary>
	/// Resets only the per-stage count; totalKills keeps growing through AddKillsCount.
	/// </summary>
	public virtual void SetKillsCount(int count) {
		this.curStageKills = count;
		this.RefreshKillCountText();
	}
	
	/// <summary>
	/// With the life option on, 12 kills and 3 lives show "KILL 12 Life : 3".
	/// </summary>
	public virtual void RefreshKillCountText() {
		if(Option.lifeCountON)
			this.killCountText.text = "KILL " + this.curStageKills + " Life : " + life;
		else
			this.killCountText.text = "KILL " + this.curStageKills;
	}
	
	public virtual int GetTotalKills() {
		return this.totalKills;
	}
	
	public virtual void SetTotalKills(int kills) {
		this.totalKills = kills;
	}
	
	public virtual int GetCurStageKills() {
		return this.curStageKills;
	}

	public virtual int GetMoney() {
		return this.money;
	}
	
	/// <summary>
	/// Grants a sum that grows with the stage: coinDrop 18.75 at stage 3 gives 18.75 × 43 × 0.8 =
	/// 645.
	/// </summary>
	public virtual void AddStageCheatMoney() {
		float amountf = this.coinDrop * (40 + this.curStage) * 0.8f;
		this.AddMoney((int)amountf);
	}

	public virtual void SetMoney(int amount) {
		this.money = amount;
		this.moneyTextObj.text = ""+this.money;
	}
	
	public virtual void AddMoney(int amount) {
		this.money += amount;
		this.moneyTextObj.text = ""+this.money;
	}

	/// <summary>
	/// Spending exactly the balance is allowed and leaves 0. A larger amount changes nothing and
	/// returns false, so the caller can refuse the purchase.
	/// </summary>
	public virtual bool UseMoney(int amount) {
		if(amount <= this.money) {
			this.money -= amount;
			this.moneyTextObj.text = ""+this.money;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each background is checked first because it may not have been created yet.
	/// </summary>
	public virtual void HideBackgrounds() {
		if(background_Goblin)
			background_Goblin.SetActiveRecursively(false);
		if(background_Skeleton)
			background_Skeleton.SetActiveRecursively(false);
		if(background_Shop)
			background_Shop.SetActiveRecursively(false);
	}
	
	public virtual void SetBackgroundGoblin() {
		if(background_Goblin == null)
			background_Goblin = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Background_Goblin"));
		background_Goblin.SetActiveRecursively(true);
	}
	
	public virtual void SetBackgroundSkeleton() {
		if(background_Skeleton == null)
			background_Skeleton = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Background_Skeleton"));
		background_Skeleton.SetActiveRecursively(true);
	}

	/// <summary>
	/// Ends the current area: from gameplay it clears the stage, and from any other state it leaves
	/// the shop.
	/// </summary>
	public virtual void FinishStage(){
		if(this.curState == 0)
			this.StageClear();
		else
			this.EndShop();
	}

	/// <summary>
	/// Starts the 3-second stage intro (state 3) with input off. A respawn revives the player and
	/// keeps the stage number and kill count. Otherwise the stage goes up by one, which also
	/// recomputes coinDrop, and the stage kills reset.
	/// </summary>
	public virtual void StartStage(bool respawn) {
		this.curState = 3;
		this.stateBeginTime = Time.time;
		this.inputManager.ActivateInput(false);
		
		this.worldMinX = Constants.instance.stageMinX;
		this.worldMaxX = Constants.instance.stageMaxX;
		this.charMinX = Constants.instance.stageCharMinX;
		this.charMaxX = Constants.instance.stageCharMaxX;
		this.spawnPosX = this.worldMinX;
		this.startPosX = this.worldMinX + 3;
		this.endPosX = this.worldMaxX + 3;
		
		GameCamera.instance.SetMinMax(this.worldMinX, this.worldMaxX);
		
		if(respawn)
			PlayerChar.instance.Rebirth();
		else {
			this.SetCurStage(curStage + 1);
			this.SetKillsCount(0);
		}
		// Transform.position returns a struct copy, so the copy is edited and then assigned back.
		Vector3 spawnPos = PlayerChar.instance.GetTransform().position;
		spawnPos.x = this.spawnPosX;
		PlayerChar.instance.GetTransform().position = spawnPos;
		PlayerChar.instance.RefreshMinMax();
		PlayerChar.instance.Activate(false);
		
		EnemyManager.instance.Reset();
		
		this.HideBackgrounds();
		// Stages 1 to 10 use the goblin background, except in the lite version, where stage 4
		// onward uses the skeleton one; stages above 10 always use the skeleton.
		if(this.curStage <= 10) {
			if(this.isLiteVersion && this.curStage >= 4) {
				this.SetBackgroundSkeleton();
			} else {
				this.SetBackgroundGoblin();
			} 
		} else { 
			this.SetBackgroundSkeleton();
		}
		
		this.doorClass.OnStageStart(this.curStage);
		PlayerChar.instance.SetAnim("Move", WrapMode.Loop);
		PlayerChar.instance.SetCharDir(false);
		PlayerChar.instance.OnStageStart();
		EnemyManager.instance.OnStageStart();
		ItemManager.instance.OnStageStart();
		
		this.StartTextEffect("Stage " + this.curStage + " Start");
		
		this.stageNumText.text = "Stage " + this.curStage;
		// CalcTime(true) measures stage time from here, on death or clear.
		this.stageStartTime = Time.time;

		this.bgmManager.PlayNext();
	}
	
	/// <summary>
	/// Called from FixedUpdate when the stage intro ends; only at this point is input enabled and
	/// the event handler told that the stage began.
	/// </summary>
	public virtual void StateToGameplay() {
		this.curState = 0;
		this.stateBeginTime = Time.time;
		this.inputManager.ActivateInput(true);
		this.gameEventHandler.OnStageStarted();
	}

	/// <summary>
	/// Does nothing when already dead, at the menu or at the banner, so a second call during the
	/// death state has no effect. The death scene is built before the life is taken, so it sees the
	/// old count. With lives left the run is saved for a respawn; at zero the slot is deleted, and
	/// FixedUpdate returns to the menu after 6 seconds.
	/// </summary>
	public virtual void Died() {
		if(this.curState == 1 || this.curState == 7 || this.curState == 8)
			return;
		this.curState = 1;
		this.stateBeginTime = Time.time;		
		this.bgmManager.PlayDeathBGM();
		this.StartDiedScene(Option.lifeCountON);
		
		this.CalcTime(true);
		
		// Without the life option Died takes no life, so the save is kept as long as life stays
		// above 0.
		if(Option.lifeCountON)
			this.AddLifeCount(-1);
		if(this.life > 0)
			SaveData.Save(this.saveSlot);
		else
			SaveData.RemoveSave(this.saveSlot);
	}
	
	/// <summary>
	/// Adds the time since the last call to totalGameTime. With calcStageTime it also adds the time
	/// since StartStage to both gameplay totals and zeroes stageStartTime. Example: a stage begun
	/// at 100 s and lost at 160 s adds 60 s to each.
	/// </summary>
	public virtual void CalcTime(bool calcStageTime) {
		this.totalGameTime += (Time.time - this.totalTimeCounter);
		this.totalTimeCounter = Time.time;
		if(calcStageTime) {
			this.totalGameplayTime += Time.time - this.stageStartTime;
			this.stagePlayTime += Time.time - this.stageStartTime;
			this.stageStartTime = 0;
		}
	}

	/// <summary>
	/// Returns early if the stage is already cleared. The game is saved before the door opens, then
	/// FixedUpdate walks the player out for 5.5 seconds before the shop.
	/// </summary>
	public virtual void StageClear() {
		if(this.curState == 2)
			return;
		this.curState = 2;
		this.stateBeginTime = Time.time;
		
		this.CalcTime(true);
		SaveData.Save(this.saveSlot);
		
		this.inputManager.ActivateInput(false);
		this.doorClass.OpenDoor();
		PlayerChar.instance.Activate(false);
		PlayerChar.instance.SetAnim("Move", WrapMode.Loop);
		PlayerChar.instance.SetCharDir(false);
		this.StartTextEffect("Stage " + this.curStage + " Clear!!");
		this.bgmManager.PlayStageClearBGM();
	}
	
	/// <summary>
	/// Mirrors StartStage for the shop area (state 4) but leaves the stage number and kills
	/// untouched; FixedUpdate hands over to Shopping after 3 seconds.
	/// </summary>
	public virtual void StartShop(){
		this.curState = 4;
		this.stateBeginTime = Time.time;
		this.inputManager.ActivateInput(false);
		
		this.HideBackgrounds(); 
		if(this.background_Shop == null)
			this.background_Shop = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Background_Shop"));
		this.background_Shop.SetActiveRecursively(true);
		
		this.worldMinX = Constants.instance.shopMinX;
		this.worldMaxX = Constants.instance.shopMaxX;
		this.charMinX = Constants.instance.shopCharMinX;
		this.charMaxX = Constants.instance.shopCharMaxX;
		this.spawnPosX = this.worldMinX;
		this.startPosX = this.worldMinX + 3;
		// The shop exit target sits 2 units past the right edge, where the stage's sits 3.
		this.endPosX = this.worldMaxX + 2;
		
		GameCamera.instance.SetMinMax(this.worldMinX, this.worldMaxX);
		
		Vector3 spawnPos = PlayerChar.instance.GetTransform().position;
		spawnPos.x = this.spawnPosX;
		PlayerChar.instance.GetTransform().position = spawnPos;
		PlayerChar.instance.RefreshMinMax();
		PlayerChar.instance.Activate(false);
		
		this.doorClass.OnShopStart();
		PlayerChar.instance.SetAnim("Move", WrapMode.Loop);
		PlayerChar.instance.SetCharDir(false);
		
		Shop.instance.BeginShop();
		
		this.bgmManager.PlayNext();
	}
	
	/// <summary>
	/// Entered when the shop walk-in ends; the player becomes controllable and idle.
	/// </summary>
	public virtual void Shopping(){
		this.curState = GameState.IN_SHOP;
		this.stateBeginTime = Time.time;
		PlayerChar.instance.Activate(true);
		PlayerChar.instance.StateToIdle();
		this.inputManager.ActivateInput(true);
		this.gameEventHandler.OnShopStarted();
	}
	
	/// <summary>
	/// Only total game time is updated because no stage timer runs in the shop, and stagePlayTime
	/// starts again from zero for the next stage. FixedUpdate then walks the player out for 3
	/// seconds.
	/// </summary>
	public virtual void EndShop(){
		this.curState = 6;
		this.stateBeginTime = Time.time;
		this.CalcTime(false);
		this.stagePlayTime = 0;
		SaveData.Save(this.saveSlot);
		this.inputManager.ActivateInput(false);
		PlayerChar.instance.Activate(false);
		PlayerChar.instance.SetAnim("Move", WrapMode.Loop);
		PlayerChar.instance.SetCharDir(false);
	}
	
	/// <summary>
	/// Clears enemies and items, replaces the player with a fresh instance at spawnPosX, then shows
	/// the overlay banner; state 8 has no timed exit in FixedUpdate.
	/// </summary>
	public virtual void StartBanner(){
		this.curState = 8;
		this.stateBeginTime = Time.time;
		EnemyManager.instance.Clear();
		ItemManager.instance.Clear();
		GameObject.Destroy(PlayerChar.instance.GetGameObj());
		GameObject.Instantiate(this.playerCharPrefab, new Vector3(this.spawnPosX, 0.0f, 0.0f), Quaternion.Euler (0,0,0));
		this.inputManager.ActivateInput(false);
		this.overlayDisplay.StartBanner();
	}
	
	// Use this for initialization
	public virtual void Awake () {
		// Sets the shared instance before any Start runs and checks the save data before any game
		// is loaded.
		instance = this; 
		SaveData.CheckAndConvertOldSaveData();
	}

	/// <summary>
	/// A genuine result shows nothing. A non-genuine result shows a text box that quits the app
	/// when touched; an unavailable check shows one that retries through OnRetryCheckGenuine.
	/// </summary>
	public virtual void CheckGenuine() {
		if(iPhoneUtils.isApplicationGenuineAvailable) {
			if(iPhoneUtils.isApplicationGenuine) {
				
			} else {
				this.textBox.SetText("\nThis is not a Genuine Application\n");
				this.textBox.Show(true);
				this.textBox.callback_onTouched = Callback_Quit; 
			}
		} else {
			this.textBox.SetText("\nChecking license failed.\nIn order to check license of application, internet connection must be activated.\nTouch to retry checking.\n");
			this.textBox.Show(true);
			this.textBox.callback_onTouched = OnRetryCheckGenuine;
		} 
	}
	
	public virtual void Callback_Quit() {
		System.Diagnostics.Process.GetCurrentProcess().Kill();
		Debug.Log("Quit");
	}
	
	/// <summary>
	/// The retry is the last chance: if the check is still unavailable, the next touch quits.
	/// </summary>
	public virtual void OnRetryCheckGenuine() {
		if(iPhoneUtils.isApplicationGenuineAvailable) {
			if(iPhoneUtils.isApplicationGenuine) { 
				this.textBox.Show(false);
			} else {
				this.textBox.SetText("\nThis is not a Genuine Application\n");
				this.textBox.Show(true);
				this.textBox.callback_onTouched = Callback_Quit;
			}
		} else {
			this.textBox.SetText("\nCannot check license of application.\nApplication will be quit.\n");
			this.textBox.Show(true);
			this.textBox.callback_onTouched = Callback_Quit;
		}
	}
	
	// Use this for initialization
	public virtual void Start () { 
		// The player prefab is created only if no player exists yet. The game then waits in menu
		// state 7 with input off, which has no timed exit in FixedUpdate.
		this.CheckGenuine();
		if(PlayerChar.instance == null)
			GameObject.Instantiate(this.playerCharPrefab, new Vector3(this.spawnPosX, 0.0f, 0.0f), Quaternion.Euler (0,0,0));
			
		this.curState = 7;
		this.inputManager.ActivateInput(false);
	}
	
	/// <summary>
	/// Order matters here. life is set before SetKillsCount so the label shows 5 lives, curStage
	/// starts at 0 so StartStage(false) makes it stage 1, and difficulty is set before StartStage
	/// so coinDrop uses it. totalTimeCounter starts now so CalcTime measures from the new game.
	/// </summary>
	public virtual void StartNewGame(int difficulty, int saveSlotNum) {
		this.Pause(false);
		this.saveSlot = saveSlotNum;
		TextBox guideTextBox = (TextBox)this.textBoxGameObj.GetComponent(typeof(TextBox));
		this.gameEventHandler = new Guide(guideTextBox);
		this.SetMoney(300);
		this.life = 5;
		this.SetKillsCount(0);
		this.SetTotalKills(0);
		this.curStage = 0;
		this.OnAttackWeaponChanged();
		this.OnMaxHPChanged();
		this.OnHPChanged();
		
		this.difficulty = difficulty;
		this.totalGameTime = 0;
		this.totalGameplayTime = 0;
		this.stagePlayTime = 0;
		this.totalTimeCounter = Time.time; 
		
		SaveData.Save(this.saveSlot);
		
		this.StartStage(false);
	}
	
	/// <summary>
	/// The value returned by Load picks where to resume: 2 reopens the shop, 1 respawns in the
	/// saved stage without moving on, and any other value starts the next stage.
	/// </summary>
	public virtual void ContinueSavedGame(int saveSlotNum) {
		this.Pause(false);
		this.saveSlot = saveSlotNum;
		TextBox guideTextBox = (TextBox)this.textBoxGameObj.GetComponent(typeof(TextBox));
		this.gameEventHandler = new Guide(guideTextBox);
		int saveState = SaveData.Load(this.saveSlot);
		
		this.OnAttackWeaponChanged();
		this.OnMaxHPChanged();
		this.OnHPChanged();
		this.RefreshKeyIcon();
		this.totalTimeCounter = Time.time;
		
		if(saveState == 2)
			this.StartShop();
		else if(saveState == 1)
			this.StartStage(true);
		else
			this.StartStage(false);
	}
	
	/// <summary>
	/// Like StartBanner, it clears the area and recreates the player, then returns to state 7 and
	/// hands the menu over to inputManager.
	/// </summary>
	public virtual void BackToMainMenu() {
		this.curState = 7;
		this.stateBeginTime = Time.time;
		EnemyManager.instance.Clear();
		ItemManager.instance.Clear();
		GameObject.Destroy(PlayerChar.instance.GetGameObj());
		GameObject.Instantiate(this.playerCharPrefab, new Vector3(this.spawnPosX, 0.0f, 0.0f), Quaternion.Euler (0,0,0));
		this.inputManager.ActivateInput(false);
		this.inputManager.BackToMainMenu();
	}
	
	/// <summary>
	/// Each timed state compares Time.time minus stateBeginTime with its delay, nudges the player
	/// each step while waiting, and calls the next transition once the delay has passed.
	/// </summary>
	public virtual void FixedUpdate () {
		if(this.curState == 0) { //Stage playing
		}
		else if(this.curState == 1) {
			// After 6 seconds of death, the game returns to the menu if no lives are left and
			// otherwise respawns the player in the same stage.
			if(Time.time - this.stateBeginTime > 6.0f) {
				if(this.life <= 0)
					this.BackToMainMenu();
				else
					this.StartStage(true);
			}
		}
		else if(this.curState == 2) {
			float stateDelay = 5.5f;
			float timeCounter = Time.time - this.stateBeginTime;
			
			if(timeCounter > stateDelay) {
				EnemyManager.instance.Clear();
				ItemManager.instance.Clear();
				StartShop();
			}
			else if(timeCounter >= 2.0f && timeCounter - Time.deltaTime < 2.0f) { //close door
				doorClass.CloseDoor();
			}
			else { 
				Vector3 pos = PlayerChar.instance.GetTransform().position;
				// Speed is the exit distance over 5.5 seconds: endPosX − charMaxX = 5.5 gives 1
				// unit per second.
				pos.x += Time.deltaTime * ((endPosX - charMaxX) / stateDelay);
				PlayerChar.instance.GetTransform().position = pos;
			}
		}
		else if(this.curState == 3) {
			float stateDelay = 3.0f;
			// After 3 seconds the door closes, the player turns idle and active, and gameplay
			// begins.
			if(Time.time - this.stateBeginTime > stateDelay) {
				doorClass.CloseDoor();
				PlayerChar.instance.SetAnim("Idle", WrapMode.Loop);
				PlayerChar.instance.Activate(true);
				this.StateToGameplay();
			} else {
				Vector3 pos = PlayerChar.instance.GetTransform().position;
				// startPosX − spawnPosX is 3, so the walk-in runs at 1 unit per second and covers
				// about 3 units.
				pos.x = PlayerChar.instance.GetTransform().position.x + Time.deltaTime * ((this.startPosX - this.spawnPosX) / stateDelay);
				PlayerChar.instance.GetTransform().position = pos;
			}
		}
		else if(this.curState == 4) {
			float stateDelay = 3.0f;
			if(Time.time - this.stateBeginTime > stateDelay) {
				this.Shopping();
			} else {
				Vector3 pos = PlayerChar.instance.GetTransform().position;
				pos.x = PlayerChar.instance.GetTransform().position.x + Time.deltaTime * ((this.startPosX - this.spawnPosX) / stateDelay);
				PlayerChar.instance.GetTransform().position = pos;
			}
		}
		else if(this.curState == 6) {
			float stateDelay = 3.0f;
			if(Time.time - this.stateBeginTime > stateDelay) {
				Shop.instance.EndShop();
				// In the lite version the run ends at the banner once stage 5 or later has been
				// played.
				if(this.isLiteVersion && this.curStage >= 5) {
					this.StartBanner();
				}
				else {
					this.StartStage(false);
				}
			} else {
				Vector3 pos = PlayerChar.instance.GetTransform().position;
				// The same exit walk as at stage clear, but over 3 seconds instead of 5.5.
				pos.x = PlayerChar.instance.GetTransform().position.x + Time.deltaTime * ((this.endPosX - this.charMaxX) / stateDelay);
				PlayerChar.instance.GetTransform().position = pos;
			}
		}
		else if(this.curState == 8) {
		}
	}
	
	/// <summary>
	/// These methods only pass the notice on to inputManager.
	/// </summary>
	public virtual void OnAttackWeaponChanged() {
		this.inputManager.OnAttackWeaponChanged();
	}
	
	public virtual void OnMaxHPChanged() {
		this.inputManager.OnMaxHPChanged();
	}
	
	public virtual void OnHPChanged() {
		this.inputManager.OnHPChanged();
	}
	
	public virtual void OnPlayerAttack(int slotIndex, float cooltime) {
		this.inputManager.OnPlayerAttack(slotIndex, cooltime);
	}
	
	public virtual void RefreshKeyIcon() {
		this.inputManager.RefreshKeyIcon();
	}
	
	public virtual void ShowItemEffectText(int itemEffectIndex) {
		this.inputManager.ShowItemEffectText(itemEffectIndex);
	}
	
	/// <summary>
	/// Builds the death overlay; with blood turned off, the effect plane is tinted cyan.
	/// </summary>
	public virtual void StartDiedScene(bool showLifeCount) {
		GameObject diedScene = (GameObject)GameObject.Instantiate(this.diedScenePrefab);
		
		if(!Option.bloodON) {
			Transform planeTransform = diedScene.transform.Find("DiedEffect/Plane01");
			Material mat = planeTransform.renderer.material;
			mat.color = Color.cyan;
		}
		
		Transform diedScenePrefabTransform = this.diedScenePrefab.transform;
		Transform diedSceneTransform = diedScene.transform;
		// Gives the instance the same local position, rotation and scale as the prefab.
		diedSceneTransform.localPosition = diedScenePrefabTransform.localPosition;
		diedSceneTransform.localRotation = diedScenePrefabTransform.localRotation;
		diedSceneTransform.localScale = diedScenePrefabTransform.localScale;
	
		
		Transform[] textTransformList = new Transform[6];
		textTransformList[0] = diedScene.transform.Find("DiedEffect/game over");
		textTransformList[1] = diedScene.transform.Find("DiedEffect/1");
		textTransformList[2] = diedScene.transform.Find("DiedEffect/2");
		textTransformList[3] = diedScene.transform.Find("DiedEffect/3");
		textTransformList[4] = diedScene.transform.Find("DiedEffect/4");
		textTransformList[5] = diedScene.transform.Find("DiedEffect/cha");
		
		// Of the first five texts, only the one at index life − 1 is kept. Life 3 keeps child "2",
		// the count left once Died takes a life; life 1 keeps "game over" and also hides "cha".
		// Without the life option every text is hidden.
		if(showLifeCount) {
			for(int i=0; i<5; i++) {
				if(life-1 != i)
					textTransformList[i].gameObject.active = false;
			}
			if(this.life <= 1)
				textTransformList[5].gameObject.active = false;
		} else {
			
			for(int i=0; i<6; i++) {
				textTransformList[i].gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// Spawns the stage text overlay, plays its "Play" animation and writes the given text into its
	/// TextMesh; StartStage and StageClear use it for their messages.
	/// </summary>
	public virtual void StartTextEffect(string text) {
		GameObject stageScene = (GameObject)GameObject.Instantiate(this.stageScenePrefab);
		Transform stageScenePrefabTransform = this.stageScenePrefab.transform;
		Transform stageSceneTransform = stageScene.transform;
		stageSceneTransform.localPosition = stageScenePrefabTransform.localPosition;
		stageSceneTransform.localRotation = stageScenePrefabTransform.localRotation;
		stageSceneTransform.localScale = stageScenePrefabTransform.localScale;
		Transform textEffectTransform = stageScene.transform.Find("TextEffect");
		textEffectTransform.animation.CrossFade("Play", 0.01f);
		Transform textTransform = stageScene.transform.Find("TextEffect/Dummy01/Dummy04/text/Text");
		TextMesh textMesh = (TextMesh)textTransform.GetComponent(typeof(TextMesh));
		textMesh.text = text;
	}
}
