/*
 * Completes the mission when flight points reach the target while the character is still flying.
 */
using UnityEngine;

public class EagleHunter : Mission
{
    public int crystals;

	public override bool isDone(MissionManager.GameInfo gameInfo)
	{
        // Both conditions are checked at call time, so enough points but a landed character does
        // not complete it yet.
        bool isDone =  gameInfo.flightPoints >= crystals && Character.Instance.mode == Character.Mode.Flying;

		if(isDone)
		{
			state = State.Completed;
		}

        return isDone;
	}
}
