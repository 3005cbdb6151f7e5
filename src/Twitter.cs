/*
 * Drives the post-run Twitter share dialog. Start composes a share message from the run's distance
 * and crystals, places it in the edit field, clears the status line and hides the dialog objects.
 * OpenPopup and GoBack show and hide those objects. The on* callbacks write a status line for each
 * login or request outcome.
 */
using UnityEngine;

public class Twitter : MonoBehaviour {
	
	public Transform[] dialogObject;

	public string consumerKey;
	public string consumerSecret;

	public string currentMessage = "Hello world";
    
	void Start() {		
        // With a distance of 850 and 40 crystals this reads "You ran 850 and get 40 crystal!".
        currentMessage = "You ran " + GameResult.Distance.ToString() + " and get "+ GameResult.Crystals.ToString() + " crystal!";
        transform.FindChild("MessageEditText").gameObject.GetComponent<UITextField>().Text = currentMessage;
		// Start reads StatusMessage as a SpriteText, while the callbacks below write it through a
		// UITextField.
		transform.FindChild ("StatusMessage").gameObject.GetComponent<SpriteText> ().Text = string.Empty;
		// The dialog starts hidden until OpenPopup is called.
		foreach(Transform obj in dialogObject)
		{
			obj.gameObject.SetActiveRecursively(false);
		}
	}

	void Update() {
	}
	
	public void GoBack() {
		foreach(Transform obj in dialogObject)
		{
			obj.gameObject.SetActiveRecursively(false);
		}
	}

	public void OpenPopup() {
		foreach(Transform obj in dialogObject)
		{
			obj.gameObject.SetActiveRecursively(true);
		}
	}

	public void SendMessage() {
	}
	
	/// <summary>
	/// The login callbacks show the same success text; the Android variant ignores the username.
	/// </summary>
	void onLoginSucceeded() {
		this.transform.FindChild("StatusMessage").gameObject.GetComponent<UITextField>().Text = "Successfully logged in to Twitter";
	}
	
	void onLoginSucceededAndroid(string username) {
		this.transform.FindChild("StatusMessage").gameObject.GetComponent<UITextField>().Text = "Successfully logged in to Twitter";
	}
	
	/// <summary>
	/// Any login failure shows one fixed message; the error text is not displayed.
	/// </summary>
	void onLoginFailed(string error) {
        this.transform.FindChild("StatusMessage").gameObject.GetComponent<UITextField>().Text = "Login or password invalid";
	}
	
	/// <summary>
	/// The response object is not read; only success or failure is reported.
	/// </summary>
	void onRequestSucceeded(object response) {
		this.transform.FindChild("StatusMessage").gameObject.GetComponent<UITextField>().Text = "Request successed";
	}
	
	void onRequestFailed(string error) {
		this.transform.FindChild("StatusMessage").gameObject.GetComponent<UITextField>().Text = "Request failed";
	}
	
	void onInitialized() { }
}
