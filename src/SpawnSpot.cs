/*
 * Spot constructors, plus SpawnSpot, which copies a spot's local position and starts unspawned,
 * with no kind, at the world origin.
 */
using UnityEngine;
using System;

public partial class Spot
{
	public Spot( Vector3 localPosition )
	{
		this.localPosition = localPosition;
	}

	public Spot()
	{
	}
}

public class SpawnSpot : Spot
{
	public String kindOf;
	public bool spawned{ get; set; }
	public Vector3 worldPosition;
	
	public SpawnSpot( Spot spot ) : this()
	{
		this.localPosition = spot.localPosition;
	}

	public SpawnSpot()
	{
		this.kindOf = null;
		this.spawned = false;
		this.worldPosition = Vector3.zero;
	}
}
