using UnityEngine;

//a thrown bomb (or a meteor, a stronger bomb prefab) : explodes on a character of the other side or on the ground,
//damaging the other side's characters in its radius whether they hold a shield or not
[System.Serializable]
public class Bomb : Projectile
{
	public float radius = 2.0f;
	public GameObject explosionEffectPrefab = null;
	
	protected bool isExploded = false;
	
	//met a character : only the other side's (Character.OnBombHit calls Explode unless it is dead)
	public override void OnCollisionEnter(Collision collision)
	{
		// After Explode, later collisions are ignored.
		if (isExploded) return;
		
		GameObject hitObj = collision.gameObject;
		Character hitChar = (Character)hitObj.GetComponent(typeof(Character));
		
		if (hitChar != null && IsOtherSide(hitChar))
		{
			// Explosion comes through the OnBombHit message. If the hit object has no receiver,
			// nothing happens.
			hitObj.SendMessage("OnBombHit", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public override void OnGroundCollided()
	{
		Explode();
	}
	
	public virtual void Explode()
	{
		// Guards against exploding twice, for example from a hit and the ground in the same frame.
		if (isExploded) return;
		isExploded = true;
		
		Vector3 pos = transform.position;
		
		// Without an owner weapon nobody is damaged, but the effect and the destroy still happen.
		if (owner != null)
		{
			if (attacker == PlayerChar.instance)
			{
				foreach (EnemyChar enemy in EnemyManager.instance.GetEnemyArray())
				{
					if (enemy.GetCurState() != CharacterState.DEATH && IsInRadius(enemy, pos))
					{
						// The explosion x is passed as the attacker position.
						enemy.Damage(owner.GetAttackDamage(), pos.x, owner.blowPower, owner.damageStateTime);
					}
				}
			}
			else
			{
				PlayerChar player = PlayerChar.instance;
				if (player != null && player.GetCurState() != CharacterState.DEATH && IsInRadius(player, pos))
				{
					player.Damage(owner.GetAttackDamage(), pos.x, owner.blowPower, owner.damageStateTime);
				}
			}
		}
		
		if (explosionEffectPrefab != null)
			Instantiate(explosionEffectPrefab, pos, Quaternion.identity);
		
		Destroy(gameObject);
	}
	
	//the player's bombs hit enemies, enemies' bombs hit the player (never the thrower)
	protected virtual bool IsOtherSide(Character target)
	{
		if (target == attacker) return false;
		
		if (attacker == PlayerChar.instance)
			return target is EnemyChar;
		else
			return target == PlayerChar.instance;
	}
	
	//distance in x/y from the bomb to the character's body center
	protected virtual bool IsInRadius(Character target, Vector3 pos)
	{
		Vector3 targetPos = target.GetTransform().position;
		float dx = targetPos.x - pos.x;
		float dy = targetPos.y + target.GetBoundOffsetY() - pos.y;
		
		// Compares squares and ignores z. With radius 2, dx 1.2 and dy 1.6 give 4, which still
		// hits.
		return dx * dx + dy * dy <= radius * radius;
	}
}
