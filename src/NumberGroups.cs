using System.Collections.Generic;

/// <summary>
/// Maps a number to the key of the first entry, in enumeration order, whose bound is at or above
/// it; null when none is.
/// </summary>
public static class NumberGroups
{
	public static string Get(Dictionary<string, float> sets, float number)
	{
		foreach(KeyValuePair<string, float> pair in sets) 
		{
			if (pair.Value >= number)
			{
				return pair.Key;
			}
		}
		
		return null;
	}
}
