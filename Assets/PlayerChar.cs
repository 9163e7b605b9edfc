/*
 * Player character built on Character. It owns one instance per weapon type, indexed by product
 * type (melee 0-4, throwing 5-8), and four attack slots holding a weapon index or -1 for empty.
 * Attack switches to a slot's weapon, attaching it to the hand or throw bone, and reports
 * cooldowns to GameManager; shop purchases replace weapons, shields and the armor suit. After each
 * successful hit, further damage is blocked for invincibleTime while FixedUpdate blinks the
 * material. Reaching the right edge on the ground with a key, or while in the shop, finishes the
 * stage.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerChar : Character {

	public static PlayerChar instance;
	
	/// <summary>
	/// Static so that the weaponSlot field initializer can size its array.
	/// </summary>
	public static int weaponSlotCount = 4;	
	public GameObject[] weaponPrefabs;
	public int armorLevel;
	public float invincibleTime = 2.0f;
	
	/// <summary>
	/// Both arrays are sized to totalWeaponCount in InitWeapons and indexed by weapon product type;
	/// an entry stays null while that type is unowned.
	/// </summary>
	protected UnityScript.Lang.Array weaponObjs = new UnityScript.Lang.Array();	
	protected UnityScript.Lang.Array weaponClasses = new UnityScript.Lang.Array();
	
	protected int[] weaponSlot = new int[weaponSlotCount];	
	/// <summary>
	/// Stays -1 until Awake picks a weapon, so the first ChangeCurWeapon call is never skipped as a
	/// same-index change.
	/// </summary>
	protected int curWeaponIndex = -1;
	
	protected int keyCount = 0;
	protected bool isActive = true;
	
	/// <summary>
	/// Time of the last successful hit; 0 means no invincibility window is running.
	/// </summary>
	protected float lastDamageTime = 0;	
	protected float prevAttackNotAvailTime = 0;
	
	protected int meleeWeaponCount = 5;
	protected int throwWeaponCount = 4;
	/// <summary>
	/// Indices below 5 count as melee and 5..8 as throwing; this must equal the sum of the two
	/// counts above.
	/// </summary>
	protected int totalWeaponCount = 5 + 4;
	
	/// <summary>
	/// Precondition: the slot must hold a weapon index, since unlike GetWeaponClassObjBySlot there
	/// is no -1 check.
	/// </summary>
	public virtual float GetWeaponCoolTimeBySlot(int slotNum){		
		int weaponIndex = weaponSlot[slotNum];		
		Weapon weaponClassObj = weaponClasses[weaponIndex] as Weapon;		
		return weaponClassObj.GetCoolTimeRate();
	}
	
	public virtual int GetWeaponSlot(int slotNum){		
		return weaponSlot[slotNum];
	}
	
	public virtual int GetCurWeaponIndex(){				
		return curWeaponIndex;
	}	
	
	public virtual Weapon GetWeaponClassObjBySlot(int slotNum){
		int weaponIndex = weaponSlot[slotNum];
		if(weaponIndex < 0 )
			return null;
		Weapon weaponClassObj = weaponClasses[weaponIndex] as Weapon;
		return weaponClassObj;
		
	}
	
	public virtual Weapon GetWeaponClassObj(int typeID){
		return weaponClasses[typeID] as Weapon;
	}
	
	public virtual void SetWeaponSlot(int slotNum, int weaponIndex){
		// Ignores unowned types; otherwise fills the slot and makes that weapon current.
		if(weaponObjs[weaponIndex] == null) return;		
		weaponSlot[slotNum] = weaponIndex;
		
		ChangeCurWeapon(weaponIndex);
	}	
	
	public virtual void Activate(bool bActive){
		isActive = bActive;
	}
	
	public virtual void AddKey(int count){
		keyCount = keyCount + count;
		GameManager.instance.RefreshKeyIcon();
	}	
	
	public virtual int GetKeyCount(){
		return keyCount;
	}	
	
	public virtual void SetKeyCount(int count){
		keyCount = count;
		GameManager.instance.RefreshKeyIcon();
	}
	
	/// <summary>
	/// Steps forward from baseIndex at most count times, wrapping from maxIndex to minIndex, and
	/// returns the first owned type, or baseIndex if none is found. For example, base 4, count 4
	/// and range 5..8 checks 5, 6, 7 and 8.
	/// </summary>
	public virtual int FindNextWeapon(int baseIndex, int count, int minIndex, int maxIndex){
		int retIndex = baseIndex;
		for(int i=0;i<count;i++){		
			retIndex++;
			
			if(retIndex > maxIndex)
				retIndex = minIndex;			
			
			if(weaponObjs[retIndex] != null)					
				return retIndex;			
		}
		return baseIndex;		
	}
	
	/// <summary>
	/// Does nothing in the damage state or on an empty slot. The cooldown is reported only when
	/// base Attack returns true.
	/// </summary>
	public virtual void Attack(int slotNum){
		if(curState == CharacterState.DAMAGE)
			return;
		
		if(weaponSlot[slotNum] < 0)
			return;
		
		ChangeCurWeapon(weaponSlot[slotNum]);
		if(base.Attack())
			GameManager.instance.OnPlayerAttack(slotNum, curWeapon.attackCoolTime);
	}
	
	public override void Heal(float amount){
		base.Heal(amount);
		GameManager.instance.OnHPChanged();
	}
	
	/// <summary>
	/// Restores full HP, puts the player at ground level y=0, stops movement and returns to idle
	/// before the HP display refreshes.
	/// </summary>
	public virtual void Rebirth(){
		HP = maxHP;
		Vector3 tempVec = transformObj.position;		
		tempVec.y = 0;
		transformObj.position = tempVec;
		
		curVelocity = new Vector3(0,0,0);
		
		StateToIdle();
		
		GameManager.instance.OnHPChanged();
	}
		
	public override void Awake()
	{
		// Assigned first so other objects can reach the player through the static field.
		PlayerChar.instance = this;
		
		base.Awake();
		
		minDamage = 1;		
		InitWeapons();
		
		// Slot 0 gets the first owned throwing weapon, scanning 5..8 from base 4; if none is
		// owned, the base 4 comes back.
		weaponSlot[0] = FindNextWeapon(meleeWeaponCount-1, throwWeaponCount, meleeWeaponCount, totalWeaponCount-1);
		// Slot 1 gets the first owned melee weapon, scanning 0..4 from base -1; with none owned it
		// stays -1.
		weaponSlot[1] = FindNextWeapon(-1, meleeWeaponCount, 0, meleeWeaponCount-1);
		// Slots 2 and 3 start empty; TakeWeapon fills them when a new weapon type is bought.
		weaponSlot[2] = weaponSlot[3] = -1;
		
		// Starts holding the melee weapon; ChangeCurWeapon ignores -1.
		ChangeCurWeapon(weaponSlot[1]);
	}	

	public override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Puts the player on the ground line and stops movement for a new stage; the key count is kept
	/// and only its icon is refreshed.
	/// </summary>
	public virtual void OnStageStart(){
		Vector3 tempVec = transformObj.position;		
		tempVec.y = 0;
		transformObj.position = tempVec;
		
		curVelocity = new Vector3(0,0,0);
		
		GameManager.instance.RefreshKeyIcon();
	}
	
	public virtual void InitWeapons()
	{
		// Sizing first lets the loop store each weapon at its productType index; types with no
		// prefab stay null.
		weaponObjs.length = totalWeaponCount;
		weaponClasses.length = totalWeaponCount;		
		for(int j=0;j<weaponPrefabs.Length;j++){
			// Each weapon is kept as an inactive instance owned by this player until it is
			// attached.
			GameObject weaponObj = (GameObject)Instantiate(weaponPrefabs[j]);
			weaponObj.SetActiveRecursively(false);
			
			Weapon weaponScript = (Weapon)weaponObj.GetComponent(typeof(Weapon));
            weaponScript.SetOwnerChar(this);
			weaponScript.SetPrefabOfSelf(weaponPrefabs[j]);			
			
			// If two prefabs share a productType, the later one overwrites the earlier in both
			// arrays.
			weaponObjs[weaponScript.productType] = weaponObj;
			weaponClasses[weaponScript.productType] = weaponScript;
		}
	}
	
	/// <summary>
	/// Armor and shield levels come from the suit and the current shield; other in-range IDs are
	/// weapon types, and anything unowned gives 0.
	/// </summary>
	public virtual int GetProductLevelOfType(int typeID){
		if(typeID == ItemTypeID.ARMOR_SUIT){
			return armorLevel;
		}else if(typeID == ItemTypeID.SHIELD){
			if(!curShield) return 0;
			return curShield.productLevel;
		}else if(typeID >= 0 && typeID < weaponObjs.length){
			GameObject weaponObj = weaponObjs[typeID] as GameObject;
			if(weaponObj){
				Weapon weaponScript = (Weapon)weaponObj.GetComponent(typeof(Weapon));
				return weaponScript.productLevel;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// An owned type is replaced in place, so its slots keep pointing at it. A new type is stored
	/// inactive and placed in the first empty slot.
	/// </summary>
	public virtual void TakeWeapon(GameObject prefabToTake, int typeID)
	{
		if(typeID<0 || typeID >= weaponObjs.length)
			return;
		
		GameObject newWeaponObj = (GameObject)Instantiate(prefabToTake);
		Weapon newWeaponScript = (Weapon)newWeaponObj.GetComponent(typeof(Weapon));
		newWeaponScript.SetOwnerChar(this);		
		newWeaponScript.SetPrefabOfSelf(prefabToTake);		
		
		if(weaponObjs[typeID] as GameObject){
			GameObject oldWeaponObj = weaponObjs[typeID] as GameObject;
			weaponObjs[typeID] = newWeaponObj;
			weaponClasses[typeID] = newWeaponScript;

			
			// If the replaced weapon is in hand, the new one takes its place on the same bone
			// before the old object is destroyed.
			if(typeID == curWeaponIndex){
				curWeapon.DetachFromChar();
				curWeapon = newWeaponScript;				
				
				if(curWeaponIndex < meleeWeaponCount)
					curWeapon.AttachToChar(this, weaponBone);
				else
					curWeapon.AttachToChar(this, throwWeaponBone);
			}else
				newWeaponObj.SetActiveRecursively(false);
			
			Destroy(oldWeaponObj);
		}else{			
			weaponObjs[typeID] = newWeaponObj;
			
			weaponClasses[typeID] = newWeaponScript;			
			
			newWeaponObj.SetActiveRecursively(false);
			
			// With all four slots full, the new weapon is owned but not slotted.
			for(int i=0;i<weaponSlotCount;i++){
				if(weaponSlot[i] < 0){
					weaponSlot[i] = typeID;
					break;
				}
			}
			
		}		
		
		GameManager.instance.OnAttackWeaponChanged();
	}
		
	public virtual void TakeShield(GameObject prefabToTake)
	{		
		DestroyShield();		
		CreateShield(prefabToTake);

		// A new shield raises maxHP by heartAddCount and heals by the same amount. For example, 2
		// hearts on a max of 5 gives 7 and heals 2.
		if(curShield){
			maxHP += curShield.heartAddCount;
			Heal(curShield.heartAddCount);
		}
		
		// Holding weapon index 4 hides the shield, so a shield bought while holding it starts
		// disabled.
		if(curWeaponIndex == 4)
        	EnableShield(false);
        
		GameManager.instance.OnMaxHPChanged();
	}	
	
	public virtual void TakeArmorSuit(GameObject prefabToTake)
	{
		// Level, armor value and body texture are read straight from the prefab's ArmorSuit
		// component; nothing is instantiated.
		ArmorSuit suitToTake = (ArmorSuit)prefabToTake.GetComponent(typeof(ArmorSuit));
		armorLevel = suitToTake.productLevel;
		armor = suitToTake.armor;
		mainMaterial.mainTexture = suitToTake.suitTexture;		
	}
	
	
    /// <summary>
    /// Hits are ignored while inactive, neutralized or within invincibleTime of the last successful
    /// hit. Only a successful base hit restarts the window and updates the HP display.
    /// </summary>
    public override bool Damage(float damage, float attackerPosX,  float blowPower,  float damageTime){
		if(!isActive) return false;		
		if(curState == CharacterState.NEUTRALIZED) return false;		
		if(Time.time-lastDamageTime <= invincibleTime) return false;
		
		bool bDmgSuccess = base.Damage(damage, attackerPosX, blowPower, damageTime);
		
		if(bDmgSuccess){		
			lastDamageTime = Time.time;			
			GameManager.instance.OnHPChanged();
		}		
		
		return bDmgSuccess;
	}
	
    /// <summary>
    /// Same gating as Damage, applied to ranged hits.
    /// </summary>
    public override bool RangeDamage(float damage, float attackerPosX,  float blowPower,  float damageTime){
	
		if(!isActive) return false;		
		if(curState == CharacterState.NEUTRALIZED) return false;		
		if(Time.time-lastDamageTime <= invincibleTime) return false;
		
		bool bDmgSuccess = base.RangeDamage(damage, attackerPosX, blowPower, damageTime);
		
		if(bDmgSuccess){		
			lastDamageTime = Time.time;			
			GameManager.instance.OnHPChanged();
		}		
		
		return bDmgSuccess;	
	}
	
	public override void FixedUpdate(){
		if(!isActive) return;
		
		base.FixedUpdate();
		
		// During invincibility the material alternates grey and white every 0.2 s; elapsed 0.45
		// gives index 2 and grey. It turns white once the window ends or on death, and blinking is
		// skipped while twinkleStartTime is set.
		if(lastDamageTime != 0){			
			float elapsedTime = Time.time-lastDamageTime;			
			if(elapsedTime >= invincibleTime || curState == CharacterState.DEATH){
				mainMaterial.color = new Color(1,1,1);
				lastDamageTime = 0;
			}else if(twinkleStartTime == 0){				
				int timeIndex = (int)(elapsedTime/0.2f);
				if(timeIndex%2 == 0)
					mainMaterial.color = new Color(0.5f,0.5f,0.5f, 1);
				else
					mainMaterial.color = new Color(1,1,1, 1);
			}
		}
		
		
		// At the right edge on the ground, the stage finishes if the player is in the shop or
		// holds a key, and all keys are spent (3 drops to 0).
		if(transformObj.position.x >= maxX){
			if(transformObj.position.y == 0){
				if(GameManager.instance.GetCurState() == GameManager.GameState.IN_SHOP || keyCount >= 1){
					keyCount = 0;
					GameManager.instance.RefreshKeyIcon();
									
					curVelocity = new Vector3(0,0,0);
					StateToIdle();
					
					GameManager.instance.FinishStage();
				}
			}			
		}
	}
	
	public override void OnAttackNotAvailable(){
		// Plays the refusal sound at most once per second.
		if(Time.time-prevAttackNotAvailTime <= 1.0f)
			return;
		
		PlayAudioClip(AUDIO_CHANNEL_FOR_EFFECT, Constants.instance.attackNotAvailSound);
		prevAttackNotAvailTime = Time.time;
	}
	
	/// <summary>
	/// Destroying the player object reports death to GameManager.
	/// </summary>
	public override void OnDestroy(){		
		GameManager.instance.Died();
	}
		
	public virtual void ChangeCurWeapon(int newWeaponIndex)
	{	
		// A same or out-of-range index changes nothing. Otherwise the old weapon is detached, the
		// shield is re-shown when leaving index 4, and the new weapon goes on the melee bone
		// (index below 5) or the throw bone.
		if(newWeaponIndex == curWeaponIndex)
			return;
		if(newWeaponIndex < 0 || newWeaponIndex >= weaponObjs.length)
			return;
			
		if(curWeapon != null) 
			curWeapon.DetachFromChar();
		
		if(curWeaponIndex == 4)
			EnableShield(true);
		
		curWeaponIndex = newWeaponIndex;
		GameObject weaponObj = weaponObjs[curWeaponIndex] as GameObject;

		if(weaponObj != null)
		{
			curWeapon = (Weapon) weaponObj.GetComponent(typeof(Weapon));			
			
			if(curWeaponIndex < meleeWeaponCount)
				curWeapon.AttachToChar(this, weaponBone);
			else
				curWeapon.AttachToChar(this, throwWeaponBone);
			
			if(curWeaponIndex == 4)
        		EnableShield(false);
        	
		}		
	}
		
	/// <summary>
	/// Ignores own projectiles and hits on a neutralized or dead player. A successful hit removes
	/// the projectile unless it pierces; a blocked one removes it unless it pierces on block.
	/// </summary>
	public virtual void OnArrowHit(Projectile projectile){
		Character attacker = projectile.GetAttacker();
		if(attacker == this) 
			return;			
		
		if(curState == CharacterState.NEUTRALIZED || curState == CharacterState.DEATH)
			return;

		Weapon srcWeapon = projectile.GetOwner();	
		PlayAudioClip(AUDIO_CHANNEL_FOR_BATTLE, srcWeapon.hitSound);
		
		float attackerPosX = projectile.GetTransform().position.x;
		
		if(RangeDamage(srcWeapon.GetAttackDamage(), attackerPosX, srcWeapon.blowPower, srcWeapon.damageStateTime)){
			
			projectile.OnDamage(this);
			if(!projectile.pierce)
				Destroy(projectile.gameObject);		
		}else{
			projectile.OnBlocked(this);		
			if(!projectile.pierceOnBlock)
				Destroy(projectile.gameObject);		
				
		}		
	}	
}
