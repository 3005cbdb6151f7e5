/*
 * Serializable min/max pair of floats with no ordering check.
 */
using UnityEngine;
using System;

[Serializable]
public class Range
{
	public float min;
	public float max;

	public Range()
	{
	}

	public Range( float min, float max )
	{
		this.min = min;
		this.max = max;
	}
}
