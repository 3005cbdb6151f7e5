using UnityEngine;

public class ReviveEffect : MonoBehaviour {
    public float timeScaleInit;
    public float timeScaleIncrease;
	// Use this for initialization
	void OnEnable () {
        // Starts slow-motion each time the effect is enabled.
        Time.timeScale = timeScaleInit;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Uses scaled deltaTime, so recovery speeds up as timeScale rises; the clamp makes it
        // reach exactly 1 and end.
        Time.timeScale = Mathf.Clamp01(Time.timeScale + timeScaleIncrease * Time.deltaTime);
        if(Time.timeScale == 1)
            active = false;
	}
}
