/*
 * A movement strategy keeps mode, acceleration and speed, and reacts to level updates.
 */
using UnityEngine;

public interface IMovement 
{
	Character.Mode mode{ get; set; }
	Vector3 acceleration{ get; set; }
	Vector3 speed{ get; set; }
	
	void Move( bool pressed );
	void Reset();
	void OnLevelUpdated( Level level );
}
