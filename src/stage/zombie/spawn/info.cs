/*
 * One spawn entry of a wave: StageWave advances currentTime and calls spawn when it reaches
 * spawnTime. If the zombie's spawn effect loads and carries a ZombieSpawner, the zombie data goes
 * to that spawner and nothing more is spawned here. Otherwise a prefab comes from the Zombie pool
 * and gets the entry's health, speed, damage and scaled point value.
 */
using UnityEngine;
using System;

namespace stage.zombie.spawn
{
    [Serializable]
    public class info
    {
        public string key;
        public float spawnTime;
        public type spawnType;

        [HideInInspector]
        public float currentTime;

        public void spawn(WaveZombie zombieInfo, Vector3 spawnPos, float _wavePoint)
        {
            if (zombieInfo != null)
            {
                GameObject particle = Resources.Load(zombieInfo.spawnEffectPath) as GameObject;
                if (particle != null)
                {
                    Vector3 particlePos = spawnPos;
                    particlePos.y = 0.2f;

                    Transform instance_particle = PoolManager.Pools["Particle"].Spawn(particle.transform, particlePos, Quaternion.AngleAxis(90, Vector2.right));

                    if (instance_particle != null)
                    {
                        ZombieSpawner s = instance_particle.gameObject.GetComponent<ZombieSpawner>();
                        if (s != null)
                        {
                            s.Target = zombieInfo;
                            s.wavePointPower = _wavePoint;
                            return;
                        }
                    }
                }

                GameObject prefab = Resources.Load(zombieInfo.GetPrefab()) as GameObject;

                Transform instance = PoolManager.Pools["Zombie"].Spawn(prefab.transform, spawnPos, Quaternion.identity);

                if (instance != null)
                {
                    Zombie z = instance.GetComponent<Zombie>();
                    z.health = zombieInfo.health;
                    z.maxHealth = zombieInfo.health;
                    z.maxSpeed = zombieInfo.speed;

                    // Math.Round without a mode rounds halves to even: point 5 at power 1.5 gives
                    // 7.5, which rounds to 8, and at power 0.5 gives 2.5, which rounds to 2.
                    z.point = (int)System.Math.Round(zombieInfo.point * _wavePoint, 0);

                    z.weapon.hitDecision.damage = zombieInfo.damage;
                }
            }

        }
    }
}
