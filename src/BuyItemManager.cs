/*
 * Completes a purchase from the item popup. Buy subtracts price from Profile.TotalCoins and
 * refreshes the credits label. An equipment item is then marked as bought, while any other item
 * adds one to its consumable count; either way an analytics event naming the item is logged. Buy
 * then hides the popup, rebuilds the inventory list through InventoryEquipmentManager and, one
 * frame later, has the popup find its colliders again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class BuyItemManager : MonoBehaviour
{
    public Popup popup;
    public UIButton buyButton;
    public string itemName;
    public int price;
    public SpriteText credits;
    public ItemData itemData;
	
    public void EnableBuyButton()
	{
		buyButton.controlIsEnabled = true;
		
	}

    public void Buy()
    {
        // The price set on this component is subtracted directly; for example, a balance of 500
        // with a price of 200 leaves 300.
        Profile.TotalCoins -= price;
        credits.Text = Profile.TotalCoins.ToString();
        EquipmentItemData eqItemData;
        eqItemData = itemData as EquipmentItemData;
        // A Unity object converts to true only when it is non-null and not destroyed, so this
        // checks whether the cast succeeded.
        if (eqItemData)
        {
            eqItemData.bought = true;

            Dictionary<string, string> itemBought = new Dictionary<string, string>();
            itemBought.Add("Name", eqItemData.littleDescription);
            FlurryAgent.logEvent("Type of amulet bought", itemBought, false);
        }
        else
        {
            // Any item that is not equipment is treated as consumable data.
            ConsumableItemData conItemData = itemData as ConsumableItemData;
            conItemData.count++;

            Dictionary<string, string> itemBought = new Dictionary<string, string>();
            itemBought.Add("Name", conItemData.name);
            FlurryAgent.logEvent("Type of consumable bought", itemBought, false);
        }
        popup.HidePopup();
        InventoryEquipmentManager.Instance.UpdateList();
        StartCoroutine(WaitAndFindColliders());
    }

    IEnumerator WaitAndFindColliders()
    {
        // The collider search is delayed by one frame, so it runs after this frame's popup hide
        // and list rebuild.
        yield return null;
        popup.FindColliders();
    }
}
