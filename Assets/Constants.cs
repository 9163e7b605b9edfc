/*
 * Scene-wide holder for gravity, stage and shop x-limits, blood effect prefabs and a refusal
 * sound, reached through the static instance that Awake sets.
 */
using UnityEngine;
[System.Serializable]
public class Constants : MonoBehaviour {
	
	/// <summary>
	/// Null until Awake runs. If several exist, the last to wake wins.
	/// </summary>
	public static Constants instance;
	
	public bool isKoreaVersion = false;
	
	public DeviceType deviceType = DeviceType.SMART_PHONE;		
	public Vector3 gravityVec = new Vector3(0,-10,0);
	public float stageMinX;
	public float stageMaxX;
	public float stageCharMinX;	
	public float stageCharMaxX;

	public float shopMinX;
	public float shopMaxX;
	public float shopCharMinX;
	public float shopCharMaxX;
	
	public GameObject bloodEffectPrefab;
	public GameObject bloodEffectPrefab1;
	public GameObject bloodEffectGreenPrefab;
	public GameObject bloodEffectGreenPrefab1;
	public AudioClip attackNotAvailSound;
	
	public virtual void Awake(){
		instance = this;
	}
}
