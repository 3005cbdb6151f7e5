using System;
using UnityEngine;

/// <summary>
/// Equipment that adds time to the nature's essence power-up, per level.
/// </summary>
public class TribalMask : EquipInGame 
{
	[Serializable]
	public class TribalMaskLevel
	{
		public int probabilityIncreased; // Aumento da probabilidade de cair outrora que o padrao definido pro natures essence
		public float timeIncreased; // Aumento do possivel maximo tempo que o jogador pode cair
	}
	
	/// <summary>
	/// Both properties index levels by level, so levels needs an entry for each level used.
	/// </summary>
	public int ProbabilityIncreased {
		get	{
			return levels[level].probabilityIncreased;
		}
	}
	
	public float TimeIncreased {
		get	{
			return levels[level].timeIncreased;
		}
	}
	
	public GameObject hudIcon;
	public TribalMaskLevel[] levels;
	
	NaturesEssence naturesEssence;
	
	void OnEnable () {
		if(!naturesEssence)
			naturesEssence = (NaturesEssence)AvatarChangesManager.Instance.naturesEssence;
		// Added on every enable and subtracted on disable, so the time is extended once.
		naturesEssence.time += TimeIncreased;
		
		hudIcon.active = true;
	}
	
	void OnDisable () {
		naturesEssence.time -= TimeIncreased;
	}
}
