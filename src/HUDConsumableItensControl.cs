/*
 * Controls the row of consumable item buttons in the HUD. On the first Show it reads the
 * inventory, gives each owned extra life or boost its data and count, and lines the owned ones up
 * side by side; the fairy item is only stored. Using an item routes its parameter to
 * AvatarChangesManager by group, then disables and hides that group after a delay and re-centres
 * the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HUDConsumableItensControl : MonoBehaviour
{
	public enum GroupName
	{
		NULL = 0,
		STARTING_BOOST1,
		STARTING_BOOST2,
		STARTING_BOOST3,
		EXTRA_LIFE
	}

	public static HUDConsumableItensControl instance;

	public HUDConsumableItem extraLife;
	public HUDConsumableItem startingBoost1;
	public HUDConsumableItem startingBoost2;
	public HUDConsumableItem startingBoost3;

	private Transform myTransform;

	public float extraLifeTime;
	public float hidePosition;
	public float showPosition;
	public float moveSpeed;
    public float buttonDistance = .2f;

	private List<ConsumableItemData> items;
	private List<HUDConsumableItem> visibleItems;

	private Dictionary<GroupName, List<HUDConsumableItem>> groupedItems;

	private ConsumableItemData fairyItem;

	public static HUDConsumableItensControl Instance {
		get {
			if(!instance) {
				instance = (HUDConsumableItensControl) FindObjectOfType(typeof(HUDConsumableItensControl));
			}

			return instance;
		}
	}
	
	public ConsumableItemData GetFairyItem()
	{
		return fairyItem;
	}
	
	private void Awake ()
	{
		myTransform = transform;

		// Inspector values for the two positions are fractions of screen height; for example, 0.9
		// on a 600-pixel screen becomes 540.
		showPosition *= Screen.height;
		hidePosition *= Screen.height;

		// Starts the container above the top of the screen.
		myTransform.position = new Vector3(0, Screen.height * 1.2f, 3);

		// Each group holds one item, and FindGroupName searches these lists to map an item back to
		// its group.
		groupedItems = new Dictionary<GroupName, List<HUDConsumableItem>>();
		groupedItems.Add(GroupName.EXTRA_LIFE, new List<HUDConsumableItem>());
		groupedItems.Add(GroupName.STARTING_BOOST1, new List<HUDConsumableItem>());
		groupedItems.Add(GroupName.STARTING_BOOST2, new List<HUDConsumableItem>());
		groupedItems.Add(GroupName.STARTING_BOOST3, new List<HUDConsumableItem>());
		
		groupedItems[GroupName.EXTRA_LIFE].Add(extraLife);
		groupedItems[GroupName.STARTING_BOOST1].Add(startingBoost1);
		groupedItems[GroupName.STARTING_BOOST2].Add(startingBoost2);
		groupedItems[GroupName.STARTING_BOOST3].Add(startingBoost3);
	}

	public void Show ()
	{
		// The extra life group hides itself five seconds after every Show, without being disabled.
		// HideGroup reads visibleItems only after that wait, and by then the list below has been
		// built.
		WaitAndHideGroup(GroupName.EXTRA_LIFE, 5.0f, false);

		// Later calls only bring back the items still listed as visible, so the inventory is read
		// just once.
		if(items != null) {
			foreach(HUDConsumableItem item in visibleItems) {
				item.Visible = true;
                
            }
			return;
		}
        
        items = InventoryDispatcher.getConsumableList();
  
        visibleItems = new List<HUDConsumableItem>();

		// Items with a zero or negative count are skipped, so only owned items get buttons.
		foreach(ConsumableItemData item in items) {
			if(item.count <= 0) {
				continue;
			}

			switch(item.group) {
			case ItemData.ItemGroup.ExtraLife:
				extraLife.itemData = item;
				TestBoughtItem(extraLife, item.count);
				break;
			case ItemData.ItemGroup.Boost1:
				startingBoost1.itemData = item;
				TestBoughtItem(startingBoost1, item.count);
				break;
			case ItemData.ItemGroup.Boost2:
				startingBoost2.itemData = item;
				TestBoughtItem(startingBoost2, item.count);
				break;
			case ItemData.ItemGroup.Boost3:
				startingBoost3.itemData = item;
				TestBoughtItem(startingBoost3, item.count);
				break;
			case ItemData.ItemGroup.Fairy:
				// Owning the fairy stores it for GetFairyItem and calls EnableContinue(false); the
				// fairy gets no button.
				fairyItem = item;
				AvatarChangesManager.EnableContinue(false);
				break;
			}
		}

		AlignItems();
	}

	public void Hide ()
	{
		foreach(HUDConsumableItem item in visibleItems) {
			item.Visible = false;
		}
	}

	public void UseItem (HUDConsumableItem item)
	{
		UseItem(item, null);
	}

	public void UseItem (HUDConsumableItem item, object[] parameters)
	{
		GroupName groupName = FindGroupName(item);

		// The three boost groups differ only in the level each item passes. An item that belongs
		// to no group falls to the default case, which enables continuing without hiding anything.
		switch(groupName) {
		case GroupName.EXTRA_LIFE:
			AvatarChangesManager.EnableExtraLife((int)parameters[0]);
			break;
		
		case GroupName.STARTING_BOOST1:
			AvatarChangesManager.EnableStartingBoost((int)parameters[0]);
			break;
		case GroupName.STARTING_BOOST2:
			AvatarChangesManager.EnableStartingBoost((int)parameters[0]);
			break;
		case GroupName.STARTING_BOOST3:
			AvatarChangesManager.EnableStartingBoost((int)parameters[0]);
			break;
		
		default:
			AvatarChangesManager.EnableContinue(true);
			break;
		}

		if(groupName != GroupName.NULL) {
			WaitAndHideGroup(groupName, 1.5f, true);
		}
	}

	private void AlignItems ()
	{
		// Spreads the visible items evenly around x = 0. With three items, a screen width of 1000
		// and buttonDistance 0.2, the spacing is 200, so the items sit at -200, 0 and 200.
		int visibleCount = visibleItems.Count;
		float itemDistance = Screen.width * buttonDistance;
		float startAlignment = -((visibleCount - 1) * itemDistance / 2.0f);
		float currentAlignment = startAlignment;

		foreach(HUDConsumableItem item in visibleItems) {
			item.Alignment = currentAlignment;
			currentAlignment += itemDistance;
		}
	}

	private void WaitAndHideGroup (GroupName groupName, float time, bool disable)
	{
		List<HUDConsumableItem> group = groupedItems[groupName];
		if(group == null) {
			return;
		}
		
		if(disable) {
			foreach(HUDConsumableItem item in group) {
				item.Playable = false;
			}
		}
		// The coroutine is started by name, which allows only one argument, so the group and the
		// delay travel together in one object array.
		StartCoroutine("HideGroup", new object[]{group, time});
	}

	private IEnumerator HideGroup (object[] param)
	{
		yield return new WaitForSeconds((float)param[1]);

		List<HUDConsumableItem> items = (List<HUDConsumableItem>)param[0];

		foreach(HUDConsumableItem item in items) {
			// Removing the items before realigning lets the remaining buttons close the gap.
			visibleItems.Remove(item);
			item.Visible = false;
		}
		
		AlignItems();
	}

	private void TestBoughtItem (HUDConsumableItem item, int amount)
	{
		if(amount <= 0) {
			return;
		}

		item.BoughtItem(amount);
		// Keeps an item from being listed twice.
		if(!visibleItems.Contains(item)) {
			visibleItems.Add(item);
		}
	}

	private GroupName FindGroupName (HUDConsumableItem item)
	{
		GroupName name = GroupName.NULL;

		bool finish = false;
		foreach(var pair in groupedItems) {
			if(finish) {
				break;
			}

			foreach(HUDConsumableItem i in pair.Value) {
				if(i == item) {
					name = pair.Key;
					finish = true;
					break;
				}
			}
		}

		return name;
	}
}
