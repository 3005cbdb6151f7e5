/*
 * Test screen for an in-app billing service reached through the IBillingInterface from
 * BillAndroid.getInstance(). Start initialises the service and registers one button per billing
 * call. No result is read here: outcomes arrive as events that TestBillingEvents writes into the
 * static label drawn by OnGUI. The service is stopped when the application quits.
 */
using UnityEngine;

public class TestBilling : MonoBehaviour
{
    public TestCaseButtonLayout mTestCaseButtonLayout;			

    public IBillingInterface billObj;                           

    /// <summary>
    /// Static so TestBillingEvents can set it without a reference to this component; OnGUI draws
    /// whatever was written last.
    /// </summary>
    public static string label  = "saida";

    void Start()
    {
        billObj = BillAndroid.getInstance();
        string base64PublicKey = "YOUR_BASE64_PUBLIC_KEY";
        billObj.init(base64PublicKey);	
        
        mTestCaseButtonLayout = new TestCaseButtonLayout();
        mTestCaseButtonLayout.addButton("Init"                    , initBilling);	
        mTestCaseButtonLayout.addButton("Purchase Android"        , testPurchaseAndroid);	
        mTestCaseButtonLayout.addButton("Purchase Managed"        , testPurchaseAndroidReal);
        mTestCaseButtonLayout.addButton("Purchase Unmanaged"      , testPurchaseUnmanaged);
        mTestCaseButtonLayout.addButton("Purchase IOS"	          , testPurchaseIOS);
        mTestCaseButtonLayout.addButton("Test Refund Android"     , testRefund);
        mTestCaseButtonLayout.addButton("Restore"                 , restore);
    }

    void Update()
    {
        	
    }

    void OnGUI()
    {
        mTestCaseButtonLayout.drawOnGui();
        
        GUI.Label(new Rect(15,15 ,200, 20), label);	
    }

    private void OnDrawGizmos()
    {
        if (mTestCaseButtonLayout != null)
            mTestCaseButtonLayout.checkParametersRange();
    }

    private void initBilling()
    {
        Debug.Log(" -- initBilling -- ");
	    string base64PublicKey = "YOUR_BASE64_PUBLIC_KEY";
        billObj.init(base64PublicKey);		
        // Re-runs init, then checks whether payments can be made and requests data for two product
        // ids; the answers come back through the billing events.
        billObj.canMakePayments();
        string[] productsList = {"com.draladex.consumivel1","com.draladex.nconsumable1"};
	    billObj.requestProductData(productsList);
    }
    
    private void testPurchaseAndroid()
    {
        Debug.Log(" -- testPurchaseAndroid -- ");
        // android.test.purchased and android.test.refunded (used in testRefund) are Google Play's
        // reserved test ids, which return a fixed purchased or refunded result. Every purchase
        // here asks for a quantity of 1.
        billObj.purchaseProduct("android.test.purchased",1);
    }  

    private void testPurchaseAndroidReal()
    {
        Debug.Log(" -- testPAndREALMana -- ");
        billObj.purchaseProduct("com.draladex.skylandrunner.itemtestemanaged_100",1);
    }  

    private void testPurchaseUnmanaged()
    {
        Debug.Log(" -- testPAndREALUnmana -- ");
        billObj.purchaseProduct("com.draladex.skylandrunner.itemteste_100",1);
    }  

    private void testPurchaseIOS()
    {
        Debug.Log(" -- testPurchaseIOS -- ");
        billObj.purchaseProduct("com.draladex.consumivel1",1);
    }  
    private void testRefund()
    {
        Debug.Log(" -- testRefund Android-- ");
        billObj.purchaseProduct("android.test.refunded",1);
    }  
        
    private void restore()
    {
        Debug.Log(" -- restore -- ");
        billObj.restoreCompletedTransactions();
    } 
    
    void OnApplicationQuit() 
    {  
        // Stops the service started by init when the application exits.
        billObj.stopBillingService();
    }
}
