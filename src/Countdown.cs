using UnityEngine;

/// <summary>
/// Deactivates its object once time seconds have passed since it was last enabled.
/// </summary>
public class Countdown : MonoBehaviour {

	public float time;
	float currentTime;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		currentTime -= Time.deltaTime;
		
		if (currentTime <= 0)
		{
			gameObject.active = false;
		}
	}
	
	void OnEnable () {
		currentTime = time;
	}
}
