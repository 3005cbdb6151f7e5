using UnityEngine;

/// <summary>
/// Pickup que envia a mensagem de PowerUp pick para GameManager ao ser alvejado.
/// Inserido no prefab que referência o pickup.
/// </summary>
public class PowerUp : Pickup {
	
	/// <summary>
	/// Envia PowerUp picked para GameManager.
	/// </summary>
	protected override void PickupEffect () {
		// Sends no score; the pickup's effect is left to GameManager.
		GameManager.GetPickup("PowerUp");
	}
}
