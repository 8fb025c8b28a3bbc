using UnityEngine;

/// <summary>
/// Timed attack sequence advanced by whoever calls Update each frame. Starting from fire, it calls
/// the owner's hit, ammo and sound callbacks, then a weapon change, then returns to idle.
/// </summary>
public class WeaponAlviriaIn {
	public enum Action {
		idle,
		fire,
		change,
		end,
	}
	
	public Action state = Action.idle;
	float actionTime;
	
	public Character owner;
	public float fireTime;
	public float changeTime;
	public float endTime;

	public void Update() {
		switch(state) {
		case Action.idle: break;
		case Action.fire:
			// actionTime keeps adding across states, so fireTime, changeTime and endTime all count
			// from when the attack began.
			actionTime += Time.deltaTime;
			if (actionTime >= fireTime) {
				owner.OnCreateHitDecision();
				owner.OnDecreaseBulletCount();
				owner.OnPlayWeaponSound();
				state = Action.change;
			}
			break;
		case Action.change:
			actionTime += Time.deltaTime;
			if (actionTime >= changeTime) {
				owner.OnChangeWeapon();
				state = Action.end;
			}
			break;
		case Action.end:
			actionTime += Time.deltaTime;
			if (actionTime >= endTime) {
				actionTime = 0;
				state = Action.idle;
			}
			break;
		}
	}
}
