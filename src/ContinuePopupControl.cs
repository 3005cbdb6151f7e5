/*
 * Runs the continue prompt. Open shows the popup, turns off the colliders of the special, action
 * and pause buttons, and pauses the game. Yes re-enables continuing. No loads the results scene
 * and unpauses. Both hide the popup and restore the colliders, so Block and Unblock must stay
 * paired or the HUD buttons stay dead.
 */
using UnityEngine;

public class ContinuePopupControl : MonoBehaviour
{

    private static ContinuePopupControl _instance;

    public UIButton specialButton;
    public UIButton actionButton;
    public UIButton pauseButton;
    public ConsumableItemData fairyItemData;

    /// <summary>
    /// Caches the first instance in the scene. FindObjectOfType only finds active objects, so the
    /// lookup Start makes before the popup deactivates itself is what keeps it reachable later.
    /// </summary>
    public static ContinuePopupControl Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = (ContinuePopupControl)FindObjectOfType(typeof(ContinuePopupControl));
            }
            return _instance;
        }
    }

    public static void Open()
    {
        Instance.Show();
        Instance.Block();
        GameManager.Pause(true);
    }
    public void Yes()
    {
        AvatarChangesManager.EnableContinue(true);
        // Unlike No, this does not call GameManager.Pause(false).
        Instance.gameObject.SetActiveRecursively(false);
        Unblock();
    }

    public void No()
    {
        Application.LoadLevel("ResultsScene");
        Instance.gameObject.SetActiveRecursively(false);
        GameManager.Pause(false);
        Unblock();
    }

    /// <summary>
    /// Each collider is null-checked, so a button without one is skipped rather than throwing.
    /// </summary>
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

    void Start()
    {
        Instance.gameObject.SetActiveRecursively(false);
    }

    public void Show()
    {
        Instance.gameObject.SetActiveRecursively(true);        
    }

    void Update()
    {
        
    }
}
