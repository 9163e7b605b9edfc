/*
 * Each frame sets this object's x to the main camera's x times multiplier, leaving y and z
 * unchanged. A multiplier below 1 makes it trail the camera.
 */
using UnityEngine;
[System.Serializable]
public class ObjFollowCamera : MonoBehaviour {
	public float multiplier = 1;
	protected GameObject gameObj;
	protected Transform camTM;
	protected Transform TM;
	
	public virtual void Start () {
		gameObj = this.gameObject;
		camTM = Camera.main.transform;
		TM = this.transform;
	}
	
	public virtual void Update () {
		float newX = camTM.position.x * multiplier;
		Vector3 tempVec = TM.position;		
		tempVec.x = newX;
		TM.position = tempVec;
	}
}
