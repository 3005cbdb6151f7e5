using UnityEngine;

/// <summary>
/// Pickup que envia a pontuação e a mensagem de Crystal pick para GameManager.
/// É aumenta a contagem de Crystal pega por voo do personagem.
/// Inserido no prefab que referência o pickup.
/// </summary>
public class Energy : Pickup {

	/// <summary>
	/// Pontuação que esse pickup envia ao GameManager.
	/// Editável pelo prefab.
	/// </summary>
	public int score;

	private void Update() {
	}
	
	/// <summary>
	/// Envia a pontuação e a mensagem de Crystal pick para GameManager.
	/// Caso o personagem esteja voando, aumenta a contagem de Crystal pego
	/// por voo.
	/// </summary>
	protected override void PickupEffect () {
		GameManager.Score(score);
		GameManager.GetPickup("Crystal");
		
		// Only Flying counts toward flight points; a crystal adds 1, against 3 for a bonus.
		if (Character.Instance.mode == Character.Mode.Flying){
			Character.Instance.flightPoints++;
		}
	}
}
