/*
 * Eases a named color of a material back and forth between two colors each frame, and puts back
 * the color it had at enable time when the component is disabled.
 */
using UnityEngine;

public class PingPongColor : MonoBehaviour {
	
	public Color firstColor, secondColor;
	public float lerpSpeed;
	
	public string colorNameInShader;
	
	Color originalColor;
	
	public Material changedMaterial;
	
	bool goToColor = true;
	// Use this for initialization
	void Awake () {

	}
	
	// Update is called once per frame
	void Update () {
		
		Color currColor = changedMaterial.GetColor(colorNameInShader);
		
		Color newColor;
		
		if (goToColor)
		{
			newColor = Color.Lerp(currColor, firstColor, Time.deltaTime * lerpSpeed);
		}
		else
		{
			newColor = Color.Lerp(currColor, secondColor, Time.deltaTime * lerpSpeed);
		}
		
		changedMaterial.SetColor (colorNameInShader, newColor);
		
		// A Lerp by a fraction of a frame only approaches its target, so the direction flips only
		// once the color compares equal to one of the two targets.
		if (newColor == firstColor || newColor == secondColor)
		{
			goToColor = !goToColor;
		}
	}
	
	void OnEnable ()
	{
		goToColor = true;
		originalColor = changedMaterial.GetColor(colorNameInShader);
	}
	
	void OnDisable ()
	{
		changedMaterial.SetColor (colorNameInShader, originalColor);
	}
}
