/*
 * Drives the end-of-run screen. Start hooks up play-again, awards a best-run bonus and per-mission
 * bonuses, and fills the labels. It saves the profile, pushes the distance to the ranking and logs
 * a bucketed run summary. Each completed mission among the last three dispatched adds 300 coins.
 * That sum is also kept in coinsBonus for the analytics coins figure. Button handlers for play
 * again, Twitter, ranking and the store are wired from the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultsManager : MonoBehaviour
{
    public Twitter twitter;
    public LoadingScene loadingScene;
    public SimpleSprite newBest;

    public GameObject playAgainButton;

    public SpriteText meters;
    public SpriteText collected;
    public SpriteText bestRun;
    public SpriteText totalCoins;

    /// <summary>
    /// Sum of the mission bonuses this screen awarded; the 150 best-run bonus is not included.
    /// </summary>
    private int coinsBonus = 0;

    /// <summary>
    /// Applies the 300-coin reward and analytics event for a completed mission; open missions only
    /// get their name and icon shown.
    /// </summary>
    private void UpdateMissionData(Mission mission, SpriteText missionName, Transform checkBox, Transform missionCoins)
    {
        missionName.Text = mission.getName();
        checkBox.renderer.material = mission.getIcon();

        if (mission.state == Mission.State.Completed)
        {
            // Update total coins
            Profile.TotalCoins += 300;
            // Two completed missions give 600 here and 600 added to the profile.
            coinsBonus += 300;
            Dictionary<string, string> articleParams = new Dictionary<string, string>();
            articleParams.Add("Mission name", mission.getName());
            FlurryAgent.logEvent("Mission Completed", articleParams,false);

            checkBox.GetComponent<Checkbox>().Check();

            // Mission coins appear
            missionCoins.gameObject.SetActiveRecursively(true);
        }
    }

	void Start()
	{
        // An object named ZeeweGlobal with this component must exist, or this line throws.
        ZeeweComponent zw = GameObject.Find("ZeeweGlobal").GetComponent<ZeeweComponent>();

        // When the component is ready, play-again is driven by its event and the local button is
        // hidden; otherwise the local button is shown.
        if(zw.IsReady)
        {
            // clear subs or we might subscribe more than once
            zw.ClearPlayAgainSubscription();
            zw.OnPlayAgain += this.PlayAgain;
            this.playAgainButton.active = false;
        }
        else
        {
            this.playAgainButton.active = true;
        }

	    // Compared with the stored best before Profile.UpdateInfo runs; the result also drives the
	    // "new best" badge below.
	    bool isNewBest = GameResult.Distance > Profile.BestRun;

	    if (isNewBest)
	    {
	        Profile.TotalCoins += 150;
	    }

	    Profile.UpdateInfo();

	    // Exactly three missions are expected; fewer makes the indexing below throw.
	    List<Mission> dispatchedMissions = MissionDispatcher.getLastDispatchedMissions();

	    SpriteText missionName1 = transform.FindChild("Mission1").GetComponent<SpriteText>();
	    SpriteText missionName2 = transform.FindChild("Mission2").GetComponent<SpriteText>();
	    SpriteText missionName3 = transform.FindChild("Mission3").GetComponent<SpriteText>();

	    Transform missionCoins1 = transform.FindChild("MissionCoins1");
	    Transform missionCoins2 = transform.FindChild("MissionCoins2");
	    Transform missionCoins3 = transform.FindChild("MissionCoins3");

	    Transform checkBox1 = transform.FindChild("Checkbox1");
	    Transform checkBox2 = transform.FindChild("Checkbox2");
	    Transform checkBox3 = transform.FindChild("Checkbox3");

	    UpdateMissionData(dispatchedMissions[0], missionName1, checkBox1, missionCoins1);
	    UpdateMissionData(dispatchedMissions[1], missionName2, checkBox2, missionCoins2);
	    UpdateMissionData(dispatchedMissions[2], missionName3, checkBox3, missionCoins3);

	    UpdateDistance(GameResult.Distance.ToString());
	    UpdateCollectedCrystals(GameResult.Crystals.ToString());
	    UpdateBestRun(Profile.BestRun.ToString());
	    // The total shown already includes the 150 best-run bonus and every 300 mission bonus
	    // awarded above.
	    UpdateTotalCoins(Profile.TotalCoins.ToString());

	    newBest.gameObject.active = isNewBest;

	    Ranking.Instance.UpdateScore(GameResult.Distance);

	    // Saved after all coin bonuses are applied, so the rewards persist.
	    Profile.Save();

        Dictionary<string, string> articleParams2 = new Dictionary<string, string>();

        articleParams2.Add("Distance at death", GetDistanceAtDeath());

        articleParams2.Add("Crystals collected", GetCrystalsCollected());

        articleParams2.Add("Coins earned", GetCoinsEarned());


        EquipmentItemData equippedItem = InventoryDispatcher.getEquippedEquipment();

        if (equippedItem)
        {
            // Logged as the equipped item's name and level, separated by a space, or "None" with
            // nothing equipped.
            articleParams2.Add("Type of amulet used",  equippedItem.name + " " + equippedItem.level);
        }
        else
        {
            articleParams2.Add("Type of amulet used", "None");
        }

        articleParams2.Add("Number of eagle forms", GetNumberOfEagleForms());

        FlurryAgent.logEvent("Run Summary", articleParams2, false);
	}

	private void UpdateDistance(string text)
	{
        meters.Text = text;
	}	

	private void UpdateCollectedCrystals(string text)
	{
        collected.Text = text;
	}
	
	private void UpdateBestRun(string text)
	{
        bestRun.Text = text;
	}

	private void UpdateTotalCoins(string text)
	{
        totalCoins.Text = text;
	}

	public void PlayAgain()
	{
		loadingScene.gameObject.SetActiveRecursively(true);
	}
	
	public void OpenTwitter()
	{
		twitter.OpenPopup();
	}

	public void OpenRanking()
	{
		Ranking.Instance.ShowRanking();
	}

	public void OpenStore()
	{
		Application.LoadLevel("EquipScene");
	}

    /// <summary>
    /// Each label is paired with an upper bound; NumberGroups.Get maps the value to one of these
    /// labels.
    /// </summary>
    private string GetNumberOfEagleForms()
    {
        
        int value = Flying.Instance.numberOfEagleForms;

        Dictionary<string, float> intervals = new Dictionary<string, float>()
        {
            {"(0) feather", 0},
            {"(1 to 2) feathers", 2},
            {"(2 to 4) feathers", 4},
            {"(5 to 6) feathers", 6},
            {"(More than 7) feathers", float.MaxValue}
        };    

        return NumberGroups.Get(intervals, value);
    }

    private string GetCrystalsCollected()
	{

        int value = GameResult.Crystals;

        Dictionary<string, float> intervals = new Dictionary<string, float>()
        {
            {"(0 to 100) Crystals", 100},
            {"(100 to 200) Crystals", 200},
            {"(200 to 300) Crystals", 300},
            {"(300 to 400) Crystals", 400},
            {"(400 to 500) Crystals", 500},
            {"More than 500) Crystals", float.MaxValue}
        };    

        return NumberGroups.Get(intervals, value);
    }

    private string GetCoinsEarned()
    {
        // 120 crystals plus two completed missions (600) gives 720, which lands past the top bound
        // of 500.
        int value = GameResult.Crystals + coinsBonus;

        Dictionary<string, float> intervals = new Dictionary<string, float>()
        {
            {"(0 to 100) Coins", 100},
            {"(100 to 200) Coins", 200},
            {"(200 to 300) Coins", 300},
            {"(300 to 400) Coins", 400},
            {"(400 to 500) Coins", 500},
            {"More than 500) Coins", float.MaxValue}
        };

        return NumberGroups.Get(intervals, value);
    }

    private string GetDistanceAtDeath()
    {

        // Distance is bucketed against the upper bounds 200, 500, 800, 1100, 1500 and 2000, with
        // float.MaxValue as the last.
        int value = GameResult.Distance;

        Dictionary<string, float> intervals = new Dictionary<string, float>()
        {
            {"(0 to 200) m", 200},
            {"(200 to 500) m", 500},
            {"(500 to 800) m", 800},
            {"(800 to 1100) m", 1100},
            {"(1100 to 1500) m", 1500},
            {"(1500 to 2000) m", 2000},
            {"(More than 2000) m", float.MaxValue}
        };

        return NumberGroups.Get(intervals, value);
    }
}
