// Stand-in for the Prime31 Android billing plug-in: BillAndroid answers every purchase unpaid
// (purchaseFailedE) unless a test's own call made it pay. No store is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreKitProduct
{
    public string productIdentifier;
}

public static class BillingEvents
{
    public static event Action<bool> billingSupportedEventE;
    public static event Action<string, int> purchaseSuccessfulE;
    public static event Action<string> purchaseCancelledE;
    public static event Action<string> purchaseFailedE;
    public static event Action<string, string> receiptValidationRawResponseReceivedE;
    public static event Action<string> purchaseRefundedEventE;
    public static event Action restoreTransactionsFinishedE;
    public static event Action<string> restoreTransactionsFailedE;
    public static event Action<List<StoreKitProduct>> productListReceivedE;
    public static event Action<string> productListRequestFailedE;

    internal static void billingSupported(bool supported) { if (billingSupportedEventE != null) billingSupportedEventE(supported); }
    internal static void purchaseSuccessful(string id, int quantity) { if (purchaseSuccessfulE != null) purchaseSuccessfulE(id, quantity); }
    internal static void purchaseFailed(string id) { if (purchaseFailedE != null) purchaseFailedE(id); }
    internal static void purchaseRefunded(string id) { if (purchaseRefundedEventE != null) purchaseRefundedEventE(id); }
    internal static void restoreFinished() { if (restoreTransactionsFinishedE != null) restoreTransactionsFinishedE(); }
    internal static void productListReceived(List<StoreKitProduct> products) { if (productListReceivedE != null) productListReceivedE(products); }
}

public class BillAndroid : IBillingInterface
{
    static BillAndroid instance;
    bool paysForTest;

    public static BillAndroid getInstance()
    {
        if (instance == null) instance = new BillAndroid();
        return instance;
    }

    /// <summary>For a test's own call only: the next purchase is paid.</summary>
    public void PayNextPurchaseForTest() { paysForTest = true; }

    public void init(string publicKey) { Debug.Log("[Billing] init"); }
    public void canMakePayments() { BillingEvents.billingSupported(true); }

    public void purchaseProduct(string productIdentifier, int quantity)
    {
        Debug.Log("[Billing] purchase " + productIdentifier + " x" + quantity);
        if (productIdentifier == "android.test.refunded") { BillingEvents.purchaseRefunded(productIdentifier); return; }
        if (!paysForTest) { BillingEvents.purchaseFailed(productIdentifier); return; }
        paysForTest = false;
        BillingEvents.purchaseSuccessful(productIdentifier, quantity);
    }

    public void requestProductData(string[] productIdentifiers)
    {
        // Every id asked for comes back at once as a product with only its id set. No store lookup
        // is made, so an id that a store would not sell still appears in the list.
        BillingEvents.productListReceived(productIdentifiers.Select(id => new StoreKitProduct { productIdentifier = id }).ToList());
    }

    public void restoreCompletedTransactions() { BillingEvents.restoreFinished(); }
    public void validateAutoRenewableReceipt(string receipt, string secret, bool isTest) { }
    public void validateReceipt(string receipt, bool isTest) { }
    public void stopBillingService() { Debug.Log("[Billing] service stopped"); }
}

/// <summary>Native alert: it stays on the screen until the player's `ok` closes it.</summary>
public static class AlertBinding
{
    public static void showAlert(string title, string message, string button)
    {
        Prime31.Alerts.Open.Add(title + ": " + message + " [" + button + "]");
        Debug.Log("[Alert] " + title + ": " + message);
    }
}

namespace Prime31
{
    public static class Alerts
    {
        public static readonly List<string> Open = new List<string>();
    }
}
