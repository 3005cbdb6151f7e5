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
    readonly StringWriter log = new StringWriter();

    public Run(string data = null, string scene = null)
    {
        RestoreStatics();
        Console.SetError(log);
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

    /// <summary>Runs player commands; a script exception (Unity would log it and go on) fails the test.</summary>
    public string Do(params string[] commands)
    {
        string printed = string.Concat(commands.Select(Host.Run));
        Assert.Empty(Engine.Errors);
        return printed;
    }

    public string Show() { return Host.Show(); }

    /// <summary>Unity's log (Debug.Log) since this start.</summary>
    public string Log { get { return log.ToString(); } }

    /// <summary>Plays the ground run as a user would: a long press of the tap button at each
    /// platform's end. Stops once done() holds, the run leaves the game scene or time is up.</summary>
    public bool Play(Func<bool> done, float seconds, bool attack = false)
    {
        for (int frame = 0; frame < seconds * 30 && Application.loadedLevelName == "GameScene"; frame++)
        {
            if (done()) return true;
            Character hero = Character.Instance;
            bool atEdge = PlatformController.Instance.currentPlatform.WorldEnd().x - hero.transform.position.x < 0.8f;
            if (hero.mode == Character.Mode.Running && hero.controller.isGrounded && atEdge) Do("press HUD/TapButton", "wait 0.25", "release HUD/TapButton");
            else if (attack && !NaturesTouch.Instance.Activated && EnemyAhead(7) != null) Do("tap HUD/SpecialButton");
            else Host.Wait(Engine.Step);
        }
        return done();
    }

    /// <summary>A live enemy between 1 and the given distance ahead of the hero, not yet neutralized.</summary>
    public static Enemy EnemyAhead(float distance)
    {
        Vector3 hero = Character.Instance.transform.position;
        return ((Enemy[])UnityEngine.Object.FindObjectsOfType(typeof(Enemy))).FirstOrDefault(e => !e.neutralized
            && e.transform.position.x - hero.x > 1 && e.transform.position.x - hero.x < distance && Math.Abs(e.transform.position.y - hero.y) < 2);
    }

    /// <summary>From the menu's Play to the running hero, through the first-run help.</summary>
    public void StartRun()
    {
        Do("tap Buttons/Play", "wait 1.5");
        if (Profile.MustShowHelp) Do("tap HelpPopup/PlayButton", "tap HelpPopup/PlayButton", "wait 0.1");
        Do("tap CurrentMissions/PlayButton");
    }

    public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
