/*
 * Extra life button. It passes its newLife value to the controller and, unlike the base rule, may
 * also be used during the starting boost.
 */
using UnityEngine;

public class HUDExtraLifeItem : HUDConsumableItem
{
	public int newLife;
	
	public override void ItemEffect ()
	{
		HUDConsumableItensControl.Instance.UseItem(this, new object[]{newLife});
	}

	public override bool AllowToUse ()
	{
		if(Character.Instance.mode != Character.Mode.Running &&
		   Character.Instance.mode != Character.Mode.StartingBoost) {
			return false;
		}

		return true;
	}
}
