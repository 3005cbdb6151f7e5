/*
 * Counts game runs and reports them as one bucketed Flurry event per session. Other code calls
 * AddRun for each run; the count is sent and reset either when the app resumes after more than
 * five minutes paused or on quit if it is above zero. The count is turned into a range label by
 * NumberGroups before FlurryAgent.logEvent sends it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class FlurryPersistentEvents : MonoBehaviour 
{
    private static FlurryPersistentEvents instance;

    public int runsPerSession;
    DateTime timeInitPause;
    /// <summary>
    /// Five minutes: a pause longer than this ends the session.
    /// </summary>
    TimeSpan timeToNewSession = new TimeSpan(0, 5, 0);

    public static FlurryPersistentEvents Instance
    {
        get
        {
            // Uses Unity's object truth test, so a destroyed instance also triggers a new search.
            if (!instance)
                instance = (FlurryPersistentEvents)
                FindObjectOfType(typeof(FlurryPersistentEvents));

            return instance;
        }
    }

    void Awake()
    {
        timeInitPause = DateTime.Now;

        NewGameSession();
    }

    public void NewGameSession()
    {
        Instance.runsPerSession = 0;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            timeInitPause = DateTime.Now;
        }
        else
        {
            // On resume the pause length decides the session; unlike the quit path, this sends
            // even when the count is zero.
            TimeSpan timePaused = DateTime.Now - timeInitPause;

            if (timePaused > timeToNewSession)
            {
                SendRunsPerSession();
            }
        }
    }

    void OnApplicationQuit()
    {
        if (runsPerSession > 0)
        {
            SendRunsPerSession();
        }
    }    

    void SendRunsPerSession()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        parameters.Add("Runs",GetRunsPerSession());

        FlurryAgent.logEvent("Runs per session", parameters, false);

		// Resetting after sending keeps the next session's count from including runs already
		// reported.
		NewGameSession();
    }

    public static void AddRun()
    {
        Instance.runsPerSession++;
    }

    string GetRunsPerSession()
    {
        // Upper bounds are listed in rising order so that, walking entries in the order they were
        // added, the first bound at or above the count picks the label: 3 runs passes 2 and stops
        // at 4, giving "(2 - 4)", and anything above 12 lands in the last entry.
        Dictionary<string, float> sets = new Dictionary<string, float>(){
            {"(0 to 2)", 2},
            {"(2 - 4)", 4},
            {"(4 - 6)", 6},
            {"(6 - 8)", 8},
            {"(8 - 10", 10},
            {"(10 - 12", 12},
            {"(More than 12)", float.MaxValue}
        };


        return NumberGroups.Get(sets, runsPerSession);
    }
}
