/*
 * Acts as the static hub of a run. Other components call its static methods, which forward to the
 * manager singletons cached in Awake or raise static events for listeners. Awake looks those
 * managers up and resets GameResult, and Start puts the run on the easy level and counts an
 * attempt. Hits, deaths and pause requests flow through here. A death leads through a delayed
 * coroutine either to a continue popup or to the results scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static Vector3 Limbo = new Vector3(-500, -500, -500);
    /// <summary>
    /// Interval in seconds that DistanceManager, LevelManager and MissionManager wait between their
    /// throttled updates.
    /// </summary>
    public static float UpdateTime = 0.2f;

    private int lives;
    public int initialLives = 3;

    public bool pause;

    public Level easy;
    public Level medium;
    public Level hard;

    protected ScoreManager scoreManager;
    protected SpecialSkillsManager specialSkillsManager;

    public delegate void LevelHandler(Level level);
    public delegate void MissionHandler(Mission mission);
    public delegate void IntHandler(int val);
    public delegate void SkillHandler(Skills skill);

    /// <summary>
    /// An event with no subscribers is null, so every raiser below checks for null before invoking.
    /// </summary>
    public static event LevelHandler OnLevelUpdated;
    public static event MissionHandler OnMissionCompleted;
    public static event IntHandler OnScoreUpdated;
    public static event IntHandler OnDistanceUpdated;
    public static event IntHandler OnLivesUpdated;
    public static event SkillHandler OnUseSkill;

    public Level currentLevel { get; set; }
    public Character character { get; set; }
    public LevelManager levelManager { get; set; }
    public LifeManager lifeManager { get; set; }
    public DistanceManager distanceManager { get; set; }
    public PickUpManager pickUpManager { get; set; }
    
    public enum Difficulty
    {
        /// <summary>
        /// Numbering starts at 1, so Medium is 2 and Hard is 3.
        /// </summary>
        Easy = 1,
        Medium,
        Hard
    }

    public enum Skills
    {
        NATURES_TOUCH
    }

    private static GameManager _instance;

    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (GameManager)FindObjectOfType(typeof(GameManager));
            }

            return _instance;
        }
    }

    public static int InitialLives {
        get {
            // Reads the serialized field directly, so LifeManager can call it from its own Awake
            // whichever Awake runs first.
            return Instance.initialLives;
        }
    }

    public static int Lives {
        get {
            return LifeManager.Instance.lives;
        }
    }

    void Awake()
    {
        // GameResult is cleared here so each loaded scene starts recording score and distance from
        // nothing.
        GameResult.Reset();
        levelManager = LevelManager.Instance;
        lifeManager = LifeManager.Instance;
        scoreManager = ScoreManager.Instance;
        distanceManager = DistanceManager.Instance;
        specialSkillsManager = SpecialSkillsManager.Instance;
        character = Character.Instance;
        pickUpManager = PickUpManager.Instance;
        lives = initialLives;
        LifeManager.Instance.maxLives = initialLives;
    }

    void Update()
    {        
    }

    void Start() {
        currentLevel = easy;
        Profile.numberTries++;
    }

    public static bool isPaused() {
        return Instance.pause;
    }

    public static void Pause(bool on) {
        Instance.pause = on;
        // A time scale of zero freezes updates driven by Time.deltaTime, and scaled waits, until
        // play resumes.
        Time.timeScale = on ? 0 : 1;
    }

    public static void Play() {
        Pause(false);
        Character.Instance.GoToInitialMode();

        HUDConsumableItensControl.Instance.Show();
        PersistentObject.Instance.hideAd();
        FlurryPersistentEvents.AddRun();
        Debug.Log("Play");
    }

    public static void Revive()
    {
        Instance.character.Reset();
        LifeManager.Instance.ResetLife();
        AvatarChangesManager.Instance.DisableChanges();
        Instance.pause = false;

        AvatarChangesManager.Instance.reviveEffect.gameObject.active = true;
    }

    public static GameManager.Difficulty GetDifficulty(out float howDifficult) {
        return Instance.levelManager.GetDifficulty(out howDifficult);
    }

    public static void LevelUpdated(Level level) {
        if (OnLevelUpdated != null) {
            OnLevelUpdated(level);
        }
    }

    public static void Score(int score) {
        Instance.scoreManager.Score(score);
    }
    public static void ScoreUpdated(int score) {
        if (OnScoreUpdated != null) {
            OnScoreUpdated(score);
        }
        // Listeners are told first, then the value is recorded in GameResult.
        GameResult.RegisterScore(score);
    }

    public static void DistanceUpdated(int distance) {
        if (OnDistanceUpdated != null) {
            OnDistanceUpdated(distance);
        }
        GameResult.RegisterDistance(distance);
    }

    public static void BlessedStonePicked() {
        Instance.character.TransformToMode(Character.Mode.Flying);        
    }
    public static void CharacterHit(Enemy enemy) {
        // While AvatarChangesManager.NaturesEssenceEnabled() is true, a hit calls the enemy's
        // Die(true) and the character takes no damage.
        if (AvatarChangesManager.NaturesEssenceEnabled()) {
            enemy.Die(true);
            return;
        }
        AvatarChangesManager.EnableVisualHit();
        // A running character loses a life, a flying one only drops back to running, and other
        // modes ignore the hit.
        switch (Instance.character.mode) {
            case Character.Mode.Running:
                Instance.lifeManager.DecreaseLife();
                Running.Instance.AnimationHit();
                break;
            case Character.Mode.Flying:
                Instance.character.TransformToMode(Character.Mode.Running);
                Flying.Instance.ShowDeathAnimation();
                break;
            default:
                break;
        }
    }

    public static void CharacterDead(bool zeroLife)
    {
        Instance.character.mode = Character.Mode.Dead;

        // WaitForSeconds counts scaled time, so with the 0.6 time scale set just after, a 2.2
        // second wait lasts about 3.7 real seconds and a 0.5 second wait about 0.8.
        Instance.StartCoroutine(GameOver(zeroLife ? 2.2f : .5f));
        Time.timeScale = .6f;
    }

    public static void LivesUpdated(int lives)
    {
        if (OnLivesUpdated != null)
        {
            OnLivesUpdated(lives);
        }
    }

    public static IEnumerator GameOver(float time)
    {
        yield return new WaitForSeconds(time);

        // hasContinue decides the outcome: a pending continue opens the popup, otherwise the run
        // ends in the results scene.
        if (Instance.lifeManager.HasContinue())
        {
            AskForContinue();
        }

        else
        {
            Application.LoadLevel("ResultsScene");
        }
    }

    public static void AskForContinue() {
        ContinuePopupControl.Open ();
    }

    public static void UseSkill(Skills skill) {
        if (OnUseSkill != null) {
            OnUseSkill(skill);
        }
    } 

    public static bool AskForActiveNaturesTouch() {
        return Instance.specialSkillsManager.AskForActiveNaturesTouch();
    }

    public static void MissionCompleted(Mission mission) {
        if (OnMissionCompleted != null) {
            OnMissionCompleted(mission);
        }
    }

	public static void GetPickup(string type)
	{
		// The type string is passed on unchanged; PickUpManager ignores any value other than its
		// two known names.
		Instance.pickUpManager.PickUps(type);
	}
}
