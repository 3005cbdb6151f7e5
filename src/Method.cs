/*
 * A named step that chooses the next step name from a weighted table kept for each difficulty, or
 * returns its own name when the draw gives null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Method {
  public string name;
  public Distribution easy;
  public Distribution medim;
  public Distribution hard;
  private Dictionary <GameManager.Difficulty, Distribution> distributions;

  public Method (string name) {
    this.name = name;
    distributions = new Dictionary <GameManager.Difficulty, Distribution>();
  }
  //--------------- Destribution ------------

  public string Next (GameManager.Difficulty difficulty) {
    // The dictionary indexer throws KeyNotFoundException for a difficulty that was never added.
    Distribution distribution = distributions[difficulty];
    string next = distribution.Sort();
    return next == null ? name : next;
  }

  public void Add (GameManager.Difficulty difficulty, Dictionary <string, int> probabilities) {
    // Dictionary.Add throws ArgumentException if the same difficulty is added twice.
    distributions.Add(difficulty, new Distribution(probabilities));
  }
}
