/*
 * Ranged attack that spawns one projectile, plus an optional second one, mirrored to the
 * attacker's facing and launched with a physics velocity.
 */
using UnityEngine;

public class ThrowWeapon : Weapon
{
	public GameObject projectilePrefab;
	public GameObject projectilePrefab1;
	public Vector3 throwDir;
	public Vector3 throwDir1;
	public float throwPower;
	public Vector2 throwOffset = Vector2.zero;
	public Vector2 throwOffset1 = Vector2.zero;
	
	public override void Awake()
	{
		// Directions are normalized once so that throwPower alone sets the launch speed.
		throwDir.Normalize();
		throwDir1.Normalize();
		base.Awake();
	}
	
	public override void DoAttack(Character attacker)
	{
		ThrowProjectile(attacker, projectilePrefab, throwOffset, throwDir);
		
		if (projectilePrefab1) ThrowProjectile(attacker, projectilePrefab1, throwOffset1, throwDir1);
	}

	public virtual void ThrowProjectile(Character attacker, GameObject prefab, Vector2 offset, Vector2 dir)
	{
		bool isLeft = attacker.IsLeftDir();
		// The Vector3 directions arrive here as Vector2, so z is dropped. When facing left, both
		// the x direction and offset.x are mirrored.
		Vector2 dirToThrow = dir;
		Vector3 pos = attacker.GetTransform().position;
		
		if (isLeft)
		{
			dirToThrow.x = -dirToThrow.x;
			pos.x -= offset.x;
		}
		else
		{
			pos.x += offset.x;
		}
		pos.y += attacker.boundOffsetY + offset.y;
		pos.z = -0.5f;
		
		GameObject projObj = (GameObject)Instantiate(prefab, pos, Quaternion.identity);
		Projectile proj = (Projectile)projObj.GetComponent(typeof(Projectile));
		proj.SetOwner(this);
		proj.SetAttacker(attacker);
		proj.SetThrowToLeft(isLeft);
		
		Rigidbody rigidbody = (Rigidbody)projObj.GetComponent(typeof(Rigidbody));
		rigidbody.velocity = dirToThrow * throwPower;
		// Owner, attacker and facing are set, and velocity is assigned, before StartThrow runs.
		proj.StartThrow();
	}
}
