/*
 * While enabled, pushes the character forward at NaturesDash speed for DashTime seconds in comet
 * mode, blocks normal running movement and kills every enemy the weapon hit reports. It turns
 * itself off when time runs out.
 */
using UnityEngine;

public class NaturesDashEffect : MonoBehaviour {
    public SkinnedMeshRenderer runningMesh;
    private WeaponHit weaponHit;
    private GameObject characterHit;
    private float currentTime;


    void OnEnable() {
        if(!weaponHit) {
            weaponHit = GetComponent<WeaponHit>();                  
        }
        
        Character.Instance.CometMode = true;
        // Subscribed on each enable and removed on disable, so OnHit is registered once.
        weaponHit.OnHit += this.OnHit;
        Running.Instance.BlockMovement = true;
        // The duration is read at each enable, so the current dash level applies.
        currentTime = NaturesDash.Instance.DashTime;
    }

    void OnDisable() {
        weaponHit.OnHit -= this.OnHit;
        Running.Instance.BlockMovement = false;
    }
	
	// Update is called once per frame
	void Update () {
        currentTime -= Time.deltaTime;
        Vector3 speed = new Vector3(NaturesDash.Instance.speed, 0, 0);        
        Character.Instance.controller.Move(speed * Time.deltaTime);

        // Disabling the object runs OnDisable, which unsubscribes and unblocks running, before
        // comet mode is cleared.
        if(currentTime <= 0) {
            gameObject.SetActiveRecursively(false);
            Character.Instance.CometMode = false;
        }
	}
    void OnHit(Enemy enemy) {
        enemy.Die(false);
    }
}
