/*
 * Keeps the attached GameObject alive across scene loads from Awake onward.
 */
using UnityEngine;

public class MakePersistent : MonoBehaviour 
{
	void Awake()
	{
		GameObject.DontDestroyOnLoad( this.gameObject );
	}
}
