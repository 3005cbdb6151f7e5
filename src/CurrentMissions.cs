/*
 * Shows the three missions last handed out by MissionDispatcher in a popup that pauses the game
 * and disables the HUD buttons while it is open. Awake starts the popup active only when the help
 * screens are not due. Otherwise HelpPopupControl opens it later through ShowPopup, and Start then
 * runs on that first activation.
 */
using UnityEngine;

public class CurrentMissions : MonoBehaviour {

    public UIButton specialButton;
    public UIButton actionButton;
    public UIButton pauseButton;

    /// <summary>
    /// A true MustShowHelp means the help popup goes first, so the missions stay hidden until it
    /// calls ShowPopup.
    /// </summary>
    void Awake()
    {
        if (!Profile.MustShowHelp)
            gameObject.SetActiveRecursively(true);
        else
            gameObject.SetActiveRecursively(false);
    }

    public void ShowPopup()
    {
        gameObject.SetActiveRecursively(true);
    }

    public void HidePopup()
    {
        gameObject.SetActiveRecursively(false);
    }

    private void Block()
    {
        if (specialButton.GetComponent<BoxCollider>() != null)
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

    /// <summary>
    /// Closes the popup, gives the buttons back and resumes play, undoing the pause and Block done
    /// in Start.
    /// </summary>
    private void Play()
    {
        gameObject.SetActiveRecursively(false);
        Unblock();
        GameManager.Play();
    }

    /// <summary>
    /// Pausing and blocking happen before the labels are filled, so the game is already held when
    /// the popup first appears.
    /// </summary>
    void Start()
    {
        GameManager.Pause(true);
        Block();
        // Call dispatch methods
        System.Collections.Generic.List<Mission> dispatchedMissions = MissionDispatcher.getLastDispatchedMissions();

        // Set labels
        Transform missionTr1 = transform.FindChild("Mission 1");
        Transform missionTr2 = transform.FindChild("Mission 2");
        Transform missionTr3 = transform.FindChild("Mission 3");

        // The list must hold at least three missions, one per child slot. Each slot gets the name,
        // the description and a checkbox material from the mission at the same index.
        missionTr1.FindChild("Name").GetComponent<SpriteText>().Text = dispatchedMissions[0].getName();
        missionTr1.FindChild("Description").GetComponent<SpriteText>().Text = dispatchedMissions[0].getDescription();
        missionTr1.FindChild("Checkbox").transform.renderer.material = dispatchedMissions[0].getIcon();

        missionTr2.FindChild("Name").GetComponent<SpriteText>().Text = dispatchedMissions[1].getName();
        missionTr2.FindChild("Description").GetComponent<SpriteText>().Text = dispatchedMissions[1].getDescription();
        missionTr2.FindChild("Checkbox").transform.renderer.material = dispatchedMissions[1].getIcon();

        missionTr3.FindChild("Name").GetComponent<SpriteText>().Text = dispatchedMissions[2].getName();
        missionTr3.FindChild("Description").GetComponent<SpriteText>().Text = dispatchedMissions[2].getDescription();
        missionTr3.FindChild("Checkbox").transform.renderer.material = dispatchedMissions[2].getIcon();
    }
}
