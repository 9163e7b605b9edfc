/*
 * Keeps a static reference to the ground and tells each object that collides with it that it has
 * landed.
 */
using System;
using UnityEngine;

[Serializable]
public class Ground : MonoBehaviour
{
	public static Ground instance;
	
	// Use this for initialization
	public virtual void Awake () {
		instance = this; 
	}

	public virtual void OnCollisionEnter(Collision collision) {
		// DontRequireReceiver keeps objects without OnGroundCollided from raising an error.
		collision.gameObject.SendMessage("OnGroundCollided", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnCollisionStay(Collision collision) {
	}
}
