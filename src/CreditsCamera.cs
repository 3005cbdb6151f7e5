/*
 * Divides the camera's orthographic size by the square root of the screen aspect ratio, once at
 * start.
 */
using System.Xml.Serialization;
using UnityEngine;

public class CreditsCamera: MonoBehaviour
{
    public Camera cam;
    public GameObject background;

    private float width;
    private float height;
    private float widthProportion;
    private float heightProportion;

    // Use this for initialization
    void Start()
    {
        width = Screen.width;
        height = Screen.height;
        float aspectRatio = (float)Screen.width / Screen.height;
        // The width is cast to float to avoid integer division. At 1024x768 the ratio is about
        // 1.333 and its square root about 1.155, so a size of 10 becomes about 8.66.
        cam.orthographicSize /= Mathf.Sqrt(aspectRatio);
    }
}
