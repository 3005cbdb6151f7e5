using UnityEngine;

/// <summary>
/// Holds a replacement shader and slot for the original; no swap happens here.
/// </summary>
public class ChangeShader : MonoBehaviour {
	
	public Shader shader;
	
	private Shader originalShader;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
