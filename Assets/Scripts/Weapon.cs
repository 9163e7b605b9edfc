/*
 * Base weapon holding the timing, damage and attachment logic shared by the subclasses. A
 * character calls StartAttack to start the cooldown, then AttackUpdate every frame. AttackUpdate
 * fires DoAttack once after attackFireTime, resumes any hit-stopped animation, plays the attack
 * sound once, and returns the character to idle after attackDuration.
 */
using UnityEngine;

public class Weapon : ShopItem
{
	public string attackAnim = "Attack";
	public float attackAnimSpeed = 1.0f;
	public float attackFireTime = 0.07f;	// from attack begin
	public float attackDamage = 10.0f;
	public float attackCoolTime = 2.0f;
	public float attackDuration = 0.5f;		// no more applicable future attack while this time remained from attack
	
	public float criticalPercentage = 0.1f;
	public float blowPower = 8;
	public float damageStateTime = 0.5f;
	
	public float attackSoundPlayTime = 0.0f;
	public AudioClip attackSound = null;
	public AudioClip hitSound = null;
	
	protected Character ownerChar = null;
	protected bool isAttacked = false;
	protected Transform transformObj;
	protected bool lastAttackIsCritical = false;
	protected float animStopUntilTime = 0.0f;
	protected Vector3 originalLocalPos = Vector3.zero;
	protected Quaternion originalLocalRot = Quaternion.identity;
	protected Vector3 originalLocalScale = Vector3.zero;
	
	/// <summary>
	/// Starting at -10 makes the weapon ready at launch whenever attackCoolTime is 10 or less.
	/// </summary>
	protected float lastAttackTime = -10.0f;
	
	public virtual float GetLastAttackTime() { return lastAttackTime; }
	/// <summary>
	/// This ratio reaches 1 when the weapon is ready and keeps growing past that.
	/// </summary>
	public virtual float GetCoolTimeRate() { return (Time.time - lastAttackTime) / attackCoolTime; }
	
	public virtual void SetOwnerChar(Character owner) { ownerChar = owner; }
	
	public virtual void SetPrefabOfSelf(GameObject prefab)
	{
		originalLocalPos = prefab.transform.localPosition;
		originalLocalRot = prefab.transform.localRotation;
		originalLocalScale = prefab.transform.localScale;
	}
	
	public virtual bool IsAttackAvailable()
	{
		return !(Time.time - lastAttackTime < attackCoolTime);
	}

	public virtual float GetAttackDamage()
	{
		// Example: with attackDamage 10 and powerUp 1.5, most calls return 15, and about one in
		// ten (criticalPercentage 0.1) returns 30. The flag stays set for IsLastAttackCritical.
		float damage = attackDamage * ownerChar.powerUp;
		float ret;
		
		if (Random.value < criticalPercentage)
		{
			lastAttackIsCritical = true;
			ret = damage * 2;
		}
		else
		{
			lastAttackIsCritical = false;
			ret = damage;
		}
		return ret;
	}
	
	public virtual bool IsLastAttackCritical() { return lastAttackIsCritical; }
	
	public virtual void Awake() { transformObj = transform; }
	
	public virtual void StartAttack(Character baseChar)
	{
		isAttacked = false;
		lastAttackTime = Time.time;
	}

	public virtual void AttackUpdate(Character baseChar)
	{
		float stateBeginTime = baseChar.GetStateBeginTime();
		float t = Time.time - stateBeginTime;
		
		baseChar.DecelMoving();

		// isAttacked is reset in StartAttack, which keeps DoAttack to one call per attack.
		if (!isAttacked && t > attackFireTime)
		{
			DoAttack(baseChar);
			isAttacked = true;
		}
		
		if (animStopUntilTime != 0.0f && t >= animStopUntilTime) 
		{
			AnimationState attackAlphaState = baseChar.animation[attackAnim];
			if (attackAlphaState) attackAlphaState.speed = attackAnimSpeed;
			animStopUntilTime = 0;
		}

		// The sound plays only on the frame whose time step crosses attackSoundPlayTime. With the
		// default 0, that is the first update.
		if (t >= attackSoundPlayTime && t - Time.deltaTime < attackSoundPlayTime)
		{
			baseChar.PlayAudioClip(Character.AUDIO_CHANNEL_FOR_BATTLE, attackSound);
		}
		
		if (t > attackDuration)
		{
			baseChar.StateToIdle();
		}
	}

	public virtual void DoAttack(Character attacker)
	{
	}
	
	public virtual void DetachFromChar()
	{
		transformObj.parent = null;
		gameObject.SetActiveRecursively(false);
	}
	
	public virtual void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	public virtual void AttachToChar(Character target, string parentPath)
	{
		Transform parentTrans = target.GetTransform().Find(parentPath);
		if (parentTrans != null)
		{
			transformObj.parent = parentTrans;
	
			Vector3 p = originalLocalPos;
			Vector3 r = originalLocalRot.eulerAngles;
			// Remaps the prefab's stored local pose: y and z are swapped with the new y negated.
			// The rotation gains 90 degrees about x, and its y and z euler angles are swapped.
			transformObj.localPosition = new Vector3(p.x, -p.z, p.y);
			transformObj.localRotation = Quaternion.Euler(r.x + 90, r.z, r.y);
			transformObj.localScale = originalLocalScale;
			
			gameObject.SetActiveRecursively(true);
		}
	}
}
