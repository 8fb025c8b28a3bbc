/*
 * Bat whose model attack animation runs at the Player's attackSpeed, alongside the body clip.
 */
using UnityEngine;

public class WeaponBatIn : WeaponBat {
	public void Start() {
		model.animation["knife_attack"].speed = GetComponent<Player>().attackSpeed;
	}
	
	public override void PlayAttack() {
		base.animation.Play(attacks[attackIndex]);
		model.animation.Play("knife_attack");
	}
}
