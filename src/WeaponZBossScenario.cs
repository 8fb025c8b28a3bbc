/*
 * Runs a scripted boss entrance as a weapon state. When the rise finishes, the target is set 12
 * units ahead along the boss's facing on x, and the boss walks there. Once it is within
 * hitDecision.range, each process_fire call moves one step along appear, speech, delay, spawn and
 * leave. The detail field holds the current step, and targetPosition holds the x goal that the
 * distance and direction methods measure against.
 */
using UnityEngine;
using System.Collections;
using System;

public class WeaponZBossScenario : WeaponZBossCamera
{
    private enum ActionDetail : int { appear = 0, speech, delay, spawn, leave }

    public ParticleSystem effect = null;
    private ActionDetail detail = ActionDetail.appear;
    [HideInInspector]
    public Vector3 targetPosition = Vector3.zero;

    public override void UpdateAI()
    {
        base.UpdateAI();
    }

    public override void SearchTarget() { }

    public override MoveDirection DirectionForTarget(Vector3 origin)
    {
        // A zero difference counts as forward.
        return (targetPosition.x - origin.x >= 0.0f) ? MoveDirection.forward : MoveDirection.back;
    }

    public override float DistanceForTarget(Vector3 origin)
    {
        // Only x counts. A target at x 12 and an origin at x 3 give a distance of 9.
        return (Mathf.Abs(targetPosition.x - origin.x));
    }

    public override void ReleaseWeapon(WeaponZBoss.type next)
    {
        // The weapon dictionary is keyed by the System.Type whose name matches virtualType.
        Type current = Type.GetType(virtualType.ToString());
        boss.zBossWeapons[current].ReleaseWeapon(next);
        boss.curZWeaponType = virtualType;
        effect.Stop();
    }

    public override void RiseWeapon(WeaponZBoss.type prev)
    {
        // Any other previous weapon leaves virtualType as it was.
        if (prev == WeaponZBoss.type.WeaponZBossCannon || prev == WeaponZBoss.type.WeaponZBossMultiple) virtualType = prev;
        // The zero move over zero time changes nothing and serves only to call CompleteRise
        // through onComplete.
        iTween.MoveAdd(this.gameObject, iTween.Hash("y", 0f, "time", 0f, "onComplete", "CompleteRise", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.linear));
    }

    public override void CompleteRise()
    {
        base.CompleteRise();
        detail = ActionDetail.appear;
        targetPosition = transform.position;
        targetPosition.x = (transform.forward.x > 0.0f) ? targetPosition.x + 12.0f : targetPosition.x - 12.0f;
        effect.Play();
    }

    IEnumerator destroyMessageUI(GameObject ui)
    {
        float time = 0.0f;

        while( true ) {
            time += Time.deltaTime;

            // Time adds up from frame deltas, so the message is destroyed on the first frame at or
            // after 2.35 seconds.
            if( time >= 2.35f ) {
                Destroy( ui );
                break;
            } else
                yield return null;
        }
    }

    public override void process_fire()
    {

        if (DistanceForTarget(transform.position) < hitDecision.range)
        {
            // The target is reset to where the boss now stands, so the later 6-unit moves start
            // from its stopping point.
            targetPosition = transform.position;
            boss.MoveMe(MoveDirection.none);
            switch (detail)
            {

                case ActionDetail.appear:
                    detail = ActionDetail.speech;
                    break;

                case ActionDetail.speech:
                    GameObject obj = Instantiate( Resources.Load( "GUI/UI BossMessage" ) ) as GameObject;
                    string str = Localization.instance.Get( "BossAppearSpeech" );
                    obj.GetComponent<UIStageBossMessage>().Message( str, 3f );
                    StartCoroutine( "destroyMessageUI", obj );
                    detail = ActionDetail.delay;
                    break;

                case ActionDetail.delay:
                    // This step does not advance until _coolTime reaches 1.2 seconds over the
                    // in-range calls.
                    _coolTime += Time.deltaTime;
                    if (_coolTime >= 1.2f)
                    {
                        // The new target is 6 units ahead, so the boss walks out of range again
                        // before the spawn step runs.
                        targetPosition.x = (transform.forward.x > 0.0f) ? targetPosition.x + 6.0f : targetPosition.x - 6.0f;
                        detail = ActionDetail.spawn;
                    }
                    break;

                case ActionDetail.spawn:
                    Messenger.Broadcast("SpawnPlayer", MessengerMode.DONT_REQUIRE_LISTENER);
                    targetPosition.x = (transform.forward.x > 0.0f) ? targetPosition.x + 6.0f : targetPosition.x - 6.0f;
                    detail = ActionDetail.leave;
                    break;

                case ActionDetail.leave:
                    // Listeners hear of the despawn before the boss's transform goes back to the
                    // pool.
                    Messenger<ZombieBoss>.Broadcast("DespawnBoss", boss, MessengerMode.DONT_REQUIRE_LISTENER);
                    PoolManager.Pools["Zombie"].Despawn(boss.cachedTransform);
                    break;
            }
        }
        else
        {
            boss.MoveMe(DirectionForTarget(transform.position));
        }
    }



    public override void process_release()
    {
        boss.MoveMe(MoveDirection.none);
    }

    public override void process_rise()
    {
    }
}
