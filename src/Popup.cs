/*
 * Modal purchase dialog for the shop. ShowPopup(id) blocks input behind it and activates the
 * dialog. It copies the chosen row's name, price, icon and description, and compares the player's
 * credits with the price. When funds are short it disables Buy and moves the get-coins button into
 * its place. It hands the name, price and data to the buy manager. HidePopup reverses the blocking
 * and restores the get-coins button. Block and Unblock must alternate, since each moves the status
 * object by 5 units along z.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Popup : MonoBehaviour
{

    /// <summary>
    /// Moved toward the camera while the popup is shown and back when it hides.
    /// </summary>
    public GameObject status;
    public UIScrollList scrollList;

    public UIBtnLoadScene back;
    public UIBtnLoadScene getCoins;

    public SpriteText youHave;

    public SpriteText credits;

    public SpriteText itemName { get; set; }
    public SpriteText itemPrice{ get; set; }
    public SimpleSprite itemIcon{ get; set;}
    public SpriteText fullDescription { get; set; }

	public BuyItemManager buyManager;

    protected Item item;

    private UIButton buy;

    /// <summary>
    /// Colliders of list items and toggle buttons inside the scroll list, gathered lazily the first
    /// time blocking or unblocking finds the list empty.
    /// </summary>
    protected List<BoxCollider> collidersToBlock;

    /// <summary>
    /// The original get-coins position must be captured before HidePopup runs, because HidePopup
    /// writes it back.
    /// </summary>
    void Awake()
    {
        getCoinsPosition = getCoins.transform.position;

		itemName = transform.FindChild("Name").GetComponent<SpriteText>();
		itemPrice = transform.FindChild("Price").GetComponent<SpriteText>();
		itemIcon = transform.FindChild("Item").GetComponent<SimpleSprite>();
		fullDescription = transform.FindChild("FullText").GetComponent<SpriteText>();
		buy = transform.FindChild("BuyButton").GetComponent<UIButton>();

        HidePopup();
    }

    /// <summary>
    /// Gathers BoxColliders from every UIListItem and UIStateToggleBtn under the scroll list;
    /// objects without one are skipped.
    /// </summary>
    public void FindColliders()
    {
        UIListItem[] uiElements = scrollList.gameObject.GetComponentsInChildren<UIListItem>();
        UIStateToggleBtn[] uiElementsToggle = scrollList.gameObject.GetComponentsInChildren<UIStateToggleBtn>();


        // Rebuilt from scratch each call, so earlier entries are dropped.
        collidersToBlock = new List<BoxCollider>();
        for (int i = 0; i < uiElements.Length; i++)
        {
            BoxCollider col = uiElements[i].gameObject.GetComponent<BoxCollider>();
            if (col)
                collidersToBlock.Add(col);
        }

        for (int i = 0; i < uiElementsToggle.Length; i++)
        {
            BoxCollider col = uiElementsToggle[i].gameObject.GetComponent<BoxCollider>();

            if(col)
                collidersToBlock.Add(col);
        }
    }

    public void ShowPopup(int instanceID)
    {
        Block();
        gameObject.SetActiveRecursively(true);

        // The id is the index into the equipment manager's selling list that the tapped row passed
        // in.
        item = InventoryEquipmentManager.Instance.sellingItens[instanceID];

        // With no item at that index the popup stays visible and blocked but keeps its previous
        // contents.
        if (item == null)
            return;

        itemName.Text = item.itemName.Text;
        itemPrice.Text = item.itemPrice.Text;
        itemIcon.transform.renderer.material = item.icon.transform.renderer.material;
        fullDescription.Text = item.itemData.description;
        

        // Both amounts are parsed as integers with thousands separators allowed, so "1,250" gives
        // 1250. Decimal or non-numeric text throws here.
        int currentMoney = int.Parse(credits.PlainText, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
        int itemCost = int.Parse(itemPrice.PlainText, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);

		// With 800 credits and a price of 1000, Buy is disabled and the get-coins button sits
		// where Buy was.
		if(currentMoney < itemCost)
        {
            buy.controlIsEnabled = false;
            getCoins.transform.position = buy.transform.position;

            FlurryBuyWithoutMoney();
		}  
		else
		{
            // Put back to the original spot in case a previous unaffordable item moved it.
            getCoins.transform.position = getCoinsPosition;
			buy.controlIsEnabled = true;
		}

		// The buy manager receives the parsed price, not the label text.
		buyManager.itemName = item.itemName.Text;
		buyManager.price = itemCost;
		buyManager.itemData = item.itemData;
    }

    /// <summary>
    /// Logs the failed purchase, naming equipment items by their short description and other items
    /// by their data name.
    /// </summary>
    private void FlurryBuyWithoutMoney()
    {
        Dictionary<string, string> articleParams = new Dictionary<string, string>();

        EquipmentItemData data = item.itemData as EquipmentItemData;

        if (data)
        {
            articleParams.Add("Item", data.littleDescription);
        }
        else
        {
            articleParams.Add("Item", item.itemData.name);
        }

        
        FlurryAgent.logEvent("Tries to buy without money", articleParams, false);
    }

    /// <summary>
    /// Shows the dialog without changing its contents, for cases other than a row tap.
    /// </summary>
    public void ShowPopup()
    {
        Block();
        gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Unblocks first, so the scroll list and buttons work again as the dialog disappears.
    /// </summary>
    public void HidePopup()
    {
        Unblock();
        getCoins.transform.position = getCoinsPosition;
        gameObject.SetActiveRecursively(false);
    }

    private Vector3 getCoinsPosition;

    /// <summary>
    /// Turns off everything the player could tap behind the dialog: list scrolling, the back
    /// button, every row's own collider, a second collider found under each row, and the gathered
    /// list colliders.
    /// </summary>
    private void Block()
    {
        youHave.SetColor(new Color(0.5f, 0.9529f, 0.1176f));
        scrollList.touchScroll = false;
        
        status.transform.Translate(0, 0, -5);

        if(back.GetComponent<BoxCollider>() != null)
        {
            back.GetComponent<BoxCollider>().enabled = false;
        }

        for (int i = 0; i < scrollList.sceneItems.Length; i++)
        {
            GameObject shopItem = scrollList.sceneItems[i];
            // Every scene item must have its own BoxCollider, or this throws.
            shopItem.GetComponent<BoxCollider>().enabled = false;
            BoxCollider[] boxColliders = shopItem.GetComponentsInChildren<BoxCollider>();
            // Index 1 is the second collider found under the row, the one after the row's own.
            if (boxColliders.Length > 1)
            {
                boxColliders[1].enabled = false;
            }
        }

        // Lazy collection covers rows created after Awake.
        if (collidersToBlock == null || collidersToBlock.Count == 0)
        {
            FindColliders();
        }

        foreach (BoxCollider col in collidersToBlock)
        {
            col.enabled = false;
        }
    }

    /// <summary>
    /// Exact mirror of Block: it restores the colour, scrolling, status depth and every collider
    /// Block disabled.
    /// </summary>
    private void Unblock()
    {
        youHave.SetColor(new Color(0.2863f, 0.1451f, 0.0745f));

        scrollList.touchScroll = true;

        status.transform.Translate(0, 0, 5);

        if (back.GetComponent<BoxCollider>() != null)
        {
            back.GetComponent<BoxCollider>().enabled = true;
        }

        for (int i = 0; i < scrollList.sceneItems.Length; i++)
        {
            GameObject shopItem = scrollList.sceneItems[i];
            shopItem.GetComponent<BoxCollider>().enabled = true;
            BoxCollider[] boxColliders = shopItem.GetComponentsInChildren<BoxCollider>();
            if (boxColliders.Length > 1)
            {
                boxColliders[1].enabled = true;
            }
        }

        if (collidersToBlock == null || collidersToBlock.Count == 0)
        {
            FindColliders();
        }

        foreach (BoxCollider col in collidersToBlock)
        {
            col.enabled = true;
        }
    }

}
