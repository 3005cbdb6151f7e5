/*
 * Runs a skill that spawns a hit prefab at a mode-specific point and starts a cooldown, when the
 * attack button is pressed while the character runs or flies. EnableSkill picks the level, which
 * indexes distances and heights, and subscribes to the HUD button. Start turns that level's
 * distance into a travel time, and both the spawned hit and the running attack animation follow
 * it.
 */
using UnityEngine;

public class NaturesTouch : MonoBehaviour
{
	public static NaturesTouch instance;
	
    public GameObject prefabNaturesTouchHit;
    public GameObject positionRunning;
    public GameObject positionFlying;
    [SerializeField]
    private float[] distances;
    public float[] heights;
    public float speed; // Distancia percorrida por segundo
    public float interval; // Minimo de tempo para espera ate voltar a ficar ativo
    public float timeFadeOut;
    public float timeToFinishAnimation; // Tempo a mais que o tempo do movimento que a animacao do attack vai durar
    
    public bool killMultipleEnemies;

    /// <summary>
    /// Seconds left in the active period. Each spawn sets it to interval and Update counts it down,
    /// so Activated stays true for interval seconds.
    /// </summary>
    private float count;

    private Transform currNaturesTouchHit;

    [HideInInspector]
    public int level;
    [HideInInspector]
    public float time;
    
    public static NaturesTouch Instance
	{
		get
		{
			if (instance == null)
				instance = (NaturesTouch)FindObjectOfType(typeof(NaturesTouch));
			return instance;
		}
	}
    public Transform myTransform { get; set; }
    public bool Activated
    {
        get
        {
            return count > 0;
        }
    }
    
    /// <summary>
    /// Level must be a valid index into distances, and the same holds for heights in Height.
    /// </summary>
    public float Distance
    {
    	get
    	{
    		return distances[level];
    	}
    }
    public float Height
    {
    	get
    	{
    		return heights[level];
    	}
    }
    
    public void EnableSkill(int level){
        this.level = level;
        HUD.OnAttackButtonAction += OnAttackButtonAction;
        gameObject.SetActiveRecursively (true);
    }
    public void DisableSkill(){
        HUD.OnAttackButtonAction -= OnAttackButtonAction;
        gameObject.SetActiveRecursively (false);
    }
	
	void Start () {
	    myTransform = transform;
	    
	    // Travel time of one hit: with distance 12 and speed 24 it is 0.5 s, and the attack clip
	    // is stretched to 0.5 s plus timeToFinishAnimation. It is computed once here, so a level
	    // set later does not change it.
	    time = Distance / speed;		
	    Running.Instance.SetAttackAnimationLength(time + timeToFinishAnimation);
	}
	
	public void OnAttackButtonAction (bool press)
    {
		if (Character.Instance.mode != Character.Mode.Running && Character.Instance.mode != Character.Mode.Flying)
            return;
        if (!press)
            return;
 
        if (GameManager.AskForActiveNaturesTouch())
        {
        	Vector2 positionToInstantiate = Character.Instance.mode == Character.Mode.Running ? positionRunning.transform.position : positionFlying.transform.position;
        	currNaturesTouchHit = ((GameObject)Instantiate(prefabNaturesTouchHit, positionToInstantiate, Quaternion.identity)).transform;
        	count = interval;
    	}
    }
	
	void Update () {
		if (count > 0)
		{
			count -= Time.deltaTime;
		}
	}	
}
