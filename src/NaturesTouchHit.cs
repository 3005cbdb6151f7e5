/*
 * Moves one spawned skill hit along x over the skill's travel time and kills the enemies its
 * WeaponHit reports, then fades its trail and destroys its parent. Size, range and timing all come
 * from the NaturesTouch singleton.
 */
using UnityEngine;

[RequireComponent (typeof(WeaponHit))]
public class NaturesTouchHit : MonoBehaviour {
	
	private WeaponHit weapontHit;
	
	private float currentTime;
	private Vector3 initPosition;
	private Vector3 toPosition = Vector3.zero;
	
	public TrailRenderer trailRenderer;
	
	private bool fading;
	
    public Transform myTransform { get; set; }
	
	void Awake () {
	    myTransform = transform;
	    
	    // The target is Distance units ahead along x, with z pinned to 0.
	    toPosition = new Vector3(myTransform.position.x + NaturesTouch.Instance.Distance, myTransform.position.y, 0);
		currentTime = 0;
		initPosition = myTransform.position;
		
		Running.Instance.AttackAnimation(true);
		
		weapontHit = GetComponent<WeaponHit>();
		
		weapontHit.OnHit += OnHit;
		
		Vector3 scale = myTransform.localScale;
		scale.y = NaturesTouch.Instance.Height;
		myTransform.localScale = scale;
		trailRenderer.startWidth = NaturesTouch.Instance.Height;
		trailRenderer.endWidth = NaturesTouch.Instance.Height;
	}
	
	// Update is called once per frame
	void Update () {
		if(fading){
			FadeOut ();
		}
		else{
			currentTime += Time.deltaTime;
			if (currentTime >= NaturesTouch.Instance.time)
			{
				InitFade ();
			}
			else
			{
				 // Since time is Distance over speed, x equals currentTime over time and runs from
				 // 0 to 1: at speed 24 and Distance 12, 0.25 s gives 0.5.
				 float x = NaturesTouch.Instance.speed * currentTime / NaturesTouch.Instance.Distance;
				myTransform.position = Vector3.Lerp(initPosition, toPosition, x);
			}
		}
	}
	
	void OnHit(Enemy enemy){
		enemy.Die(false);
		
		GameManager.UseSkill(GameManager.Skills.NATURES_TOUCH);
		
		if(!NaturesTouch.Instance.killMultipleEnemies){
			InitFade();
		}
	}
	
	void FadeOut (){
		// Each frame takes away a 5 × deltaTime share of the width, so the width shrinks toward
		// zero; the parent's timed destruction ends the fade.
		float width = Mathf.Lerp (trailRenderer.startWidth, 0, Time.deltaTime * 5f);
		trailRenderer.endWidth = width;
		trailRenderer.startWidth = width;
	}
	
	void InitFade(){
		Invoke ("FinishAnimation", NaturesTouch.Instance.timeToFinishAnimation);
		Destroy (transform.parent.gameObject, NaturesTouch.Instance.timeFadeOut);
		// Removing the collider stops further hits while the trail fades.
		Destroy (collider);
		fading = true;
	}
	
	void FinishAnimation(){
		Running.Instance.AttackAnimation(false);
	}
}
