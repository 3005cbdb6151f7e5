/*
 * Completes the mission when the equipped equipment's level is at least the configured value.
 */
using UnityEngine;

public class ArtifactUser : Mission
{
    public int specialItens;

	public override bool isDone(MissionManager.GameInfo gameInfo)
	{
        bool isDone = false;

		// With nothing equipped, data is null and isDone stays false, so the mission remains open.
		EquipmentItemData data =InventoryDispatcher.getEquippedEquipment();
		if(data != null)
        {
            isDone = data.level >= specialItens;
		}
		
        if (isDone)
		{
			state = State.Completed;
		}

        return isDone;
	}
}
