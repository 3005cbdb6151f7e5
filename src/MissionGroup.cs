using UnityEngine;

/// <summary>
/// Holds a display name and icon material for a group of missions.
/// </summary>
public class MissionGroup : MonoBehaviour {

	public string Name;
	public Material Icon;
}
