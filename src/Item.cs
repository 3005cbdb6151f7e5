/*
 * Backs one shop row. Awake finds the row's child labels and sprites by name, registers a tap
 * handler on its UIListItem and hides the discount badge. The Init overloads fill the labels. The
 * discount variants also turn the badge on, and the plain ones reset the percentage to "0%"
 * without showing it. A tap opens the shared Popup for this row's itemID.
 */
using UnityEngine;

/// <summary>
/// Abstract base exposing name, description, icon and item data, plus the two Init forms and
/// Unequip that concrete rows implement.
/// </summary>
public abstract class Invetory : MonoBehaviour
{
    public ItemData itemData;
	
    public SpriteText itemName{ get; set; }
	public SpriteText itemDescription{ get; set;}
	public SimpleSprite icon { get; set; }

    public abstract void Init(string name, string description, string price);
    public abstract void Init(string name, string description);
    public abstract void Unequip();
}

public class Item : Invetory
{

    /// <summary>
    /// Shared popup set in the editor; each tap passes it this row's itemID to show details.
    /// </summary>
    public Popup popup;

    public int itemID{get;set;}
    public SpriteText itemPrice { get; set;}
    public SpriteText discountPercent { get; set; }
    public SimpleSprite discount { get; set; }

    public string fullDescription { get; set; }

    /// <summary>
    /// The list-item control on this same object; Awake requires it to exist.
    /// </summary>
    protected UIListItem item;

    /// <summary>
    /// Child lookups need exact names, including the nested "Discount/Percent". A missing child
    /// makes GetComponent run on null.
    /// </summary>
    void Awake()
    {
        item = GetComponent<UIListItem>();

        item.AddInputDelegate(OnClick);
      
        itemName = transform.FindChild("Name").GetComponent<SpriteText>();
        itemDescription = transform.FindChild("Description").GetComponent<SpriteText>();
        itemPrice = transform.FindChild("Price").GetComponent<SpriteText>();
        discountPercent = transform.FindChild("Discount/Percent").GetComponent<SpriteText>();
        discount = transform.FindChild("Discount").GetComponent<SimpleSprite>();
        icon = transform.FindChild("Box").GetComponent<SimpleSprite>();

        // Rows start with no long description and a hidden discount badge until an Init variant
        // with a discount turns it on.
        fullDescription = string.Empty;
        DiscountOff();
    }

    void OnClick(ref POINTER_INFO ptr)
    {
        // Only taps open the popup; presses, drags and releases fall through.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
		popup.ShowPopup(this.itemID);
    }


    /// <summary>
    /// Resets the discount text to "0%" but leaves the badge's visibility as it was.
    /// </summary>
    public override void Init(string name, string description, string price)
    {
        itemName.Text = name;
        itemDescription.Text = description;
        itemPrice.Text = price;
        discountPercent.Text = "0%";
    }


    /// <summary>
    /// Also stores fullDescription and makes the discount badge visible.
    /// </summary>
    public void InitAll(string name, string description, string price, string fullDescription, string discount)
    {
        itemName.Text = name;
        itemDescription.Text = description;
        itemPrice.Text = price;
        this.fullDescription = fullDescription;
        this.discountPercent.Text = discount;
        DiscountOn();
    }

    /// <summary>
    /// No-price variant: clears the price label.
    /// </summary>
    public override void Init(string name, string description)
    {
        itemName.Text = name;
        itemDescription.Text = description;
        itemPrice.Text = string.Empty;
        discountPercent.Text = "0%";
    }

    /// <summary>
    /// Rows have nothing to unequip.
    /// </summary>
    public override void Unequip()
    {
    }

    /// <summary>
    /// Same as the three-argument Init, plus a discount label and a visible badge.
    /// </summary>
    public void Init(string name, string description, string price, string discount)
    {
        itemName.Text = name;
        itemDescription.Text = description;
        itemPrice.Text = price;
        discountPercent.Text = discount;
        DiscountOn();
    }

    /// <summary>
    /// Shows or hides the badge by toggling the MeshRenderers on the badge and its percent label.
    /// </summary>
    public void DiscountOn()
    {
        discount.gameObject.GetComponent<MeshRenderer>().enabled = true;
        discountPercent.gameObject.GetComponent<MeshRenderer>().enabled = true;
    }

    public void DiscountOff()
    {
        discount.gameObject.GetComponent<MeshRenderer>().enabled = false;
        discountPercent.gameObject.GetComponent<MeshRenderer>().enabled = false;
    }
}
