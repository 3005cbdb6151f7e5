/*
 * Lazily found singleton around the object's AudioSource. PlayClip stops any assigned clip, swaps
 * in the new one and plays it from the start.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	private static BackgroundMusic _instance;
	
	public static BackgroundMusic Instance{
		get{
			if(_instance == null)
				_instance = FindObjectOfType(typeof(BackgroundMusic)) as BackgroundMusic;
			return _instance;
		}
	}
	
	public void PlayClip(AudioClip clip){
		if(transform.audio.clip)
			transform.audio.Stop();
		transform.audio.clip = clip;
		transform.audio.Play();
	}
}
