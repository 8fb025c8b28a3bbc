using UnityEngine;

/// <summary>
/// Fires a pooled bullet from the spawn point after the muzzle effect.
/// </summary>
public class WeaponSnipergun : WeaponPlayer
{
	public GameObject bullet;
	
	public override void Awake ()
	{
		base.Awake();
		idle = "snipergun_idle";
		run = "snipergun_run";
		attacks = new string[]{
			"snipergun_attack"
		};
		attackUppers = new string[]{
			"snipergun_attack_upper"
		};
		bulletSprite = "bullet_sniper";
	}
	
	public override void CreateHitDecision ()
	{
		base.CreateHitDecision ();
		
		FireProjectile(bullet, spawnPoint.position, spawnPoint.rotation);
	}
}
