using UnityEngine;

public class WeaponZBossCamera : WeaponZBoss
{
	private delegate void processAction();
	
	enum Action
	{
		idle,
		fire,
		release,
		rise,
		max,
	}
	
	private Action state;
	protected type virtualType;
	/// <summary>
	/// Holds one handler per Action, indexed by its integer value. max only sizes the table.
	/// </summary>
	private processAction[] process = new processAction[(int)Action.max];
	
	private float _delay = 0f;
	
	public override void Awake()
	{
		base.Awake();
		
		process[(int)Action.idle] = process_idle;
		process[(int)Action.fire] = process_fire;
		process[(int)Action.release] = process_release;
		process[(int)Action.rise] = process_rise;
	}
	
	public override void Idle ()
	{
		boss.anim.PlayUpperIdle();
		boss.anim.PlayLowerIdle();
	}
	
	public override void Move()
	{
		// Plays the front walk when lastDirection's integer value matches the facing x within
		// 0.01, otherwise the back walk.
		if(Mathf.Abs((int)boss.lastDirection - boss.cachedTransform.forward.x) < 0.01f)
		{
			boss.anim.PlayMoveFront();
		}
		else
		{
			boss.anim.PlayMoveBack();
		}
	}
	
	public override void UpdateAI ()
	{
		base.UpdateAI ();
		
		SearchTarget();
		
		process[(int)state]();
		
		processDirction();
	}
	
	public virtual void process_idle()
	{
		_coolTime += Time.deltaTime;
		
		if(_coolTime >= coolTime)
			state = Action.fire;
	}
	
	public virtual void process_fire()
	{
		if(DistanceForTarget(transform.position) < hitDecision.range)
		{
			boss.MoveMe(MoveDirection.none);
			Idle();
			// _delay only grows while the target is in range. Leaving range keeps its value, so
			// counting resumes on return.
			_delay += Time.deltaTime;
			if(_delay >= fireDelay)
			{
				_delay = 0f;
				state = Action.release;
				boss.ChangeZBossWeapon(boss.fsmManager.selectPattern.weapon);
				
			}
		}else
		{
			boss.MoveMe(DirectionForTarget(transform.position));
		}
	}
	
	public virtual void process_release()
	{
		boss.MoveMe(MoveDirection.none);
		
	}
	
	public virtual void process_rise()
	{
		
	}
	
	public override void SearchTarget ()
	{
		if(target == null)
			target = Camera.main.gameObject;
	}
	
	public override MoveDirection DirectionForTarget (Vector3 origin)
	{
		return (target.transform.position.x - origin.x) > 0f ? MoveDirection.forward : MoveDirection.back;
	}
	
	public override float DistanceForTarget (Vector3 origin)
	{
		return Mathf.Abs(target.transform.position.x - origin.x);
	}
	
	public override void ReleaseWeapon(type next)
	{
		// Forwards the release to the boss weapon whose class is named by virtualType and records
		// that type as current. RiseWeapon changes virtualType only when the previous weapon was
		// Cannon or Multiple.
		System.Type type = System.Type.GetType(virtualType.ToString());
		boss.zBossWeapons[type].ReleaseWeapon(next);
		boss.curZWeaponType = virtualType;
	}
	
	public override void RiseWeapon (type prev)
	{
		if(prev == type.WeaponZBossCannon || prev == type.WeaponZBossMultiple)
			virtualType = prev;
		// Adds no offset over zero time, so the effect left is the CompleteRise call sent to this
		// object.
		iTween.MoveAdd(gameObject, iTween.Hash(
				"y", 0.0f,
				"time", 0.0f,
				"onComplete", "CompleteRise",
				"onCompleteTarget", gameObject,
				"easetype", iTween.EaseType.linear));
	}
	
	public override void CompleteRise()
	{
		base.CompleteRise();
		state = Action.idle;
	}
	
	public virtual void processDirction()
	{
		if(DirectionForTarget(transform.position) == MoveDirection.forward)
		{
			boss.cachedTransform.rotation = Quaternion.LookRotation(Vector3.right);
		}
		else
		{
			boss.cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
		}
	}
}
