/*
 * Moves its object upward at a speed scaled by the camera's orthographic size, and jumps it back
 * to its starting position once y passes height.
 */
using System.Xml.Serialization;
using UnityEngine;

public class TextAnimation: MonoBehaviour
{
    public float speed = 0.5f;
    public Camera cam;
	public float height {get;set;}
	
    private Vector3 startPosition;
	// Use this for initialization
	void Start ()
    {
        // Start overwrites height with 1400, so any value set before Start is lost.
        height = 1400;
        startPosition = transform.position;
        // For example, a speed of 0.5 with an orthographic size of 10 gives 5 units per second.
        speed *= cam.orthographicSize;
	}
	
	// Update is called once per frame
	void Update ()
    {
        float amount = Time.deltaTime * speed;
        if (transform.position.y > height)
            transform.position = startPosition;
        else
            transform.Translate(0f, amount, 0f);
	}
}
