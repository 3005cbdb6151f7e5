/*
 * Drives the running-mode character. In each LateUpdate step a tap-driven state machine picks a
 * ground or jump state, a change of state starts its animation, and the movement step adds gravity
 * to velocity and moves a CharacterController. Input comes in through Move as a held flag plus a
 * new-touch edge that lasts one step. Speed grows with each level through OnLevelUpdated and, on
 * hard difficulty, over time. A second animation layer plays the attack and hit clips on the spine
 * alone.
 */
using UnityEngine;
 
public class Running : MonoBehaviour, IMovement
{
    private const string RUN = "run1";
    private const string RUN_FASTER = "run2";
    private const string TAKEOFF = "jump_takeoff";
    private const string LANDING = "jump_landing1";
    private const string ROLLING = "jump_landing2";
    private const string JUMP_FLIP = "jump_flip";
    private const string JUMP_FLIGHT_DOWNWARDS = "jump_flight_downwards";
    private const string JUMP_FLIGHT_UPWARDS = "jump_flight_upwards";
    private const string ATTACK = "attack";
    private const string HIT = "hit";
    private const string DEATH = "death";
    
    public Transform spine;
    
    /// <summary>
    /// While this is true, LateUpdate overrides the spine rotation after the animation has posed
    /// it.
    /// </summary>
    bool attackAnimation;
    
    public int doubleJumpCounter;
    
    public enum State {
        Init,
        OnGround,
        TakingOff,
        Jumping,
        InAirUpwards,
        InAirDownwards,
        DoubleJumping,
        DoubleInAir,
        Landing,
        Rolling,
        Attacking,
        Hitting,
        Dead,
        Final,
        NaturesDash,
    }
    /// <summary>
    /// Current step of the state machine: RefreshState reads it and UpdateState stores the result.
    /// </summary>
    State state;
    
    CharacterController controller;
    
    public float jumpTime = 0.2f; // This will increase the height of short taps jumping
    float jumpTimeLeft;
    public float doubleJumpFactor = 1.3f;
    public float landingSpeed = -25f; // Downward speed under which we should play the landing animation
    public float runFasterSpeed = 15f;
    bool canJump;
    public float hardDifficultyAcceleration;
    
    float jumpAnimationTime;
    private string runAnimation = RUN;
    
    Vector3 moveDirection = Vector3.zero;
    
    public Vector3 runningSpeed = new Vector3(11, 7, 0);
    public float maxSpeed = 22;
    public Vector3 friction = new Vector3(-10, 0, 0);
    
    public float controllerRadius = 0.5f;
	public float controllerHeight = 2;
	public Vector3 controllerCenter = new Vector3(0,1,0);
    
    float timePassed;
    
    bool pressed;
    /// <summary>
    /// True only on the step where a press begins, and cleared at the end of each movement step, so
    /// one tap starts at most one jump.
    /// </summary>
    bool newTouch;
    
    public Animation myAnimation {get; set;}
	
    public Transform myTransform { get; set; }
    
    public Character.Mode mode { get; set; }
    public Vector3 speed { get; set; }
    /// <summary>
    /// Setting through Speed also rescales the run clips; assigning speed directly skips that.
    /// </summary>
    public Vector3 Speed
    {
    	get
    	{
    		return speed;
    	}
    	set
    	{
    		speed = value;
    		UpdateAnimationSpeed();
    	}
    }
    
    public Vector3 acceleration { get; set; }
    
    private static Running _instance;
    
    bool blockMovement;
    
    /// <summary>
    /// This blocks only UpdateMovement; the state machine and the animations keep running.
    /// </summary>
    public bool BlockMovement
    {
    	set
    	{
    		blockMovement = value;
    	}
    }
    
    public static Running Instance
	{
		get
		{
			if (_instance == null)
				_instance = (Running)FindObjectOfType(typeof(Running));
			return _instance;
		}
	}
    
    void Start ()
    {
        myTransform = transform;
        myAnimation = Character.Instance.meshs.running.animation;
        
        Vector3 currSpeed = runningSpeed;
        // Vertical speed is scaled by 2.2 here and gravity below by 4.84, which is 2.2 squared. A
        // jump therefore rises to the same height from a given launch speed, in 2.2 times less
        // time.
        currSpeed.y *= 2.2f;
        
        speed = currSpeed;
        
        Vector3 currGravity = Physics.gravity;
        currGravity.y *= 4.84f;
        
        acceleration = currGravity;
        
        myAnimation.wrapMode = WrapMode.Loop;
        
        myAnimation[TAKEOFF].wrapMode = WrapMode.ClampForever;
        myAnimation[LANDING].wrapMode = WrapMode.Once;
        myAnimation[ROLLING].wrapMode = WrapMode.Once;
        myAnimation[JUMP_FLIP].wrapMode = WrapMode.Once;
        myAnimation[DEATH].wrapMode = WrapMode.ClampForever;
        
        // Attack and hit play on layer 1 and mix only into the spine, so the legs keep the
        // base-layer run. Both start disabled until they are triggered.
        AnimationState attack = myAnimation[ATTACK];
		attack.layer = 1;
		attack.wrapMode = WrapMode.ClampForever;
		attack.AddMixingTransform(spine);
		attack.weight = 1;
		attack.enabled = false;
		
		AnimationState hit = myAnimation[HIT];
		hit.layer = 1;
		hit.wrapMode = WrapMode.Once;
		hit.AddMixingTransform(spine);
		hit.weight = 1;
		hit.enabled = false;
        
		myAnimation[LANDING].speed = 0.5f;
		
		// Reset needs myAnimation, which is assigned above.
		Reset ();
		
		UpdateAnimationSpeed();
		
		controller = GetComponent<CharacterController>();
    }
	
	void Update ()
	{
		// Testando Somente Provisorio
		if (Input.GetKeyDown ("space")) {
			pressed = true;
			newTouch = true;
		}
	}
	
	void LateUpdate ()
	{	
		// Acts only while the character is in this component's mode and the game is not paused.
		if (Character.Instance.mode != mode || GameManager.isPaused())
			return;
        
        timePassed += Time.deltaTime;
        
        // Frame time builds up, and a step runs only once 0.01 s has gathered. At 200 fps, two
        // frames make one step of 0.01 s; timePassed is reset only after a step.
        if (timePassed < 0.01) // Evita que a velocidade em que o tablet roda influencie
			return;
		
        if (UpdateState (pressed, newTouch)) UpdateAnimation();
        
        if (!blockMovement)
        	UpdateMovement ();
		
		// Clearing the edge here limits each tap to a single step.
		newTouch = false;
		
		if (GameManager.Instance.currentLevel.difficulty == GameManager.Difficulty.Hard)
		{
			Vector3 currSpeed = speed;
			// On hard difficulty, speed grows by hardDifficultyAcceleration per second up to
			// maxSpeed. Starting at 11 with 0.5 per second, the cap of 22 is reached after 22 s.
			currSpeed.x += timePassed * hardDifficultyAcceleration;
			
			if (currSpeed.x > maxSpeed)
			{
				currSpeed.x = maxSpeed;
			}
			
			Speed = currSpeed;
			
			runAnimation = speed.x > runFasterSpeed ? RUN_FASTER : RUN;
		}
		
		if (attackAnimation)
			spine.rotation = Quaternion.Euler(new Vector3(0, 0, -105));
		
		timePassed = 0;
	}
	
	/// <summary>
	/// Returns to running: Init state, full jump time, double jump allowed, horizontal motion only,
	/// a 90° yaw that faces the character along +x, and the controller shape restored.
	/// </summary>
	public void Reset()
	{	
		mode = Character.Mode.Running;
		
		state = State.Init;
		
		jumpTimeLeft = jumpTime;
		
		canJump = true;
		
		moveDirection = new Vector3 (Speed.x, 0, 0);
		
		myAnimation.CrossFade (runAnimation);
		
		Character.Instance.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		
		CharacterController controller = GetComponent<CharacterController>();
		controller.radius = controllerRadius;
		controller.height = controllerHeight;
		controller.center = controllerCenter;
	}
	
	// Entrada do script para as duas plataformas
	public void Move (bool pressed)
	{
		// Detects a rising edge: true only when pressed now and not pressed on the previous call,
		// so holding gives a single new touch.
		newTouch = pressed && !(pressed == this.pressed);
		this.pressed = pressed;
	}
	
	public void OnLevelUpdated (Level level)
	{
		UpdateSpeed (level);
	}
	
	void UpdateAnimationSpeed (){
		
		if (myAnimation == null)
			return;
		
        // Run clips speed up with horizontal speed; at 11 they play at 1.22 and 1.1375.
        myAnimation[RUN].speed = 1 + speed.x / 50f;
        
        myAnimation[RUN_FASTER].speed = 1 + speed.x / 80f;
	}
	
	void UpdateSpeed (Level level)
	{
		Vector3 currSpeed = speed;
		
		// Multiplies rather than sets, so increases compound: 11 after two increases of 1.2
		// becomes 15.84.
		currSpeed.x *= level.speedIncrease;
		
		Speed = currSpeed;
		
		runAnimation = speed.x > runFasterSpeed ? RUN_FASTER : RUN;
        
        if (state == State.OnGround)
        	myAnimation.CrossFade(runAnimation);
	}
	
	void UpdateMovement()
	{
		switch (state)
		{
			case State.Init:
				
				canJump = true;
				
				// Init takes its direction from the transform's forward axis, which Reset turns
				// toward +x.
				moveDirection = myTransform.forward * speed.x;
            	moveDirection.y = 0;
				
				break;
			case State.OnGround:
				
				if (controller.isGrounded) {
	                moveDirection.x = speed.x;
	                moveDirection.y = 0;
	            }
				
				break;
			case State.TakingOff:
				
				jumpTimeLeft = jumpTime;
				
				break;
			case State.Jumping:
				
				// While the press is held, vertical speed stays at speed.y and jumpTimeLeft counts
				// down, so a longer press climbs for longer, up to jumpTime.
				jumpTimeLeft -= timePassed;
				
				moveDirection.y = speed.y;
				
				break;
			case State.DoubleJumping:
				
				canJump = false;
				
				moveDirection.y = doubleJumpFactor * speed.y; // Apply a quick second jump
				
				// DoubleJumping lasts one step, because RefreshState always leaves it, so this
				// runs once per double jump.
				doubleJumpCounter++;
				
				break;
			case State.InAirUpwards:
				jumpTimeLeft = jumpTime;
				break;
			case State.InAirDownwards:
				jumpTimeLeft = jumpTime;
				break;
			case State.DoubleInAir:
				jumpTimeLeft = jumpTime;
				break;
			case State.Landing:
				// Landings can be jumped out of
				canJump = true;
				
				if (controller.isGrounded) {
                	moveDirection.y = 0;
				}
				break;
			case State.Rolling:
				// Landings can be jumped out of
				canJump = true;
				
				if (controller.isGrounded) {
                	moveDirection.y = 0;
				}
				break;
			default:
				break;
		}
		
		// Explicit Euler step: gravity is added to the velocity, then the controller moves by
		// velocity × step time.
		moveDirection += acceleration * timePassed;
        controller.Move(moveDirection * timePassed);
        
		// Keeps the character on the z = 0 plane.
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, 0);
	}
	
	/// <summary>
	/// Called only when the state changes, so each clip starts once per transition.
	/// </summary>
	void UpdateAnimation ()
	{
		switch (state)
		{
			case State.Init:
				myAnimation.Play (runAnimation);
				break;
			case State.OnGround:
				AudioControl.Instance.landingAudio.Play();
				myAnimation.CrossFade (runAnimation);
				break;
			case State.TakingOff:
				myAnimation.CrossFade (TAKEOFF, 0.05f);
				break;
			case State.Jumping:
				myAnimation.CrossFade (JUMP_FLIGHT_UPWARDS);
				AudioControl.Instance.jumpAudio.Play();
				break;
			case State.DoubleJumping:
				myAnimation.Play (JUMP_FLIP, AnimationPlayMode.Mix);
				myAnimation.CrossFadeQueued (JUMP_FLIGHT_DOWNWARDS);
				AudioControl.Instance.jumpAudio.Play();
				break;
			case State.InAirDownwards:
				myAnimation.CrossFade (JUMP_FLIGHT_DOWNWARDS);
				break;
			case State.Landing:
				myAnimation.Play (LANDING);
				myAnimation.CrossFadeQueued (runAnimation, .2f);
				break;
			case State.Rolling:
				myAnimation.Play (ROLLING);
				myAnimation.CrossFadeQueued (runAnimation, .2f);
				break;
			default:
				break;
		}
	}
	
	bool UpdateState () {
		return UpdateState (false, false);
	}
	
	bool UpdateState (bool tap, bool newTouch) {
		State oldState = state;
		
		State newState = RefreshState(state, tap, newTouch);
		
		if (oldState != newState)
		{
			state = newState;
			return true;
		}
		
		return false;
	}
	
	State RefreshState (State oldState)
	{	
		return RefreshState (oldState, false, false);
	}
	
	State RefreshState (State oldState, bool pressed, bool newTouch)
	{
		// Checks run in order, so in the grounded states a new tap comes before the fall and
		// ground tests.
		switch (oldState)
		{
			case State.Init:
				
				if (pressed && newTouch) return State.TakingOff;
				if (moveDirection != Vector3.zero || controller.isGrounded) return State.OnGround;
				
				break;
			case State.OnGround:
			case State.Landing:
			case State.Rolling:
				
				if (pressed && newTouch) return State.TakingOff;
				// Falls only when nothing lies within one unit below, so a short loss of contact
				// near the ground keeps the grounded state.
				if (!controller.isGrounded && !Physics.Raycast(myTransform.position, -myTransform.up, 1f)) return State.InAirDownwards;
				if (controller.isGrounded) return State.OnGround;
				
				break;
			case State.TakingOff:
				
				// Wait for take off animation to finish
				if (myAnimation[TAKEOFF].time > jumpAnimationTime) return State.Jumping;
				break;
			case State.Jumping:
				
				// The rise of a jump ends on release, on another tap, or when jumpTimeLeft runs
				// out.
				if (!pressed || newTouch || jumpTimeLeft < 0)
				{
					return State.InAirUpwards;
				}
				
				if (controller.isGrounded)
				{
					return State.Landing;
				}
				
				break;
			case State.DoubleJumping:
				
				if (controller.isGrounded)
				{
					return State.Landing;
				}
				
				return State.DoubleInAir;

			case State.InAirUpwards:
				
				if (controller.isGrounded)
				{
					return State.Landing;
				}
				if (canJump && pressed && newTouch)
				{
					return State.DoubleJumping;
				}
				// Switches to the falling state once upward speed drops below 8.
				if (moveDirection.y < 8.0f)
				{
					return State.InAirDownwards;
				}
				break;
			case State.InAirDownwards:
			case State.DoubleInAir:
				
				if (controller.isGrounded)
				{		
					// A landing faster than landingSpeed, such as -30 against -25, becomes a roll,
					// unless the skill is active.
					if (!NaturesTouch.Instance.Activated)
						return moveDirection.y < landingSpeed ? State.Rolling : State.Landing;
					else
						return State.Landing;
				}
				if (canJump && pressed && newTouch)
				{
					return State.DoubleJumping;
				}
				
				break;
			default:
				break;
		}
		
		// No state change
		return oldState;
	}
	
	// Animation Actions
    public void SetAttackAnimationLength (float length)
    {
    	AnimationState attack = myAnimation[ATTACK];
    	
    	// Scales speed by clip length over target length, so a 1 s clip meant to last 0.5 s plays
    	// twice as fast. The scaling multiplies, so repeated calls compound.
    	attack.speed *= attack.length / length;
    }
    
    public void AttackAnimation (bool pressed)
    {
    	AnimationState attack = myAnimation[ATTACK];
    	
    	if (pressed)
    	{
    		// A press restarts the clip from its start; a release disables the layer and ends the
    		// spine override.
    		attack.time = 0;
    	}
    	
    	if (attack.weight != 1)
     		attack.weight = 1;
     		
    	attack.enabled = pressed;
    	
    	attackAnimation = pressed;
    }
    
    public void AnimationHit ()
    {
    	myAnimation.CrossFade(HIT);
    }
}
