/*
 * Applies a one-time area hit: Hit arms it with a HitDecision, the base Update damages tagged
 * targets in range, and it disarms after damaging or after 0.5 s of particle time.
 */
using UnityEngine;

public class Explosion : HitCollision
{
	void Start()
	{
	}
	
	public override void Update()
	{
		base.Update();
		if(particleSystem != null && particleSystem.isPlaying && particleSystem.time >= 0.5f)
		{
			isEnable = false;
		}
	}
	
	public void Hit(ref HitDecision hit)
	{
		hitDecision = hit;
		isEnable = true;
	}
	
	public override void damageTo (GameObject target)
	{
		Character character = target.GetComponent<Character>();
		if(character != null)
		{
			character.PlayHitDamage(transform, hitDecision);
		}
		else
		{
			target.SendMessage("OnDamaged", hitDecision, SendMessageOptions.DontRequireReceiver);
		}
		// The base loop does not recheck isEnable, so every in-range target found in this frame is
		// still damaged.
		isEnable = false;
	}
}
