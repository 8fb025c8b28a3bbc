/*
 * A pooled cannon shell that follows a fixed 45 degree ballistic arc from its firing origin and
 * explodes at ground height. Fire sets the start point, velocity and hit data, Update advances the
 * arc each frame, and a BossDeath message returns the shell to the pool early.
 */
using UnityEngine;

public class CannonBullet : MonoBehaviour 
{
	private HitDecision hitDecision;
	
	public Transform psExplosion;
	
	private Vector3 velocity;
	
	Vector3 p0;
	Vector3 position;
	float accumulate = 0.0f;
	
	void OnEnable()
	{
		Messenger<int>.AddListener ("BossDeath", selfDespawn);	
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener ("BossDeath", selfDespawn);	
	}
	
	
	void Start() 
	{
	}
	
	void Update()
	{
		Vector3 prevPos = position;
		
		accumulate += Time.deltaTime;
		
		// Standard projectile motion with gravity 9.8, of which 4.9 is half; the x and y parts of
		// velocity are scaled separately.
		position.y = velocity.y * Mathf.Sin(45.0f * Mathf.Deg2Rad) * accumulate - 4.9f * Mathf.Pow(accumulate, 2);
		position.x = velocity.x * Mathf.Cos(45.0f * Mathf.Deg2Rad) * accumulate;
		transform.position = p0 + position;
		
		if (accumulate >= 0.1f)
		{
			Vector3 vec = position - prevPos;
			transform.rotation = Quaternion.LookRotation(vec);
		}
		
		// Reaching y zero shakes the camera, despawns the shell and spawns an explosion that
		// receives the stored hit data.
		if (transform.position.y <= 0.0f)
		{
			Camera.main.SendMessage("PlayShake", 1.0f, SendMessageOptions.DontRequireReceiver);
		
			PoolManager.Pools ["Projectile"].Despawn (transform);
			Transform p = PoolManager.Pools ["Particle"].Spawn(psExplosion, transform.position, Quaternion.identity);
			if (p != null)
				p.GetComponent<Explosion>().Hit (ref hitDecision);
			
			velocity = Vector3.zero;
			accumulate = 0.0f;
		}
	}
	
	public void Fire(Vector3 v, Vector3 origin, ref HitDecision hit)
	{
		p0 = origin;
		position = origin;
		accumulate = 0.0f;
		
		velocity = v;
		
		hitDecision = hit;
	}
	
	private void selfDespawn(int bossId)
	{
		PoolManager.Pools ["Projectile"].Despawn (transform);
	}
}
