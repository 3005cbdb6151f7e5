/*
 * Adds up how far the character has moved forward along x since the scene began. It checks at the
 * GameManager.UpdateTime interval and reports each increase through GameManager.DistanceUpdated;
 * LevelManager and MissionManager read the running total through Amount.
 */
using UnityEngine;

public class DistanceManager : MonoBehaviour {	
	private Character character;
	
	private static DistanceManager _instance;

    [HideInInspector]
	public float initPosition;
	private float lastPosition;
	private float amount;

    private float timePassed;

    public static DistanceManager Instance
    {
        get {
            if(_instance == null) 
            {
                _instance = (DistanceManager) FindObjectOfType(typeof(DistanceManager));
            }
    
            return _instance;
        }
    }

    public int Amount {
        // Truncates toward zero, so 12.9 units reads as 12.
        get { return (int)amount; }
    }

    public float LastPosition {
        set { lastPosition = value; }
    }

    void Awake () {
		character = Character.Instance;
		amount = 0.0f;
		// The start point and the baseline both come from the character's current x, so
		// Character.Instance must be findable when this Awake runs.
		initPosition = Character.Instance.myTransform.position.x;
		lastPosition = initPosition;
	}


	void Update () {
        timePassed += Time.deltaTime;
        if (timePassed < GameManager.UpdateTime) {
            return;
        }
        timePassed = 0;
        UpdateDistance();        
	}

    public void UpdateDistance() {
        if (GameManager.isPaused()) {
            return;
        }
        float auxDist = Character.Instance.myTransform.position.x - lastPosition;
        // lastPosition stays put on a backward step, so lost ground must be regained before
        // counting resumes: with a baseline of 10, moving back to 8 is skipped, then reaching 12
        // adds 2.
        if (auxDist < 0.0f) {
            return; // character is returning, don't count as distance
        }
        amount += auxDist;
        lastPosition = Character.Instance.myTransform.position.x;
        
        GameManager.DistanceUpdated(Amount);
    }
}
