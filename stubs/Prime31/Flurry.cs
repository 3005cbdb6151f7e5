// Stand-in for the Flurry analytics plug-in (FlurryAndroid, FlurryBinding for iOS): sessions and
// events with their parameters go to the log and to Sent, nothing leaves the machine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
    /// <summary>Every session mark and event, in order, as written to the log.</summary>
    public static readonly List<string> Sent = new List<string>();

    internal static void Record(string line) { Sent.Add(line); Debug.Log("[Flurry] " + line); }

    public static void onStartSession(string apiKey) { Record("session start"); }
    public static void onEndSession() { Record("session end"); }
    public static void logEvent(string eventName, bool isTimed) { Record("event " + eventName); }
    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        Record("event " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
    public static void endTimedEvent(string eventName) { Record("end " + eventName); }
}

public static class FlurryBinding
{
    public static void logEvent(string eventName, bool isTimed) { FlurryAndroid.logEvent(eventName, isTimed); }
    public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed) { FlurryAndroid.logEvent(eventName, parameters, isTimed); }
    public static void endTimedEvent(string eventName) { FlurryAndroid.endTimedEvent(eventName); }
}
