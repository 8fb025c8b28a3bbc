using UnityEngine;

/// <summary>
/// Plays the muzzle effect first, then fires a pooled projectile from the spawn point.
/// </summary>
public class WeaponRifle : WeaponPlayer
{
	public GameObject bullet;
	
	public override void Awake ()
	{
		base.Awake();
		idle = "rifle_idle";
		run = "rifle_run";
		attacks = new string[]{
			"rifle_attack"
		};
		attackUppers = new string[]{
			"rifle_attack_upper"
		};
		bulletSprite = "bullet_pistol";
	}
	
	public override void CreateHitDecision ()
	{
		base.CreateHitDecision ();
		
		FireProjectile(bullet, spawnPoint.position, spawnPoint.rotation);
	}
}
