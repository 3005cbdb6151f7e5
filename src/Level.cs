/*
 * Serializable per-level settings: distance, speed increase, difficulty and its range.
 */
using UnityEngine;
using System;

[Serializable]
public class Level
{
	public float distance;
	public float speedIncrease;
	public GameManager.Difficulty difficulty;
	public Range howDifficult; // depends on Difficulty
}
