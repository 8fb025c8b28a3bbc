/*
 * Configures a ZombiePlayer variant with one of two death clips picked at random, layer-1 reaction
 * clips, weapon-based reach, a speed of 1 and 200 health.
 */
using UnityEngine;

public class ZombieBoo : ZombiePlayer {
    public override void Start() {
        switch(Random.Range(0, 2)) {
            case 0:
                animation.AddClip(animation["dead_0"].clip, "dead");
                break;
            case 1:
                animation.AddClip(animation["dead_1"].clip, "dead");
                break;
        }

        animation["damage"].layer = 1;
        animation["dead"].layer = 1;
        animation["dead_L"].layer = 1;
        animation["dead_R"].layer = 1;
        animation["dead_fall"].layer = 1;
        animation["stun"].layer = 1;

        if(weapon != null && weapon.hitDecision != null) {
            attackRange = weapon.hitDecision.range - 0.1f;
        }

        this.maxSpeed = 1.0f;

		this.maxHealth = 200;
		// Health starts full by copying maxHealth.
		this.health = maxHealth;
	}
}
