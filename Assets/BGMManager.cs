/*
 * Plays background music, picking a random clip from bgmArray each time the current one ends, with
 * stage-clear and death tracks that can cut in. A countdown is set to the playing clip's length,
 * and Update calls PlayNext once it reaches zero.
 */
using UnityEngine;
[System.Serializable]
public class BGMManager : MonoBehaviour {
	
	public AudioSource audioObj;
	public AudioClip[] bgmArray;
	public AudioClip bgmOnStageClear;
	public AudioClip bgmOnDeath;
	
	protected float playNextTimeRemain = 0f;
	/// <summary>
	/// Countdown used when music is off or stopped, large enough that Update does not restart
	/// playback in practice.
	/// </summary>
	protected float timeRemainDefault = 10000000;
	
	public virtual void Awake(){		
	}
	
	public virtual void Start () {	
		PlayNext();
	}
	
	public virtual void Update () {
		playNextTimeRemain -= Time.deltaTime;	
		if(playNextTimeRemain <= 0){
			PlayNext();
		}
	}
	
	public virtual void Stop(){
		audioObj.Stop();
		playNextTimeRemain = timeRemainDefault;
	}
	
	public virtual void PlayNext(){
		if(!Option.bgmON) {playNextTimeRemain = timeRemainDefault; return;}
		
		float rd = Random.value * 100;
		// Random.value*100 lies in 0..100, so the remainder gives an index from 0 to Length-1. For
		// example, 73.4 % 3 = 1.4 selects clip 1.
		float index =rd % bgmArray.Length;
		audioObj.clip = bgmArray[(int)index];
		
		audioObj.Play();
		playNextTimeRemain = audioObj.clip.length;
	}
	
	public virtual void PlayStageClearBGM(){
		if(!Option.soundON) {playNextTimeRemain = timeRemainDefault; return;}
		audioObj.clip = bgmOnStageClear;
		audioObj.Play();
		
		playNextTimeRemain = audioObj.clip.length;
	}
	
	public virtual void PlayDeathBGM(){
		if(!Option.soundON) {playNextTimeRemain = timeRemainDefault; return;}
		
		audioObj.clip = bgmOnDeath;
		audioObj.Play();
		
		playNextTimeRemain = audioObj.clip.length;
	}
}
