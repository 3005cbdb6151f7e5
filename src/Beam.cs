using UnityEngine;

public class Beam : MonoBehaviour {

	// Use this for initialization
	void Start () {
        myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public Transform myTransform { get; set; }

    void OnTriggerEnter(Collider hit) {
        onTrigger(hit);
    }

    void OnTriggerStay(Collider hit) {
        onTrigger(hit);
    }

    /// <summary>
    /// Both trigger enter and stay route here every physics frame while overlapping.
    /// </summary>
    void onTrigger(Collider hit) {
    }

}
