/*
 * Single pistol; each hit decision runs the base step, then fires one projectile from spawnPoint.
 */
using UnityEngine;

public class WeaponPistol : WeaponPlayer {
	public GameObject bullet;
	
	public override void Awake() {
		base.Awake();
		
		idle = "pistol_idle";
		run = "pistol_run";
		attacks = new string[1] {"pistol_attack"};
		attackUppers = new string[1] {"pistol_attack_upper"};
		bulletSprite = "bullet_pistol";
	}
	
	public override void CreateHitDecision() {
		base.CreateHitDecision();
		
		FireProjectile(bullet, spawnPoint.position, spawnPoint.rotation);
	}
}
