/*
 * A pooled hit volume that flies straight forward, despawns after 5 seconds, and damages each
 * living enemy character it touches at most once per spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class Punch : MonoBehaviour {
	[HideInInspector]
	public Transform cachedTransform;
	
	[HideInInspector]
	public HitDecision hitDecision;
	
	public int index;
	
	private float lifeTime = 0.0f;
	
	List<GameObject> _punchList = new List<GameObject>(10);
	
	
	public float speed = 1.0f;
	
	void Awake() 
	{
		cachedTransform = transform;
		hitDecision = GameData.GetHitDecision(index);
	}
	
	void OnSpawned()
	{
		// Clearing the list on each spawn lets a reused instance hit the same enemies again.
		_punchList.Clear ();
		lifeTime = 0.0f;
	}
	
	void FixedUpdate ()
	{
		lifeTime += Time.deltaTime;
		
		cachedTransform.position = cachedTransform.position + cachedTransform.forward * speed * Time.fixedDeltaTime;
		
		if (lifeTime >= 5.0f)
			PoolManager.Pools ["Projectile"].Despawn (cachedTransform);
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		if(collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
		{
			Character target = collider.gameObject.GetComponent<Character>();
			// The list stops one punch from damaging the same enemy on repeated trigger entries.
			if (target != null && !target.isDead && !_punchList.Contains(collider.gameObject))
			{
				target.PlayHitDamage (cachedTransform, hitDecision);
				_punchList.Add (collider.gameObject);
			}
			
		}
	}
	
	
}
