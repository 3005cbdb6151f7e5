/*
 * Drives three test scenes by clicking their on-screen buttons: account and sync, billing, and
 * ads. Results are read from the single drawn label and from the log. The last two tests check the
 * button grid's sizes and column clamping, and that a missing or cut save file, or syncs called
 * out of order, only log errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs J14 to J16: the test screens, and the rules they rest on.</summary>
public class TestScreenTests
{
    /// <summary>
    /// Single throws unless exactly one label is drawn, so each check also requires the screen to
    /// show one result line.
    /// </summary>
    static string Label() { return GUI.Labels.Single(); }

    [Fact]
    public void J14_AccountAndSyncScreenSavesAFileGetsAnIdAndSyncsWithTheServer()
    {
        Run run = new Run(null, "TestCases");
        run.Do("click WriteFile", "click ReadFile");
        Assert.Contains("Content Loaded: 5 Alou", run.Log);
        Assert.True(File.Exists(Path.Combine(run.Data, "save.bin")));
        // Both syncs before an id is queried must each log the must-query message.
        run.Do("click AppInstallationFirstSync", "click JustSync");
        Assert.Equal(2, run.Log.Split('\n').Count(l => l.Contains("Must Call QueryAccountID before using this")));

        run.Do("click QueryAccountID");
        // The id is the label text after its prefix, and the logged server reply must carry the
        // same id.
        string id = Label().Substring("getId: ".Length);
        Assert.Contains(" show ID response -- " + id, run.Log);
        run.Do("click AppInstallationFirstSync");
        Assert.Equal("sync: 3 store items, 0 coins, 0 user items", Label());
        Assert.Contains("     item -- Fairy", run.Log);
        Assert.Contains("     CurrencyAmount -- 0", run.Log);
        // Each of these four buttons must add exactly one item-change response to the log.
        foreach (string button in new[] { "BuyItemsAndSync", "DeleteItemsAndSync", "JustSync", "SubtractCoinSync" })
        {
            int answers = run.Log.Split('\n').Count(l => l.Contains("storeItemsChange response"));
            run.Do("click " + button);
            Assert.Equal(answers + 1, run.Log.Split('\n').Count(l => l.Contains("storeItemsChange response")));
        }
        run.Do("click CommitBuy");
        Assert.Equal("commitBuy: +500 coins, total 500", Label());
        Assert.Contains("BUYYYYYYYY OK!!!", run.Log);
        Assert.Contains("     CurrencyAmount -- 500", run.Log);

        // A new Run on the same data folder is a restart, and it must get the same id back.
        new Run(run.Data, "TestCases").Do("click QueryAccountID");
        Assert.Equal("getId: " + id, Label());
    }

    [Fact]
    public void J15_BillingScreenReportsSupportUnpaidPurchasesRefundAndRestore()
    {
        Run run = new Run(null, "TestBilling");
        run.Do("click Init");
        Assert.Equal("billingSupportedEvent: True", Label());
        // Every purchase here must end in a failed event naming its product id.
        foreach (string[] purchase in new[] { new[] { "Purchase Android", "android.test.purchased" }, new[] { "Purchase Managed", "com.draladex.skylandrunner.itemtestemanaged_100" },
            new[] { "Purchase Unmanaged", "com.draladex.skylandrunner.itemteste_100" }, new[] { "Purchase IOS", "com.draladex.consumivel1" } })
        {
            run.Do("click " + purchase[0]);
            Assert.Equal("purchaseFailedEvent: " + purchase[1], Label());
        }
        run.Do("click Test Refund Android");
        Assert.Equal("purchaseRefundedEvent: android.test.refunded", Label());
        run.Do("click Restore");
        Assert.Equal("transactionsRestoredEvent", Label());
    }

    [Fact]
    public void J16_AdsScreenShowsTheBalanceAndAnswersFeaturedAppBannerAndOffers()
    {
        Run run = new Run(null, "TestAds");
        run.Do("click Get tap points");
        Assert.Equal("Total TapPoints: 0", Label());
        run.Do("click Award points");
        Assert.Equal("Total TapPoints: 10", Label());
        run.Do("click Spend points");
        Assert.Equal("Total TapPoints: 0", Label());
        // A second spend from a zero balance must report failure.
        run.Do("click Spend points");
        Assert.Equal("Spend Points failed", Label());
        run.Do("click Show featured app");
        Assert.Equal(TapjoyStatus.TJC_STATUS_DONE, AdAndroid.getInstance().GetFeaturedAppDataStatus());
        run.Do("click Display ad");
        Assert.Contains("ad: banner at (0, 60)", run.Show());
        run.Do("click Destroy ad");
        Assert.DoesNotContain("ad: banner", run.Show());
        string label = Label();
        run.Do("click Show Offers");
        Assert.Contains("offer wall open", run.Show());
        Assert.NotEqual(label, Label());
    }

    [Fact]
    public void ButtonGridClampsItsColumnsRoundsItsRowsUpAndDrawsNothingWithoutButtons()
    {
        new Run(null, "TestAds");
        Assert.Equal(7, GUI.Buttons.Count);
        // All seven buttons are half the screen wide and a quarter high, so the grid has two
        // columns. The sixth button, Display ad, is index 5, which puts it at column 1, row 2, at
        // x = width/2 and y = 2*height/4.
        Assert.All(GUI.Buttons, b => Assert.Equal(new Vector2(Screen.width / 2f, Screen.height / 4f), new Vector2(b.Key.width, b.Key.height)));
        Rect sixth = GUI.Buttons.Single(b => b.Value == "Display ad").Key;
        Assert.Equal(new Vector2(Screen.width / 2f, 2 * Screen.height / 4f), new Vector2(sixth.x, sixth.y));

        // A column count of 0 is raised to 1 during drawing and 11 is lowered to 10.
        TestCaseButtonLayout layout = new TestCaseButtonLayout { ColCount = 0 };
        layout.drawOnGui();
        Assert.Equal(1, layout.ColCount);
        layout.ColCount = 11;
        layout.checkParametersRange();
        Assert.Equal(10, layout.ColCount);
    }

    [Fact]
    public void SaveFileMissingOrCutReadsAsAnErrorAndSyncsWaitForTheirTurn()
    {
        Run run = new Run(null, "TestCases");
        run.Do("click ReadFile");
        Assert.Contains("Error to open file", run.Log);
        run.Do("click WriteFile");
        string path = Path.Combine(run.Data, "save.bin");
        // Keeping only the first 6 bytes cuts the file, so reading it must log the same error as a
        // missing file and load no content.
        File.WriteAllBytes(path, File.ReadAllBytes(path).Take(6).ToArray());
        run.Do("click ReadFile");
        Assert.Equal(2, run.Log.Split('\n').Count(l => l.Contains("Error to open file")));
        Assert.DoesNotContain("Content Loaded", run.Log);

        // With an id but no first sync yet, buy and delete must each log the must-first-sync
        // message and get no server response.
        run.Do("click QueryAccountID", "click BuyItemsAndSync", "click DeleteItemsAndSync");
        Assert.Equal(2, run.Log.Split('\n').Count(l => l.Contains("Must Call AppInstallationFirstSync before using this")));
        Assert.DoesNotContain("storeItemsChange response", run.Log);
    }
}
