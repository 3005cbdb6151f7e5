/*
 * Drives an ad and offer SDK through the IAdInterface that Start gets from
 * AdAndroid.getInstance(), with one screen button per request. The featured-app, display-ad, get,
 * spend and award requests are asynchronous, so each button sets a query flag after its call.
 * OnGUI then polls the matching status on every GUI pass. On done or error it uses the result or
 * writes a failure text, then clears the flag so the poll stops. tapPointsLabel is written by
 * Start, showOffers and every poll, so the label shows whichever wrote last.
 */
using UnityEngine;

public class TestAds : MonoBehaviour
{
    public TestCaseButtonLayout mTestCaseButtonLayout;			

    public IAdInterface adObj;   

    /// <summary>
    /// Each flag is true while one request of its kind waits for a result. A status that is neither
    /// done nor error leaves the flag set, so OnGUI checks again on the next pass; pressing the
    /// button again only reissues the request.
    /// </summary>
    private bool queryFeaturedApp  = false;
    private bool queryDisplayAd    = false;
    private bool queryTapPoints    = false;
    private bool querySpendPoints  = false;
    private bool queryAwardPoints  = false;
    
    void Start()
    {
        adObj = AdAndroid.getInstance();
        // The SDK is initialised before any button is registered, so no handler can reach it
        // before init.
        adObj.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", "affl");

        mTestCaseButtonLayout = new TestCaseButtonLayout();
        mTestCaseButtonLayout.addButton("Show Offers"			  , showOffers);	
        mTestCaseButtonLayout.addButton("Show featured app"	      , getFeaturedApp);	
        mTestCaseButtonLayout.addButton("Get tap points"	      , getPoints);	
        mTestCaseButtonLayout.addButton("Spend points"		      , spendPoints);		
        mTestCaseButtonLayout.addButton("Award points"		      , awardPoints);		
        mTestCaseButtonLayout.addButton("Display ad"			  , displayAd);	
        mTestCaseButtonLayout.addButton("Destroy ad"			  , destroyAd);	

        adObj.SetUserID("YOUR_USER_ID");	

        tapPointsLabel = "1234";
        // The label starts each run as a freshly generated GUID and keeps it until a request
        // writes a result.
        System.Guid g = System.Guid.NewGuid();
        tapPointsLabel = g.ToString();
    }
	
    void Update()
    {
        	
    }

    void OnGUI()
    {
        mTestCaseButtonLayout.drawOnGui();

        GUI.Label(new Rect(15,15 ,200, 20), tapPointsLabel);

        if (queryFeaturedApp == true)
        {
    	    // The status is read again in the else branch; while it is still pending neither
    	    // branch runs and the flag stays set.
    	    if (adObj.GetFeaturedAppDataStatus() == TapjoyStatus.TJC_STATUS_DONE)
            {
                adObj.ShowFeaturedAppFullScreenAd();
                queryFeaturedApp = false;
            }
            else if (adObj.GetFeaturedAppDataStatus() == TapjoyStatus.TJC_STATUS_ERROR)
            {
                tapPointsLabel = "Get Featured App failed";
                queryFeaturedApp = false;
            }
        }  

        if (queryDisplayAd == true)
        {
    	    if (adObj.GetDisplayAdDataStatus() == TapjoyStatus.TJC_STATUS_DONE)
            {
                Debug.Log("---------- DISPLAY AD ----------");
                // RefreshDisplayAd runs only once the display-ad data is done, and only once per
                // request because the flag is then cleared.
                adObj.RefreshDisplayAd();
                queryDisplayAd = false;
            }
            else if (adObj.GetDisplayAdDataStatus() == TapjoyStatus.TJC_STATUS_ERROR)
            {
                tapPointsLabel = "Get Display Ad failed";
                queryDisplayAd = false;
            }
        }

        if (queryTapPoints == true)
        {
    	    if (adObj.GetTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_DONE)
            {
                // QueryTapPoints is read only after the get request completes; the spend and award
                // polls below show the same total once their own request is done.
                tapPointsLabel = "Total TapPoints: " + adObj.QueryTapPoints();
                queryTapPoints = false;
            }
            else if (adObj.GetTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_ERROR)
            {
                tapPointsLabel = "Get Tap Points failed";
                queryTapPoints = false;
            }
        }

        if (querySpendPoints == true)
        {
    	    if (adObj.GetSpendTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_DONE)
            {
                tapPointsLabel = "Total TapPoints: " + adObj.QueryTapPoints();
                querySpendPoints = false;
            }
            else if (adObj.GetSpendTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_ERROR)
            {
                tapPointsLabel = "Spend Points failed";
                querySpendPoints = false;
            }
        }

        if (queryAwardPoints == true)
        {
    	    if (adObj.GetAwardTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_DONE)
            {
                tapPointsLabel = "Total TapPoints: " + adObj.QueryTapPoints();
                queryAwardPoints = false;
            }
            else if (adObj.GetAwardTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_ERROR)
            {
                tapPointsLabel = "Award Points failed";
                queryAwardPoints = false;
            }
        }
    }

    /// <summary>
    /// OnDrawGizmos runs in the editor even when not playing, and mTestCaseButtonLayout is created
    /// only in Start, so it is skipped until then.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (mTestCaseButtonLayout != null)
            mTestCaseButtonLayout.checkParametersRange();
    }

    /// <summary>
    /// Declared here but written from Start, showOffers and the OnGUI polls; its initial text is
    /// replaced in Start before the first draw.
    /// </summary>
    private string tapPointsLabel = "saidaaa";

    private void showOffers()
    {
        Debug.Log(" -- showOffers -- ");

        tapPointsLabel = "1234";
        System.Guid g = System.Guid.NewGuid();
        tapPointsLabel = g.ToString();
        Debug.Log(g.ToString());

        // No flag is set, so OnGUI polls nothing for offers; only the label changes.
        adObj.ShowOffers();
    }  

    private void getFeaturedApp()
    {
        Debug.Log(" -- GetFeaturedApp -- ");
        adObj.GetFeaturedApp();
        queryFeaturedApp = true;
    }

    private void getPoints()
    {
        Debug.Log(" -- getPoints -- ");
        adObj.GetTapPoints();   
        queryTapPoints = true;
    }

    private void spendPoints()
    {
        Debug.Log(" -- spendPoints -- ");
        // Spends a fixed 10 points; the new total appears once OnGUI sees the spend status done.
        adObj.SpendTapPoints(10);  
        querySpendPoints = true;
    }

    private void awardPoints()
    {
        Debug.Log(" -- awardPoints -- ");
        adObj.AwardTapPoints(10);  
        queryAwardPoints = true;
    }

    private void displayAd()
    {
        Debug.Log(" -- displayAd -- ");
        // Moves the ad to (0, 60) first, then requests it; the refresh happens later in OnGUI once
        // the data is done.
        adObj.MoveDisplayAd(0,60);
        adObj.GetDisplayAd();
        queryDisplayAd = true;
    }  

    private void destroyAd()
    {
        Debug.Log(" -- destroyAd -- ");
        // Sets and clears no flag, so a display-ad poll that is still pending keeps running.
        adObj.DestroyAdBanner();
    }  
}
