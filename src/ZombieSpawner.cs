/*
 * Spawn effect: once its particle system has played spawnDelay seconds, it spawns the Target's
 * prefab through the Zombie pool, copies its stats and calls f. When the particles stop, it
 * returns itself to the Particle pool. isSpawned allows one zombie per enable.
 */
using System;
using UnityEngine;

public class ZombieSpawner : MonoBehaviour {
	
	public delegate void funcAtspawned();
	private static funcAtspawned ed;

	private bool isSpawned = false;
	
	[HideInInspector]
	public float wavePointPower = 1f;
	
	public funcAtspawned f = delegate {
	};
	
	public WaveZombie Target {
		get {
			return zom;
		}
		set {
			zom = value;
		}
	}
	
	private WaveZombie zom;
    public float spawnDelay;
	
	void OnEnable() {
		isSpawned = false;
	}
	
	void OnDisable() {
		isSpawned = true;
		particleSystem.time = 0;
	}

	void Start () {
		// Clamps the delay so it can still be reached; e.g. a delay of 3 with a duration of 2
		// becomes 2.
		spawnDelay = (spawnDelay > particleSystem.duration) ? particleSystem.duration : spawnDelay; 
	}

	void Update () {
		if (particleSystem.isPlaying) {
			
			if (particleSystem.time >= spawnDelay && Target != null && isSpawned == false) {
				GameObject go = Resources.Load(Target.GetPrefab()) as GameObject;
				Transform t = PoolManager.Pools["Zombie"].Spawn(go.transform, transform.position, Quaternion.identity);
				
				if (t != null) {
					Zombie z = t.GetComponent<Zombie>();
					z.health = Target.health;
					z.maxHealth = Target.health;
					z.maxSpeed = Target.speed;
					// Math.Round with 0 digits rounds halves to even: point 10 at power 1.25 gives
					// 12.
					z.point = (int) Math.Round(Target.point * wavePointPower, 0);
					
					z.weapon.hitDecision.damage = Target.damage;
					
					f();
					
					isSpawned = true;
				}
			}
			
		} else {
			PoolManager.Pools["Particle"].Despawn(this.transform);
		}
	}
}
