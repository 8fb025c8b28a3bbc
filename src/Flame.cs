using UnityEngine;

public class Flame : HitCollision
{
	private float hitDelay = 0f;
	
	void Start()
	{
		
	}
	
	public override void Update()
	{
		base.Update();
		// Disarms at 90% of the particle duration, for example at 1.8 s of a 2 s effect.
		if(particleSystem != null && particleSystem.time >= particleSystem.duration * 0.9f)
		{
			isEnable = false;
		}
		
		if(isEnable)
			hitDelay += Time.deltaTime;
		
	}
	
	public void Hit(ref HitDecision hit)
	{
		hitDecision = hit;
		isEnable = true;
		hitDelay = 0.5f;
	}
	
	public override void damageTo (GameObject target)
	{
		if(hitDelay >= 0.5f)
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
			// The timer is shared, so after one target is damaged the others found in the same
			// frame are skipped.
			hitDelay = 0f;
		}
	}
}
