/*
 * Single-barrel gun mode built on the shared gun state machine. Rising binds its head and fire
 * objects to the boss's upper-body animation slots. Animation events then call OnReadyToFire,
 * OnFire and OnFireEnd in turn, and each fire event launches one ballistic shell sized to the
 * target's distance. Between shots process_fire_delay waits fireDelay; after fireCount shots the
 * weapon releases and the boss is asked for the pattern's next weapon.
 */
using UnityEngine;

public class WeaponZBossCannon : WeaponZBossGun {

    public GameObject head;
    public GameObject fire;
    public Transform bulletPoint;
    /// <summary>
    /// Shots fired in the current volley; reset to 0 when the volley ends.
    /// </summary>
    int _firedCannonCount;
    float _cannonDelayPerFire;


    void Start() {


    }


    void Update() {


    }

    public override void ReleaseWeapon(type next)
    {
        float ypos = 0;
        float delay = 0;
        // Only a switch to WeaponZBossMultiple lowers the head, by 1 over 1 s; otherwise the
        // zero-length tween only triggers EquipNextWeapon on the boss.
        if (next == type.WeaponZBossMultiple)
        {
            boss.anim._upper.head.Stop();
            ypos = -1f;
            delay = 1f;
        }

        iTween.MoveAdd(head, iTween.Hash("y", ypos, "time", delay, "onComplete", "EquipNextWeapon", "onCompleteTarget", boss.gameObject, "easetype", iTween.EaseType.linear));

        boss.anim._upper.fire.Stop();
        boss.anim._upper.fire.time = 0;

        state = Action.release;

    }
    // going up
    public override void RiseWeapon(type prev)
    {
        // Later uses of boss.anim._upper, including the base class's event_cb registrations, act
        // on this weapon's objects.
        boss.anim._upper.head = head.GetComponent<ZBossAnimControl>();
        boss.anim._upper.fire = fire.GetComponent<ZBossAnimControl>();
        boss.anim._upper.mrHead = head.GetComponent<MeshRenderer>();
        boss.anim._upper.mrFire = fire.GetComponent<MeshRenderer>();

        float ypos = 0;
        float delay = 0;
        if (prev == type.WeaponZBossMultiple)
        {
            ypos = 1f;
            delay = 0.5f;
        }
        iTween.MoveAdd(head, iTween.Hash("y", ypos, "time", delay, "onComplete", "CompleteRise", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.linear));

    }
	
	public override void process_fire_delay () {
	
		// OnFireEnd zeroes this counter after each shot, so every wait starts from 0.
		_cannonDelayPerFire+= Time.deltaTime;                   
		if(_cannonDelayPerFire >= fireDelay)                            
		{                                                               
			state = Action.fire_bullet;                    
		}
	
	}

    public override void OnReadyToFire()
    {
        state = Action.fire_bullet;
        boss.anim._upper.head.ChangeSpeed(0f,1f, true);
        // Empties the reload event slot so it does not call this again.
        boss.anim._upper.head.event_cb[1] = 
            delegate () {
            
        };

    }

    public override void OnFire()
    {
        boss.anim._upper.fire.event_cb[2] =
            delegate () {

        };

        // The shell must cover the target's horizontal distance, clamped to [rangeMin, rangeMax].
        float xDist = Mathf.Abs(target.transform.position.x - bulletPoint.position.x);
        xDist = Mathf.Clamp(xDist, rangeMin, rangeMax);
        Vector3 vDir = bulletPoint.forward;
        float z = 0;
        Vector3 _fireVelocity = vDir * z;
        float predictDist = 0;

        // Raises speed z until the predicted landing passes xDist, in steps that shrink from 0.5
        // toward 0.1 as the prediction nears it; xDist 10 with predictDist 0 gives ratio 1 and a
        // first step of 0.5.
        do
        {
            float distDiff = Mathf.Abs(xDist - Mathf.Abs(predictDist));
            float delta = Mathf.Lerp(0.1f, 0.5f, distDiff / xDist);
            z += delta;
            _fireVelocity = vDir * z;
            predictDist = FindCannon_XaxisMovementByVelocity(_fireVelocity, bulletPoint.position);
        } while (xDist >= Mathf.Abs(predictDist));


        // A zero velocity spawns no shell; the sound still plays.
        if (_fireVelocity.normalized.magnitude > 0)
        {
            
            Transform clone = PoolManager.Pools["Projectile"].Spawn(bulletModel.transform, bulletPoint.position, bulletPoint.rotation);
            clone.GetComponent<CannonBullet>().Fire(_fireVelocity, bulletPoint.position, ref hitDecision);
        }
        soundFire.Play();
    }

    public override void OnFireEnd()
    {
        boss.anim._upper.fire.ChangeSpeed(0f,1f, true);
        boss.anim._upper.fire.event_cb[0] =
            delegate () {
        };
        _firedCannonCount++;
        // A finished volley resets all timers and releases; otherwise fire_delay leads back to
        // fire_bullet after fireDelay.
        if (_firedCannonCount >= fireCount)
        {
            _coolTime = 0;
            _cannonDelayPerFire = 0;
            _firedCannonCount = 0;
            state = Action.release;

			boss.ChangeZBossWeapon(boss.fsmManager.selectPattern.weapon);
			
        }
        else
        {
            _cannonDelayPerFire = 0;
            state = Action.fire_delay;
        }
    }
}
