/*
 * Plays the assigned AudioSource on Awake when sound is enabled.
 */
using UnityEngine;
using System;
[System.Serializable]
public class PlaySound : MonoBehaviour {
	
	public AudioSource audioSource;
	
	public virtual void Awake () {
		if(Option.soundON)
			audioSource.Play();
	}
	
}
