/*
 * Item data for items that stack; count is how many the player holds, and each purchase raises it
 * by one.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ConsumableItemData : ItemData
{
    public int count;
}
