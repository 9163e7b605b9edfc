/*
 * Extends Character into an AI-controlled enemy whose stats scale with the current stage and
 * difficulty. Awake scales speed, HP, armor and power after the base setup. Start creates and
 * attaches the weapon, then normalizes the AI strategy weights and picks one at random. Each
 * FixedUpdate lets the chosen strategy act before the base physics step. On death the enemy spawns
 * an item, counts a kill and plays an optional death scene, and 1.5 seconds later it removes
 * itself from EnemyManager and is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class EnemyChar : Character
{
	//settings
	public float minDist = 2;
	public float attackRange = 4;
	
	public GameObject weaponPrefab = null;
	
	protected GameObject weaponInstance;
	
	public GameObject spawnScene;
	public GameObject deathScene;
	
	public float spawnDist = 3;
	public float spawnDistVariation = 3;
	
	public float jumpSpawnRate = 0;
	
	//spawn related
	public float appearWeight = 1;
	public float appearWeightIncrement = 0;
	public float appearWeightMax = 1;
	
	public int appearStageMin=0;
	public int appearStageMax=9999;
	
	//difficulty increment
	public float maxSpeedIncrement = 0;
	public float maxHPIncrement = 0;
	
	public float armorIncrement= 0;
	public float powerIncrement= 0;

	//ai
	public AIStrategy[] aiArray;
	
	protected AIStrategy curAIStrategy;
	
	/// <summary>
	/// Easy plays 6 stages lower and normal 3 lower, so early stages can give a negative count that
	/// lowers stats. Example: stage 10 on normal gives 7; maxSpeed 20 with increment 0.5 becomes
	/// 23.5, and moveAccel and moveAnimSpeed scale by 23.5 / 20 = 1.175.
	/// </summary>
	public virtual void ApplyStageBalancing()
	{
		//increment
		var curStage = GameManager.instance.GetCurStage();
		var difficulty = GameManager.instance.GetDifficulty();		
		
		if( difficulty == DifficultyLevel.EASY ) 
			curStage -= 6;  //easy difficulty
		else if( difficulty == DifficultyLevel.NORMAL ) 
			curStage -= 3;  //medium
		
		//maxSpeed
		var prevMaxSpeed = maxSpeed;
		maxSpeed += maxSpeedIncrement * curStage;
		
		//adjust speed
		moveAccel *= maxSpeed / prevMaxSpeed;
		moveAnimSpeed *= maxSpeed / prevMaxSpeed;
		
		//maxHP
		maxHP += maxHPIncrement * curStage;
		// maxHP and powerUp are floored at 1; armor and maxSpeed have no floor.
		if( maxHP < 1 ) maxHP = 1;
			
		// Overwrites the HP that base Awake set from the unscaled maxHP.
		HP = maxHP;
		
		//armor
		armor += armorIncrement * curStage;
		
		//powerUp
		powerUp += powerIncrement * curStage;
		if( powerUp < 1 ) powerUp = 1;
	}
	
	public override void Awake()
	{
		base.Awake(); 
		
		ApplyStageBalancing();
	}
	
	public override void Start()
	{
		base.Start();
		
		//create weapon
		weaponInstance = (GameObject)Instantiate( weaponPrefab );
		curWeapon = (Weapon)weaponInstance.GetComponent( typeof( Weapon ) );
		curWeapon.SetOwnerChar( this );
		
		curWeapon.SetPrefabOfSelf( weaponPrefab );  //spawn-able
		curWeapon.AttachToChar( this, weaponBone );
		
		//ai
		InitAI();
	}
	
	//internal
	public override void FixedUpdate()
	{
		//handle ai
		UpdateAI();
		
		// The AI runs before this, so its Move or Attack calls change the velocity applied in the
		// same step.
		base.FixedUpdate();
	}
	
	public override bool Damage( float damage, float attackerPosX, float blowPower, float damageTime )
	{
		// Pre-spawn (state 6) ignores hits; the spawning state 7 does not.
		if( curState == 6 ) return false; //not allow damage to sky cross
		
		return base.Damage( damage, attackerPosX, blowPower, damageTime );
	}
	
	public virtual void InitAI()
	{
		foreach( AIStrategy aiStrategy in aiArray ) {
			aiStrategy.SetTargetChar( this );
		}
		
		ReCalcAIWeights();
		RandomSelectAIStrategy();
	}
	
	/// <summary>
	/// Normalizes the weights in place so they sum to 1, e.g. 2, 1, 1 become 0.5, 0.25, 0.25;
	/// calling it again leaves them unchanged.
	/// </summary>
	public virtual void ReCalcAIWeights()
	{
		var totalWeight = 0.0f;
		foreach( AIStrategy strategy in aiArray ) {
			totalWeight += strategy.weight;
		}
		
		for( var i=0; i<aiArray.Length; i++ ) {
			AIStrategy aiStrategy = aiArray[ i ];
			aiStrategy.weight = aiStrategy.weight / totalWeight;
		}
	}
	
	/// <summary>
	/// Roulette selection: with weights 0.5, 0.25, 0.25 and a draw of 0.6, the first is skipped,
	/// 0.1 remains and the second is chosen. The previous strategy is ended only when a new one is
	/// picked.
	/// </summary>
	public virtual void RandomSelectAIStrategy()
	{
		var random = Random.value;
		AIStrategy aiStrategy; 
		
		for( var i=0; i<aiArray.Length; i++ ) {
			aiStrategy = aiArray[ i ];
			
			if( random <= aiStrategy.weight ) {  //got it
				//end ai
				if( curAIStrategy ) curAIStrategy.EndAI();
				
				curAIStrategy = aiStrategy;
				curAIStrategy.StartAI();
				break;
			}
			
			random -= aiStrategy.weight;
		}
	}
	
	public virtual void UpdateAI()
	{
		// The strategy runs only while the state number is 2 or less, which covers idle, moving
		// and attacking.
		if( curAIStrategy && curState <= 2 ) //not when we are dying/damage/whatever
			curAIStrategy.UpdateAI();
	}
	
	public override void StateToDeath()
	{
		base.StateToDeath();
		
		//spawn item
		var objPos = transformObj.position;
		// The item appears at half the enemy's height, at z -0.5.
		objPos.y += boundHeight*0.5f;
		objPos.z = -0.5f;
		ItemManager.instance.SpawnItem( objPos );
		
		//informat game manager
		GameManager.instance.AddKillsCount( 1 );
		
		if( deathScene != null ) {  //spawn death effect / scene
			var deathSceneObj = (GameObject)Instantiate( deathScene, transformObj.position, transformObj.rotation );
			deathSceneObj.transform.localScale = transformObj.localScale;
			
			var spawnDeathSceneComp = (SpawnDeathScene)deathSceneObj.GetComponent(typeof(SpawnDeathScene));
			if( spawnDeathSceneComp )
				spawnDeathSceneComp.StartDeath( this );
		}
	}
	
	/// <summary>
	/// Called from base FixedUpdate 1.5 seconds into the death state.
	/// </summary>
	public override void OnDestroy()
	{
		//this happens when death animation is finished///////
		//destroy object
		EnemyManager.instance.RemoveEnemy( this );
		
		Destroy( gameObject );
	}	
	
	/// <summary>
	/// Only the player's projectiles count, and not while this enemy is dead or in its damage
	/// state. The hit sound plays even on a block. The projectile's own x, not the shooter's,
	/// decides the block side and the knockback direction.
	/// </summary>
	public virtual void OnArrowHit( Projectile projectile )
	{
		var attacker = projectile.GetAttacker();
		
		if( attacker==PlayerChar.instance && curState != CharacterState.DEATH && curState != CharacterState.DAMAGE ) {
			var weapon = projectile.GetOwner();
			
			//hit
			PlayAudioClip( AUDIO_CHANNEL_FOR_BATTLE, weapon.hitSound );
			
			var attackerPosX = projectile.GetTransform().position.x;
			
			if( RangeDamage( weapon.GetAttackDamage(), attackerPosX, weapon.blowPower, weapon.damageStateTime ) ) {
				projectile.OnDamage( this );
				
				//destroy the projectile unless it may pierce
				if( ! projectile.pierce )
					Destroy( projectile.gameObject );
			}
			else { //block
				projectile.OnBlocked( this );
				
				if( ! projectile.pierceOnBlock )
					Destroy( projectile.gameObject );
			}
		}
	}
}
