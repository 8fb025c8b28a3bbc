/*
 * Pistol variant with its own timing: one hit decision with ammo and sound at 0.01 s, a weapon
 * change at 0.24 s, and idle at 0.25 s.
 */
using UnityEngine;

public class WeaponPistolIn : WeaponPistol {
	enum Action {
		idle,
		fire,
		change,		
		end,
	}

	Action state;
	float actionTime;
	
	public override void PlayAttack() {
		base.animation.Play(attacks[attackIndex]);
		// Only an idle pistol starts a new sequence; calls during one just replay the animation.
		if (state == Action.idle) {
			state = Action.fire;
		}
	}
	
	void Update() {		
		switch(state) {
			case Action.idle: break;
			case Action.fire:
				actionTime += Time.deltaTime;
				if (actionTime >= 0.01f) {
					owner.OnCreateHitDecision();
					owner.OnDecreaseBulletCount();
					owner.OnPlayWeaponSound();
					state = Action.change;
				}
				break;
			case Action.change:
				actionTime += Time.deltaTime;
				if (actionTime >= 0.24f) {
					owner.OnChangeWeapon();
					state = Action.end;
				}
				break;
			case Action.end:
				actionTime += Time.deltaTime;
				if (actionTime >= 0.25f) {
					actionTime = 0;
					state = Action.idle;
				}
				break;
		}
	}
}
