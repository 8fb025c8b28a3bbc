/*
 * Laser gun. Each hit decision runs the base step, deals instant damage, and sends PlayShake with
 * 0.8 to the main camera, which need not handle it.
 */
using UnityEngine;

public class WeaponLasergun : WeaponPlayer {
	public override void Awake() {
		base.Awake();
		
		idle = "lasergun_idle";
		run = "lasergun_run";
		attacks = new string[1] {"lasergun_attack"};
		attackUppers = new string[1] {"lasergun_attack_upper"};
		bulletSprite = "bullet_pistol";
	}
	
	public override void CreateHitDecision() {
		base.CreateHitDecision();
		
		FireInstant();
		Camera.main.SendMessage("PlayShake", 0.8f, SendMessageOptions.DontRequireReceiver);
	}
}
