/*
 * Holds the character's remaining lives and broadcasts every change through
 * GameManager.LivesUpdated. ResetLife restores the count to GameManager.InitialLives and clears
 * any pending continue.
 */
using UnityEngine;

public class LifeManager : MonoBehaviour {
    private GameManager gameManager;
    [HideInInspector]
    public int lives;
    [HideInInspector]
    public int maxLives;
    private Life[] lifes;

    /// <summary>
    /// When true, GameManager.GameOver offers a continue instead of loading the results scene.
    /// </summary>
    public bool hasContinue;

    private static LifeManager _instance;

    public static LifeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (LifeManager)FindObjectOfType(typeof(LifeManager));
            }

            return _instance;
        }
    }

    void Awake()
    {
        gameManager = GameManager.Instance;
        lifes = (Life[]) FindObjectsOfType(typeof(Life));
        // ResetLife reads GameManager's serialized initialLives, which is usable even if
        // GameManager's Awake has not yet run.
        ResetLife();
    }

    public bool HasContinue()
    {
        return hasContinue;
    }

    public void SetMaxLife(int lives)
    {
        maxLives = lives;
        // Sets both the cap and the current count, so the lives start full.
        this.lives = lives;
        UpdateLife();
    }

    public void SetLife(int lives)
    {
        this.lives = lives;
        UpdateLife();
    }

    public void DecreaseLife()
    {
        lives--;
        UpdateLife();
    }

    public void ZeroLife()
    {
        lives = 0;
        UpdateLife();
    }

    void UpdateLife()
    {
        GameManager.LivesUpdated(lives);
    }

    public void ResetLife()
    {
        lives = GameManager.InitialLives;
        hasContinue = false;
        UpdateLife();
    }
}
