/*
 * Lazily finds and caches the scene's Ranking component as a singleton. UpdateScore forwards a
 * score to the assigned ZeeweComponent.
 */
using UnityEngine;

public class Ranking : MonoBehaviour 
{
	public static Ranking Instance
	{
		get
		{
			if ( Ranking._instance == null )
			{
				Ranking._instance = (Ranking)GameObject.FindObjectOfType( typeof( Ranking ) );
			}
			return Ranking._instance;
		}
	}
	
	public string leaderBoardID;
	
	public string openFeintAppName;
	public string openFeintKey;
	public string openFeintSecret;
	public string openFeintID;
	public int openFeintOrientation;
	
	private static Ranking _instance;
	
	void Awake()
	{
	}
	
	public void UpdateScore( long score )
	{
        // Scores submitted before the component reports ready are dropped, not queued.
        // zeeweComponent must be assigned.
        if (!this.zeeweComponent.IsReady) return;
	    this.zeeweComponent.GameOverSetScoreInt64(score);
    }

    public void ShowRanking()
    {
    }
    public ZeeweComponent zeeweComponent;
}
