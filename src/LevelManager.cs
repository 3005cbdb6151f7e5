/*
 * Every GameManager.UpdateTime seconds, picks the level from the distance run and announces
 * changes. GetDifficulty turns the character's x position into a difficulty value within the
 * current level's range.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
    private GameManager gameManager;
    private Character character;

    private float timePassed;
    private static LevelManager _instance;

    public static LevelManager Instance
    {
        get {
            if(_instance == null) 
            {
                _instance = (LevelManager) FindObjectOfType(typeof(LevelManager));
            }

            return _instance;
        }
    }
    
    void Awake () {
        character = Character.Instance;
        gameManager = GameManager.Instance;
	}

    void Update()
    {
        timePassed += Time.deltaTime;
        if (timePassed < GameManager.UpdateTime) {
            return;
        }
        timePassed = 0;
        MyUpdate();
    }

    private void MyUpdate() {
        UpdateLevel();
    }

    private void UpdateLevel(){
        int distance = DistanceManager.Instance.Amount;
        Level currentLevel = gameManager.currentLevel;
        // Level distances are thresholds checked in order: with easy at 500 and medium at 1500, a
        // distance of 700 selects medium, and 1500 or more selects hard.
        if (distance < gameManager.easy.distance) {
            currentLevel = gameManager.easy;
        } else if (distance < gameManager.medium.distance) {
            currentLevel = gameManager.medium;
        } else {
            currentLevel = gameManager.hard;
        }

        if (currentLevel != gameManager.currentLevel) {
            // Listeners receive the level being entered, before currentLevel is replaced.
            GameManager.LevelUpdated(currentLevel);
            gameManager.currentLevel = currentLevel;
        }
    }

    public GameManager.Difficulty GetDifficulty(out float howDifficult) {
        float d, z;

        switch (gameManager.currentLevel.difficulty)
        {
            case GameManager.Difficulty.Easy:
                d = gameManager.easy.distance;
                z = 0;
                break;
            case GameManager.Difficulty.Hard:
                d = gameManager.hard.distance;
                z = gameManager.medium.distance;
                break;
            default:
                d = gameManager.medium.distance;
                z = gameManager.easy.distance;
                break;
        }

        // Maps x linearly from z to d onto the range min to max, giving max at x = d and min at x
        // = z. For example, easy from 0 to 100 with min 0 and max 1 gives 0.5 at x = 50. If d
        // equals z, nd is zero and the float division yields infinity or NaN.
        float a = gameManager.currentLevel.howDifficult.max - gameManager.currentLevel.howDifficult.min;
        float nd = d - z;
        float m = a / nd;
        float y = gameManager.currentLevel.howDifficult.max - d * a / nd;
        int x = (int) character.myTransform.position.x;
        howDifficult = (m * x) + y;
        return gameManager.currentLevel.difficulty;
    }
}
