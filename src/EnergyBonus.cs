using UnityEngine;

/// <summary>
/// Pickup que envia a pontuação e a mensagem de CrystalBonus pick para GameManager.
/// É aumenta a contagem de Crystal pega por voo do personagem.
/// Inserido no prefab que referência o pickup.
/// </summary>
public class EnergyBonus : Pickup {

	/// <summary>
	/// Pontuação que esse pickup envia ao GameManager.
	/// Editável pelo prefab.
	/// </summary>
	public int score;
	
	/// <summary>
	/// Envia a pontuação e a mensagem de CrystalBonus pick para GameManager.
	/// Caso o personagem esteja voando, aumenta a contagem de Crystal pego
	/// por voo.
	/// </summary>
	protected override void PickupEffect () {
		GameManager.Score(score);
		GameManager.GetPickup("CrystalBonus");
		
		if (Character.Instance.mode == Character.Mode.Flying) {
			// A bonus is worth three normal crystals toward flight points.
			Character.Instance.flightPoints += 3;
		}
	}
}
