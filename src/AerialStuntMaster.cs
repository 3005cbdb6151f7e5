/*
 * Marks the mission completed once the run's aerial stunt count reaches the configured target.
 */
using UnityEngine;

/// <summary>
/// Never resets state to Opened; once the target is reached the mission stays Completed.
/// </summary>
public class AerialStuntMaster : Mission
{
    public int aerialStunt;

	public override bool isDone(MissionManager.GameInfo gameInfo)
	{
        bool isDone = gameInfo.aerialStunt >= aerialStunt;

		if(isDone)
		{
			state = State.Completed;
		}

		return isDone;
	}
}
