/*
 * Completes the mission once the run's collected crystals reach the configured target, inclusive.
 */
using UnityEngine;

public class Energized : Mission
{
	public int crystals;

	public override bool isDone(MissionManager.GameInfo gameInfo)
	{
        bool isDone = gameInfo.crystals >= crystals;

		if(isDone)
		{
			state = State.Completed;
		}
		
		return isDone;
	}
}
