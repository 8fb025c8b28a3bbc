using UnityEngine;

/// <summary>
/// Minigun variant with its own burst timing. One attack makes three hit decisions, at 0.01, 0.04
/// and 0.07 s from start, but charges ammo and plays sound only with the first. It then requests a
/// weapon change at 0.13 s and goes idle at 0.16 s.
/// </summary>
public class WeaponMinigunIn : WeaponMinigun {
	enum Action {
		idle,
		fire_1,
		fire_2,
		fire_3,
		change,
		end,
	}

	Action state;
	float actionTime;
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void PlayAttack() {
		base.animation.Play(attacks[attackIndex]);
		_gunHead.GetComponent<iTweenEvent>().Play();
		// Calls during a burst replay the animation and head tween without restarting the timing.
		if (state == Action.idle) {
			state = Action.fire_1;
		}
	}
	
	void Update() {		
		switch(state) {
		case Action.idle: break;
		case Action.fire_1:
			actionTime += Time.deltaTime;
			if (actionTime >= 0.01f) {
				owner.OnCreateHitDecision();
				owner.OnDecreaseBulletCount();
				owner.OnPlayWeaponSound();
				state = Action.fire_2;
			}
			break;
		case Action.fire_2:
			actionTime += Time.deltaTime;
			if (actionTime >= 0.04f) {
				owner.OnCreateHitDecision();
				state = Action.fire_3;
			}
			break;
		case Action.fire_3:
			actionTime += Time.deltaTime;
			if (actionTime >= 0.07f) {
				owner.OnCreateHitDecision();
				state = Action.change;
			}
			break;
		case Action.change:
			actionTime += Time.deltaTime;
			if (actionTime >= 0.13f) {
				owner.OnChangeWeapon();
				state = Action.end;
			}
			break;
		case Action.end:
			actionTime += Time.deltaTime;
			if (actionTime >= 0.16f) {
				actionTime = 0;
				state = Action.idle;
			}
			break;
		}
	}
}
