using UnityEngine;

public class WeaponShieldNa : WeaponPlayer
{
	public ParticleSystem particle;
	
	private iTweenEvent[] _tweens;
	
	public override void Awake()
	{
		base.Awake();
		idle = "shield_idle";
		run = "shield_run";
		
		attacks = new string[]{
			"shield_attack"
		};
		attackUppers = new string[]{
			"shield_attack"
		};
		bulletSprite = "bullet_pistol";
		if (model != null)
		{
			_tweens = model.GetComponentsInChildren<iTweenEvent>(true);
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		owner.isUnbeatable = false;
		
		if (_tweens != null)
		{
			for (var i=0; i < _tweens.Length; i++)
			{
				iTween.Stop(_tweens[i].gameObject);
			}
		}
		
		if (particle != null)
		{
			// Passing true also stops the child particle systems.
			particle.Stop(true);
		}
	}
	
	void Update()
	{
		if (owner.isUnbeatable && animation.IsPlaying(attacks[0]) == false)
		{
			owner.isUnbeatable = false;
			if (_tweens != null)
			{
				for (var i=0; i < _tweens.Length; i++)
				{
					iTween.Stop(_tweens[i].gameObject);
				}
			}
			if (particle != null)
			{
				particle.Stop(true);
			}
		}
	}
	
	public override void PlayAttack ()
	{
		animation.Play(attacks[0]);
		owner.isUnbeatable = true;
		
		if (_tweens != null)
		{
			for (var i=0; i < _tweens.Length; i++)
			{
				_tweens[i].Play();
			}
		}
		
		// The isPlaying check keeps a repeated PlayAttack from restarting a particle effect that
		// is already running.
		if (particle != null && !particle.isPlaying)
			{
				particle.Play(true);
			}
	}
	
	public override void NextAttack ()
	{
		animation.Stop(attacks[0]);
		// Stop then Play restarts the clip from the beginning.
		animation.Play(attacks[0]);
	}
	
	public override void CreateHitDecision ()
	{
		base.CreateHitDecision ();
		
		FireInstant ();
	}
}
