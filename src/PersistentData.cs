using UnityEngine;

/// <summary>
/// Eagerly created singleton holding equipment arrays; the private constructor blocks other
/// instances, and both arrays start null.
/// </summary>
public class PersistentData
{
	public Equipment[] allEquipments;
	public Equipment[] checkedEquipments;
	
	private PersistentData ()
	{
	}
	
	private static readonly PersistentData instance = new PersistentData();
	
	public static PersistentData Instance
	{
		get{ return instance;}
	}
}
