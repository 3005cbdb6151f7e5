// Stand-in for the Tapjoy Android ad plug-in: an in-memory tap-point balance from 0; every request
// completes at once with TJC_STATUS_DONE (spending past the balance: TJC_STATUS_ERROR). The banner
// and an opened offer wall are kept for the screen; the wall completes no offer.
using UnityEngine;

public class AdAndroid : IAdInterface
{
    static AdAndroid instance;
    int balance;
    TapjoyStatus tapPoints, spend, award, displayAd, featuredApp;

    public string Banner { get; private set; }
    public bool OfferWallOpen { get; private set; }
    int bannerX, bannerY;
    string bannerSize = "";

    public static AdAndroid getInstance()
    {
        if (instance == null) instance = new AdAndroid();
        return instance;
    }

    public void init(string applicationId, string secretKey, string affl) { Debug.Log("[Tapjoy] init"); }
    public void InitVideoAd() { }
    public void SetUserID(string userID) { Debug.Log("[Tapjoy] user " + userID); }
    public void ActionComplete(string actionID) { }

    public void GetTapPoints() { tapPoints = TapjoyStatus.TJC_STATUS_DONE; }
    public int QueryTapPoints() { return balance; }
    public TapjoyStatus GetTapPointsDataStatus() { return tapPoints; }

    public void AwardTapPoints(int points) { balance += points; award = TapjoyStatus.TJC_STATUS_DONE; }
    public TapjoyStatus GetAwardTapPointsDataStatus() { return award; }

    public void SpendTapPoints(int points)
    {
        if (points > balance) { spend = TapjoyStatus.TJC_STATUS_ERROR; return; }
        balance -= points;
        spend = TapjoyStatus.TJC_STATUS_DONE;
    }
    public TapjoyStatus GetSpendTapPointsDataStatus() { return spend; }
    public int GetEarnedCurrencyStatus() { return (int)TapjoyStatus.TJC_STATUS_DONE; }
    public void ShowDefaultEarnedCurrencyAlert() { }

    public void SetBannerAdSize(string size) { bannerSize = size; }
    public void MoveDisplayAd(int x, int y) { bannerX = x; bannerY = y; }
    public void GetDisplayAd() { displayAd = TapjoyStatus.TJC_STATUS_DONE; Banner = ("banner " + bannerSize).Trim() + " at (" + bannerX + ", " + bannerY + ")"; }
    public TapjoyStatus GetDisplayAdDataStatus() { return displayAd; }
    public void RefreshDisplayAd() { }
    public void DestroyAdBanner() { Banner = null; displayAd = TapjoyStatus.TJC_STATUS_UPDATING; }

    public void GetFeaturedApp() { featuredApp = TapjoyStatus.TJC_STATUS_DONE; }
    public TapjoyStatus GetFeaturedAppDataStatus() { return featuredApp; }
    public void ShowFeaturedAppFullScreenAd() { Debug.Log("[Tapjoy] featured app shown"); }
    public void SetFeaturedAppDisplayCount(int displayCount) { }
    public void SetTransitionEffect(int transition) { }
    public void SetUserDefinedColorWithIntValue(int color) { }

    public void ShowOffers() { OfferWallOpen = true; Debug.Log("[Tapjoy] offer wall opened"); }
}
