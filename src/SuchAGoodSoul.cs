using UnityEngine;

/// <summary>
/// Completes once neutralized enemies reach the set count; power-up neutralizations have their own
/// counter.
/// </summary>
public class SuchAGoodSoul : Mission {
	
	public int neutralizedEnemies;
	
	public override bool isDone (MissionManager.GameInfo gameInfo)
	{
		bool done = gameInfo.neutralizedEnemies >= neutralizedEnemies;
		if (done) {
			state = Mission.State.Completed;
		}
		return done;
	}
}
