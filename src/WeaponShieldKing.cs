using UnityEngine;

public class WeaponShieldKing : WeaponPlayer
{
	public GameObject modelL;
	public TrailRenderer trailL;
	public TrailRenderer trailR;
	
	public override void Awake()
	{
		base.Awake();
		idle = "shield_idle";
		run = "shield_run";
		attacks = new string[]{
			"shield_attack_upper"
		};
		attackUppers = new string[]{
			"shield_attack_upper"
		};
		bulletSprite = "bullet_pistol";
		
		HideTrail();
	}
	
	public override void OnEnable()
	{
		// Disables the previously active weapon before taking the slot, so only one weapon
		// component stays enabled.
		if (owner.weapon != null)
		{
			owner.weapon.enabled = false;
		}
		
		owner.weapon = this;
		ActiveModel(false);
		// Reload refills bulletCount and broadcasts it each time this weapon is enabled.
		Reload();
		if (modelL != null)
		{
			modelL.SetActive(false);
		}
	}
	
	// 모델을 비활성화 시키는 역할만 담당
	public override void OnDisable()
	{
		ActiveModel(true);
		owner.weapon = null;
		
		if (modelL != null)
		{
			modelL.SetActive(true);
		}
		
		// Clears the trails and the unbeatable flag, so neither stays on if the weapon is switched
		// mid-attack.
		HideTrail();
		owner.isUnbeatable = false;
	}
	
	void Update()
	{
		if (owner.isUnbeatable && animation.IsPlaying(attacks[0]) == false)
		{
			HideTrail();
			owner.isUnbeatable = false;
		}
	}
	
	public override void PlayAttack ()
	{
		animation.Play(attacks[0]);
		
		ShowTrail();
		owner.isUnbeatable = true;
	}	
	
	public override void NextAttack ()
	{
		animation.Stop(attacks[0]);
		// Stop then Play restarts the single clip from the beginning.
		animation.Play(attacks[0]);
	}
	
	public override void CreateHitDecision ()
	{
		base.CreateHitDecision ();
		
		FireInstant ();
	}
	
	
	private void ShowTrail()
	{
		trailL.enabled = true;
		trailR.enabled = true;
	}
	
	private void HideTrail()
	{
		trailL.enabled = false;
		trailR.enabled = false;
	}
}
