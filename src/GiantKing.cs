/*
 * A player variant with its own bat and shield weapons, a footstep sound and a death effect.
 * PlayHitDamage decides whether a hit lands, sends damage to a shield if one exists or takes it
 * from health, then either knocks back and blinks the player or runs the death sequence, and in
 * both cases updates health, shakes the camera and broadcasts a hit effect.
 */
using UnityEngine;

public class GiantKing : Player 
{
	public AudioSource audioFootStep;
	public GameObject deadEffect;
	
	// Use this for initialization
	public override void Start() 
	{
		base.Start();
	}
	
	public override void EquipWeapon(WeaponType type)
	{
		switch (type)
		{
		case WeaponType.WeaponBat:  type = WeaponType.WeaponBatKing; break;
		case WeaponType.WeaponShield: type = WeaponType.WeaponShieldKing; break;
		}
		
		base.EquipWeapon (type);
	}
	
	void PlayFootStep()
	{
		audioFootStep.Play();
	}
	
	public override void PlayHitDamage(Transform owner, HitDecision hitDecision)
	{
		// Hits are ignored while dead, unbeatable, blinking, powerful, bombing or levitating.
		if(isDead || isUnbeatable || stateBlink.enabled || statePowerful.enabled || isPlayBomb || state == move.levitation) return;

		if (itemShield != null)
			itemShield.SendMessage("TakeDamage", hitDecision.hitDamage, SendMessageOptions.DontRequireReceiver);
		else
			health -= hitDecision.hitDamage;
		
		if(health > 0)
		{
			if (hitDecision.bounce > 0.0f)
			{
				// Knockback pushes away from the attacker along x by the bounce distance over half
				// a second.
				if (cachedTransform.position.x - owner.position.x < 0)
				{
					iTween.MoveAdd(gameObject, iTween.Hash("x", -hitDecision.bounce, "time", 0.5f, "space", Space.World));
				}
				else
					iTween.MoveAdd(gameObject, iTween.Hash("x", hitDecision.bounce, "time", 0.5f, "space", Space.World));
			}
			
			// At 20 health or less the heartbeat and crisis effect start.
			if (health <= 20)
			{
				if (!audioHeart.isPlaying)
					audioHeart.Play();
				
				Messenger.Broadcast("PlayCrisisEffect", MessengerMode.DONT_REQUIRE_LISTENER);
			}
			
			
		
			audioDamage.Play();
			stateBlink.enabled = true;
		}
		else
		{
			gameObject.tag = "Untagged";
			health = 0;
			
			isDead = true;
			
			deadEffect.SetActive(true);
			
			weapon.StopAttack();
			
			animation.Play("dead");
			audioDead.Play();
			
			audioHeart.Stop();
			Messenger.Broadcast("StopCrisisEffect", MessengerMode.DONT_REQUIRE_LISTENER);	
			
			Messenger<bool>.Broadcast("EnablePlayerInput", false, MessengerMode.DONT_REQUIRE_LISTENER);	
		}
		
		UpdateHealth();
		Camera.main.SendMessage("PlayShake", 0.8f, SendMessageOptions.DontRequireReceiver);
		Messenger.Broadcast("PlayHitEffect", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public override void ResetPlayer()
	{
		base.ResetPlayer();
		deadEffect.SetActive (false);
	}
}
