using UnityEngine;

/// <summary>
/// Pickup que envia a mensagem de BlessedStone picked para GameManager ao ser alvejado.
/// Inserido no prefab que referência o pickup.
/// </summary>
public class BlessedStone : Pickup {
	
	/// <summary>
	/// Envia BlessedStone picked para GameManager.
	/// </summary>
	protected override void PickupEffect () {
		// Only notifies; it gives no score and no flight points.
		GameManager.BlessedStonePicked();
	}
}
