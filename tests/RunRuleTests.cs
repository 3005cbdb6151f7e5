/*
 * Checks the single rules a ground run rests on against a live game: jumps and double jumps, the
 * special attack, spot holders looked up by name, platform placement, levels by distance, distance
 * and score updates, and death. It also checks the weighted Distribution and the pooled Manager.
 * Most tests begin with Running(), which gives a fresh first launch already walked through the
 * menu and help into a running hero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules a run rests on.</summary>
public class RunRuleTests
{
    static Run Running()
    {
        Run run = new Run();
        run.StartRun();
        return run;
    }

    [Fact]
    public void RunningJumpsDoubleJumpsOnceInTheAirAndLandsBackOnTheGround()
    {
        Run run = Running();
        Transform hero = Character.Instance.transform;
        run.Do("tap HUD/TapButton", "wait 0.2");
        Assert.True(hero.position.y > 1);
        run.Do("tap HUD/TapButton", "wait 0.1", "tap HUD/TapButton", "wait 0.1");
        // Two more taps in the air leave the counter at 1, so only one double jump counts while
        // airborne.
        Assert.Equal(1, global::Running.Instance.doubleJumpCounter);
        run.Do("wait 1.5");
        Assert.True(Character.Instance.controller.isGrounded);
        Assert.Equal(0f, hero.position.y, 1);
        run.Do("tap HUD/TapButton", "wait 0.1", "tap HUD/TapButton", "wait 0.1");
        // Landing does not reset the counter, so the next airborne double jump takes it to 2.
        Assert.Equal(2, global::Running.Instance.doubleJumpCounter);
    }

    [Fact]
    public void AnAttackThatAppearsOverAnEnemyNeutralizesItWithoutAScriptError()
    {
        Run run = Running();
        // EnemyAhead only accepts enemies more than 1 and less than 1.3 ahead, so the attack
        // tapped a step later appears right over it.
        Assert.True(run.Play(() => Run.EnemyAhead(1.3f) != null, 60));
        Enemy enemy = Run.EnemyAhead(1.3f);
        run.Do("wait 0.1", "tap HUD/SpecialButton", "wait 0.1");
        Assert.True(enemy.neutralized);
    }

    [Fact]
    public void SpotsHoldersAreFoundByTheNameBeforeCloneAndATrunkWithoutOneSpawnsNothing()
    {
        Run run = Running();
        Platform platform = PlatformController.Instance.prefabs[0];
        // The holder is registered under the prefab's new name before cloning, so the clone must
        // find it by that name and log no not-found line.
        Resources.Register("PlatformSpotsHolders/PlatformLane", Resources.Load("PlatformSpotsHolders/" + platform.name));
        platform.name = "PlatformLane";
        Object.Instantiate(platform);
        Trunk trunk = TrunkController.Instance.prefabs[0];
        Resources.Register("TrunkSpotsHolders/TrunkLine", Resources.Load("TrunkSpotsHolders/" + trunk.name));
        trunk.name = "TrunkLine";
        Object.Instantiate(trunk);
        Trunk lost = (Trunk)Object.Instantiate(trunk);
        // Renaming only the clone leaves it with no registered holder, so the not-found message
        // must be logged.
        lost.name = "TrunkLost";
        run.Do("wait 0.1");
        Assert.DoesNotContain("para PlatformLane", run.Log);
        Assert.DoesNotContain("para TrunkLine", run.Log);
        Assert.Contains("TrunkSpotsHolder para TrunkLost nao encontrado", run.Log);
        lost.Reset(Vector3.zero, Quaternion.identity);
    }

    [Fact]
    public void NextPlatformsLieAheadWithinTheHeightLimits()
    {
        Run run = Running();
        List<Platform> seen = new List<Platform>();
        run.Play(() =>
        {
            Platform next = PlatformController.Instance.nextPlatform;
            // A platform is recorded only when its begin point differs from the last one recorded,
            // so the same next platform seen over many frames counts once.
            if (next != null && (seen.Count == 0 || seen.Last().WorldBegin() != next.WorldBegin())) seen.Add(next);
            return seen.Count >= 6;
        }, 60, true);
        Assert.True(seen.Count >= 6);
        Range limit = PlatformController.Instance.limit;
        Vector3 end = PlatformController.Instance.initialPlatform.WorldEnd();
        foreach (Vector3[] span in seen.Select(p => new[] { p.WorldBegin(), p.WorldEnd() }).ToList())
        {
            // Each platform, starting from the one after the initial platform, must begin 0 to 25
            // units past the end of the one before, and its end must lie within the height limits.
            Assert.InRange(span[0].x - end.x, 0f, 25f);
            Assert.InRange(span[1].y, limit.min, limit.max);
            end = span[1];
        }
    }

    [Fact]
    public void LevelFollowsTheDistanceRaisesTheSpeedAndSetsTheDifficulty()
    {
        Run run = Running();
        float howDifficult;
        Transform hero = Character.Instance.transform;
        Vector3 at = hero.position;
        // At x = 150 the difficulty reads Easy with a measure of 2; the hero is then put back
        // where it was.
        hero.position = new Vector3(150, 0.5f, 0);
        Assert.Equal(GameManager.Difficulty.Easy, GameManager.GetDifficulty(out howDifficult));
        Assert.Equal(2f, howDifficult, 3);
        hero.position = at;
        float speed = global::Running.Instance.speed.x;
        // Setting the last position 400 behind the hero makes the distance jump on the next
        // update, which must switch to medium and multiply the speed once by its increase.
        DistanceManager.Instance.LastPosition = hero.position.x - 400;
        run.Do("wait 0.5");
        Assert.Same(GameManager.Instance.medium, GameManager.Instance.currentLevel);
        Assert.Equal(speed * GameManager.Instance.medium.speedIncrease, global::Running.Instance.speed.x, 3);
        // At 700 behind, the expected speed compounds the increases of medium and hard, with up to
        // 0.5 of extra speed allowed.
        DistanceManager.Instance.LastPosition = hero.position.x - 700;
        run.Do("wait 0.5");
        Assert.Same(GameManager.Instance.hard, GameManager.Instance.currentLevel);
        // Hard also accelerates the run a little on each step.
        float hardSpeed = speed * GameManager.Instance.medium.speedIncrease * GameManager.Instance.hard.speedIncrease;
        Assert.InRange(global::Running.Instance.speed.x, hardSpeed, hardSpeed + 0.5f);
    }

    [Fact]
    public void DistanceIgnoresGoingBackAndScoreUpdatesOnlyOnChange()
    {
        Run run = Running();
        run.Do("wait 1");
        int distance = DistanceManager.Instance.Amount;
        // Moving the hero 10 back must not lower the distance, which stays flat while that ground
        // is run again and then grows by 1 to 12.
        Character.Instance.transform.position -= new Vector3(10, 0, 0);
        run.Do("wait 0.4");
        Assert.Equal(distance, DistanceManager.Instance.Amount);
        run.Do("wait 1.2");
        Assert.InRange(DistanceManager.Instance.Amount, distance + 1, distance + 12);

        List<int> updates = new List<int>();
        GameManager.OnScoreUpdated += updates.Add;
        // Score(0) must raise no event and Score(5) must raise exactly one, carrying 5.
        GameManager.Score(0);
        GameManager.Score(5);
        GameManager.OnScoreUpdated -= updates.Add;
        Assert.Equal(new[] { 5 }, updates);
    }

    [Fact]
    public void LosingEveryLifeOrFallingKillsTheHeroAndEndsInTheResults()
    {
        Run run = Running();
        LifeManager.Instance.DecreaseLife();
        LifeManager.Instance.DecreaseLife();
        Assert.Equal(Character.Mode.Running, Character.Instance.mode);
        LifeManager.Instance.DecreaseLife();
        Assert.Equal(Character.Mode.Dead, Character.Instance.mode);
        Assert.Equal("Ragdoll", Character.Instance.meshs.ragdoll.active ? "Ragdoll" : "");
        run.Do("wait 3.5");
        Assert.Equal("GameScene", Application.loadedLevelName);
        run.Do("wait 0.3");
        Assert.Equal("ResultsScene", Application.loadedLevelName);

        run.Do("tap Buttons/PlayAgain", "wait 1.1", "tap CurrentMissions/PlayButton");
        // Dropping the hero 11 below the lowest height limit counts as a fall, which must kill it
        // within 0.3 seconds.
        Character.Instance.transform.position = new Vector3(0, PlatformController.Instance.limit.min - 11, 0);
        run.Do("wait 0.3");
        Assert.Equal(Character.Mode.Dead, Character.Instance.mode);
        run.Do("wait 1");
        Assert.Equal("ResultsScene", Application.loadedLevelName);
    }

    [Fact]
    public void DistributionDrawsByWeightAndUpdatesByForm()
    {
        // With weights of 100 and 0, every draw must return a.
        Distribution d = new Distribution(new Dictionary<string, int> { { "a", 100 }, { "b", 0 } });
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal("a", d.Sort()));
        // The form sets the rule: -30 subtracts, +30 adds, -50 on 30 clamps to 0, =5 sets the
        // value, and an unknown form such as x leaves it unchanged.
        d.Update("a", "-30");
        d.Update("b", "+30");
        Assert.Equal(70, d.Value("a"));
        Assert.Equal(30, d.Value("b"));
        d.Update("b", "-50");
        Assert.Equal(0, d.Value("b"));
        d.Update("a", "=5");
        Assert.Equal(5, d.Value("a"));
        d.Update("a", "x");
        Assert.Equal(5, d.Value("a"));
        // A table whose weights sum to 0 draws null.
        Assert.Null(new Distribution(new Dictionary<string, int> { { "a", 0 } }).Sort());
    }

    [Fact]
    public void ManagerHandsItsItemsOutInARingStartingAtTheSecond()
    {
        Running();
        // The pool holds three inactive pickups. Next starts at the second item and wraps, so four
        // calls give items 1, 2, 0 and 1, and the item it returns is activated and moved to the
        // given position.
        Manager<Pickup> manager = new Manager<Pickup>(PickupController.Instance.energyPrefab, 3, null);
        Assert.All(Enumerable.Range(0, 3), i => Assert.False(manager.GetItem(i).gameObject.active));
        Pickup[] order = Enumerable.Range(0, 4).Select(i => manager.Next(new Vector3(i, 0, 0))).ToArray();
        Assert.Equal(new[] { manager.GetItem(1), manager.GetItem(2), manager.GetItem(0), manager.GetItem(1) }, order);
        Assert.True(order[3].gameObject.active);
        Assert.Equal(new Vector3(3, 0, 0), order[3].transform.position);
    }
}
