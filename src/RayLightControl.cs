using UnityEngine;

/// <summary>
/// Periodically rolls a chance for a ray light and computes a spawn point 15 units to the right of
/// this object.
/// </summary>
public class RayLightControl : MonoBehaviour
{
    public GameObject prefRayLight;
    public int maxRayLight;
    public int chancesToView;
    public float timeInstantiateRayLight;
    private float rayLightTimer;

    void Start()
    {

    }

    void Update()
    {
        ControlRayLight();
    }

    void ControlRayLight()
    {
        rayLightTimer += Time.deltaTime;

        if (rayLightTimer > timeInstantiateRayLight)
        {
            // The integer range excludes its upper bound, so rnd is 0 to 98; with chancesToView 10
            // the roll succeeds on 11 of 99 values.
            int rnd = Random.Range(0, 100 - 1);

            if (rnd <= chancesToView)
            {
                Vector3 rayLightPos = transform.position;
                rayLightPos.x += 15;
            }

            rayLightTimer = 0;
        }
    }
}
