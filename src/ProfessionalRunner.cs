using UnityEngine;

/// <summary>
/// Completes once the distance is reached while the character singleton is in running mode, read
/// from Character.Instance rather than from gameInfo.
/// </summary>
public class ProfessionalRunner : Mission {
	
	public int distance;
	
	public override bool isDone (MissionManager.GameInfo gameInfo)
	{
		bool done = gameInfo.distance >= distance && Character.Instance.mode == Character.Mode.Running;
		if (done) {
			state = Mission.State.Completed;
		}
		return done;
	}
}
