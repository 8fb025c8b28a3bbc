/*
 * Sets up a zombie whose walk uses its run clip, with a random death clip and, if missing, a
 * random stun clip, then layers the reaction clips and derives attack reach from its weapon.
 */
using UnityEngine;

public class ZombieBlue : Zombie {
    public override void Start() {
        animation.AddClip(animation["run"].clip, "walk");
        animation.AddClip(animation["damage_1"].clip, "damage");
        switch(Random.Range(0, 2)) {
            case 0:
                animation.AddClip(animation["dead_2"].clip, "dead");
                break;

            case 1:
                animation.AddClip(animation["dead_3"].clip, "dead");
                break;
        }

        // A stun clip is added only when the model lacks one.
        if(animation["stun"] == null) {
            switch(Random.Range(0, 2)) {
                case 0:
                    animation.AddClip(animation["stun_0"].clip, "stun");
                    break;
                case 1:
                    animation.AddClip(animation["stun_1"].clip, "stun");
                    break;
            }
        }

        // Layer 1 lets these clips override the layer-0 walk while they play.
        animation["damage"].layer = 1;
        animation["dead"].layer = 1;
        animation["dead_L"].layer = 1;
        animation["dead_R"].layer = 1;
        animation["dead_fall"].layer = 1;
        animation["stun"].layer = 1;

        if(weapon != null && weapon.hitDecision != null) {
            // Kept 0.1 under the weapon range, so a range of 1.5 gives 1.4 and attacks begin
            // inside reach.
            attackRange = weapon.hitDecision.range - 0.1f;
        }
    }
}
