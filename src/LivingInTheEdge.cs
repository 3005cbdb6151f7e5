using UnityEngine;

/// <summary>
/// Marks the mission completed once the reported edge jump count reaches edgeJump.
/// </summary>
public class LivingInTheEdge : Mission {
	public int edgeJump;
	
	public override bool isDone (MissionManager.GameInfo gameInfo)
	{
		bool done = gameInfo.edgeJump >= edgeJump;
		if (done) {
			state = Mission.State.Completed;
		}
		return done;
	}
}
