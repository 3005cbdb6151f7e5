/*
 * Places pooled trunks ahead of the character while it is in Flying mode. Start builds one pool
 * per prefab name and instantiates a separate first trunk parked at GameManager.Limbo. On the
 * first throttled tick in Flying mode, that first trunk is placed at the character's x. Later
 * ticks add a trunk whenever the latest one is less than 40 units ahead. EnableTrunks shows or
 * hides every pooled trunk, and enabling rearms the first-trunk placement and the start offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrunkController : Controller {
  private static TrunkController _instance;
  public Vector3 min;
  public Vector3 max;
  public Trunk trunk;

  /// <summary>
  /// A new trunk's height ranges from min.y to min.y plus this value.
  /// </summary>
  public float maxHeightDiff = 6;
  public float distanceToStart;
  private Character.Mode mode = Character.Mode.Flying;

  public Trunk[] prefabs;
  private Dictionary <string, Manager <Trunk>> managers;
  public Trunk firstTrunkPrefab;
  /// <summary>
  /// Kept outside the pools, so EnableTrunks neither shows nor hides it.
  /// </summary>
  private Trunk firstTrunk;

  private bool isFirstTime;
  private float timePassed;
  private bool useDistanceToStart;

  public static TrunkController Instance {
    get {
      if (_instance == null)
        _instance = FindObjectOfType(typeof(TrunkController)) as TrunkController;
      return _instance;
    }
  }

  void Start () {
    character = Character.Instance;
    managers = new Dictionary <string, Manager <Trunk>>();
    foreach (Trunk prefab in prefabs) {
      managers.Add(prefab.name, new Manager <Trunk>(prefab, 3, transform));
    }

    firstTrunk = (Trunk) Instantiate(firstTrunkPrefab, GameManager.Limbo, firstTrunkPrefab.transform.rotation);
    isFirstTime = true;
    useDistanceToStart = true;
  }

  public void EnableTrunks (bool enabled) {
    foreach (var item in managers) {
      for (int i = 0; i < item.Value.GetSize(); i++) {
        item.Value.GetItem(i).gameObject.SetActiveRecursively(enabled);
        if (!enabled) {
          item.Value.GetItem(i).Hide();
        }
      }
    }

    if (enabled) {
      // Rearms the first trunk at the character and offsets the next trunk from the character by
      // distanceToStart.
      isFirstTime = true;
      useDistanceToStart = true;
    }
  }

  void Update () {
    // The timer also runs outside Flying mode, because the mode check is in MyUpdate.
    timePassed += Time.deltaTime;
    if (timePassed < GameManager.UpdateTime) {
      return;
    }
    MyUpdate();
    timePassed = 0;
  }
  void MyUpdate () {
    if (mode != Character.Instance.mode) {
      return;
    }

    if (isFirstTime) {
      // Trunks sit on the z = 5 plane at the lowest height, min.y.
      Vector3 firstPosition = new Vector3(character.transform.position.x, min.y, 5);
      firstTrunk.Reset(firstPosition, firstTrunkPrefab.transform.rotation);
      trunk = firstTrunk;
      isFirstTime = false;
    }

    if (ShouldCreateTrunk()) {
      Create();
    }
  }

  bool ShouldCreateTrunk () {
    // The field trunk always holds the newest trunk, so this measures how far the course reaches
    // ahead.
    return trunk.transform.position.x - character.transform.position.x < 40;
  }

  public void Create () {
    Trunk next = NextTrunk();
    if (next == null) {
      return;
    }
    float x = this.x();
    // The float Random.Range includes both ends, so heights run from min.y to min.y +
    // maxHeightDiff. With min.y 2, a spread of 6 and a draw of 1.5, the height is 6.5.
    float height = min.y + maxHeightDiff - Random.Range(0, maxHeightDiff);
    Vector3 nextPosition = LocalToWorldPosition(x, height);
    Vector3 rotation = Rotation();
    trunk = managers[next.name].Next(next.Center(nextPosition), rotation);
  }

  Trunk NextTrunk () {
    var availableTrunks = trunk.OnlyAvailable();
    // A null list gives no trunk, so Create skips this tick. The int Random.Range excludes its
    // upper bound, so the index stays below Count.
    return availableTrunks == null ? null : (Trunk) availableTrunks[Random.Range(0, availableTrunks.Count)];
  }

  public Vector3 Rotation () {
    // The int range 1 to 3 gives turns of 90, 180 or 270 degrees about Y, never 0.
    return new Vector3(0, Random.Range(1, 4) * 90 , 0);
  }

  Vector3 LocalToWorldPosition (float x, float y) {
    // Only the first trunk after a start or re-enable is measured from the character plus
    // distanceToStart; each later one is measured from the previous trunk.
    if (useDistanceToStart) {
      useDistanceToStart = false;
      return new Vector3(character.transform.position.x + x + distanceToStart , y, 5);
    } else {
      return new Vector3(trunk.transform.position.x + x , y, 5);
    }
    
  }

  float x () {
    return Sort(max.x - min.x, min.x);
  }

  float y (float height) {
    float min_ = Mathf.Max(height - (max.y - min.y), 0);
    return Sort(min_, 0) + min.y;
  }

}
