/*
 * Handles main-menu button clicks with a short particle effect before changing scene. Each click
 * handler turns every colour key of its particle animator white, sets its size growth to 5, stores
 * a target scene name in the shared scene field and starts a coroutine by name. The game-scene
 * path waits a quarter second, activates the loading-scene object and passes it the scene name
 * through its load coroutine. The other three paths wait one second and load the level directly.
 * The coroutines read the field only after their delay, so a second click during the wait changes
 * which scene is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class ButtonClickEffect : MonoBehaviour
{
    public ParticleAnimator play;
    public ParticleAnimator equip;
    public ParticleAnimator missions;
    public ParticleAnimator credits;
	public LoadingScene loadingScene;
    /// <summary>
    /// Written by each click handler and read by the coroutines after their delay; it stays empty
    /// until a button is clicked.
    /// </summary>
    private string scene = string.Empty;
	
	void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void PlayClick()
    {
        // Every colour key is replaced with white, and the array is then assigned back to the
        // property.
        Color[] newColors = play.colorAnimation;
        for (int i = 0; i < newColors.Length; i++)
            newColors[i] = Color.white;
        play.colorAnimation = newColors;
        play.sizeGrow = 5;
        scene = "GameScene";
        // The coroutine is started by its name as a string, so renaming GoToGameScene breaks this
        // call without a compile error.
        StartCoroutine("GoToGameScene");
    }

    public void EquipClick()
    {
        Color[] newColors = equip.colorAnimation;
        for (int i = 0; i < newColors.Length; i++)
            newColors[i] = Color.white;
        equip.colorAnimation = newColors;
        equip.sizeGrow = 5;
        scene = "EquipScene";
        StartCoroutine("GoToScreen");
    }

    public void MissionsClick()
    {
        Color[] newColors = missions.colorAnimation;
        for (int i = 0; i < newColors.Length; i++)
            newColors[i] = Color.white;
        missions.colorAnimation = newColors;
        missions.sizeGrow = 5;
        scene = "MissionsScene";
        StartCoroutine("GoToScreen");
    }

    public void CreditsClick()
    {
        Color[] newColors = credits.colorAnimation;
        for (int i = 0; i < newColors.Length; i++)
            newColors[i] = Color.white;
        credits.colorAnimation = newColors;
        credits.sizeGrow = 5;
        scene = "CreditsScene";
        StartCoroutine("GoToScreen");
    }

    IEnumerator GoToGameScene()
    {
        yield return new WaitForSeconds(0.25f);
		loadingScene.gameObject.SetActiveRecursively(true);
		// The object is activated first because Unity cannot start a coroutine on an inactive
		// object.
		loadingScene.StartCoroutine("load", scene);
    }

    IEnumerator GoToScreen()
    {
        yield return new WaitForSeconds(1);
        Application.LoadLevel(scene);
    }
}
