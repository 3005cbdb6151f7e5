/*
 * Forwards Unity's OnBecameInvisible to the parent object's Enemy so it can count the enemy
 * leaving view.
 */
using System;
using UnityEngine;

public class EnemyBecameInvisible : MonoBehaviour
{
    private Enemy enemy;

	// Use this for initialization
	void Start () {
        // Requires the parent to carry an Enemy component; the reference is read once here and
        // reused.
        enemy = transform.parent.GetComponent<Enemy>();
	}

    void OnBecameInvisible()
    {
        enemy.Count();
    }
}
