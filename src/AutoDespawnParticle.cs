using UnityEngine;

// Auto-Despawn when the particle is finished.
public class AutoDespawnParticle : MonoBehaviour
{
	private ParticleSystem _particleSystem;
	
	// The reference to the ParticleSystem is found on Awake.
	void Awake ()
	{
		// The particle system is cached once for reuse by the pool.
		_particleSystem = particleSystem;
	}
	
	// Plays the particle on Spawned by PoolManager.
	void OnSpawned ()
	{
		// Play(true) also starts the child particle systems.
		_particleSystem.Play(true);
	}
	
	// Despawns itself when the playing is finished.
	// Despawned by PoolManager.
	void Update ()
	{
		// isPlaying stays true until all particles, children included, have died, so trails finish
		// before despawn.
		if(_particleSystem.isPlaying == false)
		{
			PoolManager.Pools["Particle"].Despawn(transform);
		}
	}
}
