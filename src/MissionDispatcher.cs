using UnityEngine;
using System.Collections.Generic;

public class MissionDispatcher : MonoBehaviour {
	
	private static MissionDispatcher _instance;
	
	public int dispatchCount;
	
	public List<Mission> missions;
	
	public List<Mission> missionsDispatched;
	
	
	public static MissionDispatcher Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (MissionDispatcher) FindObjectOfType(typeof(MissionDispatcher));
			}
			return _instance;
		}
		
	}
	
	void Awake() {
        int missionWarmUp = Profile.BestRun;
	}

	/// <summary>
	/// Returns an empty list, never null, when no dispatcher is in the scene.
	/// </summary>
	public static List<Mission> dispatchMissions() {
		if (Instance == null) {
			Debug.Log("Analytics not created");
			return new List<Mission>();
		} else {
			return Instance._dispatchMissions();
		}
	}
	
	public static List<Mission> getLastDispatchedMissions() {
		if (Instance == null) {
			Debug.Log("Analytics not created");
			return new List<Mission>();
		} else {
			return Instance._getLastDispatchedMissions();
		}
	}
	
	public static List<Mission> getAllMissions() {
		if (Instance == null) {
			Debug.Log("Analytics not created");
			return new List<Mission>();
		} else {
			return Instance._getAllMissions();
		}
	}

	/// <summary>
	/// Returns the live list, so callers that change it change the dispatcher's missions.
	/// </summary>
	List<Mission> _getAllMissions() {
		return this.missions;
	}
	
	/// <summary>
	/// Takes open missions in list order up to dispatchCount, so fewer come back when few
	/// remain. The count check follows the add, so a dispatchCount of zero or less still stops
	/// after the first mission.
	/// </summary>
	List<Mission> _dispatchMissions ()
	{
		List<Mission> result = new List<Mission>();
		
		foreach (Mission mission in missions) {
			if (mission.state == Mission.State.Opened)
                {
                    result.Add(mission);
			}
			
			if (result.Count >= dispatchCount) {
				break;
			}
		}
		
		// Kept so getLastDispatchedMissions returns this same list until the next dispatch.
		missionsDispatched = result;
		
		return result;
	}
	
	List<Mission> _getLastDispatchedMissions() {
		return this.missionsDispatched;		
	}
}
