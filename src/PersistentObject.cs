/*
 * Startup singleton that survives scene loads. On first run it creates a user id and zeroed coin
 * counters. It then initializes the ad object with the Android keys, requests tap points and loads
 * the next scene. Update polls the ad object each frame for requests flagged by queryTapPoints and
 * displayAd. New tap points and billing purchases are turned into Profile coins, and
 * OnTapjoyUpdated is raised with the new total. productsNumCoins must map each purchasable product
 * id to its coin count before a purchase event arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System;

public class PersistentObject : MonoBehaviour 
{
	public static PersistentObject Instance;
	public static Hashtable productsNumCoins;

	public IAdInterface adObj;
	/// <summary>
	/// Pending-request flags, set when a request is made and cleared by Update when its status
	/// reaches done or error.
	/// </summary>
	private bool queriedTapPoints = false;
	private bool queryDisplayAd = false;
	private bool isBannerShowed;
	// tap Android keys
	public string tapJoyAppID;
	public string tapJoySecretKey;
	// tap iOS keys
	public string tapJoyAppIdIOS;
	public string tapJoySecretKeyIOS;
	
	public delegate void stringDelegate( string str );
	/// <summary>
	/// Raised with Profile.TotalCoins as a string after coins change.
	/// </summary>
	public static event stringDelegate OnTapjoyUpdated;

	private DeviceOrientation iOSOrientation = DeviceOrientation.LandscapeLeft;

	void Awake()
	{
		PersistentObject.Instance = this;
		this.isBannerShowed = false;

		AudioListener.volume = 0f;
		Application.targetFrameRate = 1000;

		GameObject.DontDestroyOnLoad( this.gameObject );

		// Init UserID
		if ( Profile.userId == null )
		{
			// A null userId marks the first run. The counters are zeroed and saved so
			// updateTapPoints starts subtracting from zero.
			Profile.userId = System.Guid.NewGuid().ToString();
			Profile.TotalCoins = 0;
			Profile.TapCoins = 0;
			Profile.BillingCoins = 0;
			Profile.Save();
		}

		this.initTapJoy();
		this.queryTapPoints();

		// Loads the scene after the current build index; this object stays alive via
		// DontDestroyOnLoad above.
		Application.LoadLevel( Application.loadedLevel + 1 );

		BillingEvents.purchaseSuccessfulE += this.purchaseSucceededEvent;
	}

	public void initTapJoy()
	{
		this.adObj = AdAndroid.getInstance();
		// Reads the fields through Instance, which Awake already set to this object before calling
		// here.
		this.adObj.init( PersistentObject.Instance.tapJoyAppID, PersistentObject.Instance.tapJoySecretKey, "affl" );
		this.adObj.SetUserID( Profile.userId );
		// init video ad
		this.adObj.InitVideoAd();
	}
	
	public void queryTapPoints()
	{
		this.adObj.GetTapPoints();
		this.queriedTapPoints = true;
	}

	public void displayAd( int x, int y )
	{

		// Negative coordinates clamp to 0. A coordinate beyond the screen is moved to width-160 or
		// height-50. For example, with width 800, x 900 becomes 640. Values between 640 and 800
		// are left unchanged.
		if( x< 0 )
		{
			x=0;
		}
		if( x > Screen.width )
		{
			x = Screen.width - 160;
		}
		if( y< 0 )
		{
			y=0;
		}
		if( y > Screen.height )
		{
			y = Screen.height - 50;
		}
		this.adObj.SetBannerAdSize( "640X100" );
		this.adObj.MoveDisplayAd( x, y );
		this.adObj.GetDisplayAd();
		
		// Update finishes the request: it refreshes the ad on done and then marks the banner
		// shown.
		this.queryDisplayAd = true;

	}

	public void hideAd()
	{
		// Destroys a banner only if one is showing. Otherwise it cancels a pending request so
		// Update will not show it later.
		if (this.isBannerShowed)
		{
			this.adObj.DestroyAdBanner();
			this.isBannerShowed = false;
		}
		else if(this.queryDisplayAd)
			this.queryDisplayAd = false;
	}

	private void updateTapPoints( int totalPoints )
	{
		// The service reports a cumulative total, so only the excess over the recorded TapCoins is
		// new. For example, TapCoins 50 and total 80 adds 30 to TotalCoins and stores 80. A total
		// at or below TapCoins changes nothing.
		int points = totalPoints - Profile.TapCoins;
		if ( points > 0 )
		{
			Profile.TapCoins = totalPoints;
			Profile.TotalCoins = Profile.TotalCoins + points;
			Profile.Save();
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add( "PointsEarned", points.ToString() );
			FlurryAgent.logEvent( "Tapjoy - Points Earned Event", parameters );
		}
	}

	private void onIOSPointsReceived( int totalPoints )
	{
		// Unlike Update, this raises OnTapjoyUpdated for any differing total, including a lower
		// one that credits nothing.
		if ( totalPoints != Profile.TapCoins )
		{
			this.updateTapPoints( totalPoints );
			if ( PersistentObject.OnTapjoyUpdated != null )
			{
				PersistentObject.OnTapjoyUpdated( Profile.TotalCoins.ToString() );
			}
		}
	}

	void Update()
	{
		if(this.queriedTapPoints == true)
		{
			if(this.adObj.GetTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_DONE)
			{
				GetCoinsManager.label = "Total TapPoints: " + this.adObj.QueryTapPoints();

				int tapjoyPoints = this.adObj.QueryTapPoints();
				// When the total equals TapCoins, the flag stays set, so this branch runs again on
				// later frames.
				if ( tapjoyPoints != Profile.TapCoins )
				{
					this.updateTapPoints( tapjoyPoints );
					this.queriedTapPoints = false;
					
					if ( PersistentObject.OnTapjoyUpdated != null )
					{
						PersistentObject.OnTapjoyUpdated( Profile.TotalCoins.ToString() );
					}
				}
			}
			else if (this.adObj.GetTapPointsDataStatus() == TapjoyStatus.TJC_STATUS_ERROR)
			{
				GetCoinsManager.label = "Get Tap Points failed";
				this.queriedTapPoints = false;
			}
		}
		
		if(this.queryDisplayAd == true)
		{
			if(this.adObj.GetDisplayAdDataStatus() == TapjoyStatus.TJC_STATUS_DONE)
			{
				this.adObj.RefreshDisplayAd();
				this.queryDisplayAd = false;
				isBannerShowed = true;
			}
			else if (this.adObj.GetDisplayAdDataStatus() == TapjoyStatus.TJC_STATUS_ERROR)
			{
				GetCoinsManager.label = "Get Display Ad failed";
				this.queryDisplayAd = false;
			} 
		}
	}

	private void purchaseSucceededEvent( string productId, int amount )
	{
		// A product id missing from productsNumCoins yields null, and the unboxing cast then
		// throws.
		int numCoins = (int)PersistentObject.productsNumCoins[ productId ];
		
		Profile.BillingCoins += numCoins;
		Profile.TotalCoins += numCoins;
		Profile.Save();
		
		if ( PersistentObject.OnTapjoyUpdated != null )
		{
			PersistentObject.OnTapjoyUpdated( Profile.TotalCoins.ToString() );
		}
		
		Debug.Log( "[ButtonManager] -----------------------------------------" );
		Debug.Log( "[ButtonManager] purchaseSucceededEvent coins: " + numCoins );
		Debug.Log( "[ButtonManager] -----------------------------------------" );
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add( "Product", productId );
		FlurryAgent.logEvent( "Amount of coins bought", parameters );
		
		// Only the first purchase logs the time-to-first-buy bucket.
		if ( !Profile.AlreadyBoughtItem )
		{
			Profile.AlreadyBoughtItem = true;
			
			string time = this.GetTimeSinceCreation();
			parameters.Clear();
			parameters.Add( "Time", time + " hours" );
			FlurryAgent.logEvent( "Time to first coin buy", parameters );
		}
	}
	
	private string GetTimeSinceCreation()
	{
		// Accumulated play time plus seconds since the last save, truncated to whole seconds and
		// then integer-divided into hours. For example, 9000 seconds gives 2.
		UInt64 hours = (UInt64)( Profile.PlayTime + ( Time.time - Profile.lastSaveTime ) );
		hours = hours / 3600;
		Dictionary<string, float> ranges = new Dictionary<string, float>();
		// Idea here is that we pass a dictionary with all categories and their correspondent max value
		// so, for example, any value between 0 and 2 will belong to the first category and so on
		// if the value is 123456, less than float.MaxValue, it will belong to the last category
		ranges.Add( "(0 to 2)", 2.0f );
		ranges.Add( "(2 to 4)", 4.0f );
		ranges.Add( "(4 to 6)", 6.0f );
		ranges.Add( "(6 to 12)", 12.0f );
		ranges.Add( "(12 to 24)", 24.0f );
		ranges.Add( "(More than 24)", float.MaxValue );
		
		return NumberGroups.Get( ranges, hours );
	}
}
