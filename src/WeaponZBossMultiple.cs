/*
 * Multi-barrel gun mode: after the reload event it fires up to eight shells, one per fireDelay and
 * one per bullet point in order, each aimed at a distance that steps from rangeMax down to
 * rangeMin. It overrides process_fire_bullet and clears the fire animation slots, so no fire
 * animation or OnFire and OnFireEnd events take part. Its head moves on release or rise only when
 * the other weapon is WeaponZBossCannon.
 */
using UnityEngine;

public class WeaponZBossMultiple : WeaponZBossGun
{

    public GameObject head;
    public Transform[] bulletPoints;
    /// <summary>
    /// Index of the next bullet point and count of shells fired in this volley.
    /// </summary>
    private int _firedShellCount;
    float _delayPerFire;

    /// <summary>
    /// Spacing between successive shell distances; replaced in OnReadyToFire.
    /// </summary>
    private float interval = 0.2f;

    void Start()
    {


    }


    void Update()
    {


    }

    public override void ReleaseWeapon(type next)
    {
        float ypos = 0;
        float delay = 0;
        // Only a switch to the cannon lowers the head, by 1.6 over 1 s; otherwise the zero-length
        // tween just calls EquipNextWeapon on the boss.
        if (next == type.WeaponZBossCannon)
        {
            boss.anim._upper.head.Stop();
            ypos = -1.6f;
            delay = 1f;
        }

        iTween.MoveAdd(head, iTween.Hash("y", ypos, "time", delay, "onComplete", "EquipNextWeapon", "onCompleteTarget", boss.gameObject, "easetype", iTween.EaseType.linear));
        state = Action.release;

    }
    // going up
    public override void RiseWeapon(type prev)
    {
        boss.anim._upper.head = head.GetComponent<ZBossAnimControl>();
        // This weapon has no fire object, so the fire slots are cleared.
        boss.anim._upper.fire = null;
        boss.anim._upper.mrHead = head.GetComponent<MeshRenderer>();
        boss.anim._upper.mrFire = null;
        float ypos = 0;
        float delay = 0;
        if (prev == type.WeaponZBossCannon)
        {
            ypos = 1.6f;
            delay = 0.5f;
        }
        iTween.MoveAdd(head, iTween.Hash("y", ypos, "time", delay, "onComplete", "CompleteRise", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.linear));

    }


  




    public override void process_fire_bullet()
    {

        boss.MoveMe(MoveDirection.none);
        _delayPerFire += Time.deltaTime;
        if (_delayPerFire >= fireDelay)
        {

            // Example: rangeMin 2, rangeMax 9 and fireCount 8 give interval 1, so shells aim at 9,
            // 8, … 2.
            float xDist = (rangeMax - interval * _firedShellCount);
            Vector3 vDir = bulletPoints[_firedShellCount].forward;
            float z = 0;
            Vector3 _fireVelocity = vDir * z;
            float predictDist = 0;

            // Same speed search as the cannon: speed rises in 0.1 to 0.5 steps until the predicted
            // landing passes xDist.
            do
            {
                float distDiff = Mathf.Abs(xDist - Mathf.Abs(predictDist));
                float delta = Mathf.Lerp(0.1f, 0.5f, distDiff / xDist);
                z += delta;
                _fireVelocity = vDir * z;
                predictDist = FindCannon_XaxisMovementByVelocity(_fireVelocity, bulletPoints[_firedShellCount].position);
            } while (xDist >= Mathf.Abs(predictDist));


            if (_fireVelocity.normalized.magnitude > 0)
            {

                Transform clone = PoolManager.Pools["Projectile"].Spawn(bulletModel.transform, bulletPoints[_firedShellCount].position, bulletPoints[_firedShellCount].rotation);
                clone.GetComponent<CannonBullet>().Fire(_fireVelocity, bulletPoints[_firedShellCount].position, ref hitDecision);
            }

            soundFire.Play();
            _delayPerFire = 0;
            _firedShellCount++;
            // The cap of 8 also bounds the bulletPoints index, which needs at least fireCount
            // entries.
            fireCount = fireCount <= 8 ? fireCount : 8;
            if (_firedShellCount >= fireCount)
            {

                _firedShellCount = 0;
                _delayPerFire = 0;
                _coolTime = 0;
                state = Action.release;

                boss.ChangeZBossWeapon(boss.fsmManager.selectPattern.weapon);
            }

        }

    }

    public override void OnReadyToFire()
    {
        state = Action.fire_bullet;
        // Empties the head's event slot 1 so the reload event does not call this again.
        boss.anim._upper.head.ChangeSpeed(0f, 1f, true);
        boss.anim._upper.head.event_cb[1] =
            delegate () {

        };
        fireCount = fireCount <= 8 ? fireCount : 8;
        // Spacing uses the capped fireCount, so the last shell aims at rangeMin.
        interval = (rangeMax - rangeMin) / (fireCount - 1);
   
        
    }



}
