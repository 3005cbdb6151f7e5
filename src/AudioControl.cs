using UnityEngine;

public class AudioControl : MonoBehaviour {	
	public static AudioControl Instance;
	public AudioSource backgroundMusic, crystalAudio, powerUpAudio, colideEnemyAudio, missionFeedbackAudio, characterDeathAudio;
    public AudioSource landingAudio, jumpAudio, flyAudio, neutralizeEnemyAudio, specialAttack;  

    // Use this for initialization
    void Start() {
        // Set in Start, so any script reading Instance from its own Awake or earlier Start can
        // still see null.
        Instance = this;
    }

    // Update is called once per frame
    void Update(){
		
	}	
}
