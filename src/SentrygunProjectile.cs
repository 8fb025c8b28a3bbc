/*
 * Fires pooled projectiles from spawnPoint after the base shot effects.
 */
using UnityEngine;

public class SentrygunProjectile : Sentrygun
{
	public override void CreateHitDecision()
	{
        base.CreateHitDecision();

        FireProjectile(bullet, spawnPoint);
    }
}
