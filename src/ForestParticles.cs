using UnityEngine;

/// <summary>
/// Pooled particle emitter that moves prefab instances by hand instead of using a particle system.
/// Start creates totalParticles instances parked at limboPosition and marked dead; Update emits a
/// batch every timeToEmit seconds while emitting is on, and animates live particles in steps of at
/// least 0.01 seconds. Emit reuses dead slots, giving each a random velocity, spin, lifetime and
/// start position near one of positionsToEmit; AnimateParticles moves them and kills them when
/// their lifetime runs out, which sends them back to limbo. The pool never grows, so a batch larger
/// than the free slots emits only as many as are dead.
/// </summary>
public class ForestParticles : MonoBehaviour
{
    public GameObject prefParticle;
    public int minEmitParticles, maxEmitParticles;
    public int totalParticles;
    public float minLifetime,maxLifetime;
    public Transform[] positionsToEmit;
    public Vector3 rndPositionToEmit;

    public Vector3 worldVelocity;
    public Vector3 localVelocity;
    public Vector3 force;
    public Vector3 minRndVelocity;
    public Vector3 maxRndVelocity;
    public Vector3 rndRotation;
    public bool useLocalVelocity;

    Vector3 lastParentPosition;
    /// <summary>
    /// Far-off world point where dead particles wait so they are out of view without being
    /// disabled.
    /// </summary>
    public static Vector3 limboPosition = new Vector3(500,500,500);

    Transform myTransform;
    public float timeToEmit;
    float timeSinceLastEmit;

    ForestParticle[] instParticles;
    float timePassed;

    bool emit = true;

    /// <summary>
    /// Turning emission off presets the timer to timeToEmit, so once it is turned back on the first
    /// frame with a positive deltaTime crosses the threshold and emits at once.
    /// </summary>
    public void SetEmit(bool emit)
    {
        this.emit = emit;
        if (!emit)
        { 
            timeSinceLastEmit = timeToEmit;    
        }
    }

    /// <summary>
    /// A struct, so changes only stick when made through instParticles[i]; a copy taken into a
    /// local variable would leave the pool unchanged.
    /// </summary>
    struct ForestParticle
    {
        public Transform partTransform;
        public Vector3 rndVelocity;
        public Vector3 rndRotation;
        public float lifeTime;
        public float currentLifeTime;
        public bool isDead;

        public void Revive()
        {
            currentLifeTime = 0;
            isDead = false;
        }

        public void Kill()
        {
            partTransform.position = ForestParticles.limboPosition;
            isDead = true;
        }
    }

    void Start()
    {
        myTransform = transform;
        instParticles = new ForestParticle[totalParticles];

        Transform partHolder = new GameObject("ForestParticles").transform;

        for (int i = 0; i < totalParticles; i++)
        {
            GameObject instParticle = (GameObject)Instantiate(prefParticle, ForestParticles.limboPosition, Quaternion.identity);
            instParticle.transform.parent = partHolder;
            
            // With useLocalVelocity the instance is reparented under this emitter, so it moves
            // along with it; positions are still set in world space.
            if (useLocalVelocity)
            {
                instParticle.transform.parent = myTransform; 
            }

            ForestParticle forestParticle = new ForestParticle();
            forestParticle.partTransform = instParticle.transform;
            forestParticle.isDead = true;
            instParticles[i] = forestParticle;
        }
    }

    void Update()
    {
        if (emit)
        {
            timeSinceLastEmit += Time.deltaTime;

            if (timeSinceLastEmit > timeToEmit)
            {
                Emit();
                timeSinceLastEmit = 0;
            }
        }

        // Elapsed time is pooled until it reaches 0.01 seconds, and that whole amount is used as
        // the step, so at 200 fps movement happens about every other frame with a double step.
        timePassed += Time.deltaTime;

        if (timePassed < 0.01f)
        {
            return;
        }

        AnimateParticles();

        timePassed = 0;
    }

    void AnimateParticles()
    {
        for (int i = 0; i < totalParticles; i++)
        {
            if (!instParticles[i].isDead)
            {
                Vector3 velocity = this.worldVelocity;
                velocity += instParticles[i].rndVelocity;
                // Force scales with the particle's age, so a force of (0, -2, 0) adds -2 per
                // second of age to the vertical speed, growing the longer it lives.
                velocity += this.force * instParticles[i].currentLifeTime;

                instParticles[i].partTransform.Rotate(instParticles[i].rndRotation * timePassed);
                instParticles[i].partTransform.position += velocity * timePassed;
                instParticles[i].currentLifeTime += timePassed;

                if (instParticles[i].currentLifeTime > instParticles[i].lifeTime)
                {
                    instParticles[i].Kill();
                }
            }
        }
    }

    public void Emit()
    {
        // The integer Random.Range excludes its upper bound, so the drawn target lies from
        // minEmitParticles to maxEmitParticles - 1.
        int particlesToEmit = Random.Range(minEmitParticles, maxEmitParticles);
        int emittedParticles = 0;
        for (int i = 0; i < totalParticles; i++)
        {
            // The check runs before each slot and uses greater-than, so with a target of 3 up to
            // four particles are emitted; fewer if the pool has fewer dead ones.
            if (emittedParticles > particlesToEmit)
            {
                break;
            }
            
            if (instParticles[i].isDead)
            {
                instParticles[i].rndVelocity.x = Random.Range(minRndVelocity.x, maxRndVelocity.x);
                instParticles[i].rndVelocity.y = Random.Range(minRndVelocity.y, maxRndVelocity.y);
                instParticles[i].rndVelocity.z = Random.Range(minRndVelocity.z, maxRndVelocity.z);

                instParticles[i].rndRotation.x = Random.Range(-rndRotation.x, rndRotation.x);
                instParticles[i].rndRotation.y = Random.Range(-rndRotation.y, rndRotation.y);
                instParticles[i].rndRotation.z = Random.Range(-rndRotation.z, rndRotation.z);
                
                instParticles[i].lifeTime = Random.Range(minLifetime,maxLifetime);

                // positionsToEmit needs at least one entry; with none this index is 0 and the
                // lookup below throws.
                int posToEmit = Random.Range(0,positionsToEmit.Length);

                Vector3 rndPosToEmit = new Vector3( Random.Range(-rndPositionToEmit.x, rndPositionToEmit.x),
                                                    Random.Range(-rndPositionToEmit.y, rndPositionToEmit.y),
                                                    Random.Range(-rndPositionToEmit.z, rndPositionToEmit.z));

                instParticles[i].partTransform.position = positionsToEmit[posToEmit].position + rndPosToEmit;
                
                // Revive resets the age last, so the particle starts its lifetime from the new
                // position.
                instParticles[i].Revive();
                
                emittedParticles++;
            }
        }
    }
}
