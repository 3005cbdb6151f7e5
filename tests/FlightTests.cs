/*
 * Plays whole runs for flight, power-ups and consumables, pause and continue, and mission
 * completion, checking the text that Show gives for the screen and the game singletons. Running
 * starts a run, from a data folder when one is given, and lets it play 0.5 s; Ahead places a scene
 * prefab in the hero's path. Tests that stock items or equipment set them on the inventory lists,
 * then quit and open a new Run on the same data folder before starting, and one test reopens that
 * folder again to check what was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J8 to J11: flight, power-ups and items, pause and continue, missions in a run.</summary>
public class FlightTests
{
    static Run Running(string data = null)
    {
        Run run = new Run(data);
        run.StartRun();
        run.Do("wait 0.5");
        return run;
    }

    /// <summary>The scene's own pickup prefab, placed just ahead of the hero for it to run into.</summary>
    static void Ahead(Object prefab, float x = 2, float y = 1)
    {
        // The offset is taken from the hero's current position, 2 ahead and 1 up by default, so
        // the hero runs into it as it moves toward +x.
        Object.Instantiate(prefab, Character.Instance.transform.position + new Vector3(x, y, 0), Quaternion.identity);
    }

    [Fact]
    public void J8_ABlessedStoneTurnsTheHeroIntoTheEagleThatFlapsScoresAndSinksBackToRunning()
    {
        Run run = Running();
        Ahead(PickupController.Instance.blessedStonePrefab);
        run.Do("wait 0.2");
        // 0.2 s after touching the stone the hero is mid-transform, and 2 s more reach flight with
        // the flying mesh shown.
        Assert.Equal(Character.Mode.Transforming, Character.Instance.mode);
        run.Do("wait 2");
        Assert.Equal(Character.Mode.Flying, Character.Instance.mode);
        Assert.Contains("hero Flying, mesh Flying", run.Show());

        Transform hero = Character.Instance.transform;
        float before = hero.position.y;
        // Three quick flaps must raise the hero above its height before them.
        run.Do("tap HUD/TapButton", "tap HUD/TapButton", "tap HUD/TapButton");
        Assert.True(hero.position.y > before, "flaps up");
        run.Do("wait 0.5");
        Assert.True(TrunkController.Instance.trunk.transform.position.x > hero.position.x, "trunks come ahead");
        Ahead(PickupController.Instance.energyPrefab, 1.5f, 0.5f);
        Ahead(PickupController.Instance.energyBonusPrefab, 3, 1.5f);
        run.Do("wait 0.2");
        // An energy and an energy bonus caught in flight are expected to bring the flight points
        // to 4.
        Assert.Equal(4, Character.Instance.flightPoints);
        run.Do("tap HUD/SpecialButton");
        Assert.True(Character.Instance.meshs.flying.animation.IsPlaying("attack"));

        // Within 4 s the flight ends and the hero runs with natures essence on, which must be off
        // again 2.2 s later.
        run.Do("wait 4");
        Assert.Equal(Character.Mode.Running, Character.Instance.mode);
        Assert.Contains("hero Running, mesh Running", run.Show());
        Assert.True(AvatarChangesManager.NaturesEssenceEnabled());
        run.Do("wait 2.2");
        Assert.False(AvatarChangesManager.NaturesEssenceEnabled());
    }

    [Fact]
    public void J9_PowerUpKillsTouchedEnemiesBoughtItemsShowAndWorkAndTheGloveLengthensTheTouch()
    {
        Run run = new Run();
        // One extra life, two Boost1 and Glove II bought and equipped; quitting and reopening on
        // the same data folder comes before the start, where the touch level must be 2.
        InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.ExtraLife).count = 1;
        InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.Boost1).count = 2;
        InventoryDispatcher.getEquipmentList().First(e => e.name == "Glove II").bought = true;
        InventoryDispatcher.getEquipmentList().First(e => e.name == "Glove II").equipped = true;
        run.Do("quit");
        run = new Run(run.Data);
        run.StartRun();
        Assert.Equal(2, NaturesTouch.Instance.level);
        run.Do("wait 1");
        string screen = run.Show();
        Assert.Contains("ConsumableItems/ExtraLife/Count: \"1\"", screen);
        Assert.Contains("ConsumableItems/Boost1/Count: \"2\"", screen);
        Assert.DoesNotContain("Boost2", screen);

        // Using the extra life raises lives from 3 to 4, lights the fourth life toggle and leaves
        // the stock at 0.
        run.Do("tap ConsumableItems/ExtraLife/Button");
        Assert.Equal(4, LifeManager.Instance.lives);
        Assert.Contains("HUD/Wood/Life4: <UIStateToggleBtn state On>", run.Show());
        Assert.Equal(0, InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.ExtraLife).count);

        Ahead(PickupController.Instance.powerUpPrefab);
        run.Do("wait 0.2");
        Assert.True(AvatarChangesManager.NaturesEssenceEnabled());
        // After the power-up, a floor enemy 3 ahead must be neutralized by natures essence within
        // 0.3 s without costing a life.
        Ahead(EnemyController.Instance.floorEnemy, 3, 0);
        Enemy enemy = Run.EnemyAhead(4);
        run.Do("wait 0.3");
        Assert.True(enemy.neutralized && enemy.byNaturesEssence);
        Assert.Equal(4, LifeManager.Instance.lives);

        Platform next = PlatformController.Instance.nextPlatform;
        // Boost1 switches the hero to the comet starting boost; Play waits up to 3 s for the next
        // platform to change while still boosting, and a live pickup must lie between the new next
        // platform's begin and end.
        run.Do("tap ConsumableItems/Boost1/Button");
        Assert.Equal(Character.Mode.StartingBoost, Character.Instance.mode);
        Assert.Contains("mesh Comet", run.Show());
        float start = Character.Instance.transform.position.x;
        run.Do("wait 1");
        Assert.True(Character.Instance.transform.position.y > 5, "flies up");
        Assert.True(run.Play(() => PlatformController.Instance.nextPlatform != next, 3));
        Assert.Equal(Character.Mode.StartingBoost, Character.Instance.mode);
        next = PlatformController.Instance.nextPlatform;
        Assert.Contains(Object.FindObjectsOfType(typeof(Pickup)).Cast<Component>(), p => p.gameObject.active
            && p.transform.position.x > next.WorldBegin().x && p.transform.position.x < next.WorldEnd().x);
        // Up to 20 s are allowed for landing, which must be more than 100 units past where the
        // boost began, and the hero must be grounded 0.5 s later.
        Assert.True(run.Play(() => Character.Instance.mode == Character.Mode.Running, 20));
        Assert.True(Character.Instance.transform.position.x - start > 100, "lands ahead");
        run.Do("wait 0.5");
        Assert.True(Character.Instance.controller.isGrounded);
    }

    [Fact]
    public void J10_PauseFreezesTheRunHelpAndBackResumeAndAFairyContinuesAfterTheLastLife()
    {
        Run run = new Run();
        ConsumableItemData fairy = InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.Fairy);
        fairy.count = 1;
        run.StartRun();
        // Pausing shows the pause popup and a banner ad, and the hero must not move during 1 s of
        // play.
        run.Do("wait 0.5", "tap HUD/PauseButton");
        Assert.Contains("PausePopup/ResumeButton", run.Show());
        Assert.Contains("ad: banner", run.Show());
        Vector3 at = Character.Instance.transform.position;
        run.Do("wait 1");
        Assert.Equal(at, Character.Instance.transform.position);
        // Help replaces the pause popup, and Back brings it back.
        run.Do("tap PausePopup/HelpButton");
        Assert.Contains("HelpPopup/terrainHelp: (sprite)", run.Show());
        Assert.DoesNotContain("PausePopup/ResumeButton", run.Show());
        run.Do("tap HelpPopup/BackButton");
        Assert.Contains("PausePopup/ResumeButton", run.Show());
        run.Do("tap PausePopup/ResumeButton", "wait 0.5");
        Assert.DoesNotContain("PausePopup", run.Show());
        Assert.Contains("HUD/PauseButton: <UIButton PauseButton>", run.Show());
        Assert.DoesNotContain("ad: banner", run.Show());
        Assert.True(Character.Instance.transform.position.x > at.x);

        // After the pause and resume commands the game must still be paused with its popup up, so
        // only the resume button ends the pause here.
        run.Do("pause", "resume");
        Assert.True(GameManager.isPaused());
        Assert.Contains("PausePopup/ResumeButton", run.Show());
        run.Do("tap PausePopup/ResumeButton");

        // Losing all 3 lives with a fairy in stock opens the continue popup, pauses the game and
        // disables the pause button; Yes must restore 3 lives, a time scale of 1 and running mode,
        // and spend the fairy.
        for (int i = 0; i < 3; i++) LifeManager.Instance.DecreaseLife();
        run.Do("wait 4");
        Assert.Contains("ContinuePopup/YesButton", run.Show());
        Assert.True(GameManager.isPaused());
        Assert.Contains("HUD/PauseButton: <UIButton PauseButton disabled>", run.Show());
        run.Do("tap ContinuePopup/YesButton", "wait 3");
        Assert.Contains("HUD/PauseButton: <UIButton PauseButton>", run.Show());
        Assert.Equal(Character.Mode.Running, Character.Instance.mode);
        Assert.Equal(3, LifeManager.Instance.lives);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, fairy.count);
        // The saved file is decrypted and stripped of spaces and line breaks so the five
        // consumable counts can be matched as all zero.
        Assert.Contains("<consumableItemsCount><int>0</int><int>0</int><int>0</int><int>0</int><int>0</int></consumableItemsCount>",
            Profile.Decrypt(System.IO.File.ReadAllText(System.IO.Path.Combine(run.Data, "game_data.xml"))).Replace("\n", "").Replace(" ", "").Replace("\r", ""));

        // With no fairy left, losing 3 more lives must end in the results scene.
        for (int i = 0; i < 3; i++) LifeManager.Instance.DecreaseLife();
        run.Do("wait 4");
        Assert.Equal("ResultsScene", Application.loadedLevelName);
    }

    [Fact]
    public void J10_NoInTheContinuePopupGoesToTheResults()
    {
        Run run = new Run();
        InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.Fairy).count = 1;
        run.StartRun();
        for (int i = 0; i < 3; i++) LifeManager.Instance.DecreaseLife();
        // Declining the continue goes to the results and keeps the fairy, whose count stays 1.
        run.Do("wait 4", "tap ContinuePopup/NoButton");
        Assert.Equal("ResultsScene", Application.loadedLevelName);
        Assert.Equal(1, InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.Fairy).count);
    }

    [Fact]
    public void J11_AMetMissionShowsItsDialogStaysCompletedIsPaidAndTheNextRunDispatchesTheNextOnes()
    {
        Run run = Running();
        Mission jumper = MissionDispatcher.getLastDispatchedMissions()[2];
        // Three double jumps, each two taps 0.1 s apart then 1.2 s to land, must complete the
        // third dispatched mission, shown as Jumper - Novice with its sound playing.
        for (int i = 0; i < 3; i++) run.Do("tap HUD/TapButton", "wait 0.1", "tap HUD/TapButton", "wait 1.2");
        Assert.Contains("MissionCompleted: \"Jumper - Novice\"", run.Show());
        Assert.True(AudioControl.Instance.missionFeedbackAudio.isPlaying);
        Assert.Equal(Mission.State.Completed, jumper.state);
        run.Do("wait 2");
        Assert.DoesNotContain("MissionCompleted", run.Show());

        // Ten more seconds end the run; the results tick mission 3 and pay it 300, and the total
        // must equal the run's crystals + 150 + 300.
        run.Do("wait 10");
        Assert.Contains("Results/Checkbox3: [x]", run.Show());
        Assert.Contains("Results/MissionCoins3: \"+300\"", run.Show());
        Assert.Equal(GameResult.Crystals + 150 + 300, Profile.TotalCoins);
        run.Do("tap Buttons/Menu", "tap Buttons/Missions", "wait 2");
        Assert.Contains("MissionRow(Clone)[2]/Checkbox: [x]", run.Show());

        // Reopening on the same data must keep the mission completed, and the next play must offer
        // Good Soul - Novice in slot 3.
        run = new Run(run.Data);
        Assert.Equal(Mission.State.Completed, MissionDispatcher.getAllMissions()[2].state);
        run.Do("tap Buttons/Play", "wait 1.5");
        Assert.Contains("CurrentMissions/Mission 3/Name: \"Good Soul - Novice\"", run.Show());
    }
}
