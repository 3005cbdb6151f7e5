/*
 * Item data for equipment; InventoryDispatcher uses the bought flag and level to pick which items
 * to offer, and Equipment rows store the equipped flag here.
 */
using System.Xml.Serialization;
using UnityEngine;

public class EquipmentItemData : ItemData
{
    public string littleDescription;
    public bool bought;
    public int level;
    public bool equipped;
}
