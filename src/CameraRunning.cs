/*
 * Follows the running character: each LateUpdate while Running or StartingBoost and not paused, it
 * eases toward a target x ahead of the character and a target y chosen from the current or next
 * platform's heights. FixCamera and Reset snap the camera instead, and z is only set by FixCamera.
 */
using UnityEngine;

public class CameraRunning : MonoBehaviour
{
	private static CameraRunning _instance;
	private Character character;
	
	public float horizontalOffset = 8;
	public float verticalOffset = 5;
	public float distance = 20;	
	public float lerpSpeed=5;	
	
	/// <summary>
	/// Found by a scene search on first access and cached after that.
	/// </summary>
	public static CameraRunning Instance {
		get { 
			if(_instance==null) {
				_instance = (CameraRunning) FindObjectOfType( typeof( CameraRunning ) );
			}
			
			return _instance;
		}
	}
	
	public Character.Mode mode { get; set; }
	public Transform myTransform { get; set; }	
		
	void Start ()
	{
		mode = Character.Mode.Running;
		character = Character.Instance;
		myTransform = transform;
		
		FixCamera ();
	}
	
	void LateUpdate ()
	{
		// && binds before ||, so this skips unless the mode is Running or StartingBoost, and
		// always skips while paused.
		if ( Character.Instance.mode != mode &&
			 Character.Instance.mode != Character.Mode.StartingBoost ||
			 GameManager.isPaused ()) {
			return;
		}
			
		UpdatePosition ();
	}
	
	public void Reset(){
		myTransform.rotation = Quaternion.Euler(Vector3.zero);
		UpdatePosition(true);
	}
	
	private void UpdatePosition ()	{
		UpdatePosition(false);
	}
	
	private void UpdatePosition (bool forceUpdate)	{
		Platform currentPlatform = PlatformController.Instance.currentPlatform;
		Platform nextPlatform = PlatformController.Instance.nextPlatform;
	
		float x = character.myTransform.position.x + horizontalOffset;
		
		// Example: a platform at x 100 with begin.x 0 and end.x 40 gives limits 100 and 110; once
		// the character passes 110, the camera aims at the next platform's start height.
		float limit1 = currentPlatform.transform.position.x + currentPlatform.begin.x / 2;
		float limit2 = currentPlatform.transform.position.x + currentPlatform.end.x / 4;
		float y;
		
		if (character.myTransform.position.x > limit2) {
			y = nextPlatform.WorldBegin ().y;
		}
		else if(character.myTransform.position.x > limit1) {
			if(currentPlatform.WorldEnd().y > currentPlatform.transform.position.y) {
				y = currentPlatform.WorldEnd().y;
			}
			else {
				y = Mathf.Min(currentPlatform.WorldEnd().y, currentPlatform.WorldBegin().y);
			}
		}
		else {
			y = Mathf.Min(currentPlatform.WorldEnd().y, currentPlatform.WorldBegin().y);
		}
		
		y = y + verticalOffset;
		
		Vector3 position = myTransform.position;
		
		if(forceUpdate) {
			position.x = x;
			position.y = y;
		}
		else {
			// Height eases slowly, while x snaps straight to the target during StartingBoost.
			position.y = Mathf.Lerp(position.y, y, Time.deltaTime*0.5f);
			
			position.x = Character.Instance.mode == Character.Mode.StartingBoost ?
						 x :
						 Mathf.Lerp(position.x , x, Time.deltaTime*lerpSpeed);
		}
		
		myTransform.position = position;
	}
	
	public void FixCamera ()
	{
		float x = character.myTransform.position.x + horizontalOffset;
		float y = character.myTransform.position.y + verticalOffset;
		float z = character.myTransform.position.z - distance;
		
		myTransform.position = new Vector3 (x, y, z);
	}
}
