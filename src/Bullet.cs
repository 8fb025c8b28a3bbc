/*
 * Moves a pooled projectile each physics step. With a target it moves along x until it is within
 * length, then hits; without one it flies forward until it has covered fireDistance. Either way it
 * despawns to the "Projectile" pool.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	[HideInInspector] public Transform cachedTransform;
	[HideInInspector] public Transform	target;
	[HideInInspector] public HitDecision	hitDecision;

	[HideInInspector] public float	fireDistance;

	public float speed;
	public float length;

	float	_moveDistance;

	void Awake () {
		cachedTransform = transform;
	}

	void OnSpawned()
	{
		// Pooled bullets are reused, so the travelled distance restarts at each spawn.
		_moveDistance = 0f;
	}

	void FixedUpdate () {
		float	moveDistance = speed * Time.fixedDeltaTime;

		if(target != null)
		{
			// Only x distance counts. The bullet despawns on reaching the target even when the
			// target has no living Character.
			if(Mathf.Abs(target.position.x - cachedTransform.position.x) <= length)
			{
				Character c = target.GetComponent<Character>();
				if(c != null && !c.isDead)
				{
					c.PlayHitDamage(cachedTransform, hitDecision);
				}
				PoolManager.Pools["Projectile"].Despawn(cachedTransform);
				return;
			}

			if(target.position.x < cachedTransform.position.x)
			{
				cachedTransform.position += -Vector3.right * moveDistance;
			}
			else 
			{
				cachedTransform.position += Vector3.right * moveDistance;
			}
		}
		else 
		{
				cachedTransform.position += cachedTransform.forward * moveDistance;
				_moveDistance += moveDistance;
				if(_moveDistance >= fireDistance)
				{
					PoolManager.Pools["Projectile"].Despawn(cachedTransform);
				}
		}
	}
}
