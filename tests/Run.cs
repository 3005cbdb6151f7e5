using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the player, as a process would be: fresh statics, a data folder that outlives it
/// (so a second Run on the same folder is a restart), the player's own scenes and commands.
/// </summary>
public class Run
{
    static Dictionary<FieldInfo, object> initialStatics;
    public readonly Host Host;
    public readonly string Data;

    public Run(string data = null, string scene = null)
    {
        RestoreStatics();
        Data = data ?? Directory.CreateTempSubdirectory("run").FullName;
        Host = new Host(Data, 1);
        Host.Start(scene);
    }

    /// <summary>The script statics as a new process has them (cached instances, the loaded profile).</summary>
    static void RestoreStatics()
    {
        IEnumerable<FieldInfo> fields = new[] { typeof(Profile).Assembly, typeof(Host).Assembly }.SelectMany(a => a.GetTypes())
            .Where(t => !t.IsGenericTypeDefinition && t.Namespace != "UnityEngine")
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (initialStatics == null) initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
        foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) pair.Key.SetValue(null, pair.Value);
        Prime31.Alerts.Open.Clear();
        FlurryAndroid.Sent.Clear();
        Application.OpenedUrls.Clear();
    }

    public string Do(params string[] commands) { return string.Concat(commands.Select(Host.Run)); }

    public string Show() { return Host.Show(); }

    public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
