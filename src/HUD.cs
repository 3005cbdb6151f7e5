/*
 * Connects the game's HUD to GameManager and to input. It listens for score, distance and lives
 * updates and writes them into its labels and life icons. It also relays the tap and special
 * buttons as the static OnMoveButtonAction and OnAttackButtonAction events, with true on press and
 * false on release. Awake finds every child by a fixed name, so those children must exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUD : MonoBehaviour
{
	public delegate void OnButtonAction (bool pressed);
	
	public static event OnButtonAction OnMoveButtonAction;
	public static event OnButtonAction OnAttackButtonAction;
	public static event OnButtonAction OnPauseButton;

	private ControlButton tapButton;
	private ControlButton specialButton;
    private ControlButton pauseButton;

	public List<Life> lives;
	public SpriteText score;
    public SpriteText distance;
    public UIStateToggleBtn continueFairy;
	public UIStateToggleBtn fadingMask;

	private static HUD _instance;

	public static HUD Instance {
		get {
			if(!_instance) {
				_instance = (HUD) FindObjectOfType(typeof(HUD));
			}
			return _instance;
		}
	}

	/// <summary>
	/// The events are static and outlive any one HUD, so Awake clears them to drop handlers left
	/// from an earlier scene.
	/// </summary>
	public static void ResetEvents ()
	{
		OnMoveButtonAction = null;
		OnAttackButtonAction = null;
		OnPauseButton = null;
	}

	private void Awake ()
	{
		ResetEvents();

		GameManager.OnScoreUpdated += OnScoreUpdated;
		GameManager.OnDistanceUpdated += OnDistanceUpdated;
		GameManager.OnLivesUpdated += OnLivesUpdated;

		tapButton = transform.FindChild("TapButton").GetComponent<ControlButton>();
		tapButton.OnPress += OnMovePress;
		tapButton.OnRelease += OnMoveRelease;

		specialButton = transform.FindChild("SpecialButton").GetComponent<ControlButton>();
		specialButton.OnPress += OnAttackPress;
		specialButton.OnRelease += OnAttackRelease;

        pauseButton = transform.FindChild("PauseButton").GetComponent<ControlButton>();

        lives = new List<Life>();
        // Every child of Wood whose name contains Life becomes a life icon, and OnLivesUpdated
        // relies on those names ending in a number.
        Transform wood = transform.FindChild("Wood");
		foreach(Transform t in wood) {
			if(t.name.Contains("Life")) {
				lives.Add(t.GetComponent<Life>());
			}
		}

		Transform s = transform.FindChild("Score");
		score = s.GetComponent<SpriteText>();

        Transform d = transform.FindChild("Distance");
        distance = d.GetComponent<SpriteText>();

		Transform c = transform.FindChild("Continue");
		continueFairy = c.GetComponent<UIStateToggleBtn>();
	}

	private void OnDestroy ()
	{
		GameManager.OnScoreUpdated -= OnScoreUpdated;
        GameManager.OnDistanceUpdated -= OnDistanceUpdated;
		GameManager.OnLivesUpdated -= OnLivesUpdated;

		tapButton.OnPress -= OnMovePress;
		tapButton.OnRelease -= OnMoveRelease;
		tapButton = null;

		specialButton.OnPress -= OnAttackPress;
		specialButton.OnRelease -= OnAttackRelease;
		specialButton = null;
	}

	public void OnLivesUpdated (int livesNumber)
	{
		// TrimStart removes any leading L, i, f or e characters, so Life3 parses as 3. With
		// livesNumber 2 and maxLives 4, Life3 is shown but switched off, while Life5 is hidden.
		char[] toTrim = "Life".ToCharArray();
		foreach(Life life in lives) {
			int wich = int.Parse(life.name.TrimStart(toTrim));
			life.Enable(wich <= livesNumber);
			life.gameObject.active = wich <= LifeManager.Instance.maxLives ;
		}
	}

    public void OnDistanceUpdated(int distance)
    {
        this.distance.Text = distance.ToString();
    }

    public void OnScoreUpdated(int score)
    {
        this.score.Text = score.ToString();
    }

	public void OnContinueFairyUpdate (bool turnOffOn)
	{
		continueFairy.SetState(turnOffOn ? 0 : 1);
	}

	public void OnFadingMaskUpdated (bool turnOffOn)
	{
	}
	
	private void OnMovePress ()
	{
		if(OnMoveButtonAction != null ) {
			OnMoveButtonAction(true);
		}
	}
	
	/// <summary>
	/// The release flag is ignored, so sliding off the button ends the move just like a release
	/// does.
	/// </summary>
	private void OnMoveRelease (bool on)
	{
		if(OnMoveButtonAction != null ) {
			OnMoveButtonAction(false);
		}
	}
	
	private void OnAttackPress ()
	{
		if(OnAttackButtonAction != null ) {
			OnAttackButtonAction(true);
		}
	}

	private void OnAttackRelease (bool on)
	{
        // The special attack sound plays on every release, including a release off the button, and
        // whether or not any handler is attached.
        AudioControl.Instance.specialAttack.Play();
		if(OnAttackButtonAction != null ) {
			OnAttackButtonAction(false);
		}
	}
}
