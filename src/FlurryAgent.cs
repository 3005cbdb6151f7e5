/*
 * Routes analytics events from static calls to native Flurry bindings, choosing Android or iPhone
 * at runtime. Static calls look up the scene's FlurryAgent through a cached Instance and log
 * "Analytics not created" when it is missing; otherwise a private method switches on
 * Application.platform. The Android session opens in Awake, earlier than a Start-based session
 * would, so events sent from other objects' Start already fall inside it. FlurryPersistentEvents
 * sends its runs-per-session report through this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAgent : MonoBehaviour
{
    #region public variables
	public string iphoneKey;
	public string androidKey;
    #endregion /* public variables */

    #region private variables
    	private static FlurryAgent _instance;
    #endregion /* private variables */

	/// <summary>
	/// Found with FindObjectOfType on first use and cached; cleared on quit so a later call
	/// searches the scene again.
	/// </summary>
	static FlurryAgent Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (FlurryAgent) FindObjectOfType(typeof(FlurryAgent));
			}
			return _instance;
		}
		
	}
	
	void Awake () 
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
		
		Debug.Log("Oia eu aqui");
		if(Instance == null)
		{
			Debug.Log("Analytics not created");
		}
		else 
		{
			Instance._logEvent(name, isTimed);
		}
	}
	
	/// <summary>
	/// isTimed defaults to false, so callers can omit it for plain parameter events.
	/// </summary>
	public static void logEvent(string name, Dictionary<string, string> parameters, bool isTimed = false)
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
	/// Any platform other than Android or iPhone matches neither branch, so the event is silently
	/// dropped.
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
