using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Script referenciado pelos nós de ambientes curvo (Trunks).
/// Controla ambientes que são sequenciados, ordenados por limites e alcançados por
/// trilhas/paths. 
/// </summary>
public class Trunk : Environment  {
	
	/// <summary>
	/// Prefabs para troca da instância durante a corrida.
	/// Editável pelo prefab. 
	/// </summary>
	public Trunk[] prefabs;

	/// <summary>
	/// Script que referencia um ScriptableObject contendo spots normais e
	/// inimigos, de acordo com o nome da Trunk.
	/// </summary>
	private TrunkSpotsHolder spotsHolder;

	/// <summary>
	/// Lista com prefabs disponíveis para troca. 
	/// </summary>
	private ArrayList availableTrunks;
	
	/// <summary>
	/// Verifica se Script foi inicializado, caso não, ignora reset por estar instanciado ou o método Hide( para trunks que
	/// queira manter o estado do ambiente).
	/// </summary>
	private bool started;

	void Start() {
		// Loaded in Start, not Awake, so resets before Start skip spawning through the started
		// flag.
		LoadSpots();
		
			if (prefabs.Length > 0) {
				availableTrunks = new ArrayList(prefabs);
			}
			else {
				// An empty prefabs array falls back to the controller list.
				availableTrunks = new ArrayList(TrunkController.Instance.prefabs);
			}
		
		started = true;
	}

	/// <summary>
	/// Obtém spotsHolder pelo nome do objeto .
	/// Não remove o texto a partir de "(Clone)" nos casos em que a Trunk não está instanciada.
	/// Caso não encontrar retorna um log e spotsHolder tem valor nulo.
	/// </summary>
	private void LoadSpots() {
		string name = gameObject.name.Replace("(Clone)", "");
		spotsHolder = (TrunkSpotsHolder) Resources.Load("TrunkSpotsHolders/" + name);

		// spotsHolder stays null here, unlike Platform, which substitutes an empty holder.
		if (!spotsHolder) {
			Debug.LogError("TrunkSpotsHolder para " + gameObject.name + " nao encontrado.");
			return;
		}
	}
	
	/// <summary>
	/// Retorna a lista de Trunks disponíveis para troca.
	/// </summary>
	/// <returns> ArrayList contendo os Trunks disponíveis </returns>
	public ArrayList OnlyAvailable() {
		// Returns the live list, so changes made by a caller affect this trunk.
		return availableTrunks;
	}

	/// <summary>
	/// Reativa o ambiente, spawnando pickups e Enemies que estão presentes nas listas de posições normais
	/// e inimigos do spotsHolder.
	/// </summary>
	/// <param name="position"> Nova posição para o GameObject </param>
	/// <param name="rotation"> Nova rotação para o GameObject </param>
	public override void Reset (Vector3 position, Quaternion rotation) {
		transform.position = position;
		transform.rotation = rotation;
		
		// Before Start has run, or without a spots holder, only the transform is set, and nothing
		// is spawned.
		if (started && spotsHolder) {
			EnemyController.Instance.Spawn(spotsHolder.enemiesSpots, transform.position);
			PickupController.Instance.SpawnNormal(spotsHolder.normalSpots, transform.position);
		}
	}

	/// <summary>
	/// Esconde o ambiente e move o objeto para um local distante na cena.
	/// </summary>
	public override void Hide() {
		gameObject.SetActiveRecursively(false);
		transform.position = GameManager.Limbo;
	}
}
