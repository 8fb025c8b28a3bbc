/*
 * Flamegun with its own animations; each hit decision runs the base step, then deals instant
 * damage.
 */
using UnityEngine;

public class WeaponFlamegun : WeaponPlayer {
	public override void Awake() {
		base.Awake();
		
		idle = "flamegun_idle";
		run = "flamegun_run";
		attacks = new string[1] {"flamegun_attack"};
		attackUppers = new string[1] {"flamegun_attack_upper"};
		bulletSprite = "bullet_pistol";
	}
	
	public override void CreateHitDecision() {
		base.CreateHitDecision();
		
		FireInstant();
	}
}
