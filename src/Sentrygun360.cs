/*
 * A turret with left and right barrels that fires projectiles from both sides without turning
 * toward its target. It reuses the base target checks, restarts the attack animation whenever the
 * cooldown fills, and the left and right handlers each point direction at their own side before
 * firing.
 */
using UnityEngine;

public class Sentrygun360 : Sentrygun
{
    // 구체 회전형 센트리건
    public HitDecision hitDecisionR;
    public ParticleSystem effectFireR;
    public GameObject bulletR;
    public Transform spawnPointR;

    private Transform leftDirection;
    private Transform rightDirection;

    public override void Awake ()
    {
        base.Awake ();

        hitDecisionR = GameData.GetHitDecision(index);

        // direction from the base Awake becomes the left aim. The right aim is the directionR
        // child, which direction also holds until a left shot switches it.
        leftDirection = direction;
        rightDirection = direction = transform.FindChild("Point01/move/directionR");
    }

	public override void Targeting ()
    {
        if (target == null || target.isDead || Mathf.Abs(target.cachedTransform.position.x - transform.position.x) > hitDecision.range)
        {
            FindTaget();
            return;
        }

        // isAttacking is never set here, so Update and the cooldown keep running during the
        // attack.
        if (actionTimer >= coolTime)
        {
            animation.Play("attack");
            actionTimer = 0f;
        }
        else if(!animation.IsPlaying("attack"))
        {
            animation.Play("aim");
        }
    }

    /// <summary>
    /// Plays only the shot sound; each side handler plays its own muzzle effect.
    /// </summary>
    public override void CreateHitDecision()
    {
        if(audioShot != null)
            audioShot.Play();
    }

    public void OnCreateHitDecisionL()
    {
        CreateHitDecision();

        if (effectFire != null)
        {
            effectFire.Play();
        }

        direction = leftDirection;

        FireProjectile(bullet, spawnPoint);
    }

    public void OnCreateHitDecisionR()
    {
        CreateHitDecision();

        if (effectFireR != null)
        {
            effectFireR.Play();
        }

        direction = rightDirection;

        FireProjectile(bullet, spawnPointR);
    }

    void PlayEffectL()
    {
        if (effectFire != null)
        {
            effectFire.Play();
        }
    }

}
