/*
 * Forwards analytics events from static calls to native Flurry bindings, picking the Android or
 * iPhone one at runtime. Each static method first resolves the scene's Analytics object through
 * Instance; if there is none it only logs "Analytics not created", and otherwise it calls a
 * private method that switches on Application.platform. The Android session is opened in Start and
 * closed on quit, so events sent on Android before Start has run fall outside a session.
 */
using UnityEngine;
using System.Collections.Generic;

public class Analytics : MonoBehaviour 
{
#region private variables
    private static Analytics _instance;
#endregion /* private variables */
	
#region public variables
	public string iphoneKey;
	public string androidKey;
#endregion /* public variables */

	/// <summary>
	/// Searches the scene once and caches the result; OnApplicationQuit clears the cache, so a
	/// later call searches again.
	/// </summary>
	static Analytics Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (Analytics) FindObjectOfType(typeof(Analytics));
			}
			return _instance;
		}
		
	}
	
	/// <summary>
	/// Only Android gets an explicit session start here; on other platforms Start does nothing.
	/// </summary>
	void Start () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			FlurryAndroid.onStartSession(androidKey);
		}
	}
	
	void OnApplicationQuit()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			FlurryAndroid.onEndSession();
		}
		
		_instance = null;
	}
	
	public static void logEvent(string name, bool isTimed)
	{
		if(Instance == null)
		{
			Debug.Log("Analytics not created");
		}
		else 
		{
			Instance._logEvent(name, isTimed);
		}
	}
	
	public static void logEvent(string name, Dictionary<string, string> parameters, bool isTimed)
	{
		if(Instance == null)
		{
			Debug.Log("Analytics not created");
		}
		else 
		{
			Instance._logEvent(name, parameters, isTimed);
		}
	}
	
	public static void endTimedEvent(string name)
	{
		if(Instance == null)
		{
			Debug.Log("Analytics not created");
		}
		else 
		{
			Instance._endTimedEvent(name);
		}
	}
	
	/// <summary>
	/// Platforms other than Android and iPhone, such as the editor, fall through both branches and
	/// the event is dropped without a message.
	/// </summary>
	private void _logEvent(string name, bool isTimed)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			FlurryAndroid.logEvent(name, isTimed);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			FlurryBinding.logEvent(name, isTimed);
		}
	}
	
	private void _logEvent(string name, Dictionary<string, string> parameters, bool isTimed)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			FlurryAndroid.logEvent(name, parameters, isTimed);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			FlurryBinding.logEventWithParameters(name, parameters, isTimed);
		}
	}
	
	private void _endTimedEvent(string name)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			FlurryAndroid.endTimedEvent(name);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			FlurryBinding.endTimedEvent(name);
		}
	}
}
