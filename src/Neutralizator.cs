using UnityEngine;

/// <summary>
/// Completes when enemies neutralized by a power-up reach the set count; SuchAGoodSoul uses a
/// separate counter.
/// </summary>
public class Neutralizator : Mission
{
	
	public int neutralizedEnemies;
	
	public override bool isDone (MissionManager.GameInfo gameInfo)
	{
		bool done = gameInfo.powerupNeutralizedEnemies >= neutralizedEnemies;
		if (done) {
			state = Mission.State.Completed;
		}
		return done;
	}
}
