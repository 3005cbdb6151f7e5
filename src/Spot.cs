using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Localização de uma Entity em espaço local para Environment.
/// Spots normais são possíveis posições de Pickups normais.
/// Spots inimigos são possíveis posições de Enemies.
/// </summary>
[Serializable]
public partial class Spot {
	/// <summary>
	/// An offset from the environment's base position; it is added without rotation.
	/// </summary>
	public Vector3 localPosition;
}

/// <summary>
/// Segmento de dados sobre PlatformSpotsHolder no ScriptableObject. 
/// Contém possíveis spots para spawn de Pickups normais,
/// e spots para Pickups difíceis e spots para Enemies.
/// </summary>
public class PlatformSpotsHolder : ScriptableObject {
	public List<Spot> normalSpots;
	public List<Spot> hardSpots;
	public List<Spot> enemiesSpots;
	
	/// <summary>
	/// Instancia as listas utilizadas. Para ser utilizado no menu do Unity.
	/// </summary>
	public PlatformSpotsHolder() { 
		// Creates all three lists so a new asset never holds null lists.
		this.normalSpots = new List<Spot>();
		this.hardSpots = new List<Spot>();
		this.enemiesSpots = new List<Spot>();
	}
}

/// <summary>
/// Segmento de dados sobre TrunkSpotsHolder no ScriptableObject. 
/// Contém possíveis spots para spawn de Pickups normais e spots para Enemies
/// </summary>
public class TrunkSpotsHolder : ScriptableObject {
	public List<Spot> normalSpots;
	public List<Spot> enemiesSpots;
	
	/// <summary>
	/// The lists are not created here, so they stay null unless filled from serialized data.
	/// </summary>
	public TrunkSpotsHolder() { 
	}
}
