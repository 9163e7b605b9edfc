/*
 * Lightning attack: from the player it chains from target to the nearest living enemy, and from an
 * enemy it strikes the player when in range. DoAttack picks each link through
 * FindClosestEnemyChar, applies damage, and spawns one linked effect per hit through AddEffect.
 */
using UnityEngine;

public class LightningWeapon : Weapon
{
	public float attackRange = 1.0f;
	public int chainCount = 1;
	public GameObject effectPrefab;
	
	public override void DoAttack(Character attacker)
	{
		// 플레이어는 enemy를 공격하고,
		// enemy는 플레이어만 공격함
		if (attacker == PlayerChar.instance)
		{
			EnemyChar targetChar;
			Character baseChar = attacker;
			float sourcePosX = attacker.GetTransform().position.x;
			
			// Each link searches from the last enemy hit, so chainCount 3 can go player to A, A to
			// B, B to C, and stops early when none is in range. Only baseChar is excluded, so a
			// later link may return to an earlier target. Knockback always uses the player's x.
			for (int i = 0 ; i < chainCount ; i++)
			{
				targetChar = FindClosestEnemyChar(baseChar, attackRange);
				if (targetChar == null) break;
				
				targetChar.Damage(GetAttackDamage(), sourcePosX, blowPower, damageStateTime);
				AddEffect(baseChar, targetChar);
				
				baseChar = targetChar;
			}
		}
		else
		{
			Vector3 myPos = attacker.GetTransform().position;
			Vector3 playerPos = PlayerChar.instance.GetTransform().position;
			// Distance is measured in the x-y plane only, and squared values are compared to skip
			// a square root.
			Vector2 dist = new Vector2(myPos.x - playerPos.x, myPos.y - playerPos.y);
			float distSq = dist.sqrMagnitude;
			
			if (distSq <= attackRange * attackRange)
			{
				PlayerChar.instance.Damage(GetAttackDamage(), myPos.x, blowPower, damageStateTime);
				AddEffect(attacker, PlayerChar.instance);
			}
		}
	}

	public virtual void AddEffect(Character baseChar, Character target)
	{
		GameObject obj = (GameObject)Instantiate(effectPrefab, new Vector3(0,0,0), Quaternion.identity);
		// Prefabs without a LightningEffect are still spawned but never receive the two
		// characters.
		LightningEffect effect = (LightningEffect)obj.GetComponent(typeof(LightningEffect));
		if (effect != null) effect.SetChar(baseChar, target);
	}
	
	public virtual EnemyChar FindClosestEnemyChar(Character baseChar, float distAllowed)
	{
		Vector3 pos = baseChar.GetTransform().position;
		UnityScript.Lang.Array enemyArray = EnemyManager.instance.GetEnemyArray();
		float distAllowedSq = distAllowed * distAllowed;
		float closestDist = 1000000000;		// 10억
		EnemyChar closestEnemy = null;
		
		foreach (EnemyChar enemyChar in enemyArray)
		{
			// 자기자신 및 죽은/죽어가는 놈들은 좀냅둬..
			if (enemyChar == baseChar || enemyChar.GetCurState() == CharacterState.DEATH) continue;
			
			Vector3 enemyPos = enemyChar.GetTransform().position;
			Vector2 dist = new Vector2(pos.x - enemyPos.x, pos.y - enemyPos.y);
			float distSq = dist.sqrMagnitude;
			
			// A candidate must be strictly inside the range and nearer than the best so far. The
			// huge starting value lets the first in-range enemy win. The result is null when no
			// enemy qualifies.
			if (distSq < distAllowedSq && distSq < closestDist) 
			{
				closestDist = distSq;
				closestEnemy = enemyChar;
			}
		}
		
		return closestEnemy;
	}
}
