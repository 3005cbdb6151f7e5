/*
 * On contact with the Player's trigger, destroys itself and increments a counter shared by every
 * instance.
 */
using UnityEngine;

public class SpecialEnergy : MonoBehaviour {

	public static int specialCounter=0;	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			Destroy(gameObject);
			specialCounter++;
		}
	}
	
}
