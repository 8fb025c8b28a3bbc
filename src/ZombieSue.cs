/*
 * Sets up the Sue zombie at Start by picking one of two death clips at random as the dead alias
 * and moving its damage, death, fall and stun clips to layer 1. It also derives attackRange 0.1
 * inside the weapon's hit range and fixes speed at 1 and health at 200.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;

public class ZombieSue : ZombiePlayer
{
    public override void Start()
    {
        switch (UnityEngine.Random.Range(0, 2))
        {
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
		
		if(weapon != null && weapon.hitDecision != null)
		{
			attackRange = weapon.hitDecision.range - 0.1F;
		}
		
		maxSpeed = 1;
		maxHealth = 200;
		health = maxHealth;
    }
}
