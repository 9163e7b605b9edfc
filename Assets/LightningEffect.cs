/*
 * Stretches a lightning effect between two characters every frame, while EffectDestroy hides and
 * removes it on its timers. SetChar must be called right after creation, because Update reads both
 * characters.
 */
using UnityEngine;
[System.Serializable]
public class LightningEffect : EffectDestroy {
	protected Character baseChar;
	protected Character targetChar;
	protected Transform transformObj;
	
	public override void Awake () {
		transformObj = this.transform;
		base.Awake();
	}

	public virtual void SetChar(Character baseCharacter, Character target){
		baseChar = baseCharacter; targetChar = target;
		
		UpdateLightningTransform();
	}
	
	public override void Update () {		
		UpdateLightningTransform();
		base.Update();
	}
	
	public virtual void UpdateLightningTransform(){
		Vector3 baseCharPos = baseChar.GetTransform().position;
		Vector3 targetCharPos = targetChar.GetTransform().position;
		
		Vector3 newPos = (baseCharPos + targetCharPos)*0.5f;
		newPos.y = newPos.y + baseChar.boundOffsetY;
		newPos.z = -1;
		
		Vector3 direction = targetCharPos - baseCharPos;
		direction.Normalize();
		// Flipping leftward directions keeps the angle within -90..90 degrees, so either order of
		// the two characters gives the same rotation.
		if(direction.x < 0)
			direction = - direction;
		
		float angle = Vector3.Angle(new Vector3(1,0,0), direction);
		if(direction.y < 0)
			angle = -angle;
		
		transformObj.position = newPos;
		transformObj.localRotation = Quaternion.Euler(0, 0, angle);
		
		float dist = Vector3.Distance(baseCharPos, targetCharPos);
		
		// The x scale equals the distance between the characters; 4 units apart gives a scale of
		// (4, 0.5, 1).
		transformObj.localScale = new Vector3(dist, 0.5f, 1);
	}
}
