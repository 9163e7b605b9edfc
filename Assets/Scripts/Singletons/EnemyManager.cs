using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class EnemyManager : MonoBehaviour {	
	public static EnemyManager instance;
	protected float spawnPeriod;
	protected int maxEnemyInGameWorld;
	protected int enemyToSpawn = 99999;//for tests, we only spawn certain amount of enemy
		
	protected Array enemyPrefabsInCurStage = new Array();//valid character in current stage
	protected Array enemySpawnPercentages = new Array();//we store the spawn rate of each characters
	
	protected int enemySpawned;
	/// <summary>
	/// Reset sets this to spawnPeriod - 1, so after OnStageStart the first spawn waits one second.
	/// </summary>
	protected float timeSinceLastSpawn = 3;//so we spawn some enemy in the first frame
	protected Array enemyArray = new Array();//store enemies in current game world
	protected Array spawnSceneArray = new Array();
	protected Array mobInfoArray = new Array();//each element is of type MobInfo 
		
	/// <summary>
	/// OnStageStart relies on this list; it is filled in Start, so a stage started before Start
	/// finds no mob.
	/// </summary>
	public virtual void InitMobInfos(){
		if( GameManager.instance.isLiteVersion ){
			mobInfoArray.Add( new MobInfo(1, 3, "Character/Lite_Goblin_BalanceType_0") );
			mobInfoArray.Add( new MobInfo(2, 3, "Character/Lite_Goblin_RangeType_0") );
			mobInfoArray.Add( new MobInfo(4, 10, "Character/Lite_Skeleton") );
			mobInfoArray.Add( new MobInfo(5, 10, "Character/Lite_Skeleton_Warrior") );
		}else{		
			mobInfoArray.Add( new MobInfo(0, 10, "Character/Goblin_BalanceType_0") );
			mobInfoArray.Add( new MobInfo(3, 10, "Character/Goblin_DefenseType_0") );
			mobInfoArray.Add( new MobInfo(5, 10, "Character/Goblin_RangeType_0") );
			mobInfoArray.Add( new MobInfo(7, 10, "Character/Goblin_DefenseType_1") );
			mobInfoArray.Add( new MobInfo(7, 10, "Character/Goblin_SpeedType_0") );
			mobInfoArray.Add( new MobInfo(9, 10, "Character/Goblin_GiantType_0") );		
			mobInfoArray.Add( new MobInfo(11, 9999, "Character/Skeleton") );
			mobInfoArray.Add( new MobInfo(13, 9999, "Character/Skeleton_Crazy") );
			mobInfoArray.Add( new MobInfo(15, 9999, "Character/Skeleton_Warrior") );
			mobInfoArray.Add( new MobInfo(17, 9999, "Character/Skeleton_Chieften") );
		}		
	}
	
	public virtual void Awake(){
		instance = this;
	}

	public virtual void Start(){
		InitMobInfos();
	}
	
	public virtual void StageSpawnParamSetting(){
		//here we alter spawn params according to stage
		int curStage = GameManager.instance.GetCurStage();
		spawnPeriod = 1f;
		// 3 plus a tenth of the stage, truncated, at most 5: stage 9 gives 3, stage 10 gives 4,
		// stage 20 and up 5.
		maxEnemyInGameWorld = (int)(3 +curStage*0.1f);
		if( maxEnemyInGameWorld > 5 ) maxEnemyInGameWorld = 5;
	}
		
	public virtual void OnStageStart(){
		StageSpawnParamSetting();
	
		// Reset reads spawnPeriod, so the stage parameters must be set first.
		Reset();
		
		enemyPrefabsInCurStage.Clear();//just in case
		enemySpawnPercentages.Clear();
				
		float fTotalPercentage = 0;
		int curStage = GameManager.instance.GetCurStage();
		
		// A mob is valid when minStage <= stage <= maxStage, both ends inclusive.
		foreach( MobInfo mobInfoEle in mobInfoArray ){//we go through each enemy mobType, find out if valid character in current stage
			//we also calculate the spawn rate in current stage for each valid character
			if( curStage >= mobInfoEle.minStage && curStage <= mobInfoEle.maxStage ){
				// Prefabs load once and stay cached while in range; out of range they are dropped
				// and loaded again later.
				if( mobInfoEle.prefab == null ){
					mobInfoEle.prefab = (GameObject)Resources.Load(mobInfoEle.filename);
				}
				enemyPrefabsInCurStage.Add( mobInfoEle.prefab );
				EnemyChar mobChar = (EnemyChar)mobInfoEle.prefab.GetComponent(typeof(EnemyChar));
				// Stores the prefab on its own component; Spawn instantiates GetGameObj() from it.
				mobChar.SetGameObj( mobInfoEle.prefab );
				//calculate spawn percentage for this char in current stage
				int stageDiff = curStage-mobChar.appearStageMin;
				// E.g. appearWeight 10, increment 2, stage 5 with appearStageMin 3 gives 14, then
				// capped at appearWeightMax.
				float spawnPercentage = mobChar.appearWeight + mobChar.appearWeightIncrement * stageDiff;
				if( spawnPercentage > mobChar.appearWeightMax ) spawnPercentage= mobChar.appearWeightMax;
				enemySpawnPercentages.Add( spawnPercentage );
				fTotalPercentage += spawnPercentage;//count the total
			}else{
				mobInfoEle.prefab = null;
			}
		}	
		
		//convert to weight base on total percentage
		for( int i=0; i<enemySpawnPercentages.length; i++ ){
			float tmpPercentage = (float)enemySpawnPercentages[i];
			enemySpawnPercentages[i] = tmpPercentage/fTotalPercentage;//this element is a weight, sum of all enemySpawnPercentages=1
		}
	}
	
	public virtual void Reset(){
		enemySpawned = 0;
		timeSinceLastSpawn = spawnPeriod-1;
		
		Clear();
	}

	public virtual void AddEnemy( EnemyChar enemyChar ){	
		enemyArray.Push( enemyChar );		
	}
	
	public virtual void RemoveEnemy( EnemyChar enemyChar ){
		for( int i=0; i<enemyArray.length; i++ ){
			if( enemyChar == enemyArray[i] ){
				enemyArray.RemoveAt(i);
				break;
			}
		}	
	}
	
	public virtual Array GetEnemyArray(){
		return enemyArray;
	}
	
	public virtual void Clear(){
		foreach( EnemyChar enemyChar in enemyArray ){
			Destroy(enemyChar.gameObject);//remove game world char
		}
		enemyArray.Clear();
		
		foreach( GameObject spawnScene in spawnSceneArray ){//clear spawn scenes
			Destroy( spawnScene );
		}
		spawnSceneArray.Clear();	
	}
	
	public virtual void RemoveSpawnScene( GameObject spawnScene ){
		for( int i=0; i<spawnSceneArray.length; i++ ){
			if( spawnScene == spawnSceneArray[i] ){
				spawnSceneArray.RemoveAt(i);
				break;
			}
		}	
	}
		
	//select a character to spawn
	public virtual EnemyChar SelectSpawnChar(){
		// Roulette pick: with weights 0.5, 0.3, 0.2 and randV 0.7 the first is skipped (0.7 - 0.5
		// = 0.2) and the second picked. Returns the prefab's component, not an instance; null when
		// no mob is valid.
		float randV = Random.value;
		for( int i=0; i<enemyPrefabsInCurStage.length; i++ ){
			float charSpawnPercentage = (float)enemySpawnPercentages[i];
			if( randV <= charSpawnPercentage ){
				GameObject objPrefab = (GameObject)enemyPrefabsInCurStage[i];
				EnemyChar enemyChar = (EnemyChar)objPrefab.GetComponent(typeof(EnemyChar));
				return enemyChar;
			}else{
				randV -= charSpawnPercentage;
			}
		}
		return null;//shouldn't go here
	}

	public virtual void Update(){	
	
		if( GameManager.instance.IsGameplayState() ){
	
			timeSinceLastSpawn += Time.deltaTime;
			if( timeSinceLastSpawn >= spawnPeriod ){
				Spawn();
				// Reset to 0, so leftover time is dropped, and a tick spent while the cap blocks
				// Spawn still waits a full period.
				timeSinceLastSpawn = 0f;
			}
		}
	}
	
	public virtual float GetSpawnPosX( EnemyChar enemyChar, bool closeSpawn ){
		// Offset lies within ±spawnDistVariation; a far spawn pushes it out by spawnDist on the
		// same side, e.g. variation 2, spawnDist 5 and Random.value 0.75 give 1 + 5 = 6.
		float offSet = ( Random.value*2-1 ) * enemyChar.spawnDistVariation;//we need to find a spawn position around us
		if( !closeSpawn ){//spawn fartner away
			if( offSet > 0f ) offSet += enemyChar.spawnDist;
			else offSet -= enemyChar.spawnDist;
		}
		
		float playerCharX = PlayerChar.instance.GetTransform().position.x;
		float spawnPosX = playerCharX + offSet;
		
		GameManager gm = GameManager.instance;
		if( spawnPosX < gm.GetCharMinX() || spawnPosX > gm.GetCharMaxX() ){
			// Mirrors to the other side of the player; the mirrored position is not checked again.
			spawnPosX = playerCharX - offSet;//just in case
		}

		return spawnPosX;
	}

	public virtual void Spawn(){	
		// Spawn scenes still playing count toward the cap as well as live enemies.
		if( enemySpawned < enemyToSpawn &&  enemyArray.length+spawnSceneArray.length < maxEnemyInGameWorld ){	
			//randomly select an enemy to spawn
			EnemyChar enemyChar = SelectSpawnChar();

			//use spawn scene if spawn scene is available
			if( enemyChar.spawnScene != null ){
				//we randomly pick a position, but not too close to current player character
				float spawnPosX = GetSpawnPosX( enemyChar, true );				
				Vector3 spawnPos = new Vector3(spawnPosX,0,0);


				GameObject spawnSceneObj = (GameObject)Instantiate( enemyChar.spawnScene, spawnPos, Quaternion.Euler( 0f, 180f, 0f ) ); 
				spawnSceneObj.transform.localScale = enemyChar.GetGameObj().transform.localScale;//inherits scale setting from character game object
				
				SpawnDeathScene spawnDeadScript = (SpawnDeathScene)spawnSceneObj.GetComponent(typeof(SpawnDeathScene));
              	if( spawnDeadScript ) spawnDeadScript.StartSpawn(enemyChar);
	
				spawnSceneArray.Push( spawnSceneObj );//add it to our list
			}else{//spawn without scene
				bool isJumpSpawn=false;	
				// jumpSpawnRate 0 means never; a jump spawn uses the close position range.
				if( enemyChar.jumpSpawnRate != 0 && Random.value <= enemyChar.jumpSpawnRate ){
					isJumpSpawn = true;
				}
				
				//randomly pick a position
				float spawnPosX = GetSpawnPosX( enemyChar, isJumpSpawn );				

				Vector3 enemyWorldPos = new Vector3(spawnPosX,0,0);
				
				if( isJumpSpawn ){//jump spawn will be at a height
					enemyWorldPos = new Vector3(spawnPosX,0.64f,2.5f);
				}
				
				GameObject spawnedEnemyObj = (GameObject)Instantiate( enemyChar.GetGameObj(), enemyWorldPos, Quaternion.Euler( 0f, 180f, 0f ) ); 			
				EnemyChar spawnedEnemyChar = (EnemyChar)spawnedEnemyObj.GetComponent( typeof(EnemyChar) );
				AddEnemy( spawnedEnemyChar );//Add it to our enemy array;
				
				if( isJumpSpawn ){
					spawnedEnemyChar.StateToPreSpawn();
				}
			}
			
			enemySpawned++;
		}
	}
}
