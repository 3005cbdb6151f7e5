/*
 * Keeps the running score total and passes the new total to GameManager only when it changes. With
 * a total of 10, Score(0) sends nothing and Score(5) sends 15.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	static ScoreManager _instance;
	
	public static ScoreManager Instance {
		get {
			if (!_instance) {
				_instance = (ScoreManager)FindObjectOfType (typeof(ScoreManager));
			}
			return _instance;
		}
	}
	
	private int amount;
	
	void Awake ()
	{
		amount = 0;
	}

	public void Score(int score)
	{
        int oldAmount = amount;
        amount += score;
        if (amount == oldAmount)
            return;
       GameManager.ScoreUpdated(amount);
	}
}
