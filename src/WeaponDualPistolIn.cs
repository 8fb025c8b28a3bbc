using UnityEngine;

/// <summary>
/// Dual-pistol variant with its own clock: one attack makes two hit decisions with ammo and sound,
/// then a weapon change, then returns to idle.
/// </summary>
public class WeaponDualPistolIn : WeaponDualPistol {
	enum Action {
		idle,
		fire_R,
		fire_L,
		change,		
		end,
	}

	Action state;
	float actionTime;
	
	public override void PlayAttack() {
		base.animation.Play(attacks[attackIndex]);
		// During a running sequence, PlayAttack only replays the animation and does not restart
		// the timing.
		if (state == Action.idle) {
			state = Action.fire_R;
		}
	}
	
	void Update() {		
		switch(state) {
		case Action.idle: break;
		case Action.fire_R:
			actionTime += Time.deltaTime;
			// actionTime counts from the attack start: shots at 0.01 s and 0.1 s, a change at 0.2
			// s, and idle at 0.25 s.
			if (actionTime >= 0.01f) {
				owner.OnCreateHitDecision();
				owner.OnDecreaseBulletCount();
				owner.OnPlayWeaponSound();
				state = Action.fire_L;
			}
			break;
		case Action.fire_L:
			actionTime += Time.deltaTime;
			if (actionTime >= 0.1f) {
				owner.OnCreateHitDecision();
				owner.OnDecreaseBulletCount();
				owner.OnPlayWeaponSound();
				state = Action.change;
			}
			break;
		case Action.change:
			actionTime += Time.deltaTime;
			if (actionTime >= 0.2f) {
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
