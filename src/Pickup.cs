using UnityEngine;

/// <summary>
/// Representação de Pickup que pode ser colecionado.
/// Envia mensagens do pickup pick para GameManager, de acordo com as especificações
/// da classe estiver sendo herdada.
/// Edite as classes herdadas para especificar o comportamento do pickup
/// </summary>
public class Pickup : MonoBehaviour, IManaged {

	public Transform myTransform { get; set; }
	public GameObject myGameObject { get; set; }

	/// <summary>
	/// Obtém as referências para Transform e GameObject.
	/// </summary>
	protected void Awake () {
		myTransform = this.transform;
		myGameObject = myTransform.gameObject;
	}

	/// <summary>
	/// Verifica se houve colisão com o personagem e caso sim, esconde o pickup e
	/// realiza as operações de PickupEffect().
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		// Hide runs before the effect, so the pooled object is already inactive and in Limbo while
		// the effect runs.
		if (other.gameObject.tag == "Player"){
			Hide();
			PickupEffect();
		}
	}
	
	/// <summary>
	/// Método dummy que deve ser sobreescrito pelas classes herdadas.
	/// Operações comumente utilizadas em PickupEffect são envio de mensagem
	/// para GameManager pelo objeto estático GameManager ou atualizar informações
	/// do personagem pelo objeto estático Character.
	/// </summary>
	protected virtual void PickupEffect() { }
	
	/// <summary>
	/// Esconde o pickup e move o objeto para um local distante na cena.
	/// </summary>
	public virtual void Hide() {
		// Moving the object to Limbo keeps the inactive pooled object out of the play area until
		// Reset places it again.
		myGameObject.SetActiveRecursively(false);
		myTransform.position = GameManager.Limbo;
	}
	
	/// <summary>
	/// Reativa o pickup e coloca o objeto de volta na cena.
	/// </summary>
	/// <param name="position"> Nova posição do pickup </param>
	/// <param name="rotation"> Por não ser utilizado </param>
	public virtual void Reset(Vector3 position, Quaternion rotation) {
		// The rotation argument is ignored; the object keeps whatever rotation it had.
		myGameObject.SetActiveRecursively(true);
		myTransform.position = position;
	}
	
}
