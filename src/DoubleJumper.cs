/*
 * Completes the mission once the run's double-jump count reaches the configured target, inclusive.
 */
using UnityEngine;

public class DoubleJumper : Mission
{
	public int doubleJumps;

	public override bool isDone(MissionManager.GameInfo gameInfo)
	{
        bool isDone = gameInfo.doubleJumps >= doubleJumps;

		if(isDone)
		{
			state = State.Completed;
		}

        return isDone;
	}
}
