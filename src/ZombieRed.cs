/*
 * Red zombie variant that faces and attacks a target within attack range, walks toward it
 * otherwise, and takes damage with critical rolls. Start creates the damage_upper and dead clip
 * aliases that the other methods play. A surviving hit starts an upper-body flinch timed by iTween
 * that ends in OnDamageEnd, and a fatal hit marks the zombie dead and stops its weapon.
 */
using UnityEngine;

public class ZombieRed : Zombie
{
    public override void Start()
    {
        animation.AddClip(animation["damage"].clip, "damage_upper");
        animation.AddClip(animation["dead_0"].clip, "dead");

        // Limiting damage_upper to the spine hierarchy lets the flinch play on the upper body
        // while the legs keep their current clip.
        animation["damage_upper"].AddMixingTransform(transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine"));

        animation["damage"].layer = 1;
        animation["damage_upper"].layer = 1;
        animation["dead"].layer = 1;
        animation["stun"].layer = 1;
		
		if(weapon != null && weapon.hitDecision != null)
		{
			// The 0.1 margin starts attacks slightly inside the weapon's hit range; a range of 1.5
			// gives an attackRange of 1.4.
			attackRange = weapon.hitDecision.range - 0.1F;
		}
    }
	
    public override void UpdateAI()
    {
        // distance is signed: its sign picks the facing and walking direction, and its absolute
        // value is compared with attackRange.
        float distance = target.distance;

        if (Mathf.Abs(distance) <= attackRange)
        {
            if (distance < 0)
            {
                cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
            }
            else
            {
                cachedTransform.rotation = Quaternion.LookRotation(Vector3.right);
            }

            PlayAttack();
        }

        if (animation.IsPlaying("attack"))
        {
            MoveMe(MoveDirection.none);
        }
        else if (distance > 0)
        {
            MoveMe(MoveDirection.forward);
        }
        else
        {
            MoveMe(MoveDirection.back);
        }
    }

    public override void PlayHitDamage(Transform owner, HitDecision hitDecision)
    {
        if (isDead)
        {
            return;
        }

        bool isCritical = false;
        // Random.Range with int bounds excludes the upper bound, so this rolls 0 to 99 and
        // criticalChance acts as a percentage.
        int random = UnityEngine.Random.Range(0, 100);

        if (random < hitDecision.criticalChance)
        {
            isCritical = true;
        }

        int damage = hitDecision.hitDamage;

        if (isCritical)
        {
            // A critical hit multiplies damage by five, so 20 becomes 100.
            damage *= 5;
            SpawnCriticalParticle();
        }

        health -= damage;

        if (health > 0)
        {
            if (!(animation.IsPlaying("attack")))
            {
                // Moving by zero on z acts only as a 0.4 second timer that calls OnDamageEnd on
                // this object when done.
                iTween.MoveAdd(gameObject, iTween.Hash("z", 0.0F, "time", 0.4F, "onComplete", "OnDamageEnd"));
                animation.Play("damage_upper");
            }
        }
        else
        {
            isDead = true;

            gameObject.tag = "Untagged";
            weapon.StopAttack();
            MoveMe(MoveDirection.none);

            if (isStuned)
            {
                if (cachedTransform.forward.x > 0)
                {
                    cachedTransform.rotation = Quaternion.LookRotation(Vector3.right);
                }
                else
                {
                    cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
                }
            }

            animation.Play("dead");
            AddPoint(hitDecision, point);
        }

        if (!string.IsNullOrEmpty(hitDecision.hitSound))
        {
            PlaySound(hitDecision.hitSound);
        }

        SpawnHitParticle();
        StartHitFlash();
    }

    /// <summary>
    /// Runs after the flinch timer; a zombie still alive and stunned goes back to its stun clip.
    /// </summary>
    private void OnDamageEnd()
    {
        if (health > 0)
        {
            if (isStuned)
            {
                animation.Play("stun");
            }
        }
    }
}
