/*
 * Bat with two trail renderers. They turn on when an attack starts and turn off once isPlayAttack
 * is false, when the weapon is disabled, and at startup.
 */
using UnityEngine;

public class WeaponBatKing : WeaponBat {
	public GameObject modelL;
	public TrailRenderer trailL;
	public TrailRenderer trailR;
	
	public override void Awake() {
		base.Awake();
		HideTrail();
	}

	public override void OnDisable() {
		base.OnDisable();
		HideTrail();
	}
	
	public override void PlayAttack() {
		base.PlayAttack();
		ShowTrail();
	}
	
	void Update() {
		if (trailL.enabled || trailR.enabled) {
			if (isPlayAttack == false) {
				HideTrail();
			}
		}
	}
	
	void ShowTrail() {
		trailL.enabled = true;
		trailR.enabled = true;
	}
	
	void HideTrail() {
		trailL.enabled = false;
		trailR.enabled = false;
	}
}
