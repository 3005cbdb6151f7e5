using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Script referenciado pelos nós de ambientes planos (Platforms).
/// Controla ambientes que são sequenciados, ordenados por limites e alcançados por
/// trilhas/paths. 
/// </summary>
public class Platform : Environment {
	
	/// <summary>
	/// Prefabs para troca da instância durante a corrida.
	/// Editável pelo prefab. 
	/// </summary>
	public Platform[] prefabs;

	/// <summary>
	/// Script que referencia um ScriptableObject contendo spots normais, dificeis e
	/// inimigos, de acordo com o nome da Platform.
	/// </summary>
	private PlatformSpotsHolder spotsHolder;
	
	/// <summary>
	/// Lista com prefabs disponíveis para troca. 
	/// </summary>
	private ArrayList availablePlatforms;
	
	public Transform myTransform { get; set; }
	public GameObject myGameObject { get; set; }

	/// <summary>
	/// Obtém as referências para Transform e GameObject.
	/// Obtém referências para spotsHolder e prefabs availables.
	/// </summary>
	void Awake () {
		myTransform = transform;
		myGameObject = myTransform.gameObject;

		// Loaded in Awake so the holder exists before any Reset spawns from it.
		LoadSpots();
	
		// An empty prefabs array falls back to the controller list, which requires
		// PlatformController.Instance to exist during Awake.
		if (prefabs.Length > 0) {
			availablePlatforms = new ArrayList(prefabs);
		}
		else {
			availablePlatforms = new ArrayList(PlatformController.Instance.prefabs);
		}
	}
	
	/// <summary>
	/// Obtém spotsHolder pelo nome do objeto .
	/// Não remove o texto a partir de "(Clone)" nos casos em que a Platform não está instanciada.
	/// Caso não encontrar retorna um log e spotsHolder recebe um holder vazio.
	/// </summary>
	private void LoadSpots() {
		// The "(Clone)" suffix of an instance is removed, so the result must match the name of the
		// resource asset.
		string name = gameObject.name.Replace("(Clone)", "");
		spotsHolder = (PlatformSpotsHolder) Resources.Load("PlatformSpotsHolders/" + name);		
		
		if (!spotsHolder) {
			// An empty holder lets Reset run with empty lists instead of a null one.
			spotsHolder = new PlatformSpotsHolder();
			Debug.LogError("PlatformSpotsHolder para " + gameObject.name + " nao encontrado.");
			return;
		}
	}

	/// <summary>
	/// Filtra List de Platforms em availablePlatforms de acordo com a posição Y permitido no PlatformController e
	/// Height da plataforma.
	/// </summary>
	/// <param name="x"> Posição x do próximo espaço em espaço world/background</param>
	/// <param name="y"> Posição y do próximo espaço em espaço world/background</param>
	/// <param name="min"> Saída. Contém a distância do menor Width de filter </param>
	/// <param name="max"> Saída. Contém a distância do maior Width de filter </param>
	/// <returns> ArrayList com Platforms dentro do limite filtrado </returns>
	public ArrayList OnlyAvailable(float x, float y, out float min, out float max) {
		ArrayList filter = new ArrayList();
		
		// If no platform passes the filter, min stays int.MaxValue and max stays int.MinValue.
		min = int.MaxValue;
		max = int.MinValue;

		foreach (Platform item in availablePlatforms) {
			// Both bounds are strict, and they test the height reached at the piece's end, not its
			// start.
			if (y + item.Height() > PlatformController.Instance.limit.min
			    && y + item.Height() < PlatformController.Instance.limit.max) {
				max = Mathf.Max(item.Width(), max);
				min = Mathf.Min(item.Width(), min);
				filter.Add(item);
			}
		}

		return filter;
	}

	/// <summary>
	/// Recupera um ponto para Character respawn da distância vertical de 3 e na horizontal no início do ambiente com
	/// 10% de distância no tamanho do ambiente.
	/// Ambientes em espaço local.
	/// </summary>
	/// <returns> Posição no espaço world </returns>
	public Vector3 GetRespawnPosition() {
		Vector3 result = WorldBegin();
		
		// Example: width 40 gives a point 4 units in and 3 units up.
		result.x += Width() * 0.1f;
		result.y += 3;	
		
		return result;
	}
	
	/// <summary>
	/// Reativa o ambiente, spawnando pickups e Enemies que estão presentes nas listas de posições normais,
	/// dificeis e inimigos do spotsHolder.
	/// </summary>
	/// <param name="position"> Nova posição para o GameObject </param>
	/// <param name="rotation"> Ñão utilizado para ambiente </param>
	public override void Reset(Vector3 position, Quaternion rotation) {
		// The piece is activated and moved before spawning, because spawns use its new position.
		myGameObject.SetActiveRecursively(true);
		myTransform.position = position;
		
		// Enemies spawn first, then hard spots, then normal spots; an exception ends the remaining
		// spawns for this reset without any log.
		try {
			EnemyController.Instance.Spawn(spotsHolder.enemiesSpots, myTransform.position);
			PickupController.Instance.SpawnHard(spotsHolder.hardSpots, myTransform.position);
			PickupController.Instance.SpawnNormal(spotsHolder.normalSpots, myTransform.position);
		}
		catch (Exception) {
		}
	}

	/// <summary>
	/// Esconde o ambiente e move o objeto para um local distante na cena.
	/// </summary>
	public override void Hide() {
		myGameObject.SetActiveRecursively(false);
		myTransform.position = GameManager.Limbo;
	}
	
}
