/*
 * Checks that the profile survives a restart. One Run sets coins, sound, a mission state and
 * inventory entries, then saves; a second Run on the same data folder must read them all back from
 * game_data.xml, including which equipment is equipped.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void ProfileKeepsItsDataAcrossASaveAndAFreshLoad()
    {
        Run first = new Run();
        Profile.TotalCoins = 1234;
        Profile.SoundEnabled = false;
        MissionDispatcher.getAllMissions()[1].state = Mission.State.Completed;
        InventoryDispatcher.getConsumableList()[4].count = 2;
        InventoryDispatcher.getEquipmentList()[2].bought = true;
        InventoryDispatcher.getEquipmentList()[2].equipped = true;
        Profile.Save();
        string saved = File.ReadAllText(Path.Combine(first.Data, "game_data.xml"));
        // The tag name must not appear in the raw file; the results test finds the same tags only
        // after Profile.Decrypt.
        Assert.DoesNotContain("totalCoins", saved);

        new Run(first.Data);
        Assert.Equal(1234, Profile.TotalCoins);
        Assert.False(Profile.SoundEnabled);
        Assert.Equal(Mission.State.Opened, MissionDispatcher.getAllMissions()[0].state);
        Assert.Equal(Mission.State.Completed, MissionDispatcher.getAllMissions()[1].state);
        Assert.Equal(2, InventoryDispatcher.getConsumableList()[4].count);
        Assert.True(InventoryDispatcher.getEquipmentList()[2].bought);
        Assert.Same(InventoryDispatcher.getEquipmentList()[2], InventoryDispatcher.getEquippedEquipment());
    }
}
