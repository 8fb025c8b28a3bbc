/*
 * Minigun that plays its gun head's iTweenEvent on each attack. Each hit decision fires a
 * projectile from a jittered spawn point and sends a small camera shake.
 */
using UnityEngine;

public class WeaponMinigun : WeaponPlayer {
	public GameObject bullet;
	protected GameObject _gunHead;
	
	public override void Awake() {
		base.Awake();
		
		idle = "minigun_idle";
		run = "minigun_run";
		attacks = new string[1] {"minigun_attack"};
		attackUppers = new string[1] {"minigun_attack_upper"};
		bulletSprite = "bullet_pistol";
		
		// Falls back to the whole model when there is no minigun_head child.
		Transform head = model.transform.FindChild("minigun_head");
		if (head != null) {
			_gunHead = head.gameObject;
		} else {
			_gunHead = model;
		}		
	}
	
	public override void PlayAttack() {
		base.PlayAttack();
		_gunHead.GetComponent<iTweenEvent>().Play();		
	}
	
	public override void CreateHitDecision() {
		base.CreateHitDecision();
		
		Vector3 point = spawnPoint.position;
		// Random point inside a 0.15-radius circle, applied to z and y; for example, (0.1, -0.05)
		// shifts the muzzle +0.1 on z and -0.05 on y.
		Vector2 screw = Random.insideUnitCircle * 0.15f;
		point.z += screw.x;
		point.y += screw.y;
		FireProjectile(bullet, point, spawnPoint.rotation);
		
		Camera.main.SendMessage("PlayShake", 0.07f, SendMessageOptions.DontRequireReceiver);
	}
}
