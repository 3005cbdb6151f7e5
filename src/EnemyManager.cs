/*
 * Tallies enemies by how each encounter ended, keeping counters that MissionManager copies into
 * its mission checks.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
    private static EnemyManager _instance;
    public int neutralizedEnemies;
    public int neutralizedEnemiesByPowerUp;
    public int notNeutralizedEnemies;
    public int totalEnemies;
    Character character;


    void Awake()
    {
        neutralizedEnemies = 0;
        neutralizedEnemiesByPowerUp = 0;
        notNeutralizedEnemies = 0;
        totalEnemies = 0;
        character = Character.Instance;
    }

    public static EnemyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (EnemyManager)FindObjectOfType(typeof(EnemyManager));
            }

            return _instance;
        }
    }

    /// <summary>
    /// Each enemy adds one to totalEnemies and to exactly one of the neutralized or not-neutralized
    /// counters; power-up kills are counted again, as a subset of neutralized.
    /// </summary>
    public void CountEnemies(Enemy enemy) {

        if (enemy.neutralized)
        {
            neutralizedEnemies++;
            if (enemy.byNaturesEssence)
            {
                neutralizedEnemiesByPowerUp++;
            }
        }
        else
        {
            notNeutralizedEnemies++;
        }
        totalEnemies++;
	}

    public static void Count(Enemy enemy) {
        // Unity's null check on the object lets callers report enemies even when no EnemyManager
        // is in the scene; the report is then dropped.
        if (Instance) {
            Instance.CountEnemies(enemy);
        }
    }
}
