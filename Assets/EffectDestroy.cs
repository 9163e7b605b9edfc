/*
 * Hides the renderer once visibleTime seconds pass after Awake and destroys the object after
 * destroyTime seconds. With the defaults of 10 and 1, destruction comes first.
 */
using UnityEngine;
[System.Serializable]
public class EffectDestroy : MonoBehaviour {	
	public float visibleTime = 10;
	public float destroyTime = 1;	
	protected float creationTime;	
	protected bool visible = true;
	
	public virtual void Awake () {
		creationTime = Time.time;
	}
	
	public virtual void Update () {		
		if(Time.time-creationTime > visibleTime && visible){
			if(this.renderer)
				this.renderer.enabled = false;			
			
			visible = false;
		}

		if(Time.time-creationTime > destroyTime){			
			Destroy(this.gameObject);
		}
	}
}
