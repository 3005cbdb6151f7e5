/*
 * On start, hides the exit button on iPhone builds and then saves the profile.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public Transform ExitButton;
	
	// Use this for initialization
	void Start () {
	    if(Application.platform == RuntimePlatform.IPhonePlayer){
			ExitButton.gameObject.SetActiveRecursively(false);
		}

		Profile.Save();

	}
	
}
