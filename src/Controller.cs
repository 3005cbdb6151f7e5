using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Controller : MonoBehaviour
{
	protected GameManager.Difficulty difficulty;
	protected float howDifficult;
	protected Character character;
	
	/// <summary>
	/// Draws obstacle values skewed by difficulty.
	/// </summary>
	protected LinkedList<Environment> queue = new LinkedList<Environment>();
	
	protected void UpdateLevel()
	{
		difficulty = GameManager.GetDifficulty (out howDifficult);
	}
	
	/// <summary>
	/// Organiza o número de acordo com a dificuldade (com range)
	/// </summary>
	/// <returns>
	/// The sort.
	/// </returns>
	/// <param name='range'>
	/// Range.
	/// </param>
	protected float Sort (Range range)
	{
		// Maps a weighted 0..1 value into the range, e.g. min 2, max 6, value 0.5 gives 4.
		return Sort (range.max - range.min, range.min);
	}
	/// <summary>
	/// Organiza o número de acordo com a dificuldade (sem range)
	/// </summary>
	/// <returns>
	/// The sort.
	/// </returns>
	/// <param name='a'>
	/// A.
	/// </param>
	/// <param name='b'>
	/// B.
	/// </param>
	protected float Sort (float a, float b)
	{
		return a * Sort () + b;
	}
	/// <summary>
	/// Random the specified range.
	/// </summary>
	/// <param name='range'>
	/// Range.
	/// </param>
	protected float Rand (Range range)
	{
		return Rand (range.max - range.min, range.min);
	}
	/// <summary>
	/// Rands the specified a and b.
	/// </summary>
	/// <param name='a'>
	/// A.
	/// </param>
	/// <param name='b'>
	/// B.
	/// </param>
	protected float Rand (float a, float b)
	{
		return a * UnityEngine.Random.value + b;
	}
	
	/// <summary>
	/// Sort the number specified by difficulty and probability
	/// </summary>
	float Sort ()
	{
		// Rejection sampling: a value is kept with probability from the difficulty curve, up to 50
		// tries, then falls back to Any.
		for (int i = 0; i < 50; i++) {
			float chosenValue = UnityEngine.Random.value;
			
			float random = UnityEngine.Random.value;
			
			float probability = Probability (chosenValue);
			
			if (random < probability)
			{
				return chosenValue;
			}
		}
		
		return Any ();
	}
	
	float Probability (float x)
	{
		float a = howDifficult;
		
		switch (difficulty)
		{
			case GameManager.Difficulty.Easy:
				// Easy favours low values, hard favours high ones, and howDifficult sets the curve
				// exponent; medium is uniform.
				return -Mathf.Pow (x,a) + 1;
			case GameManager.Difficulty.Medium:
				return 1;
			case GameManager.Difficulty.Hard:
				return Mathf.Pow (x,a);
			default:
				return Mathf.Pow (x,a);
		}
	}
	
	float Any ()
	{
		switch (difficulty)
		{
			// Fallback bands per difficulty keep the result inside the expected part of 0..1.
			case GameManager.Difficulty.Easy:
				return UnityEngine.Random.Range (0f,0.30f);
			case GameManager.Difficulty.Medium:
				return UnityEngine.Random.Range (0.4f,0.7f);
			case GameManager.Difficulty.Hard:
				return UnityEngine.Random.Range (0.7f,1f);
			default:
				return UnityEngine.Random.Range (0.7f,1f);
		}
	}
}
