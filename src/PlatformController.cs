/*
 * Generates the running course as a queue of pooled platforms ahead of the character. Start builds
 * one pool per prefab name, sets up the transition tables and seeds the queue with the initial
 * platform. Update works only in Running or StartingBoost mode and at fixed intervals. On each
 * tick it drops the front platform once the character has passed its end, then adds one when fewer
 * than two remain. A new platform's place comes from the character's jump arc, using an Up, Down
 * or Far placement chosen from a weighted chain that depends on the previous choice. The
 * platform's type is then the available prefab whose width is closest to a drawn target width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlatformController : Controller {
  public Platform initialPlatform;
  public Platform[] prefabs;
  private Dictionary <string, Manager <Platform>> managers ;

  public Dictionary <string, Method> methods ;
  private float updateTime;
  private float timePassed;
  public Range limit;

  private Character.Mode mode = Character.Mode.Running;
  public Platform currentPlatform {
    get {
      // The queue must not be empty; Start seeds it with initialPlatform before any getter is
      // used.
      return (Platform) queue.First.Value;
    }
  }

  public Platform nextPlatform {
    get {
      return queue.First.Next == null ? null : (Platform) queue.First.Next.Value;
    }
  }

  private Platform lastPlatform {
    get {
      return (Platform) queue.Last.Value;
    }
  }

  private static PlatformController _instance;

  public static PlatformController Instance {
    get {
      if (_instance == null)
        _instance = (PlatformController) FindObjectOfType(typeof(PlatformController));
      return _instance;
    }
  }
  public static Quaternion rotation = Quaternion.Euler(new Vector3(0, 180f, 0));
  const string UP = "Up";
  const string DOWN = "Down";
  const string FAR = "Far";
  /// <summary>
  /// Also the previous step of the placement chain, so NextMethod's draw depends on it.
  /// </summary>
  string method = FAR;
  public void NormalUpdateTime () {
    // Seconds between course checks.
    updateTime = 0.2f;
  }
  public void FastUpdateTime () { 
    updateTime = 0.1f;
  }
  void Start () {
    character = Character.Instance;
    managers = new Dictionary<string, Manager<Platform>>();
    foreach (Platform prefab in prefabs) {
      managers.Add(prefab.name, new Manager <Platform>(prefab, 3, transform));
    }

    TempMethod();
    queue.AddFirst(initialPlatform);
    NormalUpdateTime();
  }

  void Update () {
    if (GameManager.isPaused()) {
      return;
    }

    // Ticks run while the character is in this controller's mode (Running) or in StartingBoost,
    // and are skipped in any other mode.
    if (mode != Character.Instance.mode && Character.Instance.mode != Character.Mode.StartingBoost) {
      return;
    }

    timePassed += Time.deltaTime;
    if (timePassed < updateTime) {
      return;
    }

    // Any time past the interval is dropped. With 0.05 s frames and a 0.2 s interval, the fourth
    // frame runs a tick.
    timePassed = 0;
    if (ShouldRemovePlatform()) {
      Remove();
    }

    if (ShouldCreatePlatform()) {
      Create();
    }
  }

  bool ShouldRemovePlatform () {
    Platform current = currentPlatform;
    // Distance from the character to the world x of the front platform's end. A platform at x 50
    // with end.x 10 and the character at 61 gives -1, so the platform is removed.
    var end_X = current.transform.position.x + current.end.x - character.transform.position.x;
    return end_X < 0;
  }

  bool ShouldCreatePlatform () {
    // Each tick removes at most one platform and adds at most one, keeping the current platform
    // plus one ahead.
    return queue.Count < 2;
  }

  public void Create () {
    UpdateLevel();

    Platform next = null;
    Vector3 nextPosition = Vector3.zero;
    // Every retry draws a new placement step and position until some prefab is available there.
    do {
      nextPosition = NextPosition();
      next = NextPlatform(nextPosition);
    } while (next == null);

    // The pool is found by the chosen prefab's name, and Center turns the landing point into that
    // prefab's placement position.
    queue.AddLast(managers[next.name].Next(next.Center(nextPosition)));
  }

  void Remove () {
    queue.RemoveFirst();
  }

  private Platform NextPlatform (Vector3 position) {
    float available_X = 0;
    float difficulty_X = 0;
    // A huge starting minimum makes the first candidate always win. After that, an equal width
    // difference replaces the current pick on a coin flip.
    float min = int.MaxValue;
    var availablePlatforms = lastPlatform.OnlyAvailable(position.x, position.y, out available_X, out difficulty_X);
    float width = Sort(available_X - difficulty_X, difficulty_X);
    Platform closest = null;
    foreach (Platform platform in availablePlatforms) {
      float diff = Mathf.Abs(platform.Width() - width);
      // The candidate width is compared with the target width from Sort, e.g. a target of 12
      // against widths 10 and 15 picks the 10, which differs by 2.
      if (diff < min || (diff == min && UnityEngine.Random.Range(-1f, 1f) > 0 )) {
        min = diff;
        closest = platform;
      }
    }
    return closest;
  }

  /// <summary>
  /// Works out the landing spot from the jump arc of the character's speed (vx, vy) and vertical
  /// acceleration a, starting at the last platform's end height y0. x0 = -vx*vy/a is the horizontal
  /// distance to the apex. With vx 10, vy 5 and a -10, x0 is 5 and the apex y_atX0 is y0 + 1.25.
  /// </summary>
  Vector3 NextPosition () {
    Vector3 position;
    float vx = character.speed.x;
    float vy = character.speed.y;
    float a = character.acceleration.y;
    float y0 = lastPlatform.transform.position.y + lastPlatform.end.y;
    float x0 = - vx * vy / a;
    
    float y_atX0 = _y(x0, y0, vx, vy, a);
    float jumpTime = character.GetComponent<Running>().jumpTime;
    // Advances the chain: the step used here becomes the previous step for the next platform.
    method = NextMethod();
    switch (method) {
    case UP: position = Up(vx, vy, a, y0, x0, y_atX0, jumpTime); break;
    case DOWN: position = Down(vx, vy, a, y0, x0, y_atX0, jumpTime); break;
    case FAR: default: position = Far(vx, vy, a, y0, x0, y_atX0, jumpTime); break;
    }

    return LocalToWorldPosition(position.x, position.y);
  }

  Vector3 LocalToWorldPosition (float x, float y) {
    // x is measured from the last platform's world end, while y is already an absolute height; the
    // course stays on z = 0.
    return new Vector3(lastPlatform.WorldEnd().x + x, y, 0);
  }

  /// <summary>
  /// Picks a height between the start and the apex, then an x between the apex and where the
  /// falling arc reaches that height. Each value gets a random jitter of up to one jump's worth of
  /// speed, and the height is capped at limit.max.
  /// </summary>
  Vector2 Up (float vx, float vy, float a, float y0, float x0, float y_atX0, float jumpTime) {
    Range range = new Range();
    range.min = y0;
    range.max = y_atX0;
    float y = Sort(range);

    range.min = 0;
    range.max = vy * jumpTime;
    float dy = Rand(range);

    range.min = x0;
    range.max = _x(y, y0, vx, vy, a);
    float x = Sort(range);

    range.min = 0;
    range.max = vx * jumpTime;
    float dx = Rand(range);

    return new Vector2(x + dx, Mathf.Min(y + dy, limit.max));
  }

  /// <summary>
  /// Picks a height between the start and limit.min, then an x on the falling arc at that height.
  /// Jitter is added as in Up, and the height is not capped here.
  /// </summary>
  Vector2 Down (float vx, float vy, float a, float y0, float x0, float y_atX0, float jumpTime) {
    Range range = new Range();
    float yMin = limit.min;
    range.min = y0;
    range.max = yMin;
    float y = Sort(range);

    range.min = 0;
    range.max = vy * jumpTime;
    float dy = Rand(range);

    range.min = x0;
    range.max = _x(y, y0, vx, vy, a);
    float x = Sort(range);

    range.min = 0;
    range.max = vx * jumpTime;
    float dx = Rand(range);

    return new Vector2(x + dx, y + dy);
  }

  /// <summary>
  /// Picks an x between the apex and where the arc falls to limit.min, then a height between
  /// limit.min and the arc at that x. Jitter is added, and the height is capped at limit.max.
  /// </summary>
  Vector3 Far (float vx, float vy, float a, float y0, float x0, float y_atX0, float jumpTime) {
    Range range = new Range();
    float yMin = limit.min;


    range.min = x0;
    range.max = _x(yMin, y0, vx, vy, a);
    float x = Sort(range);
    range.min = 0;
    range.max = vx * jumpTime;
    float x2 = Rand(range);
   
    range.min = yMin;
    range.max = _y(x, y0, vx, vy, a);
    float y = Sort(range);
    range.min = 0;
    range.max = vy * jumpTime;
    float y2 = Rand(range);
    

    return new Vector2(x + x2, Mathf.Min(y + y2, limit.max));
  }


  // getters
  float _y (float x, float y0, float vx, float vy, float a) {
    // Height of the arc after horizontal distance x, using time t = x/vx: y0 + vy*t + a/2*t².
    return y0 + (vy / vx) * x + (a / 2) * Mathf.Pow(x / vx, 2);
  }

  float _x (float y, float y0, float vx, float vy, float a) {
    // Inverts _y for the later, falling root. For vx 10, vy 5, a -10 and y equal to y0 it gives
    // 10. A height above the apex makes the square root NaN.
    float t = - (vx * Mathf.Sqrt(-2f * a * y0 + 2f * a * y + Mathf.Pow(vy, 2f)) + vx * vy) / a;
    return t;
  }

  string NextMethod () {
    Method current = methods[method];
    // difficulty selects which of the step's weighted tables is drawn from.
    return current.Next(difficulty);
  }

  /// <summary>
  /// Builds the transition tables, where each step maps a difficulty to weights for the next step.
  /// Every table sums to 100; on Easy, after Up, Down has weight 50.
  /// </summary>
  private void TempMethod () {
    Dictionary <string, int> easyUp = new Dictionary <string, int>();
    easyUp.Add(UP, 20);
    easyUp.Add(FAR, 30);
    easyUp.Add(DOWN, 50);

    Dictionary <string, int> mediumUp = new Dictionary <string, int>();
    mediumUp.Add(UP, 10);
    mediumUp.Add(FAR, 30);
    mediumUp.Add(DOWN, 60);

    Dictionary <string, int> hardUp = new Dictionary <string, int>();
    hardUp.Add(UP, 25);
    hardUp.Add(FAR, 25);
    hardUp.Add(DOWN, 50);

    Method up = new Method(UP);
    up.Add(GameManager.Difficulty.Easy, easyUp);
    up.Add(GameManager.Difficulty.Medium, mediumUp);
    up.Add(GameManager.Difficulty.Hard, hardUp);

    Dictionary <string, int> easyDown = new Dictionary <string, int>();
    easyDown.Add(UP, 60);
    easyDown.Add(FAR, 30);
    easyDown.Add(DOWN, 10);

    Dictionary <string, int> mediumDown = new Dictionary <string, int>();
    mediumDown.Add(UP, 50);
    mediumDown.Add(FAR, 30);
    mediumDown.Add(DOWN, 20);

    Dictionary <string, int> hardDown = new Dictionary <string, int>();
    hardDown.Add(UP, 60);
    hardDown.Add(FAR, 20);
    hardDown.Add(DOWN, 20);

    Method down = new Method(DOWN);
    down.Add(GameManager.Difficulty.Easy, easyDown);
    down.Add(GameManager.Difficulty.Medium, mediumDown);
    down.Add(GameManager.Difficulty.Hard, hardDown);


    Dictionary <string, int> easyFar = new Dictionary <string, int>();
    easyFar.Add(UP, 20);
    easyFar.Add(FAR, 60);
    easyFar.Add(DOWN, 20);

    Dictionary <string, int> mediumFar = new Dictionary <string, int>();
    mediumFar.Add(UP, 25);
    mediumFar.Add(FAR, 50);
    mediumFar.Add(DOWN, 25);

    Dictionary <string, int> hardFar = new Dictionary <string, int>();
    hardFar.Add(UP, 33);
    hardFar.Add(FAR, 33);
    hardFar.Add(DOWN, 34);

    Method far = new Method(FAR);
    far.Add(GameManager.Difficulty.Easy, easyFar);
    far.Add(GameManager.Difficulty.Medium, mediumFar);
    far.Add(GameManager.Difficulty.Hard, hardFar);

    methods = new Dictionary <string, Method>();
    methods.Add(UP, up);
    methods.Add(DOWN, down);
    methods.Add(FAR, far);
  }
}
