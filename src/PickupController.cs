using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controla as frequências desejadas de pickups alvejados na montagem das trilhas.
/// </summary>
public class PickupController : MonoBehaviour {

	/// <summary>
	/// Níveis progressivos de dificuldade.
	/// </summary>
	public enum Difficulty {
		NORMAL, HARD
	}
	
	/// <summary>
	/// Identificadores dos tipos de pickups.
	/// </summary>
	public const string BLESSED_STONE = "Blessed";
	public const string ENERGY = "Energy";
	public const string ENERGY_BONUS = "EnergyBonus";
	public const string POWER_UP = "PowerUp";
	
	/// <summary>
	/// Prefab para pickup de Energy (Crystal).
	/// </summary>
	public Energy energyPrefab; 
	
	/// <summary>
	/// Prefab para pickup de EnergyBonus (Crystal Bonus).
	/// </summary>
	public EnergyBonus energyBonusPrefab;
	
	/// <summary>
	/// Prefab para pickup de BlessedStone.
	/// </summary>
	public BlessedStone blessedStonePrefab;

	/// <summary>
	/// Prefab para pickup de PowerUp.
	/// </summary>
	public PowerUp powerUpPrefab;

	/// <summary>
	/// Índice para dificuldade progressiva.
	/// </summary>
	private int levelIndex;
	
	/// <summary>
	/// Valores de score para dificuldade progressiva.
	/// </summary>
	public int[] levels = new int[]{ 300, 600, 900, 1500, 2000 };
	
	/// <summary>
	/// Gerenciador de objetos do jogo.
	/// </summary>
	private Dictionary<string, Manager<Pickup>> managers;
	
	/// <summary>
	/// Lista de posições aonde foram atribuídos os pickups.
	/// </summary>
	private Dictionary<string, List<SpawnSpot>> spawnSpots;
	
	/// <summary>
	/// Distribuição de probabilidade dos pickups alvejados.
	/// </summary>
	private Dictionary<Difficulty, Distribution> distributions;
	
	/// <summary>
	/// Distribuição de probabilidade dos pickups alvejados.
	/// </summary>
	private Dictionary<Difficulty, Distribution> defaultDistributions;
	
	/// <summary>
	/// Distribuição de probabilidade para os momentos de rajada.
	/// </summary>
	private Distribution flyDistribution;
	
	public static PickupController Instance { get; set; }
	
	/// <summary>
	/// Preparar managers.
	/// </summary>
	private void Start () {
		
		// Callers such as Platform.Reset reach this object through Instance, which stays null
		// until this Start has run.
		Instance = this;
		
		managers = new Dictionary<string, Manager<Pickup>>();
		distributions = new Dictionary<Difficulty, Distribution>();
		spawnSpots = new Dictionary<string, List<SpawnSpot>>();
	
		// Only these two kinds are tracked by position, and UpdateDistributions indexes exactly
		// these keys.
		spawnSpots[BLESSED_STONE] = new List<SpawnSpot>();
		spawnSpots[POWER_UP] = new List<SpawnSpot>();
	
		// Pool keys must equal the strings the distributions draw, so Spawn can find a pool from
		// the drawn kind; the numbers are pool sizes.
		managers.Add(ENERGY, new Manager<Pickup>(energyPrefab, 140, this.transform));
		managers.Add(ENERGY_BONUS, new Manager<Pickup>(energyBonusPrefab, 90, this.transform));
		managers.Add(BLESSED_STONE, new Manager<Pickup>(blessedStonePrefab, 10, this.transform));
		managers.Add(POWER_UP, new Manager<Pickup>(powerUpPrefab, 10, this.transform));
	
		// Must run after distributions is created above, because InitDistributions adds its
		// entries to it.
		InitDistributions();
	}
	
	/// <summary>
	/// Spawna pickups relativos as posições de spots dentro grupo de posições utilizando a
	/// distribuição do jogo para momentos difíceis.
	/// </summary>
	/// <param name="spots"> Grupo de posições que pode ter pickups alocados </param>
	/// <param name="worldPosition"> Posição base de spawn </param>
	public List<SpawnSpot> SpawnHard(List<Spot> spots, Vector3 worldPosition){
		return Spawn(spots, worldPosition, Difficulty.HARD);
	}
	
	/// <summary>
	/// Spawna pickups relativos as posições de spots dentro grupo de posições utilizando a
	/// distribuição do jogo para níveis normais.
	/// </summary>
	/// <param name="spots"> Grupo de posições que pode ter pickups alocados </param>
	/// <param name="worldPosition"> Posição base de spawn </param>
	public List<SpawnSpot> SpawnNormal(List<Spot> spots, Vector3 worldPosition){
		return Spawn(spots, worldPosition, Difficulty.NORMAL);
	}
	
	/// <summary>
	/// Spawna pickups relativos as posições de spots dentro grupo de posições. 
	/// </summary>
	/// <param name="spots"> Grupo de posições que pode ter pickups alocados </param>
	/// <param name="worldPosition"> Posição base de spawn </param>
	/// <returns> Lista com informações sobre o que foi spawnado</returns>
	private List<SpawnSpot> Spawn (List<Spot> spots, Vector3 worldPosition, Difficulty difficulty) {
		List<SpawnSpot> list = new List<SpawnSpot>();

		foreach (Spot spot in spots) {
				
			SpawnSpot spawnSpot;
			// Any mode other than Running, not only Flying, uses the flying weights and ignores
			// the difficulty.
			if (Character.Instance.mode != Character.Mode.Running)  {
				spawnSpot = Spawn(spot, worldPosition, flyDistribution);	
			} else{
				spawnSpot = Spawn(spot, worldPosition, distributions[difficulty]);	
			}
			
			// Every input spot gives one entry in input order, including spots where nothing was
			// drawn.
			list.Add(spawnSpot);
			
			if (!spawnSpot.spawned) {
				continue;
			}
			UpdateDistributions(spawnSpot);
			
			// A drawn kind with no pool is still reported in the list but nothing is placed in the
			// scene.
			if (managers.ContainsKey(spawnSpot.kindOf)) {
				managers[spawnSpot.kindOf].Next(spawnSpot.worldPosition);
			}
		}
			
		return list;
	}

	/// <summary>
	/// Spawna pickup relativo a posição de spot e posição base.
	/// </summary>
	/// <param name="spot"> Posição que pode ter pickup alocado </param>
	/// <param name="worldPosition"> Posição base de spawn </param>
	/// <param name="distribution"> Distribuição utilizada para spawn </param>
	/// <returns> Informações sobre o que foi spawnado</returns>
	public SpawnSpot Spawn(Spot spot, Vector3 worldPosition, Distribution distribution) {
		SpawnSpot spawnSpot = new SpawnSpot (spot);
		
		// Sort returns null when the roll falls past the total weight, which is handled the same
		// as "None".
		string kind = distribution.Sort();
		
		if (kind == null || kind == Distribution.NONE) {
			return spawnSpot;
		}	

		spawnSpot.spawned = true;
		spawnSpot.kindOf = kind;
		// The spot offset is added without applying the base rotation.
		spawnSpot.worldPosition = spot.localPosition + worldPosition;

		return spawnSpot;
	}
	
	/// <summary>
	/// Atualiza as distribuições utilizadas para pickups, dado um spawnSpot recém gerado.
	/// </summary>
	/// <param name="spawnSpot"> Informações sobre o que foi spawnado</param>
	private void UpdateDistributions(SpawnSpot spawnSpot) {
		
		// Only draws made while running move the weights; other modes leave them unchanged.
		if (Character.Instance.mode != Character.Mode.Running) {
			return;
		}
		
		Vector3 characterPosition = Character.Instance.myTransform.position;
		
		// a lista guarda posições das entidades e verifica quais pickups evoluem ao ficarem
		// muito atrás do personagem, aumentando a probabilidade. Desse modo, é evitado
		// distribuições enviesadas devido ao pickup estar ficando para trás do personagem
		// durante a corrida.
		var normalDist = distributions[Difficulty.NORMAL];
		var hardDist = distributions[Difficulty.HARD];
		
		var blessedList = spawnSpots[BLESSED_STONE];
		var powerList = spawnSpots[POWER_UP];

		if (spawnSpot.kindOf == BLESSED_STONE) {
			blessedList.Add(spawnSpot);
			UpdateDistributionsBlessedStone("-", normalDist, hardDist);
		}
		
		if (spawnSpot.kindOf == POWER_UP) {
			powerList.Add(spawnSpot);
			UpdateDistributionsPowerUp("-", normalDist, hardDist);
		}
		
		// At most one stone is released per call, even when several lie more than 200 units behind
		// the hero.
		if (blessedList.Count > 0 && characterPosition.x - blessedList[0].worldPosition.x > 200 ) {
			blessedList.RemoveAt(0);
			UpdateDistributionsBlessedStone("+", normalDist, hardDist);
		}
		
		if (powerList.Count > 0 && characterPosition.x - powerList[0].worldPosition.x > 200 ) {
			powerList.RemoveAt(0);
			UpdateDistributionsPowerUp("+", normalDist, hardDist);
		}
		
		Debug.Log(hardDist);
		
	}

	/// <summary>
	/// Atualiza a distribuição de BlessedStones utilizadas para pickups alvejados.
	/// </summary>
	private void UpdateDistributionsBlessedStone(string op, Distribution normal, Distribution hard) {
		// Each change is paired with the opposite change to "None", so the total weight stays the
		// same unless a value is clamped at 0. Example: stone +3 and None -3.
		string invOp = op == "+" ? "-" : "+";		

		normal.Update(ENERGY_BONUS, op + "1");
		normal.Update(Distribution.NONE, invOp + "1");
		
		hard.Update(BLESSED_STONE, op + "3");
		hard.Update(Distribution.NONE, invOp + "3");
	}
	
	/// <summary>
	/// Atualiza a distribuição de PowerUps utilizadas para pickups alvejados.
	/// </summary>
	private void UpdateDistributionsPowerUp(string op, Distribution normal, Distribution hard) {
		string invOp = op == "+" ? "-" : "+";

		// The increase is read at call time, so the later "+" only cancels the earlier "-" if the
		// mask state has not changed.
		int inc = GetPowerUpInc();
		
		hard.Update(POWER_UP, op + inc.ToString());
		hard.Update(Distribution.NONE, invOp + inc.ToString());
	}
	
	/// <summary>
	/// Inicializa as distribuições utilizadas para pickups alvejados.
	/// </summary>
	private void InitDistributions() {		
		
		int powerUpIncrease = GetPowerUpInc();		
		defaultDistributions = new Dictionary<Difficulty, Distribution>();
		Distribution distribution = new Distribution();
				
		flyDistribution = new Distribution();
		// 35 + 65 = 100 and "None" weighs 0, so a flying draw always yields a crystal.
		flyDistribution.Add(ENERGY, 35);
		flyDistribution.Add(ENERGY_BONUS, 65);		
		flyDistribution.Add(Distribution.NONE, 0);
		
		distribution = new Distribution();
		// 78 + 8 + 14 = 100, so every roll maps to a key.
		distribution.Add(ENERGY, 78);
		distribution.Add(ENERGY_BONUS, 8);
		distribution.Add(Distribution.NONE, 14);
		
		distributions.Add(Difficulty.NORMAL, distribution);
		
		distribution = new Distribution();
		// The total is 96 whatever the increase, so rolls above 96 return null and spawn nothing.
		// With an increase of 2 the weights are 5, 7 and 64.
		distribution.Add(BLESSED_STONE, 3 + powerUpIncrease);
		distribution.Add(POWER_UP, 5 + powerUpIncrease);
		distribution.Add(ENERGY_BONUS, 68 - powerUpIncrease - powerUpIncrease);
		distribution.Add(Distribution.NONE, 20);
		
		distributions.Add(Difficulty.HARD, distribution);
		Debug.Log(distributions[Difficulty.HARD]);
		
	}	

	/// <summary>
	/// Obtém a probabilidade da máscara tribal em ativo.
	/// </summary>
	/// <returns> Probabilidade da máscara tribal ou 0 se não estiver ativo </returns>
	private int GetPowerUpInc() {
		int inc = 0;

		if (AvatarChangesManager.Instance.tribalMask.Activated()) {
			// The cast requires tribalMask to be a TribalMask whenever it reports Activated.
			inc = ((TribalMask)AvatarChangesManager.Instance.tribalMask).ProbabilityIncreased;
		}
		
		return inc;
	}


	
}
