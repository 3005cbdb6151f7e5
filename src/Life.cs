/*
 * One life icon on the HUD: Enable(true) sets its toggle to state 0, and Enable(false) sets it to
 * state 1.
 */
using UnityEngine;

public class Life : MonoBehaviour {
	private UIStateToggleBtn button;

	void Awake () {
		
	}

	void Update () {
	
	}
	
	public void Enable (bool turnOffOn)
	{
		if(!button) {
			button = transform.GetComponent<UIStateToggleBtn>();
		}
		button.SetState(turnOffOn ? 0 : 1);
	}
}
