/*
 * Runs the character while flying. LateUpdate acts only in Flying mode and only after at least
 * 0.01 s has built up since the last step. It advances a state machine from the one-step pressed
 * flag, which is set by Move or the space key, then integrates moveDirection and moves the
 * CharacterController. The HUD attack button switches the state to Attack. Reaching the Min state
 * hands control back to running. CalcLimits supplies the vertical bounds minFly and maxFly from
 * the camera.
 */
using UnityEngine;

public class Flying : MonoBehaviour, IMovement {


    /// <summary>
    /// Copied into speed at Start: x drives forward motion and y is the flap impulse.
    /// </summary>
    public Vector3 flapSpeed = new Vector3(25, 10, 0);
    public float maxSpeed = 60;
    public float gravityMultiplier;	
    public float impulsionMultiplier;
    public float controllerRadius = 0.5f;
    public float controllerHeight = 2f;
    public Vector3 controllerCenter = new Vector3(0f, 1f, 0f);
    public float speedAcceleration;
    public bool pressed;
    private float timePassed = 0;
    public int numberOfEagleForms;
    public float rotationSpeed;    
    private State state;

    private float timeToDeath;

    /// <summary>
    /// Seconds since the last flap animation started; after 1 s the glide animation takes over.
    /// </summary>
    private float timeToStopFlating;
    
    public static Flying Instance { get; set; }
    public float maxFly { get; set; }
    public float minFly { get; set; }

    Vector3 moveDirection = Vector3.zero;

    public Transform myTransform { get; set; }
    public Animation myAnimation { get; set; }
    public Character.Mode mode { get; set; }
    public Vector3 speed { get; set; }
    public Vector3 Speed { get { return speed; } set { speed = value; } }
    public Vector3 acceleration{ get; set; }
    CharacterController controller;

    private const string GLIDE = "glide";
    private const string FLIGHT = "flight";
    private const string FLIGHT_LOOPED = "flightLooped";
    private const string DEATH = "death";
    private const string ATTACK = "attack";
    private string animationState;
    private bool started;

    public void Start() {
        Instance = this;
        myTransform = transform;
        myAnimation = Character.Instance.meshs.flying.animation;
        Vector3 temp = flapSpeed;
        speed = temp;

        // Vertical acceleration is scene gravity scaled by gravityMultiplier.
        Vector3 gravity = Physics.gravity * gravityMultiplier;
        acceleration = gravity;

        mode = Character.Mode.Flying;
        state = State.Init;
        moveDirection = Vector3.zero;

        controller = GetComponent<CharacterController>();
        animationState = FLIGHT_LOOPED;
        Character.Instance.meshs.flying.animation[FLIGHT].speed = 1;
        pressed = false;
        HUD.OnAttackButtonAction += OnAttackButtonAction;
        timeToDeath = 0;
        timeToStopFlating = 0;
        started = false;
    }

    /// <summary>
    /// Ignored unless the character is flying and this state machine has not died.
    /// </summary>
    public void OnAttackButtonAction(bool press) {
        if(Character.Instance.mode != mode)
            return;
        if(state == State.Died)
            return;

        if(press) {
            Character.Instance.meshs.flying.animation.Play(ATTACK);    
            animationState = ATTACK;
            state = State.Attack;
        }
    }

    void ShowGlideAnimation() {
            Character.Instance.meshs.flying.animation.CrossFade(GLIDE, 0.5f);
            animationState = GLIDE;
    }

    void ShowFlapAnimation() {
        // If a flap is already playing, another cycle is queued after it; otherwise the clip is
        // rewound and cross-faded, so each press restarts the flap.
        if(animationState == FLIGHT && Character.Instance.meshs.flying.animation.IsPlaying(FLIGHT)){
            Character.Instance.meshs.flying.animation.CrossFadeQueued(FLIGHT);
        } else {
            Character.Instance.meshs.flying.animation[FLIGHT].time = 0;
            Character.Instance.meshs.flying.animation.CrossFade(FLIGHT);
        }
        animationState = FLIGHT;
        timeToStopFlating = 0;
        
    }

    /// <summary>
    /// Died is sticky: LateUpdate stops calling UpdateState, and UpdateMovement zeroes forward
    /// motion.
    /// </summary>
    public void ShowDeathAnimation() {
        Character.Instance.meshs.flying.animation.CrossFade(DEATH);
        animationState = DEATH;
        state = State.Died;
        timeToDeath = 0;

    }

    /// <summary>
    /// The flag lasts one step, because LateUpdate clears it after using it. LateUpdate runs after
    /// Update, so a press in this frame is seen.
    /// </summary>
    void Update() {
        if(Input.GetKeyDown("space")){
            pressed = true;
        }
    }

    public void LateUpdate() {
        if(Character.Instance.mode != mode)
            return;

        // timePassed is also the step length that UpdateMovement integrates with.
        timePassed += Time.deltaTime;
        if(timePassed < 0.01)
            return;
        // started is set false only in Start, so this controller resizing runs on the first flying
        // step after Start.
        if(!started){
            Reset();
        }    
        

        if(state != State.Died)
            state = UpdateState();
                
        UpdateMovement();
        
        pressed = false;
        timePassed = 0;       
       
    }

    public void Reset() {
        started = true;
        CharacterController controller = transform.GetComponent<CharacterController>();
        controller.radius = controllerRadius;
        controller.height = controllerHeight;
        controller.center = controllerCenter;
    }

    public void Move(bool pressed) {        
        this.pressed = pressed;
    }    

    public enum State {
        Init = 0,
        Min = 1,
        Flap = 2,
        Attack = 3,
        Glide = 4,
        Max = 5,
        Died = 6
    }

    public void OnLevelUpdated(Level level) {
        
    }


	/// <summary>
	/// Press and height drive the transitions. Glide and Flap check minFly first, then maxFly, then
	/// the press. Attack checks minFly but not maxFly. Max returns to Glide once at or below
	/// maxFly. Min asks the character to transform to Running and stays Min. Cases that break
	/// rather than return fall through to the animation check below.
	/// </summary>
	State UpdateState(){
		bool flapPressed = pressed;
		switch (state){
		    case State.Init:
			    if(flapPressed){
				    ShowFlapAnimation();
				    return State.Flap;
			    }else if(moveDirection != Vector3.zero){
                    ShowGlideAnimation();
				    return State.Glide;
			    }
			    break;
		    case State.Glide:
			    if(myTransform.position.y <= minFly)
				    return State.Min;
			    if(myTransform.position.y > maxFly)
				    return State.Max;
			    if(flapPressed){
				    ShowFlapAnimation();
				    return State.Flap;
			    }
			    break;
		    case State.Flap:
                // The wing sound plays on every step spent in Flap.
                AudioControl.Instance.flyAudio.Play();
			    if(myTransform.position.y <= minFly)
				    return State.Min;
			    if(myTransform.position.y > maxFly)
				    return State.Max;
			    if(flapPressed){
                    ShowFlapAnimation();
				    return State.Flap;
			    }else{
				    return State.Glide;
			    }
		    case State.Max:
			    if(myTransform.position.y <= maxFly)
				    return State.Glide;
			    break;			
		    case State.Min:
			    Character.Instance.TransformToMode(Character.Mode.Running);
			    break;
            case State.Attack:
                if(myTransform.position.y <= minFly)
                    return State.Min;
                if(flapPressed) {
                    ShowFlapAnimation();
                    return State.Flap;
                } else {
                    return State.Glide;
                }
            default:
                return state;
		}
        // Reached only through a break: Init without a change, Glide with no press or bound
        // crossed, Max still above the bound, or Min. Glide is shown when neither flight nor
        // attack is playing, or once 1 s has passed since the last flap.
        timeToStopFlating += Time.deltaTime;
        if(!Character.Instance.meshs.flying.animation.IsPlaying(FLIGHT) && !Character.Instance.meshs.flying.animation.IsPlaying(ATTACK)) {
            ShowGlideAnimation();
        } else if(timeToStopFlating >= 1) {
            ShowGlideAnimation();           
        }
		return state;
	}

	/// <summary>
	/// Every step first adds gravity to y and forward acceleration to x. Glide then adds the
	/// gravity term again, so it gains twice the downward speed per step that other states do.
	/// </summary>
	void UpdateMovement(){	
		moveDirection.y += acceleration.y * timePassed;        
        moveDirection.x += speed.x * timePassed * speedAcceleration;
		switch(state){
		    case State.Init:
                // Init discards the accumulated values and moves level at speed.x along the facing
                // direction.
                moveDirection = myTransform.forward * speed.x;
                moveDirection.y = 0;
                break;
		    case State.Glide:
                moveDirection.y += acceleration.y * timePassed;               
			    break;		
		    case State.Flap:
                // Example: speed.y 10 and current y -5 give min(5, 55) = 5, then times
                // impulsionMultiplier. The 55 cap applies before the multiplier.
                moveDirection.y = Mathf.Min((speed.y + moveDirection.y), 55) * impulsionMultiplier;   
			    break;	
		    case State.Max:
                // Holds the character at the ceiling with no vertical motion until the state
                // leaves Max.
                myTransform.position = new Vector3(myTransform.position.x, maxFly, 0);
                moveDirection.y = 0;
                break;
		    case State.Min:
			    break;
            case State.Died:
                moveDirection.x = 0;
                break;
		}
        // Level motion turns back toward 90° yaw ten times faster than the tilt. Otherwise pitch
        // is -clamp(y*15, -20, 20); for example y 1 gives -15° and y -3 clamps to +20°. A dead
        // character with vertical motion is not rotated.
        if(moveDirection.y == 0) {
            Character.Instance.transform.rotation = Quaternion.Lerp(Character.Instance.transform.rotation, Quaternion.Euler(new Vector3(0, 90, 0)), timePassed * rotationSpeed * 10);
        } else if(state != State.Died) {
            Character.Instance.transform.rotation = Quaternion.Lerp(Character.Instance.transform.rotation, Quaternion.Euler(new Vector3(Mathf.Clamp(moveDirection.y * 15, -20, 20) * -1, 90, 0)), timePassed * rotationSpeed);
        }

        // The cap applies to the accumulated direction, not to speed, and only forward.
        if(moveDirection.x > maxSpeed)
            moveDirection.x = maxSpeed;
        
        controller.Move(moveDirection * timePassed);
        // Pins z to 0 so flight stays on the 2D plane.
        myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, 0);
	}
	/// <summary>
	/// minFly is the world y of a point 5% of screen height below the bottom edge, and maxFly is 10
	/// pixels below the top, both at the flying camera's distance. Until this runs both are 0.
	/// </summary>
	public void CalcLimits(){
		minFly = Camera.main.ScreenToWorldPoint(new Vector3(0, - Screen.height * 0.05f, CameraFlying.Instance.distance)).y;
        maxFly = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height - 10,  CameraFlying.Instance.distance)).y;
	}
}
