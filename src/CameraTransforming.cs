/*
 * Runs the camera sequence of a mode transformation as a state machine, advanced each Update while
 * the character is Transforming. Begin must be called first to reset the timers, fog and state.
 * The camera then drifts and the back texture scrolls while the states go Starting, MaskFadeIn,
 * MaskFadeOut and Ending. Midway it swaps the background groups and calls Transforming.ChangeMesh,
 * and End hides its objects, ends the Transforming step and restores the running camera when
 * needed.
 */
using UnityEngine;

public class CameraTransforming : MonoBehaviour
{
	public GameObject backTransforming;
	public GameObject maskTransforming;
	
	public Camera cameraTransforming;
	
	public Vector2 backTextOffset;
	
	public Vector3 toFlyingDirection;
	public Vector3 toRunningDirection;
	
	public ForestParticles particles;
	
	public float cameraSpeed;
	public float timeToFixOnScreen;
	public float maskAlphaSpeed;
	public float finalTime;
	
	private float initTime;
	private float initFinalTime;
	
	private float lifeTime;
	
	private enum TransformState {
		Starting,
		MaskFadeIn,
		MaskFadeOut,
		Ending
	};
	
	private TransformState currentState;
	
	public static CameraTransforming Instance { get; set; }	
	
	public Character.Mode mode { get; set; }	
	
	public Transform myTransform { get; set; }

	void Start ()
	{
		Instance = this;
		myTransform = transform;
		mode = Character.Mode.Transforming;
	}

	void Update ()
	{
		if (Character.Instance.mode != mode) {
			return;
		}
		
		lifeTime += Time.deltaTime;
		
		BackTextOffset();
		Translate();
		
		switch(currentState){
		case TransformState.Starting:
			// lifeTime counts only the frames spent in Transforming mode since Begin.
			if(lifeTime > timeToFixOnScreen){			
				//Podendo ser qualquer coisa dependendo do modo desejado.
				BackgroundControl.Instance.UpdateMode();
				cameraTransforming.gameObject.active = false;
				maskTransforming.gameObject.active = true;
				currentState = TransformState.MaskFadeIn;
			}
			break;
			
		case TransformState.MaskFadeIn:
			MaskFadeIn();
			// Lerp only approaches 0.5, so the switch happens at 0.45; with a step of 0.1 per
			// frame, alpha goes 0.05, then 0.095, and so on.
			if( maskTransforming.renderer.material.GetColor("_TintColor").a >= 0.45f){
				Transforming.Instance.ChangeMesh();
				currentState = TransformState.MaskFadeOut;
			}
			break;
		case TransformState.MaskFadeOut:
			MaskFadeOut();
			// Fading toward 0 never reaches it, hence the 0.1 threshold; the Ending wait is timed
			// from here with Time.time.
			if( maskTransforming.renderer.material.GetColor("_TintColor").a <= 0.1f){
				Transforming.Instance.fixOnScreen = false;
				initFinalTime = Time.time;
				cameraTransforming.active = true;
				currentState = TransformState.Ending;
			}
			break;
		case TransformState.Ending:
			// Ending waits finalTime seconds of game time, not of lifeTime.
			if(finalTime <= (Time.time - initFinalTime) ){
				End();
			}
			break;
		}
	}
	
	private void Translate(){
		if(Transforming.Instance.transformToMode == Character.Mode.Flying){
			myTransform.Translate(toFlyingDirection * Time.deltaTime * cameraSpeed);
		}else{
			myTransform.Translate(toRunningDirection * Time.deltaTime * cameraSpeed);
		}
	}
	
	private void MaskFadeIn(){
		Color color = maskTransforming.renderer.material.GetColor("_TintColor");
		color.a = Mathf.Lerp(color.a, 0.5f, Time.deltaTime * maskAlphaSpeed);
		maskTransforming.renderer.material.SetColor("_TintColor", color);
	}
	
	private void MaskFadeOut(){
		Color color = maskTransforming.renderer.material.GetColor("_TintColor");
		color.a = Mathf.Lerp(color.a, 0.0f, Time.deltaTime * maskAlphaSpeed);
		maskTransforming.renderer.material.SetColor("_TintColor", color);
	}
	
	private void BackTextOffset(){
		// The offset grows with the time since Begin, so the texture scrolls at a constant rate of
		// backTextOffset per second.
		Vector2 offset = backTextOffset * (Time.time - initTime);
		
		backTransforming.renderer.material.SetTextureOffset ("_MainTex", offset);		
	}
	
	public void Begin(){
		initTime = Time.time;
		lifeTime = 0.0f;
		// Fog is enabled only when transforming toward a mode other than Running.
		if(Transforming.Instance.transformToMode == Character.Mode.Running){
			RenderSettings.fog = false;
		}else{
			RenderSettings.fog = true;
		}
		cameraTransforming.gameObject.active = true;
		backTransforming.active = true;
		currentState = TransformState.Starting;
		
		UpdateBackgroundAngle();
	}
	
	public void End(){
		DesactiveObjects();
		
		Transforming.Instance.End();
		// Only a switch to Running repositions the running camera next to the character.
		if(Transforming.Instance.transformToMode == Character.Mode.Running){
			CameraRunning.Instance.FixCamera();
		}
		
		BackgroundControl.Instance.UpdateMode();
	}
	
	private void DesactiveObjects(){
		backTransforming.active = false;
		maskTransforming.active = false;
		cameraTransforming.active = false;
	}
	
	private void UpdateBackgroundAngle(){
		Vector3 angle = Vector3.zero;
		// The two modes tilt the back object 40 degrees to either side of -180 about z.
		if(Transforming.Instance.transformToMode == Character.Mode.Flying){
			angle = new Vector3(0,-180,-220);
		}else{
			angle = new Vector3(0,-180,-140);
		}	
		backTransforming.transform.rotation = Quaternion.Euler(angle);
	}
	
	private void UpdateParticlesEffect(){
		if(Transforming.Instance.transformToMode == Character.Mode.Running){
			particles.worldVelocity.y = -1;
		}else{
			particles.worldVelocity.y = -7;
		}
	}
}
