/*
 * Base for the boss's projectile guns: a frame-driven state machine dispatched by index through
 * the process array, with animation events advancing the shooting steps. The flow runs rise (set
 * by OnEnable), idle via CompleteRise, reload_bullet after coolTime, then fire_bullet through
 * OnReadyToFire, while fire animation events call OnFire and OnFireEnd, which subclasses override.
 * FindCannon_XaxisMovementByVelocity predicts a shell's horizontal travel so subclasses can search
 * for a launch speed that reaches a given range.
 */
using UnityEngine;

public class WeaponZBossGun : WeaponZBoss
{


    protected enum Action
    {
        idle,
        head_in_view,
        check_range,
        reload_bullet,
        fire_bullet,
        fire_delay,
        release,
        rise,
        max
    };

    protected Action state;
    public GameObject bulletModel;
    public AudioSource soundFire;

    delegate void processAction();
    /// <summary>
    /// Indexed by (int)Action; Awake fills every slot but max, which only sizes the array.
    /// </summary>
    processAction[] process = new processAction[(int)Action.max];

    public override void Awake()
    {
        base.Awake();

        process[(int)Action.idle] = process_idle;
        process[(int)Action.head_in_view] = process_head_in_view;
        process[(int)Action.check_range] = process_check_range;
        process[(int)Action.reload_bullet] = process_reload_bullet;
        process[(int)Action.fire_bullet] = process_fire_bullet;
        process[(int)Action.fire_delay] = process_fire_delay;
        process[(int)Action.release] = process_release;
        process[(int)Action.rise] = process_rise;
    }


    public override void OnEnable()
    {
        base.OnEnable();
        // Each activation waits in rise until a subclass tween calls CompleteRise.
        state = Action.rise;
    }


    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Idle()
    {
        boss.anim.PlayLowerIdle();
    }

    public override void Move()
    {


        // Front animation when the integer value of lastDirection equals the facing x within 0.01,
        // back otherwise.
        if (Mathf.Abs((int)boss.lastDirection - boss.cachedTransform.forward.x) < 0.01f)
        {
            boss.anim.PlayMoveFront();
        }
        else
        {
            boss.anim.PlayMoveBack();

        }
    }


    public override void UpdateAI()
    {
        
        base.UpdateAI();
        
        boss.cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);

        // State

        SearchTarget();

        // Runs the current state's handler; transitions made there run from the next frame.
        process[(int)state]();

    }

    public override void CompleteRise()
    {
        base.CompleteRise();
        state = Action.idle;
    }
    
    
    /// <summary>
    /// Steps time until the height origin.y + y falls to 0 or below, with y = v0.y·sin45·t − 4.9t²
    /// (half of 9.8 gravity), and returns the x travel v0.x·cos45·t, which may be negative. Steps
    /// are 0.5 at the highest point reached so far and shrink toward 0.1 near the ground; the
    /// do-while always takes at least one step.
    /// </summary>
    public float FindCannon_XaxisMovementByVelocity(Vector3 v0, Vector3 origin)
    {

        float t = 0;
        float y = 0;
        float tempMaxY =  origin.y;
        do
        {
            // Example: origin.y 2 and v0.y 10 give ratio 1, t 0.5 and y ≈ 3.54 − 1.23 = 2.31, so
            // the height 4.31 becomes the new tempMaxY.
            float delta = Mathf.Lerp(0.1f, 0.5f, (origin.y + y) / tempMaxY);
            t += delta;
            y = v0.y * Mathf.Sin(45 * Mathf.Deg2Rad) * t - 4.9f * Mathf.Pow(t, 2);

            if(origin.y + y > tempMaxY)
            {
                tempMaxY = origin.y + y;
            }

           

        } while (origin.y + y > 0);

        return v0.x * Mathf.Cos(45 * Mathf.Deg2Rad) * t;

    }
    
    
    public virtual void process_idle()
    {
        boss.anim.PlayUpperIdle();

        _coolTime += Time.deltaTime;
        if (_coolTime >= coolTime)
        {
            state = Action.reload_bullet;
        }
    }
    public virtual void process_head_in_view()
    {
        // The goal is 5 units from the camera's x on the side opposite the facing direction;
        // within 0.1 of it the boss stops and checks range.
        float moveTargetX = Camera.main.transform.position.x;
        moveTargetX = transform.forward.x < 0 ? moveTargetX + 5 : moveTargetX - 5;
        if (Mathf.Abs(moveTargetX - boss.transform.position.x) > 0.1f)
        {
            boss.MoveMe((moveTargetX - boss.transform.position.x) > 0 ? MoveDirection.forward : MoveDirection.back);

        }
        else
        {
            boss.MoveMe(MoveDirection.none);
            state = Action.check_range;
        }
    }
    public virtual void process_check_range()
    {
        // The band ahead runs from the tank's half-width to the larger of hitDecision.range and
        // that half-width; half-width 2 and range 10 give moveRange 4 and a centre 6 ahead, and
        // the boss moves until the target is within 4 of it.
        float rangeMaximum = hitDecision.range > boss.mrTank.bounds.extents.x ? hitDecision.range : boss.mrTank.bounds.extents.x;
        float moveRange = boss.mrTank.bounds.extents.x;
        moveRange = (rangeMaximum - moveRange) * 0.5f;
        Vector3 moveCenterPos = transform.position + transform.forward * (moveRange + boss.mrTank.bounds.extents.x);

        if (DistanceForTarget(moveCenterPos) > moveRange)
        {
            boss.MoveMe(DirectionForTarget(moveCenterPos));
        }
        else
        {
            boss.MoveMe(MoveDirection.none);
            state = Action.reload_bullet;
        }
    }
    public virtual void process_reload_bullet()
    {
        boss.MoveMe(MoveDirection.none);
        boss.anim.PlayReloadGun();
        // OnReadyToFire goes into the head animation's event slot 1 again every frame in this
        // state; subclass handlers empty the slot when they run.
        boss.anim._upper.head.event_cb[1] = OnReadyToFire;
    }
    public virtual void process_fire_bullet()
    {
        boss.MoveMe(MoveDirection.none);
        boss.anim.PlayFireGun();
        // Slot 2 of the fire animation takes OnFire and slot 0 OnFireEnd, reassigned every frame
        // while the state stays fire_bullet.
        boss.anim._upper.fire.event_cb[2] = OnFire;

        boss.anim._upper.fire.event_cb[0] = OnFireEnd;
    }
    public virtual void process_fire_delay()
    {

    }
    public virtual void process_release()
    {

    }

    public virtual void process_rise()
    {

    }

    public virtual void OnReadyToFire()
    {

    }

    public virtual void OnFire()
    {

    }
    public virtual void OnFireEnd()
    {

    }

}
