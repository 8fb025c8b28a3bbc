/*
 * Shotgun variant that plays the body attack clip and the model's shotgun animation together.
 */
using UnityEngine;

public class WeaponShotgunIn : WeaponShotgun {
	public override void Awake() {
		base.Awake();
	}
	
	void Start() {
	}

	public override void PlayAttack() {
		base.animation.Play(attacks[attackIndex]);
		model.animation.Play("weapon_shotgun_attack");
	}
}
