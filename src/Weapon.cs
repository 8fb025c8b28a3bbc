/*
 * Base weapon that finds its owning Character and holds that character's single weapon slot while
 * enabled. It has two firing paths that turn hitDecision results into direct damage or pooled
 * bullets; the other virtuals are empty hooks for subclasses.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public string code;
	public HitDecision hitDecision;
	[HideInInspector]
	public int index;
	[HideInInspector]
	public Character owner;
	[HideInInspector]
	public float addMoveSpeed = 0.0f;
	
	public virtual void Awake() {
		Transform t = this.transform;
		// Walks up from this object through its parents until one has a Character; owner stays
		// null if none does.
		do { 
			owner = t.gameObject.GetComponent<Character>();
			t = t.parent;
		} while(owner == null && t != null);
	}

	/// <summary>
	/// The old weapon is disabled first; if it is a Weapon, its OnDisable clears the slot before
	/// this one takes it.
	/// </summary>
	public virtual void OnEnable() {
		if (owner.weapon != null) {
			owner.weapon.enabled = false;
		}
		owner.weapon = this;
		ActiveModel(true);
		Reload();
	}
	
	public virtual void OnDisable() {
		ActiveModel(false);
		owner.weapon = null;
	}
	
	public virtual void Reload() {	
	}
	
	public virtual void MoveMe(MoveDirection dir) {	
	}
	
	public virtual void Idle() {
	}

	public virtual void Move() {
	}
	
	public virtual void ActiveModel(bool isActive) {
	}

	public virtual void PlayAttack() {
	}
	
	public virtual void StopAttack() {
	}
	
	public virtual void NextAttack() {
	}
	
	public virtual void ChangeWeapon() {
	}
	
	public virtual void DecreaseBulletCount() {
	}
	
	public virtual void CreateHitDecision() {
	}

	public virtual void PlayWeaponSound() {
	}
	
	public virtual void FireInstant() {
		GameObject[] hitTargets = hitDecision.HitProcess(transform);		
		for (int i = 0; i < hitTargets.Length; i++) {
			Character target = hitTargets[i].GetComponent<Character>();
			if (target != null) {
				target.PlayHitDamage(transform, hitDecision);
			} else {
				// Targets without a Character get OnDamaged carrying hitDecision instead.
				hitTargets[i].SendMessage("OnDamaged", hitDecision, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void FireProjectile(GameObject projectile, Vector3 position, Quaternion rotation) {
		GameObject[] hitTargets = hitDecision.HitProcess(transform);
		
		// Spawns hitDecision.count bullets. The first ones home on the found targets in order, and
		// the rest fly free for range; for example, count 3 with one target gives one homing
		// bullet and two free ones.
		for (int i = 0; i < hitDecision.count; i++) {
			Transform fire = PoolManager.Pools["Projectile"].Spawn(projectile.transform, position, rotation);
			Bullet bullet = fire.GetComponent<Bullet>();

			if (i < hitTargets.Length) {
				bullet.target = hitTargets[i].transform;
				bullet.hitDecision = hitDecision;
			} else {
				bullet.target = null;
				bullet.fireDistance = hitDecision.range;
			}
		}
	}
}
