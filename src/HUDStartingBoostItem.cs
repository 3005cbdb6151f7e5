/*
 * Starting boost button that passes its startingBoostLevel to the controller when used.
 */
using UnityEngine;

public class HUDStartingBoostItem : HUDConsumableItem
{
	public int startingBoostLevel;

	public override void ItemEffect ()
	{
		HUDConsumableItensControl.Instance.UseItem(this, new object[]{startingBoostLevel});
	}
}
