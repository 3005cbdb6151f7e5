/*
 * Drives the player avatar. It holds the current Mode and shows the mesh that matches it, and
 * hands speed, acceleration and input to the Running or Flying singleton chosen by that mode.
 * Awake subscribes to HUD and GameManager events and OnDestroy removes them. Update is throttled
 * to GameManager.UpdateTime; on each tick it tracks flight distance and checks for a fall death.
 * Reset respawns on a platform, and TransformToMode starts a mode change and records where flight
 * began.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	public SkinnedMeshRenderer runningSkin;
    public int outOfScreenCount = 0;
    public Meshs meshs;
    public int flightDistance;
    private int initialPosition;
    public TrailRenderer trail;
    private float initTrailTime;
    private bool cometActivated = false;

    public int flightPoints = 0;
    public Mode initialMode;

    private float timePassed = 0;
    public Transform myTransform { get; set; }
    public CharacterController controller { get; set; }
    private Mode _mode;
    /// <summary>
    /// Transforming is stored without touching the meshes, and StartingBoost keeps whatever is
    /// shown. Each other mode activates exactly its own mesh: Running shows running, Flying shows
    /// flying, Dead shows the ragdoll.
    /// </summary>
    public Mode mode {
        get {
            return _mode;
        } set{
            _mode = value;
            if(_mode == Mode.Transforming)
                return;
            if(value != Mode.StartingBoost){
                meshs.running.SetActiveRecursively(value == Mode.Running);
                meshs.flying.SetActiveRecursively(value == Mode.Flying);
                meshs.ragdoll.SetActiveRecursively(value == Mode.Dead);
            }
            

        }
    }
    public int lives { get; set; }

    private static Character _instance;
	
	/// <summary>
	/// Reading this while Running has a side effect: flightDistance resets to 0. StartingBoost,
	/// Transforming and Dead all fall back to Running.
	/// </summary>
	private IMovement movement {
		get{
			switch(mode){
			    case Mode.Running:
                    flightDistance = 0;
				    return Running.Instance;
			    case Mode.Flying: 
				    return Flying.Instance;
			    default: 
				    return Running.Instance;
			}
		}
	}

	public Vector3 speed{
		get{
			return movement.speed;
		}
	}
    
	public Vector3 RunningSpeed{
		get{
			return Running.Instance.Speed;
		}set{
			Running.Instance.Speed = value;
		}
	}

    public Vector3 FlyingSpeed {
        get {
            return Flying.Instance.Speed;
        }
        set {
            Flying.Instance.Speed = value;
        }
    }

	public Vector3 acceleration{
		get{
			return movement.acceleration;
		}
	}
	
	public Equipment[] equipments { get; set; }

	public static Character Instance{
		get{
			if(_instance == null)
    			_instance = FindObjectOfType(typeof(Character)) as Character;
			return _instance;
		}
	}

    /// <summary>
    /// trail.time is stored here as the baseline that CometMode restores. Setting mode also makes
    /// the running mesh visible.
    /// </summary>
    void Awake() {
        HUD.OnMoveButtonAction += this.OnMoveButtonAction;
        GameManager.OnLevelUpdated += OnLevelUpdated;
        GameManager.OnLivesUpdated += OnLivesUpdated;
        outOfScreenCount = 0;
        myTransform = transform;
        mode = Mode.Running;
        lives = 3;
        initTrailTime = trail.time;
        controller = GetComponent<CharacterController>();
    }
    void Start() {
        
    }

    void OnDestroy() {
        HUD.OnMoveButtonAction -= this.OnMoveButtonAction; 
        GameManager.OnLevelUpdated -= OnLevelUpdated;
        GameManager.OnLivesUpdated -= OnLivesUpdated;
    }

    void MyUpdate() {
        if(GameManager.isPaused())
            return;
        FlyDistance();
           
    }

    void Update() {
        if(GameManager.isPaused())
            return;
        // Accumulates frame time and runs one tick once UpdateTime has passed. For example, with
        // UpdateTime 0.1 at 60 fps, a tick runs about every 6 frames.
        timePassed += Time.deltaTime;
        if(timePassed < GameManager.UpdateTime)
            return;
        timePassed = 0;
        MyUpdate();

        if(Fell()){
            AudioControl.Instance.characterDeathAudio.Play();
            GameManager.CharacterDead(false);
        }
        
    }

    public void GoToInitialMode() {
        mode = initialMode;
    }

	/// <summary>
	/// A fall only counts in Running mode, once y drops more than 10 units below the platform
	/// limit; with limit.min 0 that means y below -10.
	/// </summary>
	bool Fell(){
		if(mode == Mode.Running){
			if(myTransform.position.y < PlatformController.Instance.limit.min - 10){
                return true;
			}
		}
        return false;
	}

	void OnLevelUpdated(Level level){
        Running.Instance.OnLevelUpdated(level);
        Flying.Instance.OnLevelUpdated(level);
        
	}

    /// <summary>
    /// Running out of lives reports death with true, while a fall reports it with false.
    /// </summary>
    void OnLivesUpdated(int lives) {
        if(lives == 0) {
            GameManager.CharacterDead(true);
        }
    }

	void OnMoveButtonAction(bool pressed){
        movement.Move(pressed);
    }

    /// <summary>
    /// If x is past the current platform's origin, the character respawns on the next platform,
    /// otherwise on the current one. Mode must become Running before movement.Reset so that the
    /// Running movement is the one reset.
    /// </summary>
    public void Reset() {
        bool isGoingForward = myTransform.position.x > PlatformController.Instance.currentPlatform.myTransform.position.x;
        Platform respawnPlatform = isGoingForward? PlatformController.Instance.nextPlatform : PlatformController.Instance.currentPlatform;

        myTransform.position = respawnPlatform.GetRespawnPosition();
        mode = Mode.Running;
        movement.Reset();
        CameraRunning.Instance.FixCamera();
    }

	/// <summary>
	/// Comet mode is cleared first; its setter ignores the change outside Running or StartingBoost.
	/// The recorded x is the origin for FlyDistance.
	/// </summary>
	public void TransformToMode(Mode mode){
        CometMode = false;
        Transforming.Instance.TransformToMode(mode);
        initialPosition = (int)myTransform.position.x;
    }

    public int DoubleJumps() {
        return Running.Instance.doubleJumpCounter;
    }

    /// <summary>
    /// For example, entering flight at x 100 and now at 350.7 gives 250, since the cast truncates.
    /// </summary>
    private void FlyDistance() {
        if( Instance.mode == Character.Mode.Flying) {
            flightDistance = (int)Instance.myTransform.position.x - initialPosition;
        } 
    }

    /// <summary>
    /// Outside Running and StartingBoost the assignment is ignored. When on, it swaps the running
    /// skin for the comet mesh and zeroes the trail; turning it off restores the trail time
    /// captured in Awake.
    /// </summary>
    public bool CometMode {
        get {
            return cometActivated;
        } set{
            if(mode != Mode.Running && mode != Mode.StartingBoost)
                return;

            meshs.comet.SetActiveRecursively(value);
            runningSkin.enabled = !value;
            trail.time = value ? 0 : initTrailTime;
            cometActivated = value;
        }
    }

    /// <summary>
    /// Serializable so the four mesh roots can be assigned in the inspector.
    /// </summary>
    [System.Serializable]
    public class Meshs {
        public GameObject running;
        public GameObject flying;
        public GameObject ragdoll;
        public GameObject comet;
    }

	public enum Mode{
		Running = 1,
		Flying = 2,
        StartingBoost = 3,
        Transforming = 4,
        Dead = 5
	}
}
