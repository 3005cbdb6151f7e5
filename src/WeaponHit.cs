/*
 * Reports each enemy that enters this trigger through OnHit, once per contact, until that enemy
 * leaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponHit : MonoBehaviour {
	
	private List<Enemy> enemiesCollided;
	
	public delegate void CollisionEnemy (Enemy enemy);
	
	public event CollisionEnemy OnHit;
	
	
	void Start () {
		enemiesCollided = new List<Enemy>();
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Enter forwards to Stay so that the first contact is handled at once.
		OnTriggerStay (collider);
	}
	
	void OnTriggerStay (Collider collider)
	{
		Enemy enemy = collider.GetComponent<Enemy>();
		
		// The list keeps repeated Stay calls for the same enemy silent.
		if (enemy && !enemiesCollided.Contains (enemy))
		{
			enemiesCollided.Add (enemy);
			
			OnHit(enemy);
		}
	}
	
	void OnTriggerExit (Collider collider)
	{
		enemiesCollided.Remove(collider.GetComponent<Enemy>());
	}
}
