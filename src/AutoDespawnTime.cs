using UnityEngine;

// Despawns itself after a set amount of time.
public class AutoDespawnTime : MonoBehaviour
{
	public string poolName;
	public float time;
	private float _elapsedTime;

	// The elpased time is set to zero on Spawned by PoolManager.	
	void OnSpawned ()
	{
		// Resetting on spawn gives each reuse its full lifetime.
		_elapsedTime = 0.0F;
	}
	
	// This method
	// 1. Calculates the elapsed time.
	// 2. Despawns itself if it is waiting for too long.
	// Despawned by PoolManager.
	void Update ()
	{
		_elapsedTime += Time.deltaTime;
		
		if(_elapsedTime > time)
		{
			// poolName must match an existing pool, or the lookup fails.
			PoolManager.Pools[poolName].Despawn(transform);
		}
	}
}
