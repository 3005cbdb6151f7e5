/*
 * Reads item data from the components under this object's transform and picks what the equip
 * screen shows. Instance finds the dispatcher in the scene on first use and caches it, and every
 * static query goes through Instance, so a dispatcher must exist in the loaded scene.
 * getAvailableEquipments returns up to six entries: first the highest-level bought item for each
 * of the glove, mask and amulet groups, then the lowest-level unbought item for each group.
 * getEquippedEquipment returns the first equipped item in child order, or null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class InventoryDispatcher : MonoBehaviour
{
    private static InventoryDispatcher _instance;

    public static InventoryDispatcher Instance
    {
        get
        {
            // The lookup repeats on every access while the field is null. A cached instance that
            // Unity has destroyed also compares equal to null, so it is looked up again.
            if (_instance == null)
            {
                _instance = (InventoryDispatcher)FindObjectOfType(typeof(InventoryDispatcher));
            }
            return _instance;
        }
    }

    public static EquipmentItemData getEquippedEquipment()
    {
        List<EquipmentItemData> equipments = getEquipmentList();
        foreach (EquipmentItemData eqItemData in equipments)
            if (eqItemData.equipped)
                return eqItemData;
        return null;
    }

    /// <summary>
    /// Only a strictly higher level replaces the current pick, so among equal levels the first one
    /// found wins. For example, bought levels 1 and 3 give the level 3 item, and a group with
    /// nothing bought gives null.
    /// </summary>
    private static EquipmentItemData getLastItemBought(ItemData.ItemGroup groupName)
    {
        List<EquipmentItemData> equipments = Instance._getEquipmentList();
        EquipmentItemData itemBought = null;

        for (int i = 0; i < equipments.Count; i++)
            if (equipments[i].group == groupName && equipments[i].bought)
                if (itemBought == null)
                    itemBought = equipments[i];
                else if (equipments[i].level > itemBought.level)
                    itemBought = equipments[i];

        return itemBought;
    }

    /// <summary>
    /// Works like getLastItemBought but keeps the lowest level among unbought items; unbought
    /// levels 2, 3 and 4 give the level 2 item.
    /// </summary>
    private static EquipmentItemData getNextAvailableItem(ItemData.ItemGroup groupName)
    {
        List<EquipmentItemData> equipments = Instance._getEquipmentList();
        EquipmentItemData itemToBuy = null;

        for (int i = 0; i < equipments.Count; i++)
            if (equipments[i].group == groupName && !equipments[i].bought)
                if (itemToBuy == null)
                    itemToBuy = equipments[i];
                else if (equipments[i].level < itemToBuy.level)
                    itemToBuy = equipments[i];

        return itemToBuy;
    }

    /// <summary>
    /// Bought picks come first, then next-to-buy picks, each in glove, mask, amulet order. A group
    /// with nothing bought adds only its next item, and a fully bought group adds only its top
    /// item. For example, gloves at levels 1 to 3 with levels 1 and 2 bought add glove 2 and glove
    /// 3.
    /// </summary>
    public static List<EquipmentItemData> getAvailableEquipments()
    {
        List<EquipmentItemData> equipments = new List<EquipmentItemData>();
        EquipmentItemData itemBought = getLastItemBought(ItemData.ItemGroup.Glove);
        if (itemBought != null) equipments.Add(itemBought);

        itemBought = getLastItemBought(ItemData.ItemGroup.Mask);
        if (itemBought != null) equipments.Add(itemBought);

        itemBought = getLastItemBought(ItemData.ItemGroup.Amulet);
        if (itemBought != null) equipments.Add(itemBought);

        itemBought = getNextAvailableItem(ItemData.ItemGroup.Glove);
        if (itemBought != null) equipments.Add(itemBought);

        itemBought = getNextAvailableItem(ItemData.ItemGroup.Mask);
        if (itemBought != null) equipments.Add(itemBought);

        itemBought = getNextAvailableItem(ItemData.ItemGroup.Amulet);
        if (itemBought != null) equipments.Add(itemBought);
        
        return equipments;
    }

    public static List<ConsumableItemData> getConsumableList()
    {
        return Instance._getConsumableList();
    }

    public static List<EquipmentItemData> getEquipmentList()
    {
        return Instance._getEquipmentList();
    }

    List<EquipmentItemData> _getEquipmentList()
    {
        List<EquipmentItemData> itens = new List<EquipmentItemData>();

        // GetComponentsInChildren also returns components on this object itself and, by default,
        // skips inactive children.
        EquipmentItemData[] equipments = transform.GetComponentsInChildren<EquipmentItemData>();

        foreach (EquipmentItemData e in equipments)
            itens.Add(e);

        return itens;
    }

    List<ConsumableItemData> _getConsumableList()
    {
        List<ConsumableItemData> itens = new List<ConsumableItemData>();

        ConsumableItemData[] consumables = transform.GetComponentsInChildren<ConsumableItemData>();

        foreach (ConsumableItemData c in consumables)
            itens.Add(c);

        return itens;
    }
}
