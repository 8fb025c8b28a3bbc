/*
 * A pooled lobbed projectile that picks its launch angle and force from the target distance, then
 * explodes on hitting the player layer or the ground. PowerSample pairs a distance with the angle
 * and power for it; Shot interpolates between the min and max samples, and the trigger handler
 * stops physics, plays a burst and despawns once it ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PowerSample
{
	public float distance;
	public float angle;
	public float power;
}

public class Projectile : MonoBehaviour 
{
	public int index;
	
	public GameObject ball;
	public ParticleSystem boomCharacter;
	public ParticleSystem boomGround;
	
	public PowerSample min;
	public PowerSample max;
	
	public HitDecision hitDecision;
	
	private Rigidbody _rigidbody;
	
	void Awake() 
	{
		_rigidbody = rigidbody;
		
		hitDecision = GameData.GetHitDecision(index);
	}
	
	public void Shot(float distance)
	{
		// The ratio is not clamped; e.g. min 5, max 15 and distance 10 give 0.5, so angle and
		// power fall halfway between the samples.
		float ratio = (distance - min.distance) / (max.distance - min.distance);
		float angle = Mathf.Lerp (min.angle, max.angle, ratio);
		float power = Mathf.Lerp (min.power, max.power, ratio);
		
		Vector3 vec = Quaternion.AngleAxis(-angle, Vector3.right) * Vector3.forward;
		vec.Normalize();
		ball.SetActive (true);
		
		_rigidbody.useGravity = true;
		_rigidbody.AddForce(transform.TransformDirection(vec) * power);
		
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		if(collider.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			Character target = collider.gameObject.GetComponent<Character>();
			if (target != null)
				target.PlayHitDamage (transform, hitDecision);
			
			SleepPhysics();
			
			boomCharacter.Play(true);
			StartCoroutine("DestroyDelay", boomCharacter.duration);
		}
		else if(collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
		{
			SleepPhysics();
			
			boomGround.Play(true);
			StartCoroutine("DestroyDelay", boomGround.duration);
		}
	}
	
	void SleepPhysics()
	{
		ball.SetActive(false);
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.useGravity = false;
	}
	
	IEnumerator DestroyDelay(float time)
	{
		float elapsedTime = 0.0f;
		
		while (elapsedTime < time) 
		{
			elapsedTime += Time.deltaTime;
			
			yield return null;
		}
		
		PoolManager.Pools ["Projectile"].Despawn(transform);
	}
}
