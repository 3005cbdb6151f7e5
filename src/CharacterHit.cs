/*
 * Trigger on a child of an Enemy: a Character touching it kills that Enemy in comet mode,
 * otherwise reports the hit and plays the collision sound.
 */
using UnityEngine;

public class CharacterHit : MonoBehaviour {
  private Enemy enemy;
  private bool hasCollided;

  void Start () {
    // The trigger sits on a child object, so the Enemy component is read from the parent.
    enemy = transform.parent.GetComponent<Enemy>();
  }

  void OnTriggerEnter (Collider collider) {
    // Any collider without a Character component is ignored.
    if (!collider.GetComponent<Character>()) {
      return;
    }
    if (Character.Instance.CometMode) {
      enemy.Die(false);
      return;
    }

    GameManager.CharacterHit(enemy);
    AudioControl.Instance.colideEnemyAudio.Play();
  }
}
