using UnityEngine;

public class ZeeweComponent : MonoBehaviour 
{
    public string GameID = "com.draladex.skylandrunnerz";

    public string Orientation = "portrait"; //landscape

    public delegate void DelegateCallback();

    private bool _Is_Ready = false;
    public bool IsReady
    {
        get { return _Is_Ready; }
    }

    #region Properties
    /// <summary>
    /// This is static, so the Java class is created once for all instances.
    /// </summary>
    private static AndroidJavaClass ZeeweWrapperStaticClass = null;

    public event DelegateCallback OnPlayAgain;
    #endregion Properties

	void Awake()
	{
		// The static field is set only in Start on Android. Instances awoken before then, or on
		// any other platform, all persist across loads.
		if ( ZeeweWrapperStaticClass == null )
		{
        	DontDestroyOnLoad(gameObject);
		}
	}

    // Use this for initialization
    void Start () 
    {
        // The plugin is set up once, on Android only. Callbacks find this object by its name and
        // the method-name strings, so renaming either breaks them.
        if ((ZeeweWrapperStaticClass == null) && (Application.platform == RuntimePlatform.Android))
        {
            ZeeweWrapperStaticClass = new AndroidJavaClass("com.draladex.UnityZeeweWrapper");
            ZeeweInit(GameID, Orientation, name, "Callback_PlayAgain_ActionFired", "Callback_Ready_ActionFired");
        }
	}
    /// <summary>
    /// Reached by name from the native side, so it is not unused.
    /// </summary>
    private void Callback_PlayAgain_ActionFired()
    {
        if (OnPlayAgain != null)
        {
            OnPlayAgain();
        }
    }

    /// <summary>
    /// Once set, IsReady stays true for this instance.
    /// </summary>
    private void Callback_Ready_ActionFired()
    {
        _Is_Ready = true;
    }

    #region Method
    /// <summary>
    /// Initializes the Zeewe Component
    /// </summary>
    /// <param name="gameID">Game ID</param>
    /// <param name="orientation">landscape/portrait</param>
    /// <param name="callbackGameObjectName">Name of GameObject that have a implementation of the callbacks. Need this in Android</param>
    /// <param name="callbackMethodPlayAgainActionFired">Callback method name.</param>
    private void ZeeweInit(string gameID, string orientation, string callbackGameObjectName, string callbackMethodPlayAgainActionFired, string callbackMethodReadyActionFired)
    {
        if ((ZeeweWrapperStaticClass != null) && (Application.platform == RuntimePlatform.Android))
        {
            ZeeweWrapperStaticClass.CallStatic("ZeeweInit", gameID, orientation, callbackGameObjectName, callbackMethodPlayAgainActionFired, callbackMethodReadyActionFired);
        }
    }

    /// <summary>
    /// Methos to set the new score in the actual game over dialog
    /// </summary>
    /// <param name="score"></param>
    public void GameOverSetScoreInt64(long score)
    {
        // This does nothing outside Android or before Start has created the Java class.
        if ((ZeeweWrapperStaticClass != null) && (Application.platform == RuntimePlatform.Android))
        {
            ZeeweWrapperStaticClass.CallStatic("GameOverSetScoreInt64", score);
        }
    }

    /// <summary>
    /// Drops every handler, including ones added by other objects.
    /// </summary>
    public void ClearPlayAgainSubscription()
    {
        this.OnPlayAgain = null;
    }
    #endregion Method
}
