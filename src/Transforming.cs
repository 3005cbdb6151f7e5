/*
 * Moves the character between running and flying. TransformToMode records the target and puts the
 * character in Transforming mode. Update then eases this object toward a point set relative to the
 * camera while a transition clip plays, and End does the target mode's setup before handing
 * control to it. ChangeMesh swaps which mesh is shown.
 */
using UnityEngine;

public class Transforming : MonoBehaviour {
	
	public static Transforming Instance;
	
	public Character.Mode mode { get; set; }
	public Character.Mode transformToMode { get; set; }
	
	public bool fixOnScreen { get; set; }
	
	public Vector3 toRunningLocalPosition;
	public Vector3 toFlyingLocalPosition;
	
	public float characterSpeed;
	public float farDistance = 10;
	Vector3 newCharacterPosition;
	
	public Transform myTransform { get; set; }
	Transform cameraTransform;
	
	public float naturesEssenceTime = 2;

	void Start () {
		// Instance is assigned only in Start, so it is null until this object has started.
		Instance = this;
		
		myTransform = transform;
		
		cameraTransform = Camera.main.transform;
		
		mode = Character.Mode.Transforming;
	}
	
	void Update () {
		// Runs only while the character is in Transforming mode.
		if (Character.Instance.mode != mode)
			return;
			
		UpdateAnimation ();
		
		Translate ();
	}
	
	void UpdateAnimation ()
	{
		switch (transformToMode)
		{
		case Character.Mode.Flying:
			Character.Instance.meshs.running.animation.Play("jump_takeoff");
			break;
		case Character.Mode.Running:
			Character.Instance.meshs.running.animation.Play("jump_flight_downwards");
			break;
		}
	}
	
	void Translate ()
	{
		Vector3 point;
		
		if (transformToMode == Character.Mode.Flying)
			point = cameraTransform.TransformPoint(toFlyingLocalPosition);
		else
			point = cameraTransform.TransformPoint(toRunningLocalPosition);

		if (!fixOnScreen)
		{
			// Until Begin fixes it on screen, the target sits farDistance further along z.
			point.z += farDistance;
		}
		
		// Covers deltaTime × characterSpeed of the remaining gap each frame, about 8% at speed 5
		// and 60 fps, so the approach eases in.
		myTransform.position = Vector3.Lerp(myTransform.position, point, Time.deltaTime * characterSpeed);

	}
	
	void Begin()
	{
		fixOnScreen = true;
	}
	
	public void End ()
	{
		switch (transformToMode)
		{
		case Character.Mode.Flying:
			
			TrunkController.Instance.EnableTrunks(true);
			
			Flying.Instance.Start();
			Flying.Instance.CalcLimits();
			Flying.Instance.numberOfEagleForms++;
			CameraFlying.Instance.cameraHeight = CameraTransforming.Instance.myTransform.position.y;
			DistanceManager.Instance.LastPosition = myTransform.position.x;
			
			break;
		case Character.Mode.Running:
			
			TrunkController.Instance.EnableTrunks(false);
			
			Character.Instance.Reset();
			CameraRunning.Instance.Reset();
			DistanceManager.Instance.LastPosition = myTransform.position.x;
			
			HUDConsumableItensControl.Instance.Show();
			
			AvatarChangesManager.EnableNaturesEssence(naturesEssenceTime);
			
			break;
		}
		
		// Hands control to the target mode; components that check Character.Instance.mode, such as
		// Running, resume from here.
		Character.Instance.mode = transformToMode;
		AvatarChangesManager.Instance.SelectAttackWeapon();
	}
	
	public void ChangeMesh()
	{
		Character.Instance.meshs.running.SetActiveRecursively(transformToMode == Character.Mode.Running);
		Character.Instance.meshs.flying.SetActiveRecursively(transformToMode == Character.Mode.Flying);
	}
	
	public void TransformToMode (Character.Mode toMode)
	{
		if (toMode == Character.Mode.Flying)
		{
			HUDConsumableItensControl.Instance.Hide();
		}
		
		transformToMode = toMode;
		// Mode components that check Character.Instance.mode stay idle until End sets the target
		// mode.
		Character.Instance.mode = Character.Mode.Transforming;
		Begin ();
		CameraTransforming.Instance.Begin();
	}
}
