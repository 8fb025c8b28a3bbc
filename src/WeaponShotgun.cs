using UnityEngine;

/// <summary>
/// Hits immediately through FireInstant; it fires no projectile.
/// </summary>
public class WeaponShotgun : WeaponPlayer
{
	public override void Awake()
	{
		base.Awake();
		
		idle = "shotgun_idle";
		run = "shotgun_run";
		attacks = new string[]{
			"shotgun_attack"
		};
		attackUppers = new string[]{
			"shotgun_attack_upper"
		};
		bulletSprite = "bullet_shotgun";
	}
	
	public override void CreateHitDecision ()
	{
		base.CreateHitDecision ();
		
		FireInstant ();
	}
}
