/*
 * Builds the equip screen's scroll list and rebuilds it after purchases. StartList adds a
 * consumable title row, one sale row per consumable, an equipment title row, then one row per
 * available equipment item. Bought equipment gets an Equipment row that can be equipped, and
 * unbought equipment gets a sale row like a consumable. Each sale row is stored in sellingItens
 * under a running ID that is also written to the row's Item component, and each Equipment row goes
 * into equipments so UnequipAll can reach it. UpdateList clears both collections and the list,
 * calls StartList again and restores the selected index.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class InventoryEquipmentManager : MonoBehaviour
{
    public Transform equipPrefab;
    public Transform itemPrefab;
    public Transform itemTitlePrefab;
    public Transform equipTitlePrefab;
    public UIScrollList scrollList;
    public Popup popup;
    public SpriteText credits;

    private static InventoryEquipmentManager _instance;

    /// <summary>
    /// Holds only the rows for bought equipment; StartList creates it, so UnequipAll requires
    /// StartList to have run.
    /// </summary>
    protected List<Equipment> equipments;

    /// <summary>
    /// Keyed by sale ID counting up from 0, with consumables first and unbought equipment after
    /// them.
    /// </summary>
    public Dictionary<int, Item> sellingItens { get; set; }

    public static InventoryEquipmentManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (InventoryEquipmentManager)FindObjectOfType(typeof(InventoryEquipmentManager));
            }
            return _instance;
        }
    }
    
    public void UpdateList()
    {
        // The list stays disabled during the rebuild; StartList enables it again at its end.
        scrollList.enabled = false;
        equipments.Clear();
        sellingItens.Clear();

        // The index is read before ClearList removes the rows and is selected again in the new
        // list. If rows before it were added or removed, focus lands on a different item.
        int lastItem = scrollList.SelectedItem.Index;

        scrollList.ClearList(true);

        StartList();

        scrollList.SetSelectedItem(lastItem);
        scrollList.SelectedItem.GotFocus();
    }

    void StartList()
    {
        credits.Text = Profile.TotalCoins.ToString();
        List<ConsumableItemData> consumableItems = InventoryDispatcher.getConsumableList();
        List<EquipmentItemData> equipmentItems = InventoryDispatcher.getAvailableEquipments();
        int items = consumableItems.Count + equipmentItems.Count + 2; // Consumable Section + Equipment Section
        
        Transform item;

        // StartList creates new collections on every build, so the Clear calls in UpdateList act
        // on the old collections just before they are replaced.
        equipments = new List<Equipment>();
        sellingItens= new Dictionary<int, Item>();

        // One counter runs across both loops; for example, 3 consumables take IDs 0 to 2, and the
        // first unbought equipment gets ID 3.
        int soldItemCount = 0;
        int consIndex=0;

        item = (Transform)Instantiate(itemTitlePrefab, Vector3.zero, Quaternion.identity);
        scrollList.AddItem(item.gameObject);

        //items
        for (int i = 0; i < consumableItems.Count; i++)
        {
            item = (Transform)Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
            SpriteText name = item.FindChild("Name").GetComponent<SpriteText>();
            SpriteText description = item.FindChild("Description").GetComponent<SpriteText>();
            // This local shadows the credits field inside the loop, so the field keeps showing the
            // coin total.
            SpriteText credits = item.FindChild("Price").GetComponent<SpriteText>();
            SpriteText percent = item.FindChild("Discount/Percent").GetComponent<SpriteText>();
            Transform discount = item.FindChild("Discount");
            Transform sprite = item.FindChild("Box");
            name.Text = consumableItems[i].name;
            description.Text = "Available: " + consumableItems[i].count.ToString();
            credits.Text = consumableItems[i].price.ToString();
            percent.Text = string.Empty;
            sprite.renderer.material = consumableItems[i].icon;
            discount.gameObject.SetActiveRecursively(false);
            item.GetComponent<Item>().popup = popup;
            sellingItens.Add(soldItemCount, item.GetComponent<Item>());
            // Post-increment gives the row the current count and then advances it, keeping the
            // dictionary key and itemID equal.
            item.GetComponent<Item>().itemID = soldItemCount++;
            item.GetComponent<Invetory>().itemData = consumableItems[i];
            scrollList.AddItem(item.gameObject);
        }

        item = (Transform)Instantiate(equipTitlePrefab, Vector3.zero, Quaternion.identity);
        scrollList.AddItem(item.gameObject);
        //items
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            if (equipmentItems[i].bought)
            {
                item = (Transform)Instantiate(equipPrefab, Vector3.zero, Quaternion.identity);
                SpriteText name = item.FindChild("Name").GetComponent<SpriteText>();
                SpriteText description = item.FindChild("Description").GetComponent<SpriteText>();
                Transform sprite = item.FindChild("Checkbox");
                name.Text = equipmentItems[i].name;
                description.Text = equipmentItems[i].littleDescription;
                sprite.renderer.material = equipmentItems[i].icon;
                Equipment equip = item.GetComponent<Equipment>();
                item.GetComponent<Invetory>().itemData = equipmentItems[i];
                // Equip also switches the toggle button to its unequip state, so an equipped item
                // is shown correctly after a rebuild.
                if (equipmentItems[i].equipped)
                    equip.Equip();
                equipments.Add(equip);
            }
            else
            {
                item = (Transform)Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
                SpriteText name = item.FindChild("Name").GetComponent<SpriteText>();
                SpriteText description = item.FindChild("Description").GetComponent<SpriteText>();
                SpriteText price = item.FindChild("Price").GetComponent<SpriteText>();
                SpriteText percent = item.FindChild("Discount/Percent").GetComponent<SpriteText>();
                Transform discount = item.FindChild("Discount");
                Transform sprite = item.FindChild("Box");
                name.Text = equipmentItems[i].name;
                description.Text = equipmentItems[i].littleDescription;
                price.Text = equipmentItems[i].price.ToString();
                percent.Text = string.Empty;
                sprite.renderer.material = equipmentItems[i].icon;
                discount.gameObject.SetActiveRecursively(false);
                item.GetComponent<Item>().popup = popup;
                sellingItens.Add(soldItemCount, item.GetComponent<Item>());
                item.GetComponent<Invetory>().itemData = equipmentItems[i];
                item.GetComponent<Item>().itemID = soldItemCount++;
            }
            // Both branches add their row here, in the order of getAvailableEquipments.
            scrollList.AddItem(item.gameObject);
        }
        scrollList.enabled = true;
    }

    void Start()
    {
        StartList();
        FlurryAgent.logEvent("Equip screen", false);
	}

    /// <summary>
    /// Calls Unequip on each bought-equipment row, which clears the data flag and resets the
    /// button; equipment data without a row in the list is not touched.
    /// </summary>
    public void UnequipAll()
    {
        for (int i = 0; i < equipments.Count; i++)
        {
            equipments[i].Unequip();
        }
    }
}
