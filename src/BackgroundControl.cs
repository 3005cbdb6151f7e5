/*
 * Shows only the background group that matches the character's mode: running backgrounds in
 * Running, flying backgrounds in Flying, and neither in any other mode.
 */
using UnityEngine;

public class BackgroundControl : MonoBehaviour {

	public static BackgroundControl Instance;
	
	public GameObject runningBackgrounds;
	public GameObject flyingBackgrounds;
	
	void Start () {
		Instance = this;
		UpdateMode();
	}
	
	public void UpdateMode () {
		runningBackgrounds.SetActiveRecursively( Character.Instance.mode == Character.Mode.Running );
		flyingBackgrounds.SetActiveRecursively( Character.Instance.mode == Character.Mode.Flying );
	}
}
