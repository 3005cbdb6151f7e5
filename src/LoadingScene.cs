/*
 * Shows a loading screen while the game scene loads. Enabling the object starts the load
 * coroutine. It places an ad, disables the listed buttons and objects, lights the first button,
 * then loads "GameScene" asynchronously. Meanwhile Update steps the lit button through the list
 * every half second as a progress animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScene : MonoBehaviour {

	public List<Transform> objectsToBeDisabled;

	public List<Transform> buttons;

	/// <summary>
	/// Index of the currently lit button; reset to 0 by load.
	/// </summary>
	private int currentIndex;
	private float timePassed;

	void Update()
	{

		// Accumulates frame time so the lit button advances only every 0.5 seconds, regardless of
		// frame rate.
		timePassed += Time.deltaTime;

		if(timePassed < 0.5f)
			return;

		timePassed = 0;
		buttons[currentIndex].GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);

		// Wraps around: with three buttons, index 2 goes back to 0.
		currentIndex = currentIndex < buttons.Count - 1 ? currentIndex + 1 : 0;

		buttons[currentIndex].GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);
	}

	void OnEnable()
	{

		// Started by method name, so renaming load breaks this silently.
		StartCoroutine("load", "GameScene");
	}

	public IEnumerator load(string sceneName)
    {
		currentIndex = 0;
		timePassed = 0;

		// Ad offset from the bottom is 100 pixels, scaled down on screens narrower than 640. At
		// width 480 the ratio is 0.75, so the offset is 75.
		float deslH = 100;
		if(Screen.width < 640)
		{	
			float prop = Screen.width / 640.0f;
			deslH = prop * deslH;
		}
		// The x position centres a 640-wide ad using integer division; at width 480 it is -80.
		PersistentObject.Instance.displayAd(Screen.width/2 - 320, Screen.height - (int)deslH);

		for(int i = 0; i < buttons.Count; i++)
		{
			buttons[i].GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}

		for(int i = 0; i < objectsToBeDisabled.Count; i++)
		{
			objectsToBeDisabled[i].gameObject.SetActiveRecursively(false);
		}

		// The first button is lit only after all buttons were disabled, so exactly one starts
		// active.
		buttons[currentIndex].GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);

		AsyncOperation async = Application.LoadLevelAsync(sceneName);
        yield return async;		 
    }
}
