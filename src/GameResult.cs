/*
 * Holds score and distance for a run behind static accessors. A scene object is found lazily and
 * cached; each getter returns 0 and each register call does nothing while no instance exists. The
 * game clock starts at the first level load.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameResult : MonoBehaviour {
  private int distance;
  private int score;

  private List <Mission> missions;

  private static GameResult _instance;

  private float startTime;

  private static GameResult Instance {
    get {
      if (_instance == null)
        _instance = (GameResult) FindObjectOfType(typeof(GameResult));
      return _instance;
    }
  }

  void Start () {

  }

  void Update () {

  }

  /// <summary>
  /// Dropping the cache stops the static accessors from reaching a destroyed object during
  /// shutdown.
  /// </summary>
  void OnApplicationQuit () {
    _instance = null;
  }

  void Clear () {
    score = 0;
    distance = 0;
  }

  /// <summary>
  /// Clears the values and drops the cache, so the next access searches the scene again.
  /// </summary>
  public static void Reset () {
    if (_instance == null) {
      return;
    }
    _instance.Clear();
    _instance = null;
  }

 // getter setter

  public static int Score {
    get {
      return Instance == null ? 0 : Instance.score;
    }
  }

  public static int Distance {
    get {
      return Instance == null ? 0 : Instance.distance;
    }
  }

  public static int Crystals {
    get {
      return Instance == null ? 0 : Instance.score;
    }
  }

  public static void RegisterScore (int score) {
    if (Instance == null) {
      return;
    }
    Instance.score = score;
  }

  public static void RegisterDistance (int distance) {
    if (Instance == null) {
      return;
    }
    Instance.distance = distance;
  }

  public static float GameTime {
    get {
      return Instance == null ? 0 : Time.time - Instance.startTime;
    }
  }

  private void OnLevelWasLoaded (int level) {
    // startTime stays 0 until the first load, so later loads keep the original start. With a first
    // load at 3 s and Time.time at 10 s, GameTime is 7.
    if (startTime == 0) {
      startTime = Time.time;
    }
  }
}
