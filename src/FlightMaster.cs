/*
 * Completes the mission when flight distance reaches the target while the character is still
 * flying.
 */
using UnityEngine;

public class FlightMaster : Mission
{	
    public int distance;

	public override bool isDone(MissionManager.GameInfo gameInfo)
	{
        // Both checks happen on each call, so the distance must be met before the character lands.
        bool isDone =  gameInfo.flightDistance >= distance && Character.Instance.mode == Character.Mode.Flying;

		if(isDone)
		{
			state = State.Completed;
		}
		
        return isDone;
	}
}
