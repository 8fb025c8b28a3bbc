/*
 * Laser variant timed by a WeaponAlviriaIn helper: fire at 0.01 s, weapon change at 1.0 s, idle at
 * 2.1 s. The origin object shows only while the laser model is hidden.
 */
using UnityEngine;

public class WeaponLasergunIn : WeaponLasergun {
	public GameObject origin;
	WeaponAlviriaIn weapon = new WeaponAlviriaIn();
	
	public override void Awake() {
		base.Awake();
	}

	void Start() {
		weapon.owner = owner;
		weapon.fireTime = 0.01f;
		weapon.changeTime = 1.0f;
		weapon.endTime = 2.1f;
	}
	
	public override void ActiveModel(bool isActive) {
		base.ActiveModel(isActive);
		
		origin.SetActive(!isActive);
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
