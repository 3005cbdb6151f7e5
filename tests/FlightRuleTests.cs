/*
 * Checks the game rules under flight, pickup weights, equipment attacks, consumables, continues
 * and missions, each driven through a Run that starts a game and steps it with commands such as
 * wait and tap. Running and Fly are the shared setup: Running can equip one item by marking it,
 * quitting and reopening a Run on the same data folder before starting, and Fly drops a blessed
 * stone in the hero's path and waits for flying mode. Weights reads PickupController's private
 * distribution field by reflection, where the field holds either one Distribution or one per
 * difficulty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules flight, items, equipment, continue and missions rest on.</summary>
public class FlightRuleTests
{
    /// <summary>
    /// With a name, that equipment is marked bought and equipped, and the Run is quit and rebuilt
    /// on the same data folder; in every case the run starts and plays 0.3 s so the hero is already
    /// moving.
    /// </summary>
    static Run Running(string equipped = null)
    {
        Run run = new Run();
        if (equipped != null)
        {
            EquipmentItemData item = InventoryDispatcher.getEquipmentList().First(e => e.name == equipped);
            item.bought = true;
            item.equipped = true;
            run.Do("quit");
            run = new Run(run.Data);
        }
        run.StartRun();
        run.Do("wait 0.3");
        return run;
    }

    static void Fly(Run run)
    {
        // The stone sits 2 ahead and 1 up from the hero; 2.3 s of play must cover pickup and
        // transformation, as the mode check then requires.
        Object.Instantiate(PickupController.Instance.blessedStonePrefab, Character.Instance.transform.position + new Vector3(2, 1, 0), Quaternion.identity);
        run.Do("wait 2.3");
        Assert.Equal(Character.Mode.Flying, Character.Instance.mode);
    }

    static Distribution Weights(string field, PickupController.Difficulty difficulty)
    {
        // GetField returns null for an unknown name, so a wrong field name ends in a
        // NullReferenceException on GetValue rather than a clear failure.
        object value = typeof(PickupController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PickupController.Instance);
        // A single Distribution serves every difficulty as is; a dictionary is indexed and throws
        // KeyNotFoundException for a difficulty it lacks.
        return value is Distribution d ? d : ((Dictionary<PickupController.Difficulty, Distribution>)value)[difficulty];
    }

    [Fact]
    public void FlyingGlidesDownFlapsUpToItsCeilingAndReturnsAtTheBottom()
    {
        Run run = Running();
        Fly(run);
        Transform hero = Character.Instance.transform;
        float y = hero.position.y;
        run.Do("wait 0.3");
        Assert.True(hero.position.y < y, "glides down");
        // Forty flaps are meant to push the hero against its ceiling, so the height must lie from
        // 3 below to 0.5 above maxFly.
        for (int i = 0; i < 40; i++) run.Do("tap HUD/TapButton");
        Assert.InRange(hero.position.y, Flying.Instance.maxFly - 3, Flying.Instance.maxFly + 0.5f);
        Assert.Equal(1, Flying.Instance.numberOfEagleForms);
        // Five more seconds end the flight, and the hero must land back within the platform height
        // limits.
        run.Do("wait 5");
        Assert.Equal(Character.Mode.Running, Character.Instance.mode);
        Assert.InRange(hero.position.y, PlatformController.Instance.limit.min, PlatformController.Instance.limit.max);
    }

    [Fact]
    public void PickupsDrawOnlyCrystalsInFlightAndStonesAndPowerUpsMoveTheHardWeights()
    {
        Run run = Running("Tribal Mask II");
        Distribution hard = Weights("distributions", PickupController.Difficulty.HARD);
        // With Tribal Mask II equipped, the hard ENERGY_BONUS weight is expected at 68 − 2·4 = 60.
        Assert.Equal(68 - 2 * 4, hard.Value(PickupController.ENERGY_BONUS));
        int stoneWeight = hard.Value(PickupController.BLESSED_STONE), powerUpWeight = hard.Value(PickupController.POWER_UP);
        int bonusWeight = Weights("distributions", PickupController.Difficulty.NORMAL).Value(PickupController.ENERGY_BONUS);

        // Forty spots along x from 0 to 39 at height 30 give SpawnHard room to draw several
        // pickups.
        List<Spot> spots = Enumerable.Range(0, 40).Select(i => new Spot(new Vector3(i, 30, 0))).ToList();
        Vector3 far = new Vector3(0, 30, 0);
        List<SpawnSpot> drawn = PickupController.Instance.SpawnHard(spots, far);
        int stones = drawn.Count(s => s.kindOf == PickupController.BLESSED_STONE), powerUps = drawn.Count(s => s.kindOf == PickupController.POWER_UP);
        Assert.True(stones + powerUps > 0);
        // Each drawn stone lowers its hard weight by 3 and each power-up its own by 4, floored at
        // 0; a stone weight of 10 with 2 stones drawn gives 4. Each stone also lowers the normal
        // ENERGY_BONUS weight by 1.
        Assert.Equal(System.Math.Max(0, stoneWeight - 3 * stones), hard.Value(PickupController.BLESSED_STONE));
        Assert.Equal(System.Math.Max(0, powerUpWeight - 4 * powerUps), hard.Value(PickupController.POWER_UP));
        Assert.Equal(System.Math.Max(0, bonusWeight - stones), Weights("distributions", PickupController.Difficulty.NORMAL).Value(PickupController.ENERGY_BONUS));

        Fly(run);
        // Once flying, every normal draw must be energy or energy bonus only.
        Assert.All(PickupController.Instance.SpawnNormal(spots, far), s => Assert.Contains(s.kindOf, new[] { PickupController.ENERGY, PickupController.ENERGY_BONUS }));
    }

    [Fact]
    public void EachEquipmentChoosesItsAttack()
    {
        Run run = Running("Glove III");
        // Glove III sets the touch level to 3 and leaves the mask off.
        Assert.Equal(3, NaturesTouch.Instance.level);
        Assert.False(AvatarChangesManager.Instance.tribalMask.Activated());

        run = Running("Amulet II");
        Assert.True(NaturesDash.Instance.Activated());
        Assert.Equal(2, NaturesDash.Instance.Level);
        // A floor enemy 4 ahead is found by EnemyAhead(5); the special button's comet dash must
        // neutralize it within 0.2 s with all 3 lives kept.
        Object.Instantiate(EnemyController.Instance.floorEnemy, Character.Instance.transform.position + new Vector3(4, 0, 0), Quaternion.identity);
        Enemy enemy = Run.EnemyAhead(5);
        run.Do("tap HUD/SpecialButton");
        Assert.True(Character.Instance.CometMode);
        run.Do("wait 0.2");
        Assert.True(enemy.neutralized);
        Assert.Equal(3, LifeManager.Instance.lives);
        // Taking flight turns the dash off and clears the touch level.
        Fly(run);
        Assert.False(NaturesDash.Instance.Activated());
        Assert.Equal(0, NaturesTouch.Instance.level);

        run = Running("Tribal Mask I");
        Assert.True(AvatarChangesManager.Instance.tribalMask.Activated());
        Assert.Equal(0, NaturesTouch.Instance.level);
        Assert.Equal(5f + 1f, ((NaturesEssence)AvatarChangesManager.Instance.naturesEssence).time);
        Assert.Contains("HUD/MaskIcon: (sprite)", run.Show());
        AvatarChangesManager.Instance.tribalMask.Desactive();
        AvatarChangesManager.Instance.tribalMask.Active(1);
        Assert.Equal(5f + 1f, ((NaturesEssence)AvatarChangesManager.Instance.naturesEssence).time);
    }

    [Fact]
    public void UsedItemsStopTakingTapsAndTheirGroupLeavesTheBar()
    {
        Run run = new Run();
        // One Boost2 and one ExtraLife are stocked before the run starts.
        InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.Boost2).count = 1;
        InventoryDispatcher.getConsumableList().First(c => c.group == ItemData.ItemGroup.ExtraLife).count = 1;
        run.StartRun();
        run.Do("wait 1.5");
        HUDConsumableItem boost = HUDConsumableItensControl.Instance.startingBoost2;
        Assert.True(boost.Visible && boost.Playable);
        run.Do("wait 4");
        // After 5.5 s of play the ExtraLife entry is gone from the screen while Boost2 is still on
        // the bar.
        Assert.DoesNotContain("ExtraLife", run.Show());
        Assert.Contains("ConsumableItems/Boost2/Count", run.Show());
        // The first tap uses the boost at level 2 and makes it unplayable; the second tap must
        // leave the count at 0, not take it lower.
        run.Do("tap ConsumableItems/Boost2/Button");
        Assert.Equal(2, AvatarChangesManager.Instance.startingBoost.Level);
        Assert.False(boost.Playable);
        run.Do("tap ConsumableItems/Boost2/Button");
        Assert.Equal(0, boost.itemData.count);
        run.Do("wait 2.5");
        Assert.DoesNotContain("Boost2", run.Show());
    }

    [Fact]
    public void AContinueIsGrantedWithoutUseAndSpentOnlyWhenGranted()
    {
        Run run = Running();
        Assert.False(LifeManager.Instance.HasContinue());
        // With one life left, granting a continue must not spend that life; losing it must then
        // bring the continue popup within 4 s.
        LifeManager.Instance.lives = 1;
        AvatarChangesManager.EnableContinue(true);
        Assert.True(LifeManager.Instance.HasContinue());
        Assert.Equal(1, LifeManager.Instance.lives);
        LifeManager.Instance.DecreaseLife();
        run.Do("wait 4");
        Assert.Contains("ContinuePopup/YesButton", run.Show());
    }

    [Fact]
    public void EachMissionKindIsDoneAtItsTargetAndThenStaysCompleted()
    {
        Running();
        Dictionary<System.Type, Mission> kinds = new Dictionary<System.Type, Mission>();
        // Only the first mission of each concrete type is kept, so each kind is tested once.
        foreach (Mission m in MissionDispatcher.getAllMissions()) if (!kinds.ContainsKey(m.GetType())) kinds[m.GetType()] = m;
        MissionManager.GameInfo info = new MissionManager.GameInfo();
        // An empty GameInfo must meet no kind.
        Assert.All(kinds.Values, m => Assert.False(m.isDone(info), m.GetType().Name));
        info.crystals = 20; info.distance = 300; info.doubleJumps = 3; info.neutralizedEnemies = 3; info.powerups = 1;
        info.evadedEnemies = 5; info.powerupNeutralizedEnemies = 2; info.edgeJump = 1; info.aerialStunt = 1;
        Assert.All(new[] { typeof(Energized), typeof(ProfessionalRunner), typeof(DoubleJumper), typeof(SuchAGoodSoul), typeof(FeelThePower), typeof(LikeANinja), typeof(Neutralizator), typeof(LivingInTheEdge), typeof(AerialStuntMaster) },
            t => Assert.True(kinds[t].isDone(info) && kinds[t].state == Mission.State.Completed, t.Name));
        // EagleHunter and FlightMaster need the hero to be flying as well as the flight counters.
        info.flightPoints = 5; info.flightDistance = 200;
        Assert.False(kinds[typeof(EagleHunter)].isDone(info));
        Assert.False(kinds[typeof(FlightMaster)].isDone(info));
        Character.Instance.mode = Character.Mode.Flying;
        Assert.True(kinds[typeof(EagleHunter)].isDone(info));
        Assert.True(kinds[typeof(FlightMaster)].isDone(info));
        // IntentionallyBad is met by dying at distance 100 but not at 101.
        info.distance = 101;
        info.characterMode = Character.Mode.Dead;
        Assert.False(kinds[typeof(IntentionallyBad)].isDone(info));
        info.distance = 100;
        Assert.True(kinds[typeof(IntentionallyBad)].isDone(info));
        // Up with one off-screen event also needs the hero high, here at y = 11.
        info.offScreen = 1;
        Assert.False(kinds[typeof(Up)].isDone(info));
        Character.Instance.transform.position = new Vector3(0, 11, 0);
        Assert.True(kinds[typeof(Up)].isDone(info));
        Assert.False(kinds[typeof(ArtifactUser)].isDone(info));
        InventoryDispatcher.getEquipmentList()[0].equipped = true;
        Assert.True(kinds[typeof(ArtifactUser)].isDone(info));
        // A completed mission stays Completed even though isDone is then false for an empty
        // GameInfo.
        Assert.True(kinds[typeof(Energized)].isDone(new MissionManager.GameInfo()) == false && kinds[typeof(Energized)].state == Mission.State.Completed);
    }
}
