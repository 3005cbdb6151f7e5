/*
 * Counts each time the running character rises more than 8 units above the camera, once per
 * excursion, and re-arms after it comes back to 8 or below.
 */
using UnityEngine;

public class UpChecker : MonoBehaviour {
	
	bool visible = true;
	
	void Update () {
		
		if (GameManager.isPaused() || Character.Instance.mode != Character.Mode.Running)
			return;
		
		float refY = Character.Instance.myTransform.position.y - CameraRunning.Instance.myTransform.position.y;
		
		if (visible)
		{
			if (refY > 8)
			{
				Character.Instance.outOfScreenCount++;
				
				visible = false;
			}
		}
		else
		{
			if (refY <= 8)
				visible = true;
		}
	}
}
