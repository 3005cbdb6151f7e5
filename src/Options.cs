/*
 * Keeps audio on or off in step with the saved profile. Start applies Profile.SoundEnabled to the
 * listener volume and toggle button, then marks the object as started. Later, each OnEnable flips
 * the sound setting, unless mustIgnoreOnEnable is set, which skips exactly one such flip.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
    private static Options _instance;

    public UIStateToggleBtn toogleBtn;

    /// <summary>
    /// Unity runs OnEnable before Start on first activation, so this flag keeps that first enable
    /// from toggling sound.
    /// </summary>
    private bool started = false;

    void OnEnable()
    {
        // The flag is cleared as it is consumed, so only the next enable is skipped.
        if (mustIgnoreOnEnable)
        {
            mustIgnoreOnEnable = false;
            return;
        }

        if (started)
        {
            EnableSound();
        }
    }

    /// <summary>
    /// Set by other code to re-enable this object once without changing the sound setting.
    /// </summary>
    public bool mustIgnoreOnEnable = false;

    void Start()
    {
        // Volume is 0 or 1 only; the toggle button's state names must be "ON" and "OFF".
        if (!Profile.SoundEnabled)
        {
            AudioListener.volume = 0;
            toogleBtn.SetToggleState("OFF");
        }
        else
        {
            AudioListener.volume = 1;
            toogleBtn.SetToggleState("ON");
        }

        started = true;
    }

    /// <summary>
    /// Despite its name, toggles: sound on becomes off and off becomes on, and the new value is
    /// saved to the profile and logged.
    /// </summary>
    public void EnableSound()
    {
        // Enable sound and change HUD to sound on
        if (!Profile.SoundEnabled)
        {
            AudioListener.volume = 1;
            Profile.SoundEnabled = true;
            toogleBtn.SetToggleState("ON");
        }
        // Disable sound and change HUD to sound off
        else
        {
            AudioListener.volume = 0;
            Profile.SoundEnabled = false;
            toogleBtn.SetToggleState("OFF");
        }

        FlurryAgent.logEvent("Enable Sound",false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Lazily finds the scene's Options on first access and caches it; null if none exists.
    /// </summary>
    public static Options Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Options)) as Options;
            }
            return _instance;
        }
    }

}
