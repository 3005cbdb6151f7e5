/*
 * Tints the running mesh's material color to a set color for a fixed time, then deactivates
 * itself.
 */
using UnityEngine;

public class VisualHit : MonoBehaviour {
	
	public Color color;
	public float time;
	
	public string colorNameInShader;
	
	float currentTime;
	
	Material characterMaterial;
	
	Color addedColor;
	
	void Update () {
		currentTime -= Time.deltaTime;
		
		if (currentTime <= 0)
		{
			gameObject.active = false;
		}
	}
	
	void OnEnable () {
		
		characterMaterial = Character.Instance.meshs.running.GetComponentInChildren<Renderer>().material;
		
		Color currColor = characterMaterial.GetColor(colorNameInShader);
		
		// Storing the difference lets disabling subtract it and keep other changes: going from
		// (0.2,0,0) to (1,0,0) adds 0.8, which is removed later.
		addedColor = color - currColor;
		
		characterMaterial.SetColor(colorNameInShader, currColor + addedColor);
		
		currentTime = time;
	}
	
	void OnDisable ()
	{
		Color currColor = characterMaterial.GetColor(colorNameInShader);
		
		characterMaterial.SetColor(colorNameInShader, currColor - addedColor);
	}
}
