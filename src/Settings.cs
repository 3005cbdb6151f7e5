/*
 * Serves named settings to static callers. It reads a public property or field of the same name on
 * the scene's Settings component through reflection, and typed wrappers cast the result.
 */
using UnityEngine;
// Use the code namespace provided with the project
using Ini;
using System.Reflection;

public class Settings : MonoBehaviour {
	
	const string CHARACTER = "Character";
	/// <summary>
	/// Holds the name of the field below, for use as a key.
	/// </summary>
	public static string LIMITE_MAXIMO = "characterLimiteMaximo";
	
	private static Settings _instance;
	
	private static Settings Instance
	{
		get
		{
			if (_instance == null)
				_instance = (Settings)FindObjectOfType(typeof(Settings));
			return _instance;
		}
	}
	
	public bool useFile;

	public float characterLimiteMaximo;
	public static object GetPropertyValue (string section, string key)
	{
		if (Instance.useFile)
			return FloatValue (section, key);
		
		// A property wins over a field of the same name, and section is not used on this path.
		System.Type type = Instance.GetType();
		PropertyInfo property = type.GetProperty(key);
		if (property != null)
			return property.GetValue(Instance, null);
		
		return type.GetField(key).GetValue(Instance);
	}
	
	public static float FloatValue (string section, string key){
		return (float)GetPropertyValue(section, key);
	}
	
	public static int IntValue (string section, string key){
		// Unboxing needs the exact type, so reading a float member through IntValue throws
		// InvalidCastException.
		return (int)GetPropertyValue(section, key);
	}
	
	public static string StringValue (string section, string key){
		return (string)GetPropertyValue(section, key);
	}
	
	public static bool BoolValue (string section, string key){
		return (bool)GetPropertyValue(section, key);
	}
	
    void Awake()
    {
    }
}
