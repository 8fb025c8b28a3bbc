/*
 * Runs a simpler zombie with single damage, dead and stun clips and no directional deaths. Its AI
 * waits on a clip named attack rather than attack_0 or attack_1. Its hit handling drops the stun
 * knockback rule and the per-weapon death choice: a laser kill despawns through PlayLaserDead,
 * anything else knocks back and plays dead.
 */
using UnityEngine;

public class ZombieKids : Zombie {
    public override void Start() {
        animation["damage"].layer = 1;
        animation["dead"].layer = 1;
        animation["stun"].layer = 1;

        if(weapon != null && weapon.hitDecision != null) {
            attackRange = weapon.hitDecision.range - 0.1f;
        }

        // Speed is capped at 1.
        this.maxSpeed = 1.0f;
    }

    public override void UpdateAI() {
        float distance = target.distance;
        if(Mathf.Abs(distance) < attackRange + target.radius) {
            if(distance < 0) cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
            else cachedTransform.rotation = Quaternion.LookRotation(Vector3.right);
            PlayAttack();
        }
        // Stands still during the damage or attack clip, otherwise walks toward the target's side.
        if(animation.IsPlaying("damage") || animation.IsPlaying("attack")) {
            MoveMe(MoveDirection.none);
        } else if(distance > 0) {
            MoveMe(MoveDirection.forward);
        } else {
            MoveMe(MoveDirection.back);
        }
    }

    public override void PlayHitDamage(Transform owner, HitDecision hitDecision) {
        if(isDead) return;

		bool isCritical = false;
		// Range 0 to 99 gives 100 values, so criticalChance acts as a percentage.
		int value = UnityEngine.Random.Range(0,100);
		if(value < hitDecision.criticalChance) isCritical = true;

		int hitDamage = hitDecision.hitDamage;
		if(isCritical) {
			hitDamage = hitDamage * 5;
			SpawnCriticalParticle();
		} 

		health -= hitDamage;
		if(health > 0) {
			// Knockback applies even while stunned, unlike the base class.
			iTween.MoveAdd(gameObject, iTween.Hash("z", -hitDecision.bounce, "time", 0.4f, "oncomplete", "OnBounceEnd"));
			animation.Play("damage");
			isBouncing = true;
		} else {
            isDead = true;
            gameObject.tag = "Untagged";
            weapon.StopAttack();
            this.MoveMe(MoveDirection.none);
            if (hitDecision.hitType == HitDecision.HitType.Laser)
            {
                PlayLaserDead();
            }
            else
            {
                iTween.MoveAdd(gameObject, iTween.Hash("z", -hitDecision.bounce, "time", 0.4f));
                animation.Play("dead");
            }
            // Points are awarded once, on the killing hit.
            AddPoint(hitDecision, point);
        }


		if(!string.IsNullOrEmpty(hitDecision.hitSound))
			PlaySound(hitDecision.hitSound);
		SpawnHitParticle();
		StartHitFlash();
	}
	
}
