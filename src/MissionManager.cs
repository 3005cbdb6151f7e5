/*
 * Checks the player's active missions against a snapshot of run statistics every
 * GameManager.UpdateTime seconds. Each tick first copies counters from the enemy, pickup,
 * distance, character and edge-jump managers into a GameInfo. It then asks each remaining mission
 * whether it is done. A finished mission plays a sound, is announced through
 * GameManager.MissionCompleted, is shown in the dialog and is dropped from the list.
 */
using System.Collections.Generic;

using UnityEngine;

public class MissionManager : MonoBehaviour
{
    private static MissionManager _instance;

    PickUpManager pickUpManager;
    ScoreManager scoreManager;
    DistanceManager distanceManager;
    Character characterManager;
    EnemyManager enemyManager;
    LifeManager lifeManager;
    EdgeJump edgeJump;


    public Transform MissionDialog;
    List<Mission> missions;
    GameInfo gameInfo;
    private float timePassed;
    void Awake()
    {
        // The dispatched missions are copied into a list owned here, so removing completed ones
        // changes only this copy.
        List<Mission> m = MissionDispatcher.dispatchMissions();
        missions = new List<Mission>();

        foreach (Mission ms in m)
        {
            missions.Add(ms);
        }
        enemyManager = EnemyManager.Instance;
        // These read properties filled in GameManager's Awake, so that Awake must already have
        // run, or the cached fields stay null.
        characterManager = GameManager.Instance.character;
        pickUpManager = GameManager.Instance.pickUpManager;
        distanceManager = GameManager.Instance.distanceManager;
        lifeManager = GameManager.Instance.lifeManager;
        edgeJump = EdgeJump.Instance;
        edgeJump.distanceConst = 1.5f;
    }

    void Start()
    {
        // Unity calls Start before the first Update, so gameInfo exists before CollectGameInfo
        // writes to it.
        gameInfo = new GameInfo();
    }


    void Update()
    {
        timePassed += Time.deltaTime;
        if (timePassed < GameManager.UpdateTime)
        {
            return;
        }
        timePassed = 0;
        MyUpdate();
    }

    private void MyUpdate()
    {
        CollectGameInfo();
        UpdateMissions();
    }

    private void UpdateMissions()
    {
        if (missions == null)
        {
            return;
        }
        // At most one mission completes per tick; the break right after Remove is required because
        // continuing a foreach over a modified list throws.
        foreach (Mission mission in missions)
        {
            bool isDone = mission.isDone(gameInfo);
            if (isDone)
            {

                AudioControl.Instance.missionFeedbackAudio.Play();
                GameManager.MissionCompleted(mission);
                MissionDialog.GetComponent<MissionCompleted>().ShowDialog(mission);
				missions.Remove(mission);
                break;
            }
        }
    }

    private void CollectGameInfo()
    {
        // Only the counters set here change; other GameInfo fields, such as aerialStunt or
        // characterHeight, keep their constructor values, so missions that check them see zero.
        gameInfo.evadedEnemies = enemyManager.notNeutralizedEnemies;
        gameInfo.neutralizedEnemies = enemyManager.neutralizedEnemies;
        gameInfo.powerupNeutralizedEnemies = enemyManager.neutralizedEnemiesByPowerUp;
        gameInfo.doubleJumps = characterManager.DoubleJumps();
        gameInfo.distance = distanceManager.Amount;
        gameInfo.crystals = pickUpManager.amountCrystals;
        gameInfo.flightPoints = characterManager.flightPoints;
        gameInfo.powerups = pickUpManager.amountPowerUp;
        gameInfo.characterMode = characterManager.mode;
        gameInfo.edgeJump = edgeJump.edgeJumps;
        gameInfo.offScreen = characterManager.outOfScreenCount;
        gameInfo.flightDistance = characterManager.flightDistance;
    }

    void OnGUI()
    {
    }



    public static MissionManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (MissionManager)FindObjectOfType(typeof(MissionManager));
            }

            return _instance;
        }
    }



   

    /// <summary>
    /// Plain snapshot passed to Mission.isDone; all counters start at zero and the mode starts at
    /// Running.
    /// </summary>
    public class GameInfo
    {
        public GameInfo()
        {
            aerialStunt = 0;
            characterHeight = 0;
            characterMode = Character.Mode.Running;
            characterPosition = Vector2.zero;
            crystals = 0;
            distance = 0;
            doubleJumps = 0;
            edgeJump = 0;
            evadedEnemies = 0;
            flightPoints = 0;
            flightDistance = 0;
            jumpsOutOfScreen = 0;
            neutralizedEnemies = 0;
            powerupNeutralizedEnemies = 0;
            powerups = 0;
            specialItens = 0;
            topViewEdge = 0f;
            offScreen = 0;
        }
        public int distance { get; set; }
        public int flightDistance { get; set; }
        public int powerups { get; set; }
        public int specialItens { get; set; }
        public int crystals { get; set; }
        public int flightPoints { get; set; }

        public Character.Mode characterMode { get; set; }
        public int aerialStunt { get; set; }
        public int evadedEnemies { get; set; }
        public int neutralizedEnemies { get; set; }
        public int powerupNeutralizedEnemies { get; set; }
        public int doubleJumps { get; set; }
        public int edgeJump { get; set; }
        public int jumpsOutOfScreen { get; set; } 
        public Vector2 characterPosition { get; set; }
        public float characterHeight { get; set; }
        public float topViewEdge { get; set; }
        public int numberOfEagleForms { get; set; }
        public int offScreen { get; set; }
    }
}
