/*
 * Melee attack that tests a box in front of the attacker, or centered on it, against each target's
 * bounds. From the player it damages every living enemy inside the box, and from an enemy it
 * damages the player. A landed hit, or hitStopAlways, freezes the attack animation until
 * Weapon.AttackUpdate restores its speed. Critical hits on enemies also show an effect and shake
 * the camera.
 */
using UnityEngine;

public class MeleeWeapon : Weapon
{
	public float attackRangeWidth = 1.0f;
	public float attackRangeHeight = 1.0f;
	public float hitStopTime = 0.05f;
	public float camShakeDist = 0;
	public bool hitStopAlways = false;
	public AudioClip hitTimeSound;
	public bool attackRangeFromCenter = false;
	public GameObject hitTimeEffectPrefab;
	
	public override void DoAttack(Character attacker)
	{
		bool isHit = false;

		if (attacker == PlayerChar.instance)
		{
			foreach (EnemyChar baseEnemy in EnemyManager.instance.GetEnemyArray())
			{
				if (baseEnemy.GetCurState() != CharacterState.DEATH && CheckAttackCollision(attacker, baseEnemy))
				{
					float damage = GetAttackDamage();
					float sourcePosX = attacker.GetTransform().position.x;
					
					baseEnemy.PlayAudioClip(Character.AUDIO_CHANNEL_FOR_BATTLE, hitSound);
					// The hit sound starts before Damage and is stopped when Damage returns false,
					// so refused hits stay silent.
					bool isEnemyHit = baseEnemy.Damage(damage, sourcePosX, blowPower, damageStateTime);
					isHit |= isEnemyHit;
					
					if (!isEnemyHit)
					{
						baseEnemy.StopAudio(Character.AUDIO_CHANNEL_FOR_BATTLE);
					}
					
					// The GetAttackDamage call above just set this flag, so it reflects this
					// enemy's own roll.
					if (lastAttackIsCritical)
					{
						float x = baseEnemy.GetTransform().position.x;
						GameManager.instance.inputManager.ShowCriticalEffect(x);
						
						GameCamera.instance.StartShake(camShakeDist, 0.7f);
					}
				}
			}
		}
		else
		{
			if (PlayerChar.instance.GetCurState() != CharacterState.DEATH && CheckAttackCollision(attacker, PlayerChar.instance))
			{
				float sourcePosX = attacker.GetTransform().position.x;
				
				PlayerChar.instance.PlayAudioClip(Character.AUDIO_CHANNEL_FOR_BATTLE, hitSound);
				isHit = PlayerChar.instance.Damage(GetAttackDamage(), sourcePosX, blowPower, damageStateTime);
				
				if (!isHit)
				{
					PlayerChar.instance.StopAudio(Character.AUDIO_CHANNEL_FOR_BATTLE);
				}
			}
		}
		
		if (isHit || hitStopAlways)
		{
			if (hitStopAlways && camShakeDist != 0) GameCamera.instance.StartShake(camShakeDist, 0.7f);
			// Hit stop: animStopUntilTime is measured from attack start, like attackFireTime, so
			// the defaults resume the animation at 0.07 + 0.05 = 0.12 s.
			attacker.animation[attackAnim].speed = 0;
			animStopUntilTime = attackFireTime + hitStopTime;
		}
		
		if (hitTimeSound) attacker.PlayAudioClip(Character.AUDIO_CHANNEL_FOR_EFFECT, hitTimeSound);
		if (hitTimeEffectPrefab) ShowHitTimeEffect();
	}

	public virtual void ShowHitTimeEffect()
	{
		Vector3 pos = ownerChar.GetTransform().position;
		// Offsets the effect by -1 on z and stretches its x scale to the attack width.
		pos.z -= 1;
		GameObject obj = (GameObject)Instantiate(hitTimeEffectPrefab, pos, Quaternion.identity);
		
		Vector3 s = obj.transform.localScale;
		s.x = attackRangeWidth;
		obj.transform.localScale = s;
	}
	
	public virtual bool CheckAttackCollision(Character baseChar, Character targetChar)
	{
		Vector3 targetPos = targetChar.GetTransform().position;
		Vector3 basePos = baseChar.GetTransform().position;
		bool isBaseCharLeft = baseChar.IsLeftDir();
		
		if (attackRangeFromCenter)
		{
		}
		else
		{
			// In directional mode, a target behind the attacker's facing is rejected before the
			// box test.
			if (isBaseCharLeft)
			{
				if (targetPos.x > basePos.x) return false;
			}
			else
			{
				if (targetPos.x < basePos.x) return false;
			}
		}
		
		float targetL = targetPos.x - targetChar.boundWidth * 0.5f;
		float targetR = targetPos.x + targetChar.boundWidth * 0.5f;
		// B holds the larger y and T the smaller, and the overlap test below uses them that way.
		float targetB = targetPos.y + targetChar.boundOffsetY + targetChar.boundHeight * 0.5f;
		float targetT = targetPos.y + targetChar.boundOffsetY - targetChar.boundHeight * 0.5f;
		
		float myL = basePos.x;
		float myR = basePos.x;
		// Vertical reach spans attackRangeHeight both above and below the attacker. The horizontal
		// extent starts at zero width at the attacker's x.
		float myB = basePos.y + attackRangeHeight;
		float myT = basePos.y - attackRangeHeight;
		
		if (attackRangeFromCenter)
		{
			myL -= attackRangeWidth * 0.5f;
			myR += attackRangeWidth * 0.5f;
		}
		else
		{
			if (isBaseCharLeft)
				myL -= attackRangeWidth;
			else
				myR += attackRangeWidth;
		}
		
		// Touching edges do not count as overlap. Example: facing right at x=0 with width 1 gives
		// [0,1]. A target centered at 1.4 with boundWidth 1 spans [0.9,1.9], so it is hit.
		return !(myL>=targetR || myR<=targetL || myT>=targetB || myB<=targetT);
	}
}
