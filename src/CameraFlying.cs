/*
 * Drives the flying camera: while the character is Flying, it fixes the rotation, eases x toward
 * the character plus horizontalOffset, pins y to cameraHeight and z to -distance, and steadily
 * speeds up both Background scrolls.
 */
using UnityEngine;

public class CameraFlying : MonoBehaviour
{		
	
	public float distance;		
	public float backgroundAcceleration;
	public Background frontBackground;
	public Background backBackground;
	public Vector3 cameraRotation;
	public float horizontalOffset = 5;
	
	private float lerpSpeed = 10;
	
	public static CameraFlying Instance { get; set; }	
	
	public Character.Mode mode { get; set; }	
	public float cameraHeight { get; set; }
	
	public Transform myTransform { get; set; }	
	
	void Start ()
	{
		Instance = this;
		myTransform = transform;
		mode = Character.Mode.Flying;
	}
	
	void Update ()
	{
		// Mode is set to Flying in Start, so this camera stays idle in every other mode.
		if (Character.Instance.mode != mode) {
			return;
		}
		
		myTransform.rotation = Quaternion.Euler (cameraRotation);
		UpdatePosition ();
		UpdateBackgroundSpeed ();
	}
	
	private void UpdateBackgroundSpeed ()
	{
		// Speed grows linearly: an acceleration of 0.001 adds 0.01 after ten seconds of flight.
		frontBackground.firstPlaneMovementSpeed += Time.deltaTime * backgroundAcceleration;
		backBackground.firstPlaneMovementSpeed += Time.deltaTime * backgroundAcceleration;
	}
	
	private void UpdatePosition ()
	{
		Vector3 position = myTransform.position;
		
		position.x = Mathf.Lerp(position.x, Character.Instance.myTransform.position.x + horizontalOffset, Time.deltaTime * lerpSpeed);
		
		position.y = cameraHeight;
		position.z = -distance;
		
		myTransform.position = position;
	}	
}
