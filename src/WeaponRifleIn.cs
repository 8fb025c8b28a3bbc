/*
 * Rifle variant whose attack timing runs through a WeaponAlviriaIn helper: fire at 0.04 s, weapon
 * change at 0.12 s, idle at 0.2 s.
 */
using UnityEngine;

public class WeaponRifleIn : WeaponRifle {
	WeaponAlviriaIn weapon = new WeaponAlviriaIn();
	
	public override void Awake() {
		base.Awake();
	}
	
	void Start() {
		weapon.owner = owner;
		weapon.fireTime = 0.04f;
		weapon.changeTime = 0.12f;
		weapon.endTime = 0.2f;
	}

	public override void PlayAttack() {
		base.animation.Play(attacks[attackIndex]);
		if (weapon.state == WeaponAlviriaIn.Action.idle) {
			weapon.state = WeaponAlviriaIn.Action.fire;
		}
	}

	void Update() {		
		weapon.Update();
	}
}
