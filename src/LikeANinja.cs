using UnityEngine;

public class LikeANinja : Mission {
	
	public int evadedEnemies;
	
	/// <summary>
	/// Marks the mission completed once enough enemies have been evaded in the reported game.
	/// </summary>
	public override bool isDone (MissionManager.GameInfo gameInfo)
	{
		bool done = gameInfo.evadedEnemies >= evadedEnemies;
		if (done) {
			state = Mission.State.Completed;
		}
		return done;
	}
}
