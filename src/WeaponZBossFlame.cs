/*
 * Runs the flamethrower mode as a four-state machine dispatched through the process array. rise
 * pushes the head out, idle waits coolTime, fire emits a flame at every flame point each fireDelay
 * while keeping the target inside a band ahead, and release retracts the head. It stands in for a
 * gun weapon: RiseWeapon remembers a preceding WeaponZBossCannon or WeaponZBossMultiple, and on
 * release it hands the release to that weapon, whose own head tween and EquipNextWeapon follow.
 */
using UnityEngine;

public class WeaponZBossFlame : WeaponZBoss
{

    enum Action
    {
        idle,
        fire,
        release,
        rise,
        max
    };

    Action state;

    delegate void processAction();
    /// <summary>
    /// Indexed by (int)Action; Awake fills every slot except max, which only sets the array length.
    /// </summary>
    processAction[] process = new processAction[(int)Action.max];

    public GameObject head;
    public GameObject flameEffect;
    public Transform[] flamePoints;
    public AudioSource soundFlame;
    int _fireCount;
    float _delayFlame;
    /// <summary>
    /// Gun weapon this flame stands in for; set in RiseWeapon only when the previous weapon was a
    /// cannon or multiple type, otherwise it keeps its earlier value.
    /// </summary>
    type virtualType;
    // Use this for initialization

    public override void Awake()
    {
        base.Awake();

        process[(int)Action.idle] = process_idle;
        process[(int)Action.fire] = process_fire;
        process[(int)Action.release] = process_release;
        process[(int)Action.rise] = process_rise;
    }


    void Start()
    {


    }


    void Update()
    {


    }

    public override void Idle()
    {
        boss.anim.PlayLowerIdle();
    }

    public override void Move()
    {
        if (Mathf.Abs((int)boss.lastDirection - boss.cachedTransform.forward.x) < 0.01f)
        {
            boss.anim.PlayMoveFront();
        }
        else
        {
            boss.anim.PlayMoveBack();

        }
    }
    public override void CompleteRise()
    {
        base.CompleteRise();
        state = Action.idle;
    }
    public override void ReleaseWeapon(type next)
    {
        float zpos = -1.2f;
        float delay = 2f;

        // Pulls the head back 1.2 in z over 2 s, then ReleaseVirtualWeapon passes the release on.
        iTween.MoveAdd(head, iTween.Hash("z", zpos, "time", delay, "onComplete", "ReleaseVirtualWeapon", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.linear));



        state = Action.release;

    }
    // going up
    public override void RiseWeapon(type prev)
    {
        if (prev == type.WeaponZBossCannon || prev == type.WeaponZBossMultiple)
        {
            virtualType = prev;
        }

        float zpos = 1.2f;
        float delay = 0.3f;

        // Pushes the head out 1.2 in z over 0.3 s, then CompleteRise sets idle; each rise and
        // release pair nets zero movement.
        iTween.MoveAdd(head, iTween.Hash("z", zpos, "time", delay, "onComplete", "CompleteRise", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.linear));



        state = Action.rise;
    }



    public override void UpdateAI()
    {
        base.UpdateAI();

        boss.cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);

        // State

        SearchTarget();

        // Runs the handler for the current state; a state change made there takes effect on the
        // next frame.
        process[(int)state]();


    }


    public void process_idle()
    {
        boss.anim.PlayUpperIdle();

        // Shares _coolTime with the base class; process_fire zeroes it when the volley ends.
        _coolTime += Time.deltaTime;
        if (_coolTime >= coolTime)
        {
            state = Action.fire;
        }
    }
    public void process_fire()
    {



        _delayFlame += Time.deltaTime;
        // Each burst spawns one flame per flame point and passes hitDecision by reference to
        // Flame.Hit.
        if (_delayFlame >= fireDelay)
        {
            for (int i = 0; i < flamePoints.Length; i++)
            {
                Transform pc = PoolManager.Pools["Particle"].Spawn(flameEffect.transform, flamePoints[i].position, flamePoints[i].rotation);
                if (pc != null)
                {
                    pc.GetComponent<Flame>().Hit(ref hitDecision);
                }
            }

            soundFlame.Play();
            _delayFlame = 0;
            _fireCount++;
            // After fireCount bursts all counters reset and the boss is asked for the pattern's
            // next weapon.
            if (_fireCount >= fireCount)
            {
                _fireCount = 0;
                _delayFlame = 0;
                _coolTime = 0;
                state = Action.release;

				boss.ChangeZBossWeapon(boss.fsmManager.selectPattern.weapon);
            }
        }

        // move
        float moveRange = (rangeMax - rangeMin) * 0.5f;
        // Keeps a point halfway through [rangeMin, rangeMax] ahead near the target: rangeMin 2 and
        // rangeMax 10 give moveRange 4 and a centre 6 units along forward, and the boss moves only
        // while DistanceForTarget from that centre exceeds 4.
        Vector3 moveCenterPos = transform.position + transform.forward * (moveRange + rangeMin);

        if (DistanceForTarget(moveCenterPos) > moveRange)
        {
            boss.MoveMe(DirectionForTarget(moveCenterPos));
        }
        else
        {
            boss.MoveMe(MoveDirection.none);

        }

    }
    public void process_release()
    {
        boss.MoveMe(MoveDirection.none);
    }

    public void process_rise()
    {


    }

    private void ReleaseVirtualWeapon()
    {
        // Resolves the class whose name equals the virtualType member, so enum names must match
        // class names, and calls its ReleaseWeapon with the boss's next weapon type.
        System.Type type = System.Type.GetType(virtualType.ToString());
        boss.zBossWeapons[type].ReleaseWeapon(boss.nextZWeaponType);
        boss.curZWeaponType = virtualType;
    }
}
