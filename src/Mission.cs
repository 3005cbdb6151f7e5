/*
 * Base for all missions. The default isDone only reports whether the mission is already Completed.
 * Subclasses override it to compare run stats with their target and set state to Completed.
 * Display names and icons come from the parent MissionGroup, so each mission must sit under one.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
	public enum Rank
	{
		Newbie,
		Apprentice,
		Student,
		Rookie,
		Master
	}
	
	public enum State
	{
		Opened,
		Completed
	}

	public Rank rank;

	public State state;

	public string Description;

	void Awake()
	{
	}
	
	/// <summary>
	/// Subclasses set state to Completed before returning true; this base version never changes it.
	/// </summary>
	public virtual bool isDone(MissionManager.GameInfo gameInfo)
	{
		return state == State.Completed;
	}

	public string getName()
	{
		// A group named "Runner" with rank Student yields "Runner - Advanced".
		string name =  transform.parent.GetComponent<MissionGroup>().Name;
		name += " - ";
		switch (rank)
		{
		case Rank.Newbie:
				name += "Novice";
			break;
		case Rank.Apprentice:
				name += "Regular";
				break;
		case Rank.Student:
				name += "Advanced";
				break;
		case Rank.Rookie:
				name += "Expert";
				break;
		case Rank.Master:
				name += "Master";
				break;
		}
		return name;
	}

	public string getDescription()
	{
		return Description;
	}

	/// <summary>
	/// The icon is shared by every mission under the same group.
	/// </summary>
	public Material getIcon()
	{
		return transform.parent.GetComponent<MissionGroup>().Icon;
	}
}
