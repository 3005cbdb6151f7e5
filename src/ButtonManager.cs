/*
 * Drives the coin store. Start fills PersistentObject's table from product ID to coin amount,
 * shows the current coin total, and initialises the Android billing object through its interface.
 * OnEnable and OnDisable attach and detach handlers for the billing events and for
 * PersistentObject's currency update, and most of those handlers only write a status string to
 * GetCoinsManager.label and to the log. Each Buy method passes through checkCanBuy, which reads
 * billingSupported and the static HasProductInfo and ProcessingProductList flags, and then asks
 * the billing object to purchase one unit of a product ID. Update asks PersistentObject for the
 * point balance at a fixed interval, and quitting the app stops the billing service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so Start must run before any Buy call or OnApplicationQuit uses it.
    /// </summary>
    public IBillingInterface billObj;

    public string androidBillingKey;
	/// <summary>
	/// Static, so every instance shares it and it keeps its value across scenes.
	/// </summary>
	public static bool HasProductInfo;
	public static bool ProcessingProductList=true;
	
	/// <summary>
	/// Start sets this to false, so checkCanBuy refuses purchases until billingSupportedEvent
	/// reports true.
	/// </summary>
	private bool billingSupported = true;
    /// <summary>
    /// Position matters: the Buy methods and the coin table in Start refer to products by index 0
    /// to 4.
    /// </summary>
    private string[] productsName = new string[] {"com.draladex.skylandrunner.coins_single","com.draladex.skylandrunner.coins_double","com.draladex.skylandrunner.coins_triple","com.draladex.skylandrunner.coins_mega","com.draladex.skylandrunner.coins_ultimate"};
    /// <summary>
    /// Number of seconds between balance queries made in Update.
    /// </summary>
    public float timeToUpdateCurrency = 5;

    public SpriteText totalCoins;

    /// <summary>
    /// Frame time accumulated since the last balance query.
    /// </summary>
    private float elapsedTime;
	


	// Use this for initialization
	void  Start ()
    {
        // Each run of Start replaces the table. Coin amounts are keyed by product ID; for example,
        // index 2 maps to 75000.
        PersistentObject.productsNumCoins = new Hashtable();
        PersistentObject.productsNumCoins.Add(productsName[0], 15000);
        PersistentObject.productsNumCoins.Add(productsName[1], 35000);
        PersistentObject.productsNumCoins.Add(productsName[2], 75000);
        PersistentObject.productsNumCoins.Add(productsName[3], 180000);
        PersistentObject.productsNumCoins.Add(productsName[4], 500000);


        billingSupported = false;
		totalCoins.Text = Profile.TotalCoins.ToString();
		


        billObj = BillAndroid.getInstance();
        // The key set in the inspector is passed to the billing object before any other call on
        // it.
        billObj.init(androidBillingKey);
		
        HasProductInfo = true;
        billObj.canMakePayments();
        
        if (!HasProductInfo)
        {
            
            ProcessingProductList = true;
            billObj.requestProductData( productsName );
        }
		
        elapsedTime=0;
	}

    private void updateCurrency(string str)
    {
        totalCoins.Text = str;
    }
	
	// Update is called once per frame
	void  Update ()
    {
        elapsedTime += Time.deltaTime;
        // The test is strictly greater than, and the counter is reset to zero rather than reduced
        // by the interval. With the default 5 at 60 fps, a query runs roughly every 300 frames,
        // and any leftover time is dropped.
        if (elapsedTime > timeToUpdateCurrency)
        {
            elapsedTime = 0;
            PersistentObject.Instance.queryTapPoints();
        }
	}
	
	
	/// <summary>
	/// Attaching handlers here and detaching them in OnDisable keeps the static events from calling
	/// a manager that is disabled or destroyed.
	/// </summary>
	void OnEnable()
	{
		BillingEvents.billingSupportedEventE += billingSupportedEvent;
		BillingEvents.purchaseCancelledE += purchaseCancelledEvent;
		BillingEvents.receiptValidationRawResponseReceivedE += purchaseSignatureVerifiedEvent;
		BillingEvents.purchaseRefundedEventE += purchaseRefundedEvent;
		BillingEvents.restoreTransactionsFinishedE += transactionsRestoredEvent;
		BillingEvents.restoreTransactionsFailedE += transactionRestoreFailedEvent;
        // Keeps the coin label in step with the balance updates that PersistentObject publishes.
        PersistentObject.OnTapjoyUpdated += updateCurrency;

		BillingEvents.purchaseFailedE += purchaseFailedEvent;
		
        BillingEvents.productListRequestFailedE += HandleBillingEventsproductListRequestFailedE;
        
	}

    void HandleBillingEventsproductListReceivedE(List<StoreKitProduct> obj)
    {
        Debug.Log("[ButtonManager] HandleBillingEventsproductListReceivedE listCount: "+obj.Count);
        HasProductInfo = true;
        ProcessingProductList = false;
    }
     
    /// <summary>
    /// Shows the failure text in an alert and clears the processing flag. After that, checkCanBuy
    /// reports the product as not available instead of "not yet available" whenever product info is
    /// missing.
    /// </summary>
    void HandleBillingEventsproductListRequestFailedE (string obj)
    {
        AlertBinding.showAlert("Error", obj, "Continue");
        Debug.Log("[ButtonManager] HandleBillingEventsproductListRequestFailedE: "+obj);
        ProcessingProductList = false;
    }
	
	void OnDisable()
	{
		BillingEvents.billingSupportedEventE -= billingSupportedEvent;
		BillingEvents.purchaseCancelledE -= purchaseCancelledEvent;
		BillingEvents.purchaseRefundedEventE -= purchaseRefundedEvent;
		BillingEvents.receiptValidationRawResponseReceivedE -= purchaseSignatureVerifiedEvent;
		BillingEvents.purchaseRefundedEventE -= purchaseRefundedEvent;
		BillingEvents.restoreTransactionsFinishedE -= transactionsRestoredEvent;
		BillingEvents.restoreTransactionsFailedE -= transactionRestoreFailedEvent;
        PersistentObject.OnTapjoyUpdated -= updateCurrency;

		BillingEvents.purchaseFailedE -= purchaseFailedEvent;
        BillingEvents.productListRequestFailedE -= HandleBillingEventsproductListRequestFailedE;
	}

	//Check if can buy items. ie Billing system supported and has product info.
	bool checkCanBuy()
	{
		// Purchases are allowed only when billing is supported and product info exists. If billing
		// is supported but there is no info, one of two alerts appears, chosen by whether the
		// product list is still being fetched. If billing is unsupported, a billing alert appears.
		if(billingSupported)
		{
			if(HasProductInfo)
			{
				Debug.Log("[ButtonManager] checkCanBuy: Can Buy Items");
				return true;
			}
			else
			{
				if(ProcessingProductList)
				{
					AlertBinding.showAlert("Store", "Product Not Available Yet. Try Again Later.", "Continue");
				}else{
					AlertBinding.showAlert("Store", "Product Not Available.", "Continue");
				}
	            
                
				Debug.Log("[ButtonManager] checkCanBuy: Product not available yet");
			}
			
		}else{
            
			AlertBinding.showAlert("Store", "Billing System Not Supported", "Continue");
			Debug.Log("[ButtonManager] checkCanBuy: Billing system not available");
		}
		// Both refusal paths reach this line after showing their alert.
		return false;
	}
	
	public void Buy500Coins()
	{
		if(checkCanBuy())
		{
			Debug.Log("[ButtonManager] Buy 500 Coins!");
			// Requests one unit of the product at index 0; the table filled in Start pairs this ID
			// with 15000 coins.
			billObj.purchaseProduct( productsName[0] , 1);
			Debug.Log("[ButtonManager] Buy500Coins - ProductsName: "+productsName[0]);
		}
	}

	public void Buy1000Coins()
	{
		if(checkCanBuy())
		{
        	Debug.Log("[ButtonManager] Buy 1000 Coins!");
			billObj.purchaseProduct( productsName[1] , 1);
		}
	}

	public void Buy2000Coins()
	{
		if(checkCanBuy())
		{
        	Debug.Log("[ButtonManager] Buy 2000 Coins!");
			billObj.purchaseProduct( productsName[2] , 1);
		}
	}

	public void Buy3000Coins()
	{
		if(checkCanBuy())
		{
        	Debug.Log("[ButtonManager] Buy 3000 Coins!");
			billObj.purchaseProduct( productsName[3] , 1);
		}
	}

	public void Buy5000Coins()
	{
		if(checkCanBuy())
		{
        	Debug.Log("[ButtonManager] Buy 5000 Coins!");
			billObj.purchaseProduct( productsName[4] , 1);
		}
	}

	public void GetFreeCoins()
	{
        Debug.Log("[ButtonManager] Get Free Coins!");
		FlurryAgent.logEvent("Free coins screen", false);
        // Shows offers through the ad object held by PersistentObject.
        PersistentObject.Instance.adObj.ShowOffers();
	}
	
	
	// Event Delegates ##########
	
    private void billingSupportedEvent(bool isSupported )
    {
		// Each event handler writes its event name and arguments into the static
		// GetCoinsManager.label and into the log.
		GetCoinsManager.label = "billingSupportedEvent: "+isSupported;
		
		Debug.Log("\n\n[ButtonManager] billingSupportedEvent: " + isSupported+"\n\n" );
        // Overwrites the flag that checkCanBuy reads; each false report also shows the user an
        // alert.
        billingSupported = isSupported;
		if(billingSupported == false)
		{
			AlertBinding.showAlert("Store Notice", "You cannot buy coins. Check your account.", "Continue");
			Debug.Log("\n\n[ButtonManager] You cannot buy coins. Check your mobile account.\n\n" );
		}
    }

	private void purchaseSignatureVerifiedEvent( string signedData,string signature )
    {
		// Records the signed data and signature in the label and the log.
		GetCoinsManager.label = "purchaseSignatureVerifiedEvent: "+signedData+", signature: "+signature+"\n\n";
		Debug.Log("\n\n[ButtonManager] purchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: "+signature+"\n\n" );
    }
	
    private void purchaseCancelledEvent(string productId )
    {
		GetCoinsManager.label = "purchaseCancelledEvent: "+productId;
		Debug.Log("\n\n[ButtonManager] purchaseCancelledEvent: " + productId+"\n\n" );
    }
	
	
	private void purchaseRefundedEvent( string productId )
    {
		GetCoinsManager.label = "purchaseRefundedEvent: "+productId;
		Debug.Log("\n\n[ButtonManager] purchaseRefundedEvent: " + productId+"\n\n" );
    }
	
	private void purchaseFailedEvent( string productId )
	{
		GetCoinsManager.label = "purchaseFailedEvent: "+productId;
		Debug.Log("\n\n[ButtonManager] purchaseFailedEvent: " + productId+"\n\n" );
        // The product ID argument is used as the alert's message.
        AlertBinding.showAlert("Purchase Error", productId, "Continue");
	}
	
    private void transactionsRestoredEvent()
    {
		GetCoinsManager.label = "transactionsRestoredEvent";
		Debug.Log("\n\n[ButtonManager] transactionsRestoredEvent\n\n" );
    }
    private void transactionRestoreFailedEvent( string error )
    {
		GetCoinsManager.label = "transactionRestoreFailedEvent: "+error;
		Debug.Log("\n\n[ButtonManager] transactionRestoreFailedEvent: " + error +"\n\n"); 
    }

    void OnApplicationQuit()
    {
        // Uses billObj, which is assigned in Start.
        billObj.stopBillingService();
    }
}
