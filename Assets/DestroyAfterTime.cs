/*
 * Destroys its GameObject once a countdown reaches zero; the huge default keeps it alive until
 * SetDestroyTime is called.
 */
using UnityEngine;
[System.Serializable]
public class DestroyAfterTime : MonoBehaviour {
	public float destroyTime = 100000000000000000f;
	public virtual void SetDestroyTime(float time){
		destroyTime = time;
	}	
	public virtual void Update () {
		destroyTime -= Time.deltaTime;
		
		if(destroyTime <= 0)
			Destroy(this.gameObject);	
	}
}
