using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J1 to J6 and J13: start-up, the menu and its screens, analytics.</summary>
public class MenuTests
{
    /// <summary>
    /// Reads back the decrypted save of this run's data folder.
    /// </summary>
    static string SavedXml(Run run) { return Profile.Decrypt(File.ReadAllText(Path.Combine(run.Data, "game_data.xml"))); }

    [Fact]
    public void J1_FirstStartMakesAnEncryptedProfileStartsTapjoyAndLoadsTheMenu()
    {
        // An empty data folder is a first start: a new id, 0 coins, a finished Tapjoy balance
        // query and the main menu.
        Run run = new Run();
        string xml = SavedXml(run);
        Assert.Contains("<totalCoins>0</totalCoins>", xml);
        string id = Profile.userId;
        Assert.Contains("<mOwnID>" + id + "</mOwnID>", xml);
        Assert.Equal(TapjoyStatus.TJC_STATUS_DONE, AdAndroid.getInstance().GetTapPointsDataStatus());
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // A restart on the same folder keeps the id.
        new Run(run.Data);
        Assert.Equal(id, Profile.userId);

        // A truncated save starts over with a new profile.
        File.WriteAllText(Path.Combine(run.Data, "game_data.xml"), File.ReadAllText(Path.Combine(run.Data, "game_data.xml")).Substring(0, 30));
        // A cut save must load without a script error and be replaced by a fresh profile with a
        // new id.
        new Run(run.Data);
        Assert.Empty(Engine.Errors);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Contains("<totalCoins>0</totalCoins>", SavedXml(run));
        Assert.NotEqual(id, Profile.userId);
    }

    [Fact]
    public void J2_MenuTogglesSoundOpensFacebookReachesEachScreenAndExitSaves()
    {
        Run run = new Run();
        // A path that names no control is reported in the output rather than failing the test.
        Assert.Equal("no control at Buttons/Sond\n", run.Do("tap Buttons/Sond"));
        run.Do("tap Buttons/Sound");
        Assert.Contains("Buttons/Sound: <UIStateToggleBtn Sound state OFF>", run.Show());
        Assert.Equal(0f, AudioListener.volume);
        run.Do("tap Buttons/Facebook");
        Assert.Equal("http://www.facebook.com/renvovel", Application.OpenedUrls.Last());
        foreach (string screen in new[] { "Credits", "Missions", "Equip" })
        {
            // Screen changes take about a second, hence the 1.1 s wait. Credits loads CreditsScene
            // and the others load their name plus "Scene".
            run.Do("tap Buttons/" + screen, "wait 1.1");
            Assert.Equal(screen == "Credits" ? "CreditsScene" : screen + "Scene", Application.loadedLevelName);
            run.Do("tap Back");
        }
        // GetCoins opens without a wait, in a scene named just "GetCoins".
        run.Do("tap Buttons/GetCoins");
        Assert.Equal("GetCoins", Application.loadedLevelName);
        // At 0.3 s after Play the loading dots show and Play is hidden. The game scene follows
        // about a second later.
        run.Do("tap Back", "tap Buttons/Play", "wait 0.3");
        Assert.Contains("Loading/Dot1: <UIButton ACTIVE>", run.Show());
        Assert.DoesNotContain("Buttons/Play", run.Show());
        run.Do("wait 1");
        Assert.Equal("GameScene", Application.loadedLevelName);

        // Sound off survives the restart. Exit saves both the toggle back on and the coins set
        // just before.
        run = new Run(run.Data);
        Assert.Contains("Sound state OFF", run.Show());
        run.Do("tap Buttons/Sound");
        Profile.TotalCoins = 77;
        run.Do("tap Buttons/Exit");
        Assert.True(run.Host.Quit);
        Assert.Contains("<totalCoins>77</totalCoins>", SavedXml(run));
        Assert.Contains("<soundOn>true</soundOn>", SavedXml(run));
    }

    [Fact]
    public void J3_CreditsScrollUpAndStartAgainPastTheirHeight()
    {
        Run run = new Run();
        run.Do("tap Buttons/Credits", "wait 1.1");
        Transform text = GameObject.Find("CreditsText").transform;
        float start = text.position.y;
        // After 5 s the text has risen over 100 units. 12 s later it is lower again, having
        // started over.
        run.Do("wait 5");
        float later = text.position.y;
        Assert.True(later > start + 100, "scrolls up");
        run.Do("wait 12");
        Assert.True(text.position.y < later, "starts again");
        run.Do("tap Back");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J4_MissionsScreenListsEachMissionAndChecksTheCompletedOnes()
    {
        Run run = new Run();
        // The screen reads the live mission state, so a change before opening it is shown.
        MissionDispatcher.getAllMissions()[1].state = Mission.State.Completed;
        run.Do("tap Buttons/Missions", "wait 1.1");
        string screen = run.Show();
        // One checkbox per mission, checked or not.
        Assert.Equal(MissionDispatcher.getAllMissions().Count, screen.Split('\n').Count(l => l.EndsWith("/Checkbox: [ ]") || l.EndsWith("/Checkbox: [x]")));
        Assert.Contains("MissionRow(Clone)[0]/Name: \"Collector - Novice\"", screen);
        Assert.Contains("MissionRow(Clone)[0]/Description: \"Collect 20 crystals in a run.\"", screen);
        Assert.Contains("MissionRow(Clone)[0]/Checkbox: [ ]", screen);
        Assert.Contains("MissionRow(Clone)[1]/Checkbox: [x]", screen);
    }

    [Fact]
    public void J5_EquipStoreBuysItemsEquipsOneAndKeepsItAcrossARestart()
    {
        Run run = new Run();
        // 2500 tap points become 2500 coins. Extra Life costs 500, leaving 2000.
        AdAndroid.getInstance().AwardTapPoints(2500);
        run.Do("tap Buttons/Equip", "wait 1.1", "tap ItemList/ItemRow(Clone)[0]");
        string popup = run.Show();
        Assert.Contains("Popup/Name: \"Extra Life\"", popup);
        Assert.Contains("Popup/Price: \"500\"", popup);
        Assert.Contains("Popup/FullText: \"One more life for the next run.\"", popup);
        run.Do("tap Popup/BuyButton", "wait 0.1");
        Assert.Contains("Status/Credits: \"2000\"", run.Show());
        Assert.Contains("ItemRow(Clone)[0]/Description: \"Available: 1\"", run.Show());

        // Row 7 is Amulet I. Once bought it moves to the EquipRow and row 7 offers Amulet II. The
        // 1000 seen after the restart means it cost 1000 (2500 - 500 - 1000).
        run.Do("tap ItemList/ItemRow(Clone)[7]", "tap Popup/BuyButton", "wait 0.1");
        Assert.Contains("EquipRow(Clone)/Name: \"Amulet I\"", run.Show());
        Assert.Contains("ItemRow(Clone)[7]/Name: \"Amulet II\"", run.Show());
        run.Do("tap ItemList/EquipRow(Clone)/Button");
        Assert.Contains("EquipRow(Clone)/Button: <UIStateToggleBtn state Unequip>", run.Show());
        Assert.Equal("Amulet I", InventoryDispatcher.getEquippedEquipment().name);
        // "quit" saves the profile, which the restart below reads.
        run.Do("quit");

        run = new Run(run.Data);
        run.Do("tap Buttons/Equip", "wait 1.1");
        Assert.Contains("Status/Credits: \"1000\"", run.Show());
        Assert.Contains("ItemRow(Clone)[0]/Description: \"Available: 1\"", run.Show());
        Assert.Contains("EquipRow(Clone)/Button: <UIStateToggleBtn state Unequip>", run.Show());
        run.Do("tap ItemList/EquipRow(Clone)/Button");
        Assert.Null(InventoryDispatcher.getEquippedEquipment());
    }

    [Fact]
    public void J6_GetCoinsAnswersUnpaidOpensTheOfferWallAndAddsTapjoyAndPaidCoins()
    {
        Run run = new Run();
        run.Do("tap Buttons/GetCoins");
        Assert.Contains("TotalCoins: \"0\"", run.Show());
        run.Do("tap Packs/Buy1000");
        Assert.Contains("alert: Purchase Error: com.draladex.skylandrunner.coins_double", run.Show());
        Assert.Equal(0, Profile.TotalCoins);
        run.Do("ok", "tap FreeCoins");
        Assert.Contains("offer wall open", run.Show());

        AdAndroid.getInstance().AwardTapPoints(700);
        // A wait just over five seconds is enough for the awarded balance to be counted and saved.
        run.Do("wait 5.1");
        Assert.Contains("TotalCoins: \"700\"", run.Show());
        Assert.Contains("<totalCoins>700</totalCoins>", SavedXml(run));

        BillAndroid.getInstance().PayNextPurchaseForTest();
        // A paid Buy500 adds 15000: 700 + 15000 = 15700, with no alert.
        run.Do("tap Packs/Buy500");
        Assert.Equal(15700, Profile.TotalCoins);
        Assert.Contains("TotalCoins: \"15700\"", run.Show());
        Assert.DoesNotContain("alert:", run.Show());
    }

    [Fact]
    public void J13_ScreenPurchaseAndSessionEventsReachFlurryWithTheirParameters()
    {
        Run run = new Run();
        // Row 1 is Starting Boost I. With 0 coins, tapping it sends the no-money event.
        run.Do("tap Buttons/Missions", "wait 1.1", "tap Back", "tap Buttons/Equip", "wait 1.1", "tap ItemList/ItemRow(Clone)[1]", "tap GetCoins");
        BillAndroid.getInstance().PayNextPurchaseForTest();
        run.Do("tap Packs/Buy2000");
        FlurryPersistentEvents.AddRun();
        run.Do("pause");
        // Backdating the private pause start makes the pause six minutes long without waiting.
        // That ends the session, reports its single run and resets the count.
        typeof(FlurryPersistentEvents).GetField("timeInitPause", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(FlurryPersistentEvents.Instance, System.DateTime.Now.AddMinutes(-6));
        run.Do("resume");
        Assert.Contains("event Runs per session {Runs=(0 to 2)}", FlurryAndroid.Sent);
        Assert.Equal(0, FlurryPersistentEvents.Instance.runsPerSession);
        FlurryPersistentEvents.AddRun();
        FlurryPersistentEvents.AddRun();
        FlurryPersistentEvents.AddRun();
        run.Do("quit");
        List<string> sent = FlurryAndroid.Sent;
        Assert.Equal("session start", sent.First());
        Assert.Contains("event Mission screen", sent);
        Assert.Contains("event Equip screen", sent);
        Assert.Contains("event Tries to buy without money {Item=Starting Boost I}", sent);
        Assert.Contains("event Get coins screen", sent);
        Assert.Contains("event Amount of coins bought {Product=com.draladex.skylandrunner.coins_triple}", sent);
        Assert.Contains("event Time to first coin buy {Time=(0 to 2) hours}", sent);
        // Three runs fall in a bucket written "(2 - 4)", unlike the "(0 to 2)" form. The exact
        // strings are what Flurry receives.
        Assert.Equal("event Runs per session {Runs=(2 - 4)}", sent.Last(l => l.StartsWith("event")));
        Assert.Equal("session end", sent.Last());
    }
}
