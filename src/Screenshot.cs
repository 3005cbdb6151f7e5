using UnityEngine;

public class Screenshot : MonoBehaviour {
	
	public int size = 1;
	
	// Update is called once per frame
	void Update () {
		
		// GetKey stays true every frame the key is held, so each frame overwrites the same file;
		// size is the supersize factor.
		if(Input.GetKey(KeyCode.A)){
			Application.CaptureScreenshot("Screenshots/Screen.png",size);
 			Debug.Log("Screen capturada"); 	
		}
	}
}
