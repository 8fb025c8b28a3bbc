/*
 * Gives a ZombiePlayer variant the same random clip setup as the green zombie: a matched walk and
 * damage pair, each pair with two possible deaths, and an independent stun clip, plus layered
 * reactions, weapon-based reach, and speed and health taken from its initial values.
 */
using UnityEngine;

public class ZombieJoe : ZombiePlayer {
    public override void Start() {
        switch(Random.Range(0, 2)) {
            case 0:
                animation.AddClip(animation["walk_0"].clip, "walk");
                animation.AddClip(animation["damage_0"].clip, "damage");
                switch(Random.Range(0, 2)) {
                    case 0:
                        animation.AddClip(animation["dead_0"].clip, "dead");
                        break;
                    case 1:
                        animation.AddClip(animation["dead_1"].clip, "dead");
                        break;
                }
            break;

            case 1:
                animation.AddClip(animation["walk_1"].clip, "walk");
                animation.AddClip(animation["damage_1"].clip, "damage");
                switch(Random.Range(0, 2)) {
                    case 0:
                        animation.AddClip(animation["dead_2"].clip, "dead");
                        break;

                    case 1:
                        animation.AddClip(animation["dead_3"].clip, "dead");
                        break;
                }
            break;
        }

        switch(Random.Range(0, 2)) {
            case 0:
                animation.AddClip(animation["stun_0"].clip, "stun");
                break;
            case 1:
                animation.AddClip(animation["stun_1"].clip, "stun");
                break;
        }

        // Layer 1 keeps reaction clips above the walk.
        animation["damage"].layer = 1;
        animation["dead"].layer = 1;
        animation["dead_L"].layer = 1;
        animation["dead_R"].layer = 1;
        animation["dead_fall"].layer = 1;
        animation["stun"].layer = 1;

        if(weapon != null && weapon.hitDecision != null) {
            // Reach is 0.1 under the weapon range.
            attackRange = weapon.hitDecision.range - 0.1f;
        }

        // Speed and health come from initSpeed and initHealth, and health starts full.
        this.maxSpeed = this.initSpeed;

		this.maxHealth = this.initHealth;
		this.health = initHealth;
    }
}
