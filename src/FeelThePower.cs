/*
 * Completes the mission once the run's collected power-ups reach the configured target, inclusive.
 */
using UnityEngine;

public class FeelThePower : Mission
{
	public int powerups;

	public override bool isDone(MissionManager.GameInfo gameInfo)
	{
        bool isDone = gameInfo.powerups >= powerups;

		if(isDone)
		{
			state = State.Completed;
		}

		return isDone;
	}
}
