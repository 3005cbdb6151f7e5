/*
 * Answers requests to start special skills. AskForActiveNaturesTouch returns true only while
 * NaturesTouch is not already activated, so callers get false while it is running.
 */
using UnityEngine;

public class SpecialSkillsManager : MonoBehaviour
{
	static SpecialSkillsManager _instance;
	
	public static SpecialSkillsManager Instance {
		get {
			if (!_instance) {
				_instance = (SpecialSkillsManager)FindObjectOfType (typeof(SpecialSkillsManager));
			}
			return _instance;
		}
	}
	
	private GameManager gameManager;

    private void Start()
    {
        gameManager = GameManager.Instance;
    }

    public bool AskForActiveNaturesTouch()
    {
        if (NaturesTouch.Instance.Activated)
            return false;
        return true;
    }
}
