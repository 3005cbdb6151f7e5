using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Explore
{
    readonly ITestOutputHelper output;
    public Explore(ITestOutputHelper output) { this.output = output; }
    void Log(Run run) { output.WriteLine(run.Show().Split('\n').Where(l => l.StartsWith("platform") || l.StartsWith("hero") || l.Contains("Score") || l.Contains("Mission")).Aggregate((a, b) => a + " | " + b) + " cam=" + Camera.main.transform.position + " trunk=" + (TrunkController.Instance.trunk != null ? TrunkController.Instance.trunk.transform.position.ToString() : "-") + " fp=" + Character.Instance.flightPoints + " minFly=" + Flying.Instance.minFly + " ess=" + AvatarChangesManager.NaturesEssenceEnabled()); }
    [Fact]
    public void Far()
    {
        Run run = new Run();
        run.StartRun();
        run.Do("wait 1");
        Object.Instantiate(PickupController.Instance.blessedStonePrefab, Character.Instance.transform.position + new Vector3(3, 1, 0), Quaternion.identity);
        for (int i = 0; i < 40; i++) { run.Do("wait 0.25"); if (i % 3 == 0) run.Do("tap HUD/TapButton"); Log(run); }
        output.WriteLine(Application.loadedLevelName + " errors " + Engine.Errors.Count + " " + string.Join("\n", Engine.Errors.Take(3)));
    }
}
