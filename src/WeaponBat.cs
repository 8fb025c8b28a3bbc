/*
 * Melee weapon with knife animations and no bullet sprite; each hit decision runs the base step,
 * then damages at once through FireInstant.
 */
using UnityEngine;

public class WeaponBat : WeaponPlayer {
	public override void Awake() {
		base.Awake();
		
		idle = "knife_idle";
		run = "knife_run";
		attacks = new string[2] {"knife_attack_0", "knife_attack_1"};
		attackUppers = new string[2] {"knife_attack_upper_0", "knife_attack_upper_1"};
		bulletSprite = string.Empty;		
	}
	
	public override void CreateHitDecision() {	
		base.CreateHitDecision();
		
		FireInstant();
	}
}
