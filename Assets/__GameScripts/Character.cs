/*
 * Drives a side-scrolling combat character as a small integer state machine: idle 0, moving 1,
 * attacking 2, pre-spawn 6 and spawning 7, plus the death, damage and neutralized states from
 * CharacterState. Move, StopMove and Attack change state from control input, and Damage and
 * RangeDamage change it from hits; each sets curVelocity and cross-fades an animation. FixedUpdate
 * then updates buffs, runs the logic for the current state, moves the character by curVelocity and
 * clamps it to the ground and to the GameManager's x range. Awake must run first, because it
 * caches the transform, material, bounds and range that every other method uses.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Character : MonoBehaviour
{
	//audio channels of audioObjs
	public const int AUDIO_CHANNEL_FOR_BATTLE = 0;
	public const int AUDIO_CHANNEL_FOR_EFFECT = 1;
	
	//settings
	public float moveAccel = 10;
	public float maxSpeed = 20;
	public float moveAnimSpeed = 1.5f;
	
	public float maxHP = 10.0f;
	
	public string weaponBone;
	public string throwWeaponBone;
	public string shieldBone;
	
	public AudioClip deathSound;
	/// <summary>
	/// Indexed by channel: AUDIO_CHANNEL_FOR_BATTLE selects element 0 and AUDIO_CHANNEL_FOR_EFFECT
	/// element 1. PlayAudioClip and StopAudio ignore an index past the end.
	/// </summary>
	public AudioSource[] audioObjs;
	
	public GameObject shieldPrefab = null;
	
	//object reference
	public string materialObject;
	protected Material mainMaterial;
	
	//bound
	public float boundOffsetY = 0;
	public float boundWidth;
	public float boundHeight;
		
	//character defence against damage
	public float armor = 0;
	public float powerUp = 1;
	public float armorUp = 0;
	public float speedUp = 1;
	
	//attribute
	protected float HP=10.0f;
	
	//internal
	protected float minX;
	protected float maxX;
	/// <summary>
	/// Floor applied after armor, so a hit weaker than the armor deals this amount instead of a
	/// negative one.
	/// </summary>
	protected float minDamage = 0;
	
	protected Vector3 curVelocity;
	
	protected Weapon curWeapon;
	protected Shield curShield;
	
	//cur state
	protected int curState;
	protected float stateBeginTime;
	protected float lastAttackTime = -1000;
	protected float lastMoveDir = 0;
	/// <summary>
	/// Seconds the damage state lasts, copied from the damageTime of the last hit that entered it.
	/// </summary>
	protected float damageStateTime = 1;
	/// <summary>
	/// Zero means no red flash is pending; otherwise it is the time the flash started.
	/// </summary>
	protected float twinkleStartTime = 0;
	
	public virtual int GetCurState() { return curState; }
	public virtual float GetStateBeginTime(){return stateBeginTime; }
	
	/// <summary>
	/// Also rescales the "Move" clip, e.g. moveAnimSpeed 1.5 with speedUp 2 plays it at 3.
	/// </summary>
	public virtual void SetSpeedUp( float speedUp ){  this.speedUp = speedUp;  animation["Move"].speed = moveAnimSpeed * speedUp; }
	public virtual float GetHP(){ return HP; }
	public virtual void SetHP( float amount ){  HP = amount; }
	public virtual float GetMinX(){ return minX; }
	public virtual float GetMaxX(){ return maxX; }
	
	public virtual float GetBoundWidth() {  return boundWidth;  }
	public virtual float GetBoundHeight() {  return boundHeight;  }
	public virtual float GetBoundOffsetY() { return boundOffsetY; }
	
	protected Transform transformObj;
	protected GameObject gameObj;
	//use original scale for material reset
	protected Vector3 originalScale;
	protected Color originalColor;
	
	public virtual Transform GetTransform() { return transformObj; }
	public virtual Vector3 GetOriginalScale() { return originalScale; }
	public virtual Color GetOriginalColor() { return originalColor; }
	public virtual Material GetMaterial() { return mainMaterial;  }
	
	public virtual GameObject GetGameObj() { return gameObj;  }
	public virtual void SetGameObj( GameObject gameObj ) { this.gameObj = gameObj;  }
	
	public virtual float GetPowerUp() {  return powerUp; }
	public virtual float GetArmorUp() {  return armorUp; }
	public virtual float GetSpeedUp() {  return speedUp; }
	//for buff
	protected Array buffArray = new Array();
	protected Array buffToRemoveArray = new Array();
	public virtual void EnableShield( bool enable ) {  if( curShield ) curShield.Enable( enable );	}
	
	/// <summary>
	/// Both overloads cross-fade over 0.01 seconds, so the switch is nearly instant, and they set
	/// the wrap mode for the whole animation component.
	/// </summary>
	public virtual void SetAnim( string anim, WrapMode wrap )
	{
		animation.CrossFade( anim, 0.01f );
		animation.wrapMode = wrap;
	}
	
	public virtual void SetAnim( string anim, WrapMode wrap, float animSpeed )
	{
		animation.CrossFade( anim, 0.01f );
		animation.wrapMode = wrap;
		animation[anim].speed = animSpeed;
	}
	
	/// <summary>
	/// Assigning the clip replaces whatever that source was playing. Nothing plays while sound is
	/// switched off in Option.
	/// </summary>
	public virtual void PlayAudioClip( int audioIndex, AudioClip audioClip )	
	{
		if( ! Option.soundON ) return;
		
		if( audioIndex < audioObjs.Length )   {  
			AudioSource audioObj = audioObjs[ audioIndex ];
			audioObj.clip = audioClip;
			audioObj.Play();
		}
	}
	
	public virtual void StopAudio( int audioIndex )	
	{  
		if( audioIndex < audioObjs.Length )   {  
			AudioSource audioObj = audioObjs[ audioIndex ];
			audioObj.Stop();
		}
	}
	
	/// <summary>
	/// Compares exactly with 0, the value SetCharDir writes; any other yaw counts as facing right.
	/// </summary>
	public virtual bool IsLeftDir()
	{  return transformObj.localEulerAngles.y == 0;
	}
	
	/// <summary>
	/// Turns the character by setting its local yaw: 0 for left, 180 for right.
	/// </summary>
	public virtual void SetCharDir( bool isLeft )
	{
		Vector3 angles = transformObj.localEulerAngles;
		if( isLeft )   {
			angles.y = 0; //left side
		}
		else   {
			angles.y = 180; //right side
		}
		transformObj.localEulerAngles = angles;
	}
	
	/// <summary>
	/// Fetches the horizontal range that FixedUpdate clamps the position into; call it again if the
	/// GameManager's range changes.
	/// </summary>
	public virtual void RefreshMinMax()
	{
		minX = GameManager.instance.GetCharMinX();
		maxX = GameManager.instance.GetCharMaxX();
	}
	
	/// <summary>
	/// Caps at maxHP, e.g. HP 8, maxHP 10 and Heal(5) give 10.
	/// </summary>
	public virtual void Heal( float amount )
	{
		HP += amount;
		if( HP > maxHP ) HP = maxHP;
	}
	
	/// <summary>
	/// Requires a BoxCollider on this object and a child named materialObject with a renderer. The
	/// bounds are the collider scaled by the local scale, e.g. size.x 2 at scale 1.5 gives
	/// boundWidth 3.
	/// </summary>
	public virtual void Awake()
	{	
		//cache
		transformObj = transform;
		gameObj = gameObject;
		
		HP = maxHP;
		
		//handle bound
		BoxCollider boxColl = (BoxCollider)( gameObject.GetComponent( typeof( BoxCollider ) ) );
		boundOffsetY = boxColl.center.y * transformObj.localScale.y * 0.5f;
		boundWidth = boxColl.size.x * transformObj.localScale.x;
		boundHeight = boxColl.size.y * transformObj.localScale.y;
		
		RefreshMinMax();
		
		//handle material, look for the object
		Transform matTrans = transformObj.Find(materialObject); 
		// renderer.material gives this renderer its own material instance, so the color flashes
		// and tints here do not affect other objects using the same asset.
		mainMaterial = matTrans.renderer.material;
		
		if( shieldPrefab != null ) CreateShield( shieldPrefab );
		
		//original
		originalScale = transformObj.localScale;
		originalColor = mainMaterial.color;
		
		StateToIdle();
	}
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Does nothing if shieldBone is not found under the character. The prefab's local position (x,
	/// y, z) is remapped to (x, -z, y) in the bone's frame, e.g. (1, 2, 3) becomes (1, -3, 2). Its
	/// Euler angles get 90 added to x, with y and z swapped.
	/// </summary>
	public virtual void CreateShield( GameObject prefab )
	{
		Transform shieldBoneObj = transformObj.Find( shieldBone );
		if( shieldBoneObj != null ) {
			GameObject shieldObj = (GameObject) Instantiate( prefab  );
			
			Vector3 pos = prefab.transform.localPosition;
			Quaternion rot = prefab.transform.localRotation;
			
			Transform trans = shieldObj.transform;
			trans.parent = shieldBoneObj;
			
			trans.localPosition = new Vector3( pos.x, -pos.z, pos.y );
			trans.localRotation = Quaternion.Euler( rot.eulerAngles.x+90, rot.eulerAngles.z, rot.eulerAngles.y );
			
			trans.localScale = prefab.transform.localScale;
			
			curShield = (Shield) shieldObj.GetComponent( typeof( Shield ) );
		}
	}
	
	/// <summary>
	/// Clears curShield, so EnableShield and RangeDamage stop using it.
	/// </summary>
	public virtual void DestroyShield()
	{
		if( curShield != null ) {
			GameObject obj = curShield.gameObject;
			
			obj.transform.parent = null;
			Destroy( obj );
			
			curShield = null;
		}
	}
	
	/// <summary>
	/// Only an idle or moving character can move. The first call switches to state 1 and starts the
	/// looping animation; later calls only steer and accelerate. A negative moveDist faces left and
	/// pushes velocity toward negative x.
	/// </summary>
	public virtual void Move( float moveDist, string anim, float animSpeed )
	{
		
		if( curState != 0 && curState != 1 ) return;
		
		if( curState != 1 ) {
			curState = 1;
			stateBeginTime = Time.time;
			
			animation.CrossFade( anim );
			animation.wrapMode = WrapMode.Loop;
			
			animation[anim].speed = animSpeed;
		}
		
		SetCharDir( moveDist<0 );
		
		// Velocity is not reset on a change of direction, so reversing first brakes through zero.
		// Example: moveAccel 10 at a 0.02 s step adds 0.2 per call and reaches the cap of 20
		// (speedUp 1) after 100 calls from rest.
		if( moveDist > 0 ) {  //move right
			curVelocity.x += moveAccel * Time.deltaTime;
			if( curVelocity.x > maxSpeed*speedUp ) curVelocity.x = maxSpeed*speedUp;
		}
		else {
			curVelocity.x -= moveAccel * Time.deltaTime;
			if( curVelocity.x < -maxSpeed*speedUp ) curVelocity.x = -maxSpeed*speedUp;
		}
		
		lastMoveDir = moveDist;
	}
	
	public virtual void Move( float moveDist )
	{
		Move( moveDist, "Move", moveAnimSpeed*speedUp );
	}
	
	
	/// <summary>
	/// Only leaves the moving state; attacking, damage and other states are untouched. While idle,
	/// velocity then decays through DecelMoving.
	/// </summary>
	public virtual void StopMove()
	{
		if( curState == 1 ) StateToIdle();
		lastMoveDir = 0;
	}
	
	/// <summary>
	/// Returns true only when an attack actually starts: the character is idle or moving, holds a
	/// weapon, and the weapon reports it can attack. In the last case a refusal calls
	/// OnAttackNotAvailable so subclasses can react.
	/// </summary>
	public virtual bool Attack()
	{
		if( curState != 0 && curState != 1 ) return false;
		if( curWeapon == null ) return false;
		
		//void weapon attack attempt
		if( ! curWeapon.IsAttackAvailable() ) {
			OnAttackNotAvailable();
			return false;
		}
		
		curState = 2;
		stateBeginTime = lastAttackTime = Time.time;
		
		animation.CrossFade( curWeapon.attackAnim, 0.01f );
		animation.wrapMode = WrapMode.Once;
		// Rewind restarts the clip from its first frame even if the same attack clip was still
		// playing.
		animation.Rewind( curWeapon.attackAnim );
		animation[ curWeapon.attackAnim ].speed = curWeapon.attackAnimSpeed;
		
		// From here on, FixedUpdate calls curWeapon.AttackUpdate every step while the state stays
		// 2.
		curWeapon.StartAttack( this );
		
		return true;
	}
	
	/// <summary>
	/// bReverse is true when the attacker stands at a larger x. The effect then spawns 0.5 to the
	/// right, turned 180 degrees; otherwise it spawns 0.5 to the left, unrotated. It sits at 80% of
	/// boundHeight and 0.1 toward negative z. The green prefab is used when blood is switched off.
	/// </summary>
	public virtual void ShowBloodEffect( bool bReverse )
	{
		Vector3 pos = transformObj.position;
		pos.y += boundHeight * 0.8f;
		pos.z -= 0.1f;
		
		Quaternion effRot = new Quaternion();
		if(  bReverse ) {
			pos.x += 0.5f;
			effRot = Quaternion.Euler( 0, 180, 0 );
		}
		else  {
			pos.x -= 0.5f;
			effRot = Quaternion.identity;
		}
		
		if( Option.bloodON )
			Instantiate( Constants.instance.bloodEffectPrefab, pos, effRot );
		else
			Instantiate( Constants.instance.bloodEffectGreenPrefab, pos, effRot );
	}
	
	/// <summary>
	/// With blood off this falls back to the ordinary effect. With blood on, a separate prefab
	/// appears at full height, 0.5 toward negative z, with rotations opposite to ShowBloodEffect
	/// and a random scale between 0.8 and 1.2.
	/// </summary>
	public virtual void ShowDeathBloodEffect( bool bReverse )
	{
		if( !Option.bloodON ) ShowBloodEffect(bReverse);
		else
		{
			Vector3 pos = transformObj.position;
			pos.y += boundHeight * 1;
			pos.z -= 0.5f;
			
			Quaternion effRot = new Quaternion();
			if(  bReverse ) {
				pos.x += 0.5f;
				effRot = Quaternion.identity;
			}
			else  {
				pos.x -= 0.5f;
				effRot = Quaternion.Euler( 0, 180, 0 );
			}
			
			GameObject obj = null;
			if( Option.bloodON )
				obj = (GameObject)Instantiate( Constants.instance.bloodEffectPrefab1, pos, effRot );
			
			obj.transform.localScale = obj.transform.localScale * (0.8f+Random.value*0.4f);
		}
	}
	
	
	/// <summary>
	/// Returns false only for a character already dead. Example: damage 5 with armor 1 and armorUp
	/// 0.5 removes 3.5 HP; with armor 6 the result of -1 is raised to minDamage. HP reaching zero
	/// enters death. Otherwise a nonzero damageTime enters the damage state for that many seconds,
	/// while zero only subtracts HP. Every accepted hit can flash the material red.
	/// </summary>
	public virtual bool Damage( float damage, float attackerPosX, float blowPower, float damageTime )
	{
		if( curState == CharacterState.DEATH ) return false; //in death state
		
		//damage reduced by character's armor
		damage -= armor + armorUp; 
		
		//don't allow less than minn damage 
		if( damage < minDamage ) damage = minDamage;
		
		HP -= damage;
		if( HP <= 0 ) {
			HP = 0;
			StateToDeath();
			
			ShowDeathBloodEffect( attackerPosX > transformObj.position.x );
		}
		else if( damageTime != 0 ) {
			curState = CharacterState.DAMAGE;
			stateBeginTime = Time.time;
			
			
			animation.CrossFade( "Damage", 0 );
			animation.wrapMode = WrapMode.Loop;
			
			if( blowPower != 0 ) { 
				// Knockback points away from the attacker, 45 degrees upward; blowPower 10 with
				// the attacker on the right gives about (-7.07, 7.07, 0).
				if( attackerPosX > transformObj.position.x ) curVelocity = new Vector3( -1, 1, 0).normalized * blowPower;
				else curVelocity = new Vector3( 1,1,0).normalized * blowPower;
			}
			
			ShowBloodEffect( attackerPosX > transformObj.position.x );
			
			damageStateTime = damageTime;
		}
		
		//twinkle effect
		Color curColor = mainMaterial.color;
		// The flash starts only from pure white, so a material already tinted another color keeps
		// it. FixedUpdate restores white 0.1 seconds later.
		if( curColor.r == 1 && curColor.g == 1 && curColor.b == 1 ) {
			twinkleStartTime = Time.time;
			mainMaterial.color = new Color( 1, 0, 0 );
		}
		
		return true; 
	}
	
	/// <summary>
	/// With an enabled shield, an idle or moving character blocks ranged hits in front of it.
	/// Facing left (yaw 0) it blocks attackers at a smaller x; facing right it blocks attackers at
	/// a larger x. A block pushes the character away by knockBackForce, plays the block sound and
	/// returns false. Any other hit goes through Damage and returns true, whatever Damage returns.
	/// </summary>
	public virtual bool RangeDamage( float damage, float attackerPosX, float blowPower, float damageTime ) 
	{
		if( curShield != null && curShield.IsEnabled() )
		if( curState==0 || curState==1 ) {
			if( transformObj.localEulerAngles.y == 0 ) {
				if( transformObj.position.x - attackerPosX > 0 ) {
					curVelocity.x += curShield.knockBackForce;
					PlayAudioClip( AUDIO_CHANNEL_FOR_BATTLE, curShield.blockSound );
					return false;
				}
			}
			else {
				if( transformObj.position.x - attackerPosX < 0 ) {
					curVelocity.x -= curShield.knockBackForce;
					PlayAudioClip( AUDIO_CHANNEL_FOR_BATTLE, curShield.blockSound );
					return false;
				}
				
			}
		}

		Damage( damage, attackerPosX, blowPower, damageTime );
		
		return true;
	}
		
	/// <summary>
	/// Plays the death animation once and the death sound. FixedUpdate then applies gravity and
	/// braking and calls OnDestroy 1.5 seconds later.
	/// </summary>
	public virtual void StateToDeath()
	{
		curState = CharacterState.DEATH;
		stateBeginTime = Time.time;
		
		animation.CrossFade( "Death", 0.01f );
		animation.wrapMode = WrapMode.Once;
		
		PlayAudioClip( AUDIO_CHANNEL_FOR_EFFECT, deathSound );
	}
	
	public virtual void StateToIdle()
	{
		curState = 0;
		stateBeginTime = Time.time;
		
		animation.CrossFade( "Idle", 0.1f ); 
		animation.wrapMode = WrapMode.Loop;
	}
	
	/// <summary>
	/// Waits in state 6; after 1 second FixedUpdate calls StateToSpawn with an upward velocity of
	/// 8.
	/// </summary>
	public virtual void StateToPreSpawn()
	{
		curState = 6;
		stateBeginTime = Time.time;
		
		animation.CrossFade( "PreSpawn", 0.1f ); 
		animation.wrapMode = WrapMode.Loop;
	}
	
	public virtual void StateToSpawn()
	{
		curState = 7;
		stateBeginTime = Time.time;
		
		animation.CrossFade( "Spawn", 0.1f ); 
		animation.wrapMode = WrapMode.Loop;
		
		animation[ "Spawn" ].speed = 1.1f;
	}
	
	/// <summary>
	/// Stops all animation. FixedUpdate has no exit from this state, so another caller must set a
	/// new one.
	/// </summary>
	public virtual void StateToFreeze()
	{
		curState = CharacterState.NEUTRALIZED;
		stateBeginTime = Time.time;
		
		animation.Stop();
	}
	
	/// <summary>
	/// Buffs update first, then the state logic runs. After that the position advances by
	/// curVelocity times the step and is clamped to y &gt;= 0 and to minX..maxX.
	/// </summary>
	public virtual void FixedUpdate()
	{	
		UpdateBuffArray();
		
		if( curState == 0 ) {  //idle state
			DecelMoving();
		}
		else if( curState == 2 ) {  //on attack state
			curWeapon.AttackUpdate( this );
		}
		else if( curState == CharacterState.DEATH ) {  //death state
			curVelocity += Constants.instance.gravityVec * Time.deltaTime;
			DecelMoving(); 
			
			if( Time.time - stateBeginTime > 1.5f ) OnDestroy(); 
		}
		else if( curState == CharacterState.DAMAGE ) {  //damage reaction state
			// Gravity applies but there is no horizontal braking, so knockback keeps its x speed
			// until damageStateTime has passed.
			curVelocity += Constants.instance.gravityVec * Time.deltaTime;
			
			//move back to idle state?
			if( Time.time - stateBeginTime > damageStateTime ) {
				StateToIdle();
			}
		}
		else if( curState == CharacterState.NEUTRALIZED ) {  //wating, not able to move
			DecelMoving(); 
			curVelocity += Constants.instance.gravityVec * Time.deltaTime;
		}
		else if( curState == 6 ) {  //waiting spawning up
			if( Time.time - stateBeginTime > 1 ) {
				StateToSpawn();
				curVelocity = new Vector3( 0, 8, 0 );
			}
		}
		else if( curState == 7 ) {  //spawning up
			Vector3 prevVelocity = curVelocity;
			curVelocity += Constants.instance.gravityVec * Time.deltaTime;
			
			// At the top of the jump, where vertical velocity turns from non-negative to negative,
			// z is snapped to 0 once.
			if( prevVelocity.y >= 0 && curVelocity.y < 0 ) {  //started falling down
				Vector3 spawnPos = transformObj.position;
				spawnPos.z = 0;
				transformObj.position = spawnPos;
			}
			
			if( Time.time - stateBeginTime > 1.5f ) StateToIdle();
		}
		
		
		transformObj.position += curVelocity * Time.deltaTime;
		
		// Landing zeroes only vertical velocity; horizontal speed is kept.
		if( transformObj.position.y < 0 ) {
			curVelocity.y = 0;
			Vector3 groundPos = transformObj.position;
			groundPos.y = 0;
			transformObj.position = groundPos;
		}
		
		if( transformObj.position.x < minX ) {
			Vector3 minPos = transformObj.position;
			minPos.x = minX;
			transformObj.position = minPos;
		}
		if( transformObj.position.x > maxX ) {
			Vector3 maxPos = transformObj.position;
			maxPos.x = maxX;
			transformObj.position = maxPos;
		}
		
		//twinkle
		if( twinkleStartTime != 0 && Time.time-twinkleStartTime > 0.1f ) {
			mainMaterial.color = new Color( 1, 1, 1 );
			twinkleStartTime = 0;
		}
	}
	
	
	//override
	public virtual void OnAttackNotAvailable(){}
	public virtual void OnDestroy(){}
	
	//buff
	public virtual void UpdateBuffArray()
	{
		//call update
		for( var i=0; i<buffArray.length; i++ ) {
			BuffDebuff buffDebuff = (BuffDebuff)buffArray[ i ];
			buffDebuff.Update();
		}
		
		//process removal
		for( var i=0; i<buffToRemoveArray.length; i++ ) {
			var buffDebuff = buffToRemoveArray[i];
			
			for( var j=0; j<buffArray.length; j++ )
			if( buffDebuff == buffArray[j] ) {
				buffArray.RemoveAt( j );
				break;
			}
		}
		
		buffToRemoveArray.Clear();
	}
	
	/// <summary>
	/// Always returns false, and adds the buff without checking for an existing one of the same
	/// type.
	/// </summary>
	public virtual bool AddBuffDebuff( BuffDebuff buffDebuff ) 
	{ 
		buffArray.Add( buffDebuff );
		return false;
	}
	
	public virtual bool AddBuffToRemove( BuffDebuff buffDebuff ) 
	{ 
		buffToRemoveArray.Add( buffDebuff );
		return false;
	}
	
	/// <summary>
	/// Only queues the matches. They stay in buffArray and keep updating until the next
	/// UpdateBuffArray pass.
	/// </summary>
	public virtual void RemoveBuffOfType( int typeID )
	{
		for( var i=0; i<buffArray.length; i++ ) {
			BuffDebuff buffDebuff = (BuffDebuff)buffArray[i];
			if( buffDebuff.GetTypeID() == typeID ) 
				buffToRemoveArray.Add( buffDebuff );
		}
	}
	
	public virtual BuffDebuff GetBuffOfType( int typeID )
	{
		for( var i=0; i<buffArray.length; i++ ) {
			BuffDebuff buffDebuff = (BuffDebuff)buffArray[i];
			if( buffDebuff.GetTypeID() == typeID ) return buffDebuff;
		}
		
		return null; //not found
	}
	
	/// <summary>
	/// Multiplies x speed by 0.9 per call and zeroes it inside ±0.1, e.g. 1.0 falls below 0.1 after
	/// 22 calls.
	/// </summary>
	public virtual void DecelMoving()
	{
		//xForce decel
		if( curVelocity.x != 0 ) {
			curVelocity.x *= 0.9f;
			if( curVelocity.x < 0.1f && curVelocity.x > -0.1f ) curVelocity.x = 0;
		}
	}
	
	/// <summary>
	/// Type IDs used here: 1 speed, 2 power, 3 armor, 4 fire, 5 ice. Speed, power and armor replace
	/// an existing buff of their type, but the old one is only queued, so it updates once more
	/// alongside the new one.
	/// </summary>
	public virtual void AddSpeedUpBuff( float duration, float speedUpValue )
	{
		RemoveBuffOfType( 1 );  //speed up buff
		
		var buffDebuff = new Buff_SpeedUp();
		buffDebuff.Init( this, duration, speedUpValue );
		buffArray.Add( buffDebuff );
	}
	
	public virtual void AddPowerUpBuff( float duration, float powerUpValue, float scaleUp )
	{
		RemoveBuffOfType( 2 );  //power up buff
		
		var buffDebuff = new Buff_PowerUp();
		buffDebuff.Init( this, duration, powerUpValue, scaleUp );
		buffArray.Add( buffDebuff );
	}
	
	public virtual void AddArmorUpBuff( float duration, float armorUpValue, Color destColor )
	{
		RemoveBuffOfType( 3 );  //armor up buff
		
		var buffDebuff = new Buff_ArmorUp();
		buffDebuff.Init( this, duration, armorUpValue, destColor );
		buffArray.Add( buffDebuff );
	}
	
	/// <summary>
	/// Ice and fire refresh an existing debuff of the same type through Reset instead of adding a
	/// second one.
	/// </summary>
	public virtual void AddIceDebuff( GameObject iceEffectPrefab, float duration )
	{
		Debuff_Ice buffDebuff = (Debuff_Ice)GetBuffOfType( 5 );  //ice debuff
		
		if( buffDebuff != null )
			buffDebuff.Reset( duration );
		else {
			buffDebuff = new Debuff_Ice();
			buffDebuff.Init( this, iceEffectPrefab, duration );
			buffArray.Add( buffDebuff );
		}
	}
	
	public virtual void AddFireDebuff( GameObject fireEffectPrefab, float duration, float damagePerSec )
	{
		Debuff_Fire buffDebuff = (Debuff_Fire)GetBuffOfType( 4 );  //fire debuff
		
		if( buffDebuff != null )
			buffDebuff.Reset( duration, damagePerSec );
		else {
			buffDebuff = new Debuff_Fire();
			buffDebuff.Init( this, fireEffectPrefab, duration, damagePerSec );
			buffArray.Add( buffDebuff );
		}
	}
	
	/// <summary>
	/// Applies gravity to the velocity and grounds the character, but does not move it. Returns
	/// true when the character was below ground and was snapped to 0.
	/// </summary>
	public virtual bool UpdateFallDown()
	{
		curVelocity += Constants.instance.gravityVec * Time.deltaTime;
		
		if( transformObj.position.y < 0 ) {
			curVelocity.y = 0;
			Vector3 groundPos = transformObj.position;
			groundPos.y = 0;
			transformObj.position = groundPos;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Bombs explode on any living character, whatever its state.
	/// </summary>
	public virtual void OnBombHit( Bomb bomb )
	{
		if( curState != CharacterState.DEATH ) bomb.Explode();
	}
}
