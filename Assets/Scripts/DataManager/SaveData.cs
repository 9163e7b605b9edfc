/*
 * Keeps game progress in PlayerPrefs slots, where every key is a base name plus the slot number,
 * such as "Money2", and a slot exists only while "Saved" plus that number holds 1. Save reads the
 * GameManager and PlayerChar singletons into those keys and then refreshes the best records; Load
 * pushes the same keys back into the singletons and returns the stored game state. Best stage,
 * kills and difficulty live in unslotted keys mirrored by static fields.
 * CheckAndConvertOldSaveData moves a legacy unslotted save into the first free slot among 0 to 5.
 */
using UnityEngine;

[System.Serializable]
public class SaveData : MonoBehaviour
{	
	//PlayerPrefs에서 key는 전체가 유니크해야 했다. 따라서 세이브 슬롯을 여러개 만들고 싶다면, key명 앞에 주어진 인덱스번호에 해당하는 슬롯 번호를 붙이는 형태로 하면 될 것이다.
	//주어진 index가 2라면, key = "Saved_2" 이런식으로.
	
	//best record : saved independently, not at separate save files.
	public static int bestStage=0;
	/// <summary>
	/// Hold 0 until LoadBestRecord runs; UpdateBestRecord raises them.
	/// </summary>
	public static int bestKills=0;
	public static int bestDifficulty=0;
	
	//get stat text info of save slot
	public static string GetSaveSlotInfo(int slotNum)
	{
		string infoText;
		if(IsSaveExist(slotNum)){
			//load stat from save file
			int curStageNum = PlayerPrefs.GetInt("Stage"+slotNum, 0);
			int difficulty = PlayerPrefs.GetInt("Difficulty"+slotNum, 0);
			int totalKills = PlayerPrefs.GetInt("TotalKills"+slotNum, 0);
			
			string difficultyString = "Easy";
			// Difficulty 2 reads "Hard", the NORMAL constant reads "Normal", anything else "Easy";
			// stage 5, 120 kills and difficulty 2 give "Warrior\n5 Stage\n120 Kills\nHard".
			if(difficulty == DifficultyLevel.NORMAL)
				difficultyString = "Normal";
			else if(difficulty == 2)
				difficultyString = "Hard";
				
			infoText =  "Warrior\n" + curStageNum + " Stage\n" + totalKills + " Kills\n" + difficultyString ;
		}
		else{ //empty slot
			infoText = "Empty";
		}
		
		return infoText;
	}
	
	//Load
	public static int Load(int slotNum)
	{	
		// Best records are loaded even when the slot turns out empty.
		LoadBestRecord();

		int saved = PlayerPrefs.GetInt("Saved"+slotNum, 0);
		// An empty slot also returns 0, the same as a saved state of 0, so callers tell them apart
		// with IsSaveExist.
		if(saved == 0)	//데이터가 없다.
			return 0;
		
		GameManager gameManager = GameManager.instance;
		PlayerChar playerChar = PlayerChar.instance;
		
		int curStageNum = PlayerPrefs.GetInt("Stage"+slotNum, 0);
		gameManager.SetCurStage(curStageNum);
		
		int difficulty = PlayerPrefs.GetInt("Difficulty"+slotNum, 0);
		gameManager.SetDifficulty( difficulty );
		
		// Only returned to the caller, not applied here.
		int curState = PlayerPrefs.GetInt("GameState"+slotNum, 0);
	
		int money = PlayerPrefs.GetInt("Money"+slotNum, 0);
		gameManager.SetMoney(money);
		int life = PlayerPrefs.GetInt("Life"+slotNum, 0);
		gameManager.SetLife(life);
		int totalKills = PlayerPrefs.GetInt("TotalKills"+slotNum, 0);
		gameManager.SetTotalKills(totalKills);
		int stageKills = PlayerPrefs.GetInt("StageKill"+slotNum, 0);
		gameManager.SetKillsCount(stageKills);
		
		
		string equipKeyPrefix = "Equip"+slotNum+"_";
		
		// Eleven equipment types, 0 to 10, under "Equip<slot>_<type>"; types up to 8 are weapons,
		// and a level with no prefab is skipped.
		for(int i=0;i<=10;i++){
			int productLevel = PlayerPrefs.GetInt( equipKeyPrefix+i, 0);
			GameObject ShopItemPrefab = Shop.instance.GetShopItemPrefabOf(i, productLevel);
			
			if(ShopItemPrefab != null){
				if(i<=8)	//Weapon Item
					playerChar.TakeWeapon(ShopItemPrefab,i);
				else if(i==ItemTypeID.SHIELD)	//Shield
					playerChar.TakeShield (ShopItemPrefab);
				else if(i==ItemTypeID.ARMOR_SUIT)//ArmorSuit
					playerChar.TakeArmorSuit(ShopItemPrefab);
			}
			
		}
		
		
		int Weapon1Index = PlayerPrefs.GetInt("Weapon1Index"+slotNum, 0);
		// A negative stored index leaves that weapon slot as it is; a missing key reads as 0.
		if(Weapon1Index >=0 ) playerChar.SetWeaponSlot(0, Weapon1Index);
		
		int Weapon2Index = PlayerPrefs.GetInt("Weapon2Index"+slotNum, 0);
		if(Weapon2Index >=0 ) playerChar.SetWeaponSlot(1, Weapon2Index);
		
		int Weapon3Index = PlayerPrefs.GetInt("Weapon3Index"+slotNum, 0);
		if(Weapon3Index >=0 ) playerChar.SetWeaponSlot(2, Weapon3Index);
		
		int Weapon4Index = PlayerPrefs.GetInt("Weapon4Index"+slotNum, 0);
		if(Weapon4Index >=0 ) playerChar.SetWeaponSlot(3, Weapon4Index);
		
		int curWeaponIndex = PlayerPrefs.GetInt("CurWeaponIndex"+slotNum, 0);
		playerChar.ChangeCurWeapon(curWeaponIndex);

		float hp = PlayerPrefs.GetFloat("HP"+slotNum, 0);
		float maxHP = PlayerPrefs.GetFloat("MaxHP"+slotNum, 0);
		// maxHP is set first so the restored maximum is in place when current HP is applied.
		playerChar.maxHP = maxHP;
		playerChar.SetHP(hp);
		
		int keyCount = PlayerPrefs.GetInt("KeyCount"+slotNum, 0);
		playerChar.SetKeyCount(keyCount);

		float totalGameTime = PlayerPrefs.GetFloat("TotalGameTime"+slotNum, 0);
		gameManager.SetTotalGameTime(totalGameTime);
		
		float totalGameplayTime = PlayerPrefs.GetFloat("TotalGameplayTime"+slotNum, 0);
		gameManager.SetTotalGameplayTime(totalGameplayTime);

		float stagePlayTime = PlayerPrefs.GetFloat("StagePlayTime"+slotNum, 0);
		gameManager.SetStagePlayTime(stagePlayTime);
		
		
		return curState;
	}
	
	//Is Save File Exist? 
	public static bool IsSaveExist(int slotNum)
	{
		int saved = PlayerPrefs.GetInt("Saved"+slotNum, 0);
		
		// Only exactly 1 counts; a missing key reads 0 and means empty.
		return saved == 1;
	}

	//remove save
	public static void RemoveSave(int slotNum)
	{
		//정말로 데이터를 지우면, continue 버튼을 눌렀을 때 타이틀 화면으로 돌아가게 된다.
		PlayerPrefs.SetInt("Saved"+slotNum, 0);
	}
	
	//Save
	public static void Save(int slotNum)
	{
		GameManager gameManager = GameManager.instance;
		PlayerChar playerChar = PlayerChar.instance;
		
		// The slot is flagged as present before any of its data is written.
		PlayerPrefs.SetInt("Saved"+slotNum, 1);
		
		//Stage Num
		int stageNum = gameManager.GetCurStage();
		PlayerPrefs.SetInt("Stage"+slotNum, stageNum);
		
		//difficulty
		int difficulty = gameManager.GetDifficulty();
		PlayerPrefs.SetInt("Difficulty"+slotNum, difficulty);
		
		//Game State
		int curState = gameManager.GetCurState();
		PlayerPrefs.SetInt("GameState"+slotNum, curState);

		//Money, Life
		int money = gameManager.GetMoney();
		PlayerPrefs.SetInt("Money"+slotNum, money);
		int life = gameManager.GetLife();
		PlayerPrefs.SetInt("Life"+slotNum, life);
		int totalKills = gameManager.GetTotalKills();
		PlayerPrefs.SetInt("TotalKills"+slotNum, totalKills);
		int stageKills = gameManager.GetCurStageKills();
		PlayerPrefs.SetInt("StageKill"+slotNum, stageKills);
		

		string equipKeyPrefix = "Equip"+slotNum+"_";
	
		//PlayerChar Equipment
		for(int i=0;i<=10;i++){
			// Stores the product level the player holds for each type, read back by Load's
			// matching loop.
			int productLevel = playerChar.GetProductLevelOfType(i);
			PlayerPrefs.SetInt( equipKeyPrefix+i, productLevel);
		}

		//PlayerChar가 장착한 weapon의 index
		int Weapon1Index = playerChar.GetWeaponSlot(0);
		// Stored as is, negatives included, which Load then skips.
		PlayerPrefs.SetInt("Weapon1Index"+slotNum, Weapon1Index);
		int Weapon2Index = playerChar.GetWeaponSlot(1);
		PlayerPrefs.SetInt("Weapon2Index"+slotNum, Weapon2Index);
		int Weapon3Index = playerChar.GetWeaponSlot(2);
		PlayerPrefs.SetInt("Weapon3Index"+slotNum, Weapon3Index);
		int Weapon4Index = playerChar.GetWeaponSlot(3);
		PlayerPrefs.SetInt("Weapon4Index"+slotNum, Weapon4Index);
		
		int curWeaponIndex = playerChar.GetCurWeaponIndex();
		PlayerPrefs.SetInt("CurWeaponIndex"+slotNum, curWeaponIndex);
		
		//Player HP(Current HP & maxHP) 2013/03/01
		float hp = playerChar.GetHP();
		float maxHP = playerChar.maxHP;
		
		PlayerPrefs.SetFloat("HP"+slotNum, hp);
		PlayerPrefs.SetFloat("MaxHP"+slotNum, maxHP);
		
		//Key Count
		PlayerPrefs.SetInt("KeyCount"+slotNum, playerChar.GetKeyCount());
		
		//Play Time
		PlayerPrefs.SetFloat("TotalGameTime"+slotNum, gameManager.GetTotalGameTime());
		PlayerPrefs.SetFloat("TotalGameplayTime"+slotNum, gameManager.GetTotalGameplayTime());
		PlayerPrefs.SetFloat("StagePlayTime"+slotNum, gameManager.GetStagePlayTime());
		
		
		// Runs on every save.
		UpdateBestRecord();
		
	}
	
	//load best records
	public static void LoadBestRecord(){
		bestStage = PlayerPrefs.GetInt("BestStage", 0);		
		bestKills = PlayerPrefs.GetInt("BestKills", 0);		
		bestDifficulty = PlayerPrefs.GetInt("BestDifficulty", 0);		
	}
	
	//update best record
	public static void UpdateBestRecord()
	{
		GameManager gameManager = GameManager.instance;
		
		int curStageNum = gameManager.GetCurStage();	
		int totalKillsNum = gameManager.GetTotalKills();
		int difficulty = gameManager.GetDifficulty();
		
		// Bests change only when both difficulty and stage are at least the stored best, with
		// kills raised only inside that case: from best (1, stage 4, 50 kills), saving at (1,
		// stage 3, 90) changes nothing, while (2, stage 5, 40) gives stage 5, difficulty 2, kills
		// still 50. The comparison uses the static fields, so it depends on LoadBestRecord having
		// run.
		if( difficulty >= bestDifficulty ){
			if( curStageNum >= bestStage ){
				bestDifficulty = difficulty;				
				bestStage = curStageNum;
				
				if( totalKillsNum > bestKills )
					bestKills = totalKillsNum;
				
				PlayerPrefs.SetInt("BestStage", bestStage);
				PlayerPrefs.SetInt("BestKills", bestKills);
				PlayerPrefs.SetInt("BestDifficulty", bestDifficulty);
			}	
		}
	}
	

	//이전 세이브 데이터가 존재한다면 새로운 세이브 파일로 컨버트한다.
	public static int CheckAndConvertOldSaveData()
	{
		// The legacy save uses the base key names with no slot suffix.
		int saved = PlayerPrefs.GetInt("Saved", 0);
		if(saved == 0)	//세이브 데이터가 없고, default 값을 얻어왔다.
			return 0;
		
		
		int findOffset = -1;
		// Takes the lowest-numbered empty slot from 0 to 5.
		for(int i=0;i<6;i++){
			if(!IsSaveExist(i))
			{
				findOffset = i;
				break;
			}				
		}
		
		if(findOffset == -1)
		{
			Debug.Log("CheckAndConvertOldSaveData - No Empty Slot");
			// With every slot full, the legacy flag is cleared anyway, so the old data is never
			// copied.
			PlayerPrefs.SetInt("Saved", 0);
			return 0;
		}
		
		
		//이전의 세이브 데이터가 존재한다. 새로운 슬롯으로 옮긴다.
		Debug.Log("CheckAndConvertOldSaveData - Convert to slot #" + findOffset);
		
		PlayerPrefs.SetInt("Saved"+findOffset, 1);
		
		//Stage Num
		int stageNum = PlayerPrefs.GetInt("Stage", 0);
		PlayerPrefs.SetInt("Stage"+findOffset, stageNum);
		
		//difficulty
		int difficulty = PlayerPrefs.GetInt("Difficulty", 0);
		PlayerPrefs.SetInt("Difficulty"+findOffset, difficulty);
		
		//Game State
		int curState = PlayerPrefs.GetInt("GameState", 0);
		PlayerPrefs.SetInt("GameState"+findOffset, curState);

		//Money, Life
		int money = PlayerPrefs.GetInt("Money", 0);
		PlayerPrefs.SetInt("Money"+findOffset, money);
		int life = PlayerPrefs.GetInt("Life", 0);
		PlayerPrefs.SetInt("Life"+findOffset, life);
		int totalKills = PlayerPrefs.GetInt("TotalKills", 0);
		PlayerPrefs.SetInt("TotalKills"+findOffset, totalKills);
		int stageKills = PlayerPrefs.GetInt("StageKill", 0);
		PlayerPrefs.SetInt("StageKill"+findOffset, stageKills);
		

		string equipKeyPrefix = "Equip"+findOffset+"_";
	
		//PlayerChar Equipment
		for(int i=0;i<=10;i++){
			// Legacy equipment keys are "Equip<type>" with no underscore; the new ones add the
			// slot and an underscore.
			int productNum = PlayerPrefs.GetInt("Equip"+i, 0);
			PlayerPrefs.SetInt( equipKeyPrefix+i, productNum);
		}

		//PlayerChar가 장착한 weapon의 index
		int Weapon1Index = PlayerPrefs.GetInt("Weapon1Index", 0);
		PlayerPrefs.SetInt("Weapon1Index"+findOffset, Weapon1Index);
		int Weapon2Index = PlayerPrefs.GetInt("Weapon2Index", 0);
		PlayerPrefs.SetInt("Weapon2Index"+findOffset, Weapon2Index);
		int Weapon3Index = PlayerPrefs.GetInt("Weapon3Index", 0);
		PlayerPrefs.SetInt("Weapon3Index"+findOffset, Weapon3Index);
		int Weapon4Index = PlayerPrefs.GetInt("Weapon4Index", 0);
		PlayerPrefs.SetInt("Weapon4Index"+findOffset, Weapon4Index);
		
		int curWeaponIndex = PlayerPrefs.GetInt("CurWeaponIndex", 0);
		PlayerPrefs.SetInt("CurWeaponIndex"+findOffset, curWeaponIndex);
		
		//Player HP(Current HP & maxHP) 2013/03/01
		float hp = PlayerPrefs.GetFloat("HP", 0);
		float maxHP = PlayerPrefs.GetFloat("MaxHP", 0);
		
		PlayerPrefs.SetFloat("HP"+findOffset, hp);
		PlayerPrefs.SetFloat("MaxHP"+findOffset, maxHP);
		
		//Key Count
		PlayerPrefs.SetInt("KeyCount"+findOffset, PlayerPrefs.GetInt("KeyCount", 0));
		
		//Play Time
		PlayerPrefs.SetFloat("TotalGameTime"+findOffset, PlayerPrefs.GetFloat("TotalGameTime", 0));
		PlayerPrefs.SetFloat("TotalGameplayTime"+findOffset, PlayerPrefs.GetFloat("TotalGameplayTime", 0));
		PlayerPrefs.SetFloat("StagePlayTime"+findOffset, PlayerPrefs.GetFloat("StagePlayTime", 0));

	
		
		
		//원래 세이브 파일을 수정한다.
		PlayerPrefs.SetInt("Saved", 0);

		// Returns 0 on every path.
		return 0;
	}		
}
