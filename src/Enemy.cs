/*
 * A pooled enemy that cycles through activation, death and hiding. Awake caches its components,
 * starts a looping pose and builds a weighted set of poses. Reset brings a pooled instance back at
 * a new position with a pose drawn from that set. Die plays the death clip, disables the hit
 * trigger and counts the kill. Hide deactivates it and parks it at GameManager.Limbo. The per-life
 * flags are cleared in both Awake and Reset.
 */
using UnityEngine;

public class Enemy : MonoBehaviour, IManaged {
  public Transform myTransform { get; set;}
  public Animation myAnimation { get; set;}
  public GameObject myGameObject { get; set;}

  private Collider hitCollider { get; set;}

  private const string CUT = "cut";
  private const string IDLE1 = "idle1";
  private const string IDLE2 = "idle2";
  private const string IDLE3 = "idle3";
  private const string DEATH = "death";
  private const string TREECLIMBER_IDLE = "dangle";

  void Awake () {
    // This is the CharacterHit child's trigger; Die disables it so a dying enemy can't hit the
    // character again, and Reset re-enables it.
    hitCollider = GetComponentInChildren<CharacterHit>().collider;
    myAnimation = this.animation;
    myTransform = transform;
    myGameObject = myTransform.gameObject;
    myAnimation.wrapMode = WrapMode.Loop;
    if (treeClimber) {
      myAnimation.Play(TREECLIMBER_IDLE);
    } else {
      myAnimation.Play(CUT);
    }
    // Only the death clip plays once; every other clip keeps the looping wrap mode set above.
    myAnimation[DEATH].wrapMode = WrapMode.Once;
    distribution = new Distribution();

    // Tree climbers have a single dangle pose, while ground enemies get four poses with equal
    // weights of 25 each.
    if (treeClimber) {
      distribution.Add(TREECLIMBER_IDLE, 100);  
    } else {
      distribution.Add(CUT, 25);
      distribution.Add(IDLE1, 25);
      distribution.Add(IDLE2, 25);
      distribution.Add(IDLE3, 25);  
    }

    wasCounted = false;
    neutralized = false;
    byNaturesEssence = false;
  }

  public void Hide () {
    myGameObject.SetActiveRecursively(false);
    myTransform.position = GameManager.Limbo;
  }

  public void Reset (Vector3 position, Quaternion rotation) {
    myGameObject.SetActiveRecursively(true);
    rigidbody.isKinematic = false;
    hitCollider.enabled = true;
    // The pose comes from the weighted set built in Awake.
    string animationToPlay = distribution.Sort();
    myAnimation.Play(animationToPlay);

    myTransform.position = position;
    wasCounted = false;
    neutralized = false;
    byNaturesEssence = false;
  }

  Distribution distribution;

  public bool treeClimber = false;

  public GameObject capsuleFire;
  public bool neutralized = false;
  public bool byNaturesEssence = false;

  public void Die (bool naturesEssenceEnabled) {
    AudioControl.Instance.neutralizeEnemyAudio.Play();
    // The flag records whether this death came with nature's essence enabled; CharacterHit passes
    // false for comet mode.
    byNaturesEssence = naturesEssenceEnabled;
    neutralized = true;
    myAnimation.Play(DEATH);
    hitCollider.enabled = false;
    Count();
  }
  /// <summary>
  /// Guards Count so EnemyManager counts each life at most once, even if Count is called again;
  /// Reset clears it.
  /// </summary>
  bool wasCounted = false;

  private static Enemy _instance;

  public static Enemy Instance {
    get {
      if (_instance == null)
        _instance = (Enemy) FindObjectOfType(typeof(Enemy));
      return _instance;
    }
  }

  public void Count () {
    if (!wasCounted) {
      EnemyManager.Count(this);  
      wasCounted = true;
    }
  }
}
