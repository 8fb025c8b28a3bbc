/*
 * A turret whose attack spawns one pooled object at its spawn point instead of hitting directly.
 * It picks the nearest tagged enemy with no distance limit, then follows that target only while
 * its x gap stays within a fixed 6 units.
 */
using UnityEngine;
using System.Collections.Generic;

public class SentrygunPunch : Sentrygun {

	public override void FindTaget ()
    {
        GameObject nearestCharacter = null;
        float nearestDistance = float.MaxValue;

        List<GameObject> enemies = new List<GameObject>();

        for (int i = 0; i < hitDecision.tagetLayers.Count; i++)
        {
            GameObject[] characters = GameObject.FindGameObjectsWithTag(hitDecision.tagetLayers[i]);
            enemies.InsertRange(enemies.Count, characters);
        }

        foreach (GameObject character in enemies)
        {
            if (Mathf.Abs(character.transform.position.x - transform.position.x) <= nearestDistance)
            {
                nearestCharacter = character;
                nearestDistance = Mathf.Abs(character.transform.position.x - transform.position.x);
            }
        }

        // Unlike the base search, any candidate is accepted. If it lies beyond 6 units, Targeting
        // discards it and rescans on the next frame.
        if (nearestCharacter != null)
        {
            target = nearestCharacter.GetComponent<Zombie>();
            state = State.Targeting;
            animation.CrossFade("aim");
        }
        else
        {
            state = State.Idle;
            animation.Play("idle");
        }
    }

    public override void Targeting()
    {
        // The 6-unit limit replaces hitDecision.range for keeping a target.
        if (target == null || target.isDead || Mathf.Abs(target.cachedTransform.position.x - transform.position.x) > 6f)
        {
            FindTaget();
            return;
        }

        if ((target.cachedTransform.position.x < transform.position.x && mover.forward.z > -0.999f) ||
            (target.cachedTransform.position.x > transform.position.x && mover.forward.z < 0.999f))
        {
            mover.rotation = Quaternion.Lerp(mover.rotation, Quaternion.LookRotation(target.cachedTransform.position.x < transform.position.x ? -Vector3.forward : Vector3.forward), Time.deltaTime / TURN_SPEED);
        }
        else
        {
            if (actionTimer >= coolTime)
            {
                animation.Play("attack");
                actionTimer = 0f;
                isAttacking = true;

                // Dropping the target forces a fresh search on the first Targeting frame after the
                // attack ends.
                target = null;
            }
        }
    }

    public override void CreateHitDecision()
    {
        base.CreateHitDecision();

        // The spawned object gets no target or hit settings here.
        PoolManager.Pools["Projectile"].Spawn(bullet.transform, spawnPoint.position, spawnPoint.rotation);
    }
}
