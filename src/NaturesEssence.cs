/*
 * Timed running-speed boost. Enabling adds increasedSpeed to the running x speed and lengthens the
 * trail, and disabling takes off the same amounts. Update counts down, speeds up the colour
 * pulsing in the last 2 seconds and disables the effect at zero. Reset uses the default time, or
 * the given lifetime for Enable(lifeTime).
 */
using UnityEngine;

[System.Serializable]
public class NaturesEssence : AvatarChange {

    public float increasedSpeed = 0.0f;
    public float time = 0f;
    public float usedTime;
    public float increaseTrailTime;

    public float slowLerpSpeed;
    public float fastLerpSpeed;

    private float currentTime = 0;
    private PingPongColor[] pingPongColor;

    public float IncreasedSpeed {
        get {
            return increasedSpeed;
        }
        set {
            increasedSpeed = value;
        }
    }

    /// <summary>
    /// Resetting before activation means OnEnable and Update see the new lifetime.
    /// </summary>
    public void Enable(float lifeTime) {
        Reset(lifeTime);
        gameObject.active = true;
    }

    void Update() {
        currentTime -= Time.deltaTime;

        // Under 2 s left, the pulse switches to fastLerpSpeed. ChangeLerpSpeed needs at least two
        // PingPongColor components on the object.
        float newSpeed = currentTime < 2? fastLerpSpeed : slowLerpSpeed;
        ChangeLerpSpeed(newSpeed);
        if(currentTime <= 0) {
            Disable();
        }
    }

    /// <summary>
    /// Paired with OnDisable; increasedSpeed and increaseTrailTime must not change while enabled,
    /// or the restore will not match the boost.
    /// </summary>
    void OnEnable() {
        Vector3 temp = Character.Instance.RunningSpeed;
        temp.x += increasedSpeed;
        Character.Instance.RunningSpeed = temp;     
        Character.Instance.trail.time += increaseTrailTime;
    }

    void OnDisable() {
        Vector3 temp = Character.Instance.RunningSpeed;
        temp.x -= increasedSpeed;
        Character.Instance.RunningSpeed = temp;
        Character.Instance.trail.time -= increaseTrailTime;
    }

    public override void Reset() {
        usedTime = time;
        InitEffects();
    }
    public void Reset(float lifeTime) {
        usedTime= lifeTime;
        InitEffects();
    }
    /// <summary>
    /// The components are looked up once and cached.
    /// </summary>
    protected void InitEffects() {
        currentTime = usedTime;
        if(pingPongColor == null)
            pingPongColor = GetComponents<PingPongColor>();
    }
    void ChangeLerpSpeed(float newSpeed) {        
        pingPongColor[0].lerpSpeed = newSpeed;
        pingPongColor[1].lerpSpeed = newSpeed;
    }
}
