/*
 * Shows a tip screen for either the ground mode or the flying mode, pausing play and disabling the
 * HUD buttons while open. On a first run, Start opens the ground tip, Play then switches to the
 * flying tip, and a second Play opens the missions popup. When the help is opened from the pause
 * menu, Play resumes the game and Back returns to the pause popup.
 */
using UnityEngine;

public class HelpPopupControl : MonoBehaviour {
	private SpriteText tip;

	private GameObject terrainHelp;
	private GameObject flyHelp;
    
    public PauseControl pausePopup;

    public UIButton specialButton;
    public UIButton actionButton;
    public UIButton pauseButton;
    public CurrentMissions currentMissions;

	/// <summary>
	/// Decides what Play does next: resume play after the pause menu, or continue the first-run
	/// sequence.
	/// </summary>
	private bool isFromPause;

	void Awake () {
		tip = transform.FindChild("Text").GetComponent<SpriteText>();
		terrainHelp = transform.FindChild("terrainHelp").gameObject;
		flyHelp = transform.FindChild("flyHelp").gameObject;
	}

    public void ShowHelp()
    {
		ShowHelp(false);
	}
	
	public void ShowHelp(bool isFromPause)
	{
		this.isFromPause = isFromPause;
		if(GameManager.Instance.character.mode == Character.Mode.Flying)
			ShowFlyHelp();
		else
			ShowTerrainHelp();
	}
	
	public void ShowHelpFromPause()
	{
		ShowHelp(true);
	}

    /// <summary>
    /// Activating the whole popup turns on both tip panels, so the other panel is switched off
    /// afterwards; ShowFlyHelp uses the same order.
    /// </summary>
    private void ShowTerrainHelp()
    {
		gameObject.SetActiveRecursively(true);
		pausePopup.HidePopup();
		Block();

		flyHelp.SetActiveRecursively(false);
		tip.Text = "Skyrise Guardian - Use the UP button to JUMP through the skylands, collect CRYSTALS and use the ABILITY to neutralize the enemies.";
	}

	public void Play()
	{
		gameObject.SetActiveRecursively(false);
		Unblock();
		
		if(!this.isFromPause)
        {
			// Clearing the flag here means the flying tip follows the ground tip only once. The
			// back button is hidden because this path did not come from the pause popup.
			if(Profile.MustShowHelp) {
				Profile.MustShowHelp = false;
				ShowFlyHelp();
				transform.FindChild("BackButton").gameObject.SetActiveRecursively(false);
			} else {
				gameObject.SetActiveRecursively(false);
				currentMissions.ShowPopup();
			}
		} 
        else
        {
            Debug.Log("Help - Play");
            PersistentObject.Instance.hideAd();
			GameManager.Pause(false);
		}
	}

	public void Back()
    {
		gameObject.SetActiveRecursively(false);
		Unblock();
		pausePopup.ShowPopup();
	}

	private void ShowFlyHelp()
    {
		gameObject.SetActiveRecursively(true);
		pausePopup.HidePopup();
		Block();
		terrainHelp.SetActiveRecursively(false);
		tip.Text = "Mystic Eagle - Use the UP button to lift and AVOID the obstacles, ATTACK to neutralize the enemies!";
	}

    private void Block()
    {
        if(specialButton.GetComponent<BoxCollider>() != null)
            specialButton.GetComponent<BoxCollider>().enabled = false;

        if (actionButton.GetComponent<BoxCollider>() != null)
            actionButton.GetComponent<BoxCollider>().enabled = false;

        if (pauseButton.GetComponent<BoxCollider>() != null)
            pauseButton.GetComponent<BoxCollider>().enabled = false;
    }

    private void Unblock()
    {
        if (specialButton.GetComponent<BoxCollider>() != null)
            specialButton.GetComponent<BoxCollider>().enabled = true;

        if (actionButton.GetComponent<BoxCollider>() != null)
            actionButton.GetComponent<BoxCollider>().enabled = true;

        if (pauseButton.GetComponent<BoxCollider>() != null)
            pauseButton.GetComponent<BoxCollider>().enabled = true;
    }

	void Start()
	{
		// On a first run the game is paused and only the ground tip is shown, with no back button;
		// otherwise the popup starts hidden.
		if(Profile.MustShowHelp)
        {
			isFromPause = false;
			GameManager.Pause(true);
			gameObject.SetActiveRecursively(true);
			flyHelp.SetActiveRecursively(false);
			transform.FindChild("BackButton").gameObject.SetActiveRecursively(false);
		} 
        else
        {
			gameObject.SetActiveRecursively(false);
		}
	}

	void Update () {
	}
}
