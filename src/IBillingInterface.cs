using UnityEngine;

/// <summary>
/// Store purchase abstraction. Every call returns void, so results must arrive by other means, such
/// as events.
/// </summary>
public interface IBillingInterface
{
	void init( string publicKey );

	void canMakePayments();
	void purchaseProduct( string productIdentifier, int quantity );
	void requestProductData( string[] productIdentifiers );
	void restoreCompletedTransactions();
	
	void validateAutoRenewableReceipt( string base64EncodedTransactionReceipt, string secret, bool isTest );
	void validateReceipt( string base64EncodedTransactionReceipt, bool isTest );
	
	// Android only. Call when game quits, so items are properly disposed.
	void stopBillingService();
}
