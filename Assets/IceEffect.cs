/*
 * Fades the material's alpha linearly from visibilityStart to visibilityEnd during the window
 * between visibleAnimStartTime and visibleAnimEndTime after Start.
 */
using UnityEngine;
[System.Serializable]
public class IceEffect : MonoBehaviour {
	public float visibleAnimStartTime;
	public float visibleAnimEndTime;
	public float visibilityStart;
	public float visibilityEnd;
	
	protected Material targetMaterial = null;
	protected float creationTime;
	
	public virtual void Start () {
		if(this.renderer)
			targetMaterial = this.renderer.material;
		
		creationTime = Time.time;
	}
	
	public virtual void Update () {
		float elapsedTime = Time.time-creationTime;
		
		if(elapsedTime >= visibleAnimStartTime && elapsedTime <= visibleAnimEndTime){
			if(targetMaterial){
				// This is the fraction of the window elapsed. With start 1, end 3 and elapsed 2 it
				// is 0.5, giving alpha halfway between the two values.
				float timeRate = (elapsedTime-visibleAnimStartTime)/(visibleAnimEndTime-visibleAnimStartTime);
				float visiblity = visibilityStart + timeRate * (visibilityEnd - visibilityStart);
				Color tempColor = targetMaterial.color;
				tempColor.a = visiblity;
				targetMaterial.color = tempColor;
			}
		}
	}
}
