/*
 * A list row for an owned equipment item. Awake copies the item data from the Invetory component
 * on the object, finds the button, checkbox, name, description and icon children, and registers a
 * tap handler on the button. The equipped state is stored on the EquipmentItemData, not on this
 * component. Tapping an unequipped item first makes InventoryEquipmentManager unequip every listed
 * row, so at most one listed item ends up equipped. Equip and Unequip set the flag and switch the
 * button's toggle state.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Equipment : Invetory
{
	public AvatarChange equipEffect{set;get;}
    public Checkbox checkbox { get; set; }

    public UIStateToggleBtn button;

    bool ItemDataEquipped
    {
        get
        {
            // If itemData is not EquipmentItemData, the cast yields null and this access throws.
            EquipmentItemData eqItemData = this.itemData as EquipmentItemData;
            return eqItemData.equipped;
        }
        set
        {
            EquipmentItemData eqItemData = this.itemData as EquipmentItemData;
            eqItemData.equipped = value;
        }
    }

    void Awake()
    {
        // Equipment is itself an Invetory, so this reads the data of the first Invetory component
        // found on the object.
        itemData = (GetComponent<Invetory>()).itemData;
        button = transform.FindChild("Button").GetComponent<UIStateToggleBtn>();
        checkbox = transform.FindChild("Checkbox").GetComponent<Checkbox>();
        itemName = transform.FindChild("Name").GetComponent<SpriteText>();
        itemDescription = transform.FindChild("Description").GetComponent<SpriteText>();
        icon = transform.FindChild("Checkbox").GetComponent<SimpleSprite>();
        button.AddInputDelegate(this.OnClick);
    }
    
    void OnClick(ref POINTER_INFO ptr)
    {
        // Only taps change the equipped state; press, release and move events are ignored.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (ItemDataEquipped)
             ItemDataEquipped = false;
        else
        {
            InventoryEquipmentManager.Instance.UnequipAll();
            ItemDataEquipped = true;
        }

    }
	
	public override void Init(string name, string description)
	{
        itemName.Text = name;
        itemDescription.Text = description;
	}
	
    public override void Init(string name, string description, string price)
    {
        itemName.Text = name;
        itemDescription.Text = description;
    }
    public void Equip()
    {
        ItemDataEquipped = true;
        button.SetToggleState("Unequip");
    }
	
	public override void Unequip()
	{
         ItemDataEquipped = false;
        button.SetToggleState("Equip");
	}
}
