/*
 * A two-barrel turret in which the left and right handlers each play the shot effects, then fire
 * the same bullet prefab from their own spawn point along the shared direction.
 */
using UnityEngine;

public class SentrygunDual : Sentrygun 
{
    public ParticleSystem effectFireR;				       
    public GameObject bulletR;
    public Transform spawnPointR;

    private Transform leftDirection;
    private Transform rightDirection;



    public void OnCreateHitDecisionL()
    {
        CreateHitDecision();

        if (effectFire != null)
        {
            effectFire.Play();
        }

        FireProjectile(bullet, spawnPoint);
    }

    public void OnCreateHitDecisionR()
    {
        CreateHitDecision();

        if (effectFireR != null)
        {
            effectFireR.Play();
        }

        FireProjectile(bullet, spawnPointR);
    }
}
