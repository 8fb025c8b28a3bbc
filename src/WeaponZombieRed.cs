using UnityEngine;

public class WeaponZombieRed : Weapon
{
	public GameObject trail;
	public ParticleSystem particle;
	
	public AudioSource audioRolling;
	public AudioSource audioAttack;
	
	public override void Awake()
	{
		base.Awake();
		index = int.Parse(code);
		hitDecision = GameData.GetHitDecision(index);
	}
	
	void Update()
	{
		if(owner.isDead)
		{
			if(audioRolling != null) audioRolling.Stop();
			if(trail != null) trail.SetActive(false);
		}
	}
	
	public override void Move ()
	{
		animation.CrossFade("walk", 0.2f);
	}
	public override void PlayAttack ()
	{
		if(!animation.IsPlaying("damage"))
		{
			if(trail != null) trail.SetActive(true);
			animation.CrossFade("attack", 0.2f);
		}
	}
	
	public override void CreateHitDecision ()
	{
		// Returning here skips the sounds, effects and camera shake as well as the damage.
		if(owner.isDead || owner.isStuned)
			return;
		
		if(audioAttack != null) audioAttack.Play();
		if(particle != null) particle.Play(true);
		if(trail != null) trail.SetActive(false);
		if(audioRolling != null) audioRolling.Stop();
		FireInstant ();
		
		Camera.main.SendMessage("PlayShake", 0.8f, SendMessageOptions.DontRequireReceiver);
	}
	
	private void PlayRollingSound()
	{
		if(audioRolling != null) audioRolling.Play();	
	}
}
