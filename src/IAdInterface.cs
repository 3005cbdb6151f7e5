/// <summary>
/// Contract for the ad and reward-points service used by PersistentObject. Requests such as
/// GetTapPoints and GetDisplayAd start an operation. The matching Get…DataStatus method reports a
/// TapjoyStatus for it. Once that status is done, results like QueryTapPoints can be read.
/// </summary>
public interface IAdInterface
{
	void ActionComplete (string actionID);

	void AwardTapPoints (int points);

	void GetDisplayAd ();

	void SetBannerAdSize (string size);

	int GetEarnedCurrencyStatus ();

	void GetFeaturedApp ();

	TapjoyStatus GetFeaturedAppDataStatus ();

	/// <summary>
	/// PersistentObject.Update polls this each frame after GetTapPoints and reads QueryTapPoints
	/// only once it returns TJC_STATUS_DONE.
	/// </summary>
	TapjoyStatus GetTapPointsDataStatus ();

	TapjoyStatus GetSpendTapPointsDataStatus ();

	TapjoyStatus GetAwardTapPointsDataStatus ();

	TapjoyStatus GetDisplayAdDataStatus ();

	void GetTapPoints ();

	void init (string applicationId, string secretKey, string affl);

	void InitVideoAd ();

	void MoveDisplayAd (int x, int y);

	int QueryTapPoints ();

	void RefreshDisplayAd ();

	void SetFeaturedAppDisplayCount (int displayCount);

	void SetTransitionEffect (int transition);

	void SetUserDefinedColorWithIntValue (int color);

	void SetUserID (string userID);

	void ShowDefaultEarnedCurrencyAlert ();

	void ShowFeaturedAppFullScreenAd ();

	void ShowOffers ();

	void SpendTapPoints (int points);

	void DestroyAdBanner ();
}
