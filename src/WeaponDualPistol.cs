/*
 * Two-handed pistol that alternates hands. Each hit decision plays a pooled sound, parents a
 * muzzle effect to the current hand's spawn point, fires a projectile from there, then switches to
 * the other hand.
 */
using UnityEngine;

public class WeaponDualPistol : WeaponPlayer {
	public GameObject modelL;
	public Transform spawnPointL;
	public GameObject bullet;
	private bool _isRight;

	public override void Awake() {
		base.Awake();
		
		idle = "dualpistol_idle";
		run = "dualpistol_run";
		attacks = new string[1] {"dualpistol_attack"};
		attackUppers = new string[1] {"dualpistol_attack_upper"};
		bulletSprite = "bullet_pistol";
	}
	
	public override void ActiveModel(bool isActive) {
		base.ActiveModel(isActive);		
		if (modelL != null) {
			modelL.SetActive(isActive);
		}
		// Every activation change restarts on the right hand and broadcasts the dual icon and
		// bullet sprite, whether the model is being shown or hidden.
		_isRight = true;
		Messenger<string, string>.Broadcast("OnChangedWeapon", data.icon + "_dual", bulletSprite, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public override void CreateHitDecision() {
		if (sound != null) {
			PoolManager.Pools["Audio"].Spawn(sound.transform);
		}

		if (_isRight) {
			if (effect != null) {
				Transform eff = PoolManager.Pools["Particle"].Spawn(effect.transform, spawnPoint.position, spawnPoint.rotation);
				eff.parent = spawnPoint;
			}
			FireProjectile(bullet, spawnPoint.position, spawnPoint.rotation);
		} else {
			if (effect != null) {
				Transform eff = PoolManager.Pools["Particle"].Spawn(effect.transform, spawnPointL.position, spawnPointL.rotation);
				eff.parent = spawnPointL;
			}
			FireProjectile(bullet, spawnPointL.position, spawnPointL.rotation);
		}	
		
		_isRight = !_isRight;
	}
}
