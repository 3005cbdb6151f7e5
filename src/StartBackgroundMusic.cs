/*
 * On start, switches the shared background music to this scene's clip unless that clip is already
 * playing.
 */
using UnityEngine;

public class StartBackgroundMusic : MonoBehaviour {

	public AudioClip musicClip;

	void Start () {
	    // Comparing clips first avoids restarting music that carries over between scenes.
	    if(BackgroundMusic.Instance.audio.clip != musicClip)
		{	
			BackgroundMusic.Instance.audio.Stop();
			BackgroundMusic.Instance.PlayClip(musicClip);
		}
	}
}
