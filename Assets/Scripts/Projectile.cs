using UnityEngine;

//the thing a ThrowWeapon throws (arrow, dagger, hand ax, javelin ...) : flies by its Rigidbody
[System.Serializable]
public class Projectile : MonoBehaviour
{
	public bool pierce = false;			// goes on after a hit
	public bool pierceOnBlock = false;	// goes on after being blocked by a shield
	
	//ice debuff on hit (higher level hand axes), none when the prefab is null
	public GameObject iceEffectPrefab = null;
	public float iceDuration = 2.0f;
	
	//fire debuff on hit (higher level daggers), none when the prefab is null
	public GameObject fireEffectPrefab = null;
	public float fireDuration = 3.0f;
	public float fireDamagePerSec = 1.0f;
	
	protected Weapon owner = null;
	protected Character attacker = null;
	
	public virtual void SetOwner(Weapon owner) { this.owner = owner; }
	public virtual Weapon GetOwner() { return owner; }
	
	public virtual void SetAttacker(Character attacker) { this.attacker = attacker; }
	public virtual Character GetAttacker() { return attacker; }
	
	public virtual Transform GetTransform() { return transform; }
	
	//face the throw direction (as Character.SetCharDir : y 0 is left, y 180 is right)
	public virtual void SetThrowToLeft(bool isLeft)
	{
		// Only the y rotation changes; x and z are kept.
		Vector3 angles = transform.localEulerAngles;
		if (isLeft)
		{
			angles.y = 0;
		}
		else
		{
			angles.y = 180;
		}
		transform.localEulerAngles = angles;
	}
	
	//called when the velocity is given (the Rigidbody flies it)
	public virtual void StartThrow()
	{
		Rigidbody rigidbodyObj = (Rigidbody)GetComponent(typeof(Rigidbody));
		// Physics moves it only once isKinematic is cleared here; without a Rigidbody this does
		// nothing.
		if (rigidbodyObj) rigidbodyObj.isKinematic = false;
	}
	
	//met a character : the character decides (PlayerChar / EnemyChar OnArrowHit)
	public virtual void OnCollisionEnter(Collision collision)
	{
		GameObject hitObj = collision.gameObject;
		// Collisions with anything but a Character are ignored here.
		Character hitChar = (Character)hitObj.GetComponent(typeof(Character));
		
		if (hitChar != null)
		{
			// DontRequireReceiver means no error when the object has no OnArrowHit; the projectile
			// itself is the argument.
			hitObj.SendMessage("OnArrowHit", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//sent by Ground : it ends there
	public virtual void OnGroundCollided()
	{
		Destroy(gameObject);
	}
	
	//the target took the damage : give it the debuff this projectile carries
	public virtual void OnDamage(Character target)
	{
		// Both debuffs apply when both prefabs are set.
		if (iceEffectPrefab != null)
			target.AddIceDebuff(iceEffectPrefab, iceDuration);
		
		if (fireEffectPrefab != null)
			target.AddFireDebuff(fireEffectPrefab, fireDuration, fireDamagePerSec);
	}
	
	//the target blocked it with a shield
	public virtual void OnBlocked(Character target)
	{
	}
}
