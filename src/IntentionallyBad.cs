using UnityEngine;

/// <summary>
/// Mission completed when the character is dead at a distance within startDistance to endDistance,
/// both ends included.
/// </summary>
public class IntentionallyBad : Mission {
	
	public int startDistance;
	public int endDistance;
	
	public override bool isDone (MissionManager.GameInfo gameInfo)
	{
		bool done = gameInfo.distance >= startDistance && gameInfo.distance <= endDistance && gameInfo.characterMode == Character.Mode.Dead;
		
		if (done) {
			state = Mission.State.Completed;
		}
		return done;
	}
}
