/*
 * Scrolls this renderer's main texture sideways in proportion to the character's horizontal travel
 * since Start, scaled by firstPlaneMovementSpeed.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	
	public float firstPlaneMovementSpeed;
	private Vector2 initPosition;
	void Start () 
	{
		initPosition = new Vector2(Character.Instance.transform.position.x, Character.Instance.transform.position.y);
	}
	
	void Update () 
	{
		float xDifference = initPosition.x - Character.Instance.transform.position.x;
		float yDifference = initPosition.y - Character.Instance.transform.position.y;
		
		Vector2 offset = new Vector2(xDifference * firstPlaneMovementSpeed, yDifference * -firstPlaneMovementSpeed);
		
		// Example: the character has moved 10 units right and speed is 0.02, so offset x is -0.2;
		// only x is applied.
		renderer.material.SetTextureOffset ("_MainTex",  new Vector2(offset.x, 0));
	}
}
