using UnityEngine;

public class WeaponShield : WeaponPlayer
{
	private iTweenEvent[] _tweens;
	
	public override void Awake()
	{
		base.Awake();
		idle = "shield_idle";
		run = "shield_run";
		
		// Both lists hold the same upper clip, so moving or standing never changes the attack
		// animation.
		attacks = new string[]{
			"shield_attack_upper"
		};
		attackUppers = new string[]{
			"shield_attack_upper"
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
	}
	
	public override void NextAttack ()
	{
		// Stopping first rewinds the clip, so the repeat starts from the beginning.
		animation.Stop(attacks[0]);
		animation.Play(attacks[0]);
	}
	
	public override void CreateHitDecision ()
	{
		base.CreateHitDecision ();
		
		FireInstant ();
	}
}
