/*
 * Plays the boss's death sequence. UpdateAI faces the boss toward -x and walks idle, explosion,
 * then walk_out. During explosion the boss stands still and spawns a burst every 0.5 s for 3 s,
 * then broadcasts the stage-end and complete-UI messages once. In walk_out it heads toward a point
 * 15 units past the camera's x and sets boss.isDead once _coolTime reaches 2.
 */
using UnityEngine;

public class WeaponZBossDeath : WeaponZBoss {
	
	Action state;
	
	float _explosionTime;
	int _explosionCount;
	
	public Transform psDeathExplosion;
	
	/// <summary>
	/// Length of the explosion phase in seconds.
	/// </summary>
	float explosionTime = 3;
		
	enum Action
	{
		idle, explosion, walk_out
	}
	
	
	public override void OnEnable ()
	{
		base.OnEnable();
		
		state = Action.idle;
	}
	
	
	public override void OnDisable ()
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
        // back animation otherwise.
        if (Mathf.Abs((int)boss.lastDirection - boss.cachedTransform.forward.x) < 0.01f)
        {
            boss.anim.PlayMoveFront();
        }
        else
        {
            boss.anim.PlayMoveBack();

        }
    }
    public override void PlayAttack()
    {
    }


    public override void UpdateAI ()
	{
		
		SearchTarget();
		// set Direction
		boss.cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
		
		switch(state)
		{
			case Action.idle :
				
				// idle lasts one frame and only enters explosion.
				state = Action.explosion;
			break;
		
			
			case Action.explosion :
				
			boss.MoveMe(MoveDirection.none);
				
			_explosionTime+= Time.deltaTime;
			if(_explosionTime >= explosionTime)
			{
				state = Action.walk_out;
				Messenger<bool>.Broadcast("EnableStage", false);
				Messenger<bool>.Broadcast("ShowCompleteUI", true);
			}
			else if(_explosionTime >= 0.5f * _explosionCount)
			{

				
				// A burst is due whenever elapsed time reaches 0.5 times the bursts so far; with
				// frames under 0.5 s they land at 0, 0.5 … 2.5 s, six in all, before 3 s ends the
				// phase.
				Vector3 tpos = Random.insideUnitSphere * boss.controller.radius;
				// Random point inside the controller radius, pushed to the near z face of the
				// tank's bounds.
				tpos.z = -boss.mrTank.bounds.extents.z;
				
				Transform pc = PoolManager.Pools["Particle"].Spawn(psDeathExplosion, transform.position + tpos, Quaternion.identity);
				if(pc != null)
				{
					// Turns off the spawned instance's Explosion script and SphereCollider when
					// present.
					if(pc.GetComponent<Explosion>())
						pc.GetComponent<Explosion>().enabled = false;
					if(pc.GetComponent<SphereCollider>())
						pc.GetComponent<SphereCollider>().enabled = false;
				}
				_explosionCount++;
			}
			
			
			
			break;
			case Action.walk_out :
			
				// Stops once within hitDecision.range of the goal point.
				if(DistanceForTarget(transform.position) < hitDecision.range)
					boss.MoveMe(MoveDirection.none);
				else
					boss.MoveMe(DirectionForTarget(transform.position));
				
				_coolTime+= Time.deltaTime;
				if(_coolTime >= 2f)
					boss.isDead = true;
				
			break;
		}

		
	}
	
    public override void SearchTarget()
    {
        if (target == null)
        {
            // Falls back to the main camera, so the goal follows the view.
            target = Camera.main.gameObject;
        }
    }

    public override MoveDirection DirectionForTarget(Vector3 origin)
    {

        if(target == null)
        {
            return MoveDirection.none;
        }

        // The goal is 15 units past the target's x; forward when the goal lies at a larger x than
        // origin.
        return (target.transform.position.x + 15f - origin.x) > 0 ? MoveDirection.forward : MoveDirection.back;
    }
    public override float DistanceForTarget(Vector3 origin)
    {
        return Mathf.Abs(target.transform.position.x + 15f - origin.x);
    }



    void Start () {
		
	}
	
	void Update () {
		
	}
}
