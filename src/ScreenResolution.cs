/*
 * Stretches a set of scene objects to the screen. The first object's rendered bounds serve as the
 * reference size. The width and height ratios between the screen and that size scale every
 * object's local scale and position. The orthographic camera is set so its view is exactly the
 * screen height in world units.
 */
using UnityEngine;

public class ScreenResolution : MonoBehaviour
{
    public GameObject[] objects;

    public Camera cam;

    private float width;
    private float height;

    private float widthProportion;
    private float heightProportion;

	/// <summary>
	/// Requires at least one object, and the first must have a MeshRenderer.
	/// </summary>
	void Awake () {
	
        this.width = Screen.width;
        this.height = Screen.height;

        Vector3 screen3DSize = objects[0].GetComponent<MeshRenderer>().bounds.size;

        // On a 960x640 screen with 480x320 reference bounds, both ratios are 2. An object at local
        // x 10 moves to 20 and its scale doubles.
        this.widthProportion = width / screen3DSize.x;

        this.heightProportion = height / screen3DSize.y;

        // Half the pixel height, so one world unit spans one screen pixel vertically.
        cam.orthographicSize = height / 2;

        // The reference object is included, so it ends up matching the screen size.
        for(int i = 0; i < objects.Length; i++)
        {
            GameObject obj = objects[i];
            Vector3 scale = obj.transform.localScale;
            Vector3 position = obj.transform.localPosition;
            scale.x = scale.x * widthProportion;
            scale.y = scale.y * heightProportion;
            position.x = position.x * widthProportion;
            position.y = position.y * heightProportion;


            obj.transform.localScale = scale;
            obj.transform.localPosition = position;
        }
    }
}
