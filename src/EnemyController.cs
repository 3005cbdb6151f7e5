/*
 * Decides which spots of a segment get an enemy and takes those enemies from pools. The
 * character's current mode picks the pool and the weighted table: ground lumberjacks while
 * Running, tree climbers while Flying. Each spot gets one SpawnSpot result, in the same order as
 * the input spots, and each spawned one takes the next enemy from the matching pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnemyController : MonoBehaviour {
  public Enemy treeEnemy;
  public Enemy floorEnemy;
  Manager <Enemy> floorManager;
  Manager <Enemy> treeManager;

  Distribution floorDistribution;
  Distribution treeDistribution;

  private static EnemyController _instance;
  private static Quaternion rotation = Quaternion.Euler(new Vector3(0, 270f, 0));

  public static EnemyController Instance {
    get {
      if (_instance == null)
        _instance = (EnemyController) FindObjectOfType(typeof(EnemyController));
      return _instance;
    }
  }

  const string LUMBERJACK = "Lumberjack";
  const string TREECLIMBER = "Treeclimber";
  void Start () {
    // Each pool holds 10 instances with no parent, all rotated 270 degrees about Y.
    floorManager = new Manager<Enemy>(floorEnemy, 10, null, rotation);
    floorDistribution = new Distribution();
    floorDistribution.Add(LUMBERJACK, 40);
    // The NONE entry makes a spot stay empty; its weight is set against that of the enemy entry.
    floorDistribution.Add(Distribution.NONE, 60);


    treeManager = new Manager <Enemy>(treeEnemy, 10, null, rotation);
    treeDistribution = new Distribution();
    treeDistribution.Add(TREECLIMBER, 50);
    treeDistribution.Add(Distribution.NONE, 60);
  }

  /// <summary>
  /// The returned list matches the spots one to one, so callers can line results up by index.
  /// </summary>
  public List <SpawnSpot> Spawn (List <Spot> spots, Vector3 worldPosition) {
    List <SpawnSpot> spawnSpots = new List <SpawnSpot>();
    foreach (var spot in spots) {
      // In any mode but Running or Flying the spot stays empty.
      SpawnSpot spawnSpot = new SpawnSpot();
      if (Character.Instance.mode == Character.Mode.Running) {
        spawnSpot = Spawn(spot, worldPosition, floorDistribution);
      } else if (Character.Instance.mode == Character.Mode.Flying) {
        spawnSpot = Spawn(spot, worldPosition, treeDistribution);
      }

      spawnSpots.Add(spawnSpot);
      if (!spawnSpot.spawned) {
        continue;
      }
      // The pool is chosen by the current mode, not by kindOf.
      if (Character.Instance.mode == Character.Mode.Running) {
        floorManager.Next(spawnSpot.worldPosition);
      } else if (Character.Instance.mode == Character.Mode.Flying) {
        treeManager.Next(spawnSpot.worldPosition);
      }
    }
    
    return spawnSpots;
  }

  /// <summary>
  /// Draws one key from the table; null or NONE gives a SpawnSpot with spawned left false.
  /// Otherwise the spot's local offset is added to the segment origin, e.g. local (2, 0, 0) plus
  /// world (100, 1, 0) gives (102, 1, 0).
  /// </summary>
  public SpawnSpot Spawn (Spot spot, Vector3 worldPosition, Distribution distribution) {
    SpawnSpot spawnSpot = new SpawnSpot();

    string spawn = distribution.Sort();
    if (spawn == null || spawn == Distribution.NONE) {
      return spawnSpot;
    }

    spawnSpot.spawned = true;
    spawnSpot.kindOf = spawn;
    spawnSpot.worldPosition = spot.localPosition + worldPosition;

    return spawnSpot;
  }
}
