/*
 * Shield variant whose attack timing runs through a WeaponAlviriaIn helper: fire at 0.01 s, weapon
 * change at 0.16 s, idle at 0.2 s.
 */
using UnityEngine;

public class WeaponShieldIn : WeaponShield {
	WeaponAlviriaIn weapon = new WeaponAlviriaIn();

	public override void Awake() {
		base.Awake();
	}

	void Start() {
		weapon.owner = owner;
		weapon.fireTime = 0.01f;
		weapon.changeTime = 0.16f;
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
