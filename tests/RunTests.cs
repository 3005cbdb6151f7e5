/*
 * Plays two whole jobs through the player's commands. The first runs from the menu's Play through
 * loading, help, missions, jumps, score, an attack and a lost life, to the results scene. The
 * second completes the first mission, checks the results screen and the saved profile against the
 * run's numbers, then plays again and opens the store.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J7 and J12: a run on the ground and the results.</summary>
public class RunTests
{
    [Fact]
    public void J7_ARunFromPlayShowsTheHelpRunsJumpsScoresLosesLivesAndEndsInTheResults()
    {
        Run run = new Run();
        run.Do("tap Buttons/Play", "wait 0.5");
        // The loading dots light one per half second, and the game scene is up after 1.5 seconds.
        Assert.Contains("Loading/Dot1: <UIButton ACTIVE>", run.Show());
        run.Do("wait 0.5");
        Assert.Contains("Loading/Dot2: <UIButton ACTIVE>", run.Show());
        run.Do("wait 0.5");
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Contains("HelpPopup/terrainHelp: (sprite)", run.Show());
        run.Do("tap HelpPopup/PlayButton");
        Assert.Contains("HelpPopup/flyHelp: (sprite)", run.Show());
        run.Do("tap HelpPopup/PlayButton", "wait 0.1");
        Assert.Contains("CurrentMissions/Mission 3/Name: \"Jumper - Novice\"", run.Show());
        // The mission list keeps the game paused until its Play button is tapped.
        Assert.True(GameManager.isPaused());
        run.Do("tap CurrentMissions/PlayButton", "wait 1");
        Assert.Contains("hero Running, mesh Running", run.Show());

        Transform hero = Character.Instance.transform;
        Assert.True(hero.position.x > -20);
        Assert.Equal(0f, hero.position.y, 1);
        // After a press held for 0.2 seconds the hero must be above 3.
        run.Do("press HUD/TapButton", "wait 0.2", "release HUD/TapButton", "wait 0.1");
        Assert.True(hero.position.y > 3, "jumps");
        run.Do("press HUD/TapButton", "release HUD/TapButton", "wait 0.1");
        Assert.Equal(1, Running.Instance.doubleJumpCounter);

        Assert.True(run.Play(() => GameResult.Score > 0, 20));
        Assert.Contains("HUD/Score: \"" + GameResult.Score + "\"", run.Show());
        // Play jumps at each platform's end until an enemy is less than 6 units ahead, giving up
        // after 60 seconds.
        Assert.True(run.Play(() => Run.EnemyAhead(6) != null, 60));
        Enemy enemy = Run.EnemyAhead(6);
        Assert.Matches(@"\n(Lumberjack|Treeclimber) at \(.*\), alive\n", run.Show());
        Assert.Matches(@"\nCrystal at \(", run.Show());
        run.Do("tap HUD/SpecialButton", "wait 0.4");
        Assert.True(enemy.neutralized);
        Assert.Contains(", neutralized\n", run.Show());
        Assert.Equal(3, LifeManager.Instance.lives);
        // With no attacks, Play runs until a life is lost, which turns the third wood icon off.
        Assert.True(run.Play(() => LifeManager.Instance.lives < 3, 60));
        Assert.Contains("HUD/Wood/Life3: <UIStateToggleBtn state Off>", run.Show());
        Assert.Contains("HUD/Distance: \"" + DistanceManager.Instance.Amount + "\"", run.Show());

        run.Do("wait 10");
        Assert.Equal("ResultsScene", Application.loadedLevelName);
    }

    [Fact]
    public void J12_ResultsPayTheRunTheBestAndTheMissionsSaveThemAndLeadOn()
    {
        Run run = new Run();
        run.StartRun();
        Mission collector = MissionDispatcher.getLastDispatchedMissions()[0];
        // Plays with attacks until the first dispatched mission completes, then waits in steps of
        // 0.03 seconds, up to 300 of them, for the run to end.
        Assert.True(run.Play(() => collector.state == Mission.State.Completed, 60, true));
        for (int frame = 0; frame < 300 && Application.loadedLevelName == "GameScene"; frame++) run.Do("wait 0.03");
        Assert.Equal("ResultsScene", Application.loadedLevelName);
        int distance = GameResult.Distance, crystals = GameResult.Crystals;
        // The expected coins are the crystals plus 150 plus the first mission's 300; 20 crystals,
        // for example, give 470.
        int coins = crystals + 150 + 300;
        string screen = run.Show();
        Assert.Contains("Results/Meters: \"" + distance + "\"", screen);
        Assert.Contains("Results/Crystals: \"" + crystals + "\"", screen);
        Assert.Contains("Results/BestRun: \"" + distance + "\"", screen);
        Assert.Contains("Results/TotalCoins: \"" + coins + "\"", screen);
        Assert.Contains("Results/NewBest: (sprite)", screen);
        Assert.Contains("Results/Checkbox1: [x]", screen);
        Assert.Contains("Results/MissionCoins1: \"+300\"", screen);
        Assert.Contains("Results/Checkbox2: [ ]", screen);
        // The profile file is stored encrypted, so it is decrypted before checking that it holds
        // the coins and best distance shown on screen.
        string saved = Profile.Decrypt(System.IO.File.ReadAllText(System.IO.Path.Combine(run.Data, "game_data.xml")));
        Assert.Contains("<totalCoins>" + coins + "</totalCoins>", saved);
        Assert.Contains("<bestRun>" + distance + "</bestRun>", saved);

        run.Do("tap Buttons/Twitter");
        Assert.Contains("Twitter/MessageEditText: [You ran " + distance + " and get " + crystals + " crystal!]", run.Show());
        run.Do("tap Buttons/PlayAgain", "wait 1.1");
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.DoesNotContain("HelpPopup", run.Show());
        // After ten idle seconds the second run ends, and the total coins on screen must match the
        // profile.
        run.Do("tap CurrentMissions/PlayButton", "wait 10");
        Assert.DoesNotContain("Results/NewBest: (sprite)", run.Show());
        Assert.Contains("Results/TotalCoins: \"" + Profile.TotalCoins + "\"", run.Show());
        run.Do("tap Buttons/Store");
        Assert.Equal("EquipScene", Application.loadedLevelName);
    }
}
