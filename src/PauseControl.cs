using UnityEngine;

/// <summary>
/// Pause pop-up: pausing stops the game and shows the ad banner; Resume hides both and unpauses.
/// Its help button goes to HelpPopupControl.ShowHelpFromPause, whose Back returns here.
/// </summary>
public class PauseControl : MonoBehaviour
{
    public void Pause()
    {
        GameManager.Pause(true);
        ShowPopup();
        PersistentObject.Instance.displayAd(Screen.width / 2 - 320, 0);
    }

    public void Resume()
    {
        HidePopup();
        PersistentObject.Instance.hideAd();
        GameManager.Pause(false);
    }

    public void ShowPopup()
    {
        gameObject.SetActiveRecursively(true);
    }

    public void HidePopup()
    {
        gameObject.SetActiveRecursively(false);
    }
}
