using System.Text;

public static partial class Scenes
{
    static void GameScene() { }
    static void Results() { }
    static void TestCasesScene() { }
    static void TestBillingScene() { }
    static void TestAdsScene() { }
    static void ShowRun(StringBuilder screen) { }
}
