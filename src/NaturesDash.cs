/*
 * Dash equipment. Between Active and Desactive it listens to the HUD attack button. A press in
 * Running or Flying mode after the cooldown turns on the effect object and restarts the timer. The
 * dash distance is indexed by the 0-based level.
 */
using UnityEngine;

public class NaturesDash : EquipInGame {

    private static NaturesDash instance;
    public float speed;
    public float interval;
    public GameObject effect;
    public float[] distances;
    private float currentTime;
    private float calculatedSpeed;

    public static NaturesDash Instance {
        get {
            if(instance == null)
                instance = FindObjectOfType(typeof(NaturesDash)) as NaturesDash;
            return instance;
        }
    }


    public float Distance {
        get {
            return distances[level];
        }
    }

    /// <summary>
    /// For example, distance 30 and speed 15 give a 2 s dash.
    /// </summary>
    public float DashTime {
        get {
            return Distance / speed;
        }
    }

    /// <summary>
    /// The timer starts full, so the first press after activation can dash at once.
    /// </summary>
    void Awake() {
        currentTime = interval;
    }

    /// <summary>
    /// Counting stops once just past interval, so the timer does not grow without bound.
    /// </summary>
    void Update() {
        if(currentTime <= interval) {
            currentTime += Time.deltaTime;
        }
    }

    void OnAttackButtonAction(bool press) {
        if(Character.Instance.mode != Character.Mode.Running &&
        Character.Instance.mode != Character.Mode.Flying) {
            return;
        }
        
        if(press && currentTime >= interval) {
            effect.SetActiveRecursively(true);
            currentTime = 0;
        }
    }

    /// <summary>
    /// The subscription pairs with the removal in Desactive.
    /// </summary>
    public override void Active(int level) {
        base.Active(level);
        HUD.OnAttackButtonAction += this.OnAttackButtonAction;
    }

    public override void Desactive() {
        base.Desactive();
        HUD.OnAttackButtonAction -= this.OnAttackButtonAction;
    }
}
