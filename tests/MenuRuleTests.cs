/*
 * Checks the rules beneath the menus: how a saved profile is read back, which equipment levels are
 * offered, how the buy popup reacts to too few coins, how Tapjoy points become coins, and which
 * alert each refused coin purchase gives. Each test builds a fresh Run, sets state straight on the
 * singletons or, for private fields, by reflection, then drives taps and reads Show or the open
 * alerts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>The rules the menu jobs rest on.</summary>
public class MenuRuleTests
{
    [Fact]
    public void ProfileRestoresMissionsByPositionAndItemsOnlyWhenTheListSizesMatch()
    {
        // The profile is written encrypted as Profile reads it, with one mission value, one
        // consumable count and nine equipment flags, only index 4 bought and equipped.
        string data = Directory.CreateTempSubdirectory("run").FullName;
        ProfileData saved = new ProfileData
        {
            mOwnID = "someone", totalCoins = 10,
            missionsData = new List<int> { 1 },
            consumableItemsCount = new List<int> { 3 },
            equipmentItemsBought = Enumerable.Range(0, 9).Select(i => i == 4).ToList(),
            currentEquippedItem = 4
        };
        MemoryStream xml = new MemoryStream();
        new XmlSerializer(typeof(ProfileData)).Serialize(xml, saved);
        File.WriteAllText(Path.Combine(data, "game_data.xml"), Profile.Encrypt(System.Text.Encoding.UTF8.GetString(xml.ToArray())));

        new Run(data);
        List<Mission> missions = MissionDispatcher.getAllMissions();
        // The one mission value restores only mission 0 as completed, so dispatch hands out
        // missions 1 to 3; the lone consumable count must not be applied, leaving every count at
        // 0, while item 4 comes back equipped.
        Assert.Equal(Mission.State.Completed, missions[0].state);
        Assert.All(missions.Skip(1), m => Assert.Equal(Mission.State.Opened, m.state));
        Assert.Equal(new[] { missions[1], missions[2], missions[3] }, MissionDispatcher.dispatchMissions());
        Assert.All(InventoryDispatcher.getConsumableList(), c => Assert.Equal(0, c.count));
        Assert.Same(InventoryDispatcher.getEquipmentList()[4], InventoryDispatcher.getEquippedEquipment());
        Assert.Equal("someone", Profile.userId);
    }

    [Fact]
    public void InventoryOffersTheOwnedTopLevelAndTheLowestUnboughtLevelOfEachGroup()
    {
        new Run();
        List<EquipmentItemData> all = InventoryDispatcher.getEquipmentList();
        EquipmentItemData glove1 = all.First(e => e.name == "Glove I"), glove3 = all.First(e => e.name == "Glove III");
        glove1.bought = true;
        glove3.bought = true;
        Assert.Equal(new[] { "Glove III", "Glove II", "Tribal Mask I", "Amulet I" }, InventoryDispatcher.getAvailableEquipments().Select(e => e.name));
        foreach (EquipmentItemData mask in all.Where(e => e.group == ItemData.ItemGroup.Mask)) mask.bought = true;
        Assert.Equal(new[] { "Glove III", "Tribal Mask III", "Glove II", "Amulet I" }, InventoryDispatcher.getAvailableEquipments().Select(e => e.name));
    }

    [Fact]
    public void PopupDisablesBuyAndMovesGetCoinsOntoItWhenTheCoinsAreTooFew()
    {
        Run run = new Run();
        // With 400 coins the first row's item cannot be bought: Buy is disabled, GetCoins moves
        // onto Buy's position and Back is disabled; the second row's item costs 300, leaving 100
        // and one of consumable 1.
        Profile.TotalCoins = 400;
        run.Do("tap Buttons/Equip", "wait 1.1");
        Transform getCoins = GameObject.Find("GetCoins").transform;
        Vector3 home = getCoins.position;
        run.Do("tap ItemList/ItemRow(Clone)[0]");
        Assert.Contains("Popup/BuyButton: <UIButton Buy disabled>", run.Show());
        Assert.Equal(GameObject.Find("Popup").transform.Find("BuyButton").position, getCoins.position);
        Assert.Contains("Back: <UIBtnLoadScene Back disabled>", run.Show());

        run.Do("tap Popup/Close", "tap ItemList/ItemRow(Clone)[1]");
        Assert.Contains("Popup/BuyButton: <UIButton Buy>", run.Show());
        Assert.Equal(home, getCoins.position);
        run.Do("tap Popup/BuyButton");
        Assert.Equal(100, Profile.TotalCoins);
        Assert.Equal(1, InventoryDispatcher.getConsumableList()[1].count);
    }

    [Fact]
    public void TapjoyAddsOnlyGrowthOverTheLastTotal()
    {
        Run run = new Run();
        // Only growth over the last Tapjoy total counts: from 50 to 80 adds 30 coins; after
        // spending 20, a new query adds nothing and the stored total stays 80.
        Profile.TapCoins = 50;
        AdAndroid.getInstance().AwardTapPoints(80);
        run.Do("wait 0.1");
        Assert.Equal(30, Profile.TotalCoins);
        Assert.Equal(80, Profile.TapCoins);
        AdAndroid.getInstance().SpendTapPoints(20);
        PersistentObject.Instance.queryTapPoints();
        run.Do("wait 0.1");
        Assert.Equal(30, Profile.TotalCoins);
        Assert.Equal(80, Profile.TapCoins);
    }

    [Fact]
    public void BuyingCoinsNeedsBillingAndProductInfoEachRefusalWithItsAlert()
    {
        Run run = new Run();
        run.Do("tap Buttons/GetCoins");
        // The checks are turned off one at a time, so each Buy500 tap shows a single alert for the
        // newest refusal, dismissed with ok before the next tap.
        ButtonManager.HasProductInfo = false;
        run.Do("tap Packs/Buy500");
        Assert.Equal("Store: Product Not Available Yet. Try Again Later. [Continue]", Prime31.Alerts.Open.Single());
        ButtonManager.ProcessingProductList = false;
        run.Do("ok", "tap Packs/Buy500");
        Assert.Equal("Store: Product Not Available. [Continue]", Prime31.Alerts.Open.Single());
        // billingSupported is private, so it is cleared by reflection on the scene's
        // ButtonManager.
        typeof(ButtonManager).GetField("billingSupported", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Run.Find<ButtonManager>(), false);
        run.Do("ok", "tap Packs/Buy500");
        Assert.Equal("Store: Billing System Not Supported [Continue]", Prime31.Alerts.Open.Single());
    }
}
