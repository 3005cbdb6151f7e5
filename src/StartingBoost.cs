/*
 * Start-of-run boost. Active enters comet mode, disables the CharacterController and sets
 * StartingBoost mode, and Update acts only in that mode. In the UP phase it flies toward a point
 * high on the right of the screen until the current platform's start lies Distance past the start
 * x. In the DOWN phase it descends toward a landing point on that platform and ends the boost
 * within 2 units of it. Desactive restores the controller, Running mode and the normal platform
 * update time.
 */
using UnityEngine;

public class StartingBoost : EquipInGame {
    public SkinnedMeshRenderer runningMesh;
    public float minimumSpeed;
    public float[] distances;

    private float Distance {
        get {
            return distances[level];
        }
    }
    private Vector3 landingPosition = Vector3.zero;
    private float Speed {
        get {
            // For example, distances {50, 100} and minimumSpeed 20 at index 1 give 100*20/50 = 40;
            // index 0 always gives minimumSpeed.
            return Distance * minimumSpeed / distances[0];
        }
    }
    private float initPosition;
    private BoostState boostState; 
    private CharacterController controller;
    private Collider landingCollider;

    /// <summary>
    /// The controller is disabled so direct position writes are not blocked, and the platforms
    /// switch to a faster update while boosting.
    /// </summary>
    public override void Active(int level) {
        Level = level;
        initPosition = Character.Instance.myTransform.position.x;
        
        Character.Instance.CometMode = true;

        gameObject.SetActiveRecursively(true);

        boostState = BoostState.UP;

        Character.Instance.GetComponent<CharacterController>().enabled = false;
        Character.Instance.mode = Character.Mode.StartingBoost;
        PlatformController.Instance.FastUpdateTime();
    }

    public override void Desactive() {
        Character.Instance.CometMode = false;
        gameObject.SetActiveRecursively(false);
        Character.Instance.controller.enabled = true;
        Character.Instance.mode = Character.Mode.Running;
        PlatformController.Instance.NormalUpdateTime();
    }
	// Update is called once per frame
	void Update () {
        if(Character.Instance.mode != Character.Mode.StartingBoost)
            return;
	    switch(boostState){
            case BoostState.UP:
                MoveUp();
                MoveUpTrigger();
                break;
            case BoostState.DOWN:
                MoveDown();
                MoveDownTrigger();
                break;
        }	
        
	}

    void MoveUp() {
        Vector3 newPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.8f, CameraRunning.Instance.distance));
        GoToPosition(newPosition);
    }
    void MoveUpTrigger() {
        Platform platform = PlatformController.Instance.currentPlatform;
        
        // Progress is measured from the current platform's start, not from the character's own x.
        float distance = platform.WorldBegin().x - initPosition;
        if(distance >= Distance) {
            CalcLandingPosition();
            boostState = BoostState.DOWN;
        }
    }
    void CalcLandingPosition() {
        Platform platform = PlatformController.Instance.currentPlatform;
        landingCollider = platform.GetComponentInChildren<MeshCollider>();
        landingPosition = platform.WorldBegin();
        // The landing point is raised above the platform start by 5% of its width.
        landingPosition.y += platform.Width() * 0.05f;
    }

    void MoveDown() {        
        bool canMoveToPositon = false;
        RaycastHit hit;
        LayerMask layerMask = (LayerMask) LayerMask.NameToLayer("Platform");
        // If the character has passed the landing x, the target moves to the current platform's
        // start.
        if(Character.Instance.myTransform.position.x > landingPosition.x)
            CalcLandingPosition();
        // Descends when the line to the target is clear or its first hit is the landing platform's
        // collider; otherwise it keeps to the high point.
        if(Physics.Linecast(Character.Instance.myTransform.position, landingPosition, out hit)) {
            if(hit.collider == landingCollider) {
                canMoveToPositon = true;
            }
        } else {
            canMoveToPositon = true;
        }

        if(canMoveToPositon) {
            GoToPosition(landingPosition);
        } else {
            Debug.Log(landingCollider);
            Vector3 newPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.8f, CameraRunning.Instance.distance));
            GoToPosition(newPosition);
        }
    }
    /// <summary>
    /// Editor-only aid: draws the path to the landing point once one has been computed.
    /// </summary>
    void OnDrawGizmos() {
        if(landingPosition != Vector3.zero)
            Gizmos.DrawLine(Character.Instance.myTransform.position, landingPosition);
    }
    void MoveDownTrigger() {
        // Within 2 units of the target, the boost ends and control returns to running.
        if(Vector3.Distance(Character.Instance.myTransform.position, landingPosition) < 2) {
            Desactive();
        }
    }

    /// <summary>
    /// The direction is normalized, so each frame moves Speed*deltaTime whatever the distance; the
    /// target's z is forced to 0.
    /// </summary>
    void GoToPosition(Vector3 toPosition) {        
        toPosition.z = 0;
        Vector3 myPosition = Character.Instance.myTransform.position;
        Vector3 direction = (toPosition - myPosition);
        direction.Normalize();        
        
        Character.Instance.myTransform.position += (direction * Time.deltaTime * Speed);
        
    }

    
    private enum BoostState {
        UP = 0,
        DOWN = 1
    }
}
