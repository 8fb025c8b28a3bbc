/*
 * Serializable boss entry that adds up frame time until spawnTime is reached. It then takes one
 * boss from the Zombie pool, 30 units right of the main camera at height 2, copies its stats onto
 * the ZombieBoss, gives it a unique id and broadcasts SpawnBoss.
 */
using UnityEngine;
using System;

[Serializable]
public class Boss
{
    /// <summary>
    /// Shared by every Boss entry, so ids run 0, 1, 2 across all bosses spawned in the session.
    /// </summary>
    static public int assignedID = 0;

    public float spawnTime;
    [HideInInspector]
    public float time;

    public string modelPath = string.Empty;

    public float speed;
    public int health;
    public int point;
    public float maxDamaged = 500;

    [HideInInspector]
    public int bossId;
    [HideInInspector]
    public bool isSpawned, isDead;

    /// <summary>
    /// Spawn is retried every frame after spawnTime, but only the first call can return an object,
    /// so the weapon change runs at most once.
    /// </summary>
    public void Update(float deltaTime)
    {
        time += deltaTime;
        if (time >= spawnTime)
        {
            GameObject boss = Spawn();

            if (boss != null)
            {
                ZombieBoss z = boss.GetComponent<ZombieBoss>();
                z.ChangeZBossWeapon(z.fsmManager.selectPattern.weapon);
            }
        }
    }

    public GameObject Spawn()
    {
        Transform instance = null;

        if (!isSpawned)
        {
            isSpawned = true;

            Vector3 pos = Camera.main.transform.position;
            pos.x += 30;
            pos.y = 2;
            pos.z = 0;

            GameObject prefab = Resources.Load(modelPath) as GameObject;

            instance = PoolManager.Pools["Zombie"].Spawn(prefab.transform, pos, Quaternion.identity);

            Debug.Log("spawn boss..!!!");

            if (instance != null)
            {
                ZombieBoss z = instance.GetComponent<ZombieBoss>();
                z.health = health;
                z.maxHealth = health;
                z.maxSpeed = speed;
                z.point = point;
                z.maxDamaged = maxDamaged;

                // Post-increment: the first spawned boss gets 0 and the counter moves to 1.
                z.bossId = assignedID++;
                Messenger<ZombieBoss>.Broadcast("SpawnBoss", z, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }

        return instance != null ? instance.gameObject : null;
    }
}
