/*
 * Opens the pause menu when the app is backgrounded during unpaused play.
 */
using UnityEngine;


public class LifeCycleManager : MonoBehaviour
{
    public PauseControl pauseControl;

    public void OnApplicationPause(bool pause) {
        if (!GameManager.isPaused() && pause) {
            pauseControl.Pause();
        }
    }
}
