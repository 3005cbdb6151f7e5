/*
 * Mirrors each billing event into TestBilling.label and the Unity log, so the billing test screen
 * shows the outcome of its last request. Handlers are attached to the static BillingEvents events
 * in OnEnable and detached in OnDisable, so they fire only while this component is enabled. Each
 * handler overwrites the label, so only the most recent event stays visible.
 */
using UnityEngine;


public class TestBillingEvents : MonoBehaviour
{
    void OnEnable()
    {
        // Listen to all events for illustration purposes
        BillingEvents.billingSupportedEventE += billingSupportedEvent;
        BillingEvents.purchaseSuccessfulE += purchaseSucceededEvent;
        BillingEvents.purchaseCancelledE += purchaseCancelledEvent;
        BillingEvents.purchaseFailedE += purchaseFailedEvent;
        BillingEvents.receiptValidationRawResponseReceivedE += purchaseSignatureVerifiedEvent;
        BillingEvents.purchaseRefundedEventE += purchaseRefundedEvent;
        BillingEvents.restoreTransactionsFinishedE += transactionsRestoredEvent;
        BillingEvents.restoreTransactionsFailedE += transactionRestoreFailedEvent;
    }
    
    
    /// <summary>
    /// Static events hold a reference to every attached handler, so without this removal a disabled
    /// or destroyed component would still be called.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        BillingEvents.billingSupportedEventE -= billingSupportedEvent;
        BillingEvents.purchaseSuccessfulE -= purchaseSucceededEvent;
        BillingEvents.purchaseCancelledE -= purchaseCancelledEvent;
        BillingEvents.purchaseFailedE -= purchaseFailedEvent;
        BillingEvents.purchaseRefundedEventE -= purchaseRefundedEvent;
        BillingEvents.receiptValidationRawResponseReceivedE -= purchaseSignatureVerifiedEvent;
        BillingEvents.purchaseRefundedEventE -= purchaseRefundedEvent;
        BillingEvents.restoreTransactionsFinishedE -= transactionsRestoredEvent;
        BillingEvents.restoreTransactionsFailedE -= transactionRestoreFailedEvent;
    }
    
    
    /// <summary>
    /// The bool is concatenated as text, so the label reads True or False.
    /// </summary>
    void billingSupportedEvent(bool isSupported)
    {
        TestBilling.label = "billingSupportedEvent: " + isSupported;
        Debug.Log("\n\nbillingSupportedEvent: " + isSupported + "\n\n");
    }
    
    /// <summary>
    /// Attached to the raw receipt validation response event; it shows the signed data and
    /// signature strings as received and makes no check of them here.
    /// </summary>
    void purchaseSignatureVerifiedEvent(string signedData, string signature)
    {
        TestBilling.label = "purchaseSignatureVerifiedEvent: " + signedData + ", signature: " + signature + "\n\n" ;
        Debug.Log("\n\npurchaseSignatureVerifiedEvent. signedData: " + signedData + ", signature: " + signature + "\n\n");
    }
    
    
    /// <summary>
    /// The amount is received but not shown; only the product id is written.
    /// </summary>
    void purchaseSucceededEvent(string productId, int amount)
    {
        TestBilling.label = "purchaseSucceededEvent: " + productId;
        Debug.Log("\n\npurchaseSucceededEvent: " + productId + "\n\n");
    }

    void purchaseCancelledEvent(string productId)
    {
        TestBilling.label = "purchaseCancelledEvent: " + productId;
        Debug.Log("\n\npurchaseCancelledEvent: " + productId + "\n\n");
    }

    void purchaseRefundedEvent(string productId)
    {
        TestBilling.label = "purchaseRefundedEvent: " + productId;
        Debug.Log("\n\npurchaseRefundedEvent: " + productId + "\n\n");
    }
    
    void purchaseFailedEvent(string productId)
    {
        TestBilling.label = "purchaseFailedEvent: " + productId;
        Debug.Log("\n\npurchaseFailedEvent: " + productId + "\n\n");
    }
    
    
    /// <summary>
    /// Takes no arguments, so the label gets a fixed text.
    /// </summary>
    void transactionsRestoredEvent()
    {
        TestBilling.label = "transactionsRestoredEvent";
        Debug.Log("\n\ntransactionsRestoredEvent\n\n");
    }
    
    void transactionRestoreFailedEvent(string error)
    {
        TestBilling.label = "transactionRestoreFailedEvent: " + error;
        Debug.Log("\n\ntransactionRestoreFailedEvent: " + error + "\n\n");
    }  
    
}
