/*
 * Backs the coin store screen. It logs a screen-view analytics event at start and lets callers set
 * three price labels. It also exposes a static credits label and a static status string, which
 * ButtonManager's billing handlers overwrite.
 */
using System.Xml.Serialization;
using UnityEngine;

public class GetCoinsManager : MonoBehaviour
{
    public static SpriteText credits;
    public SpriteText price1;
    public SpriteText price2;
    public SpriteText price3;
	
	public static string label="saida";
	
	// Use this for initialization
	void Start()
	{
        FlurryAgent.logEvent("Get coins screen", false);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
	
	void OnGUI()
	{
	}
	
	/// <summary>
	/// Writes to the static credits label, which must already be assigned before this is called.
	/// </summary>
	public static void UpdateCredits(string newCredit)
    {
        credits.Text = newCredit;
    }
	
	public void UpdatePrices(string newPrice1, string newPrice2, string newPrice3)
	{
		price1.Text = newPrice1;
		price2.Text = newPrice2;
		price3.Text = newPrice3;
	}

}
