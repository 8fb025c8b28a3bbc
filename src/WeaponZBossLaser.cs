/*
 * Runs the laser mode: after coolTime it places fireCount laser machines, one per fireDelay, at
 * even steps from rangeMin to rangeMax ahead, keeps them on for 5 s, then takes them down and
 * releases. The process array dispatches one handler per state each frame. machineList keeps
 * spawned machines in firing order so fire_end can retract them newest first and
 * ReleaseVirtualWeapon can despawn them. It stands in for the gun recorded in virtualType and
 * passes its release to that weapon once the machines are gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponZBossLaser : WeaponZBoss {

	Action state;
	
	public GameObject laserMachine;
	public Transform laserPoint;
	
	public AudioSource laserSound;

	/// <summary>
	/// Machines currently out; counts up in fire and down in fire_end.
	/// </summary>
	int laserCount;
	/// <summary>
	/// Seconds since the last spawn or retraction.
	/// </summary>
	float laserDelay;
	/// <summary>
	/// Distance between neighbouring machines, set in CompleteRise.
	/// </summary>
	float interval;
	/// <summary>
	/// Seconds the full set has been on.
	/// </summary>
	float fireTime;
	
	type virtualType;
	
	List<GameObject> machineList = new List<GameObject>();
	
	
	enum Action
	{
		idle, fire, fire_end, release, rise, max
	};
	
	
	delegate void processAction();
	processAction[] process = new processAction[(int)Action.max];
	
	
	// Use this for initialization
	public override void Awake ()
	{
		base.Awake();
		
		process[(int)Action.idle] = process_idle;
		process[(int)Action.fire] = process_fire;
		process[(int)Action.fire_end] = process_fire_end;
		process[(int)Action.release] = process_release;
		process[(int)Action.rise] = process_rise;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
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

	
	public override void ReleaseWeapon (type next)
	{
		state = Action.fire_end;
		// float.MaxValue passes the fireDelay check on the first fire_end frame, so the first
		// retraction happens at once.
		laserDelay = float.MaxValue;
	}
	
	// going up
	public override void RiseWeapon (type prev)
	{
		//overriding

        if (prev == type.WeaponZBossCannon || prev == type.WeaponZBossMultiple)
        {
            virtualType = prev;
        }
		
		// Zero-length tween only to have iTween call CompleteRise.
		iTween.MoveAdd(gameObject, iTween.Hash("y", 0f, "time", 0f, "onComplete", "CompleteRise", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.linear));
		
		state = Action.rise;
	}
	
	public override void CompleteRise ()
	{
		base.CompleteRise ();
		
		state = Action.idle;
		
		// Spreads machines so the first sits at rangeMin and the last at rangeMax: rangeMin 2,
		// rangeMax 10 and fireCount 5 give interval 2 and offsets 2, 4, 6, 8, 10.
		interval = (rangeMax - rangeMin) / (fireCount - 1);
		_coolTime = 0f;
		fireTime = 0;
	}
	
	public override void UpdateAI ()
	{
		base.UpdateAI ();
		
		boss.cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
		
		SearchTarget();
		
		process[(int)state]();
		
	
	}
	
	
	void process_idle()
	{
		boss.anim.PlayRiseLaserMachine();
		
		_coolTime+= Time.deltaTime;
		
		if(_coolTime >= coolTime)
			state = Action.fire;
		
	}
	
	void process_fire()
	{
		boss.MoveMe(MoveDirection.none);
		
		
		if(laserCount < fireCount)
		{
			
			laserDelay += Time.deltaTime;
			if(laserDelay >= fireDelay)
			{
				
				// The offset takes the sign of the facing x, so machines go out ahead of the boss.
				float moveX = transform.forward.x > 0 ? rangeMin + laserCount * interval : 0 - (rangeMin + laserCount * interval);		
				

				Vector3 pos = laserPoint.position;
				// Height and depth come from laserPoint; only x is offset from the boss.
				pos.x = transform.position.x + moveX;
				
				Transform machine = PoolManager.Pools["Projectile"].Spawn(laserMachine.transform, pos, Quaternion.identity);
				machine.gameObject.GetComponent<Laser>().on(ref hitDecision);
				machineList.Add(machine.gameObject);

				
				laserCount++;
				laserDelay = 0;
			}
		}
		else
		{
			fireTime += Time.deltaTime;
			// Once all machines have been out 5 s, the boss is asked for the next pattern weapon
			// and fire_end starts.
			if(fireTime >= 5)
			{
				_coolTime = 0;
				fireTime = 0;
				state = Action.fire_end;
				
				boss.ChangeZBossWeapon(boss.fsmManager.selectPattern.weapon);
			}
		}
		
	
	}
	
	
	void process_fire_end()
	{
		boss.MoveMe(MoveDirection.none);
		
		
		// Death, or a camera weapon while stunned, takes every machine down at once with a 0.3 s
		// lift.
		if(boss.nextZWeaponType == type.WeaponZBossDeath || (boss.nextZWeaponType == type.WeaponZBossCamera && boss.isStuned))
		{
			
			for(int i = laserCount - 1; i >= 0 ; i--)
			{
				machineList[i].GetComponent<Laser>().off();
				iTween.MoveAdd(machineList[i], iTween.Hash("y", 3f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutQuad));
			}
			
			// Waits out the 0.3 s lift, or nothing when no machine is out, before
			// ReleaseVirtualWeapon.
			float dalayTime = laserCount > 0 ? 0.3f : 0;
			
			iTween.MoveAdd(gameObject, iTween.Hash("y", 0f, "time", dalayTime, "onComplete", "ReleaseVirtualWeapon", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.easeInOutQuad));
			
			state = Action.release;
			
			
			
			laserCount = 0;
			laserDelay = 0;
			
			
			
		}
		else
		{
			// Otherwise one machine per fireDelay is switched off and lifted 3 over 1 s, newest
			// first.
			laserDelay += Time.deltaTime;
			if(laserDelay >= fireDelay)
			{
				float time = 0;
				if(laserCount > 0 )
				{	
					laserCount --;
					machineList[laserCount].GetComponent<Laser>().off();
					iTween.MoveAdd(machineList[laserCount], iTween.Hash("y", 3f, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad));
					time = 1;
				}
					
				if(laserCount <= 0)
				{
					// Zero-distance tween acting as a timer: it calls ReleaseVirtualWeapon 1 s
					// after the last lift, or without delay if none was left.
					iTween.MoveAdd(gameObject, iTween.Hash("y", 0f, "time", time, "onComplete", "ReleaseVirtualWeapon", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.easeInOutQuad));
					
					state = Action.release;
				}
				
				laserDelay = 0;
			}
		}
		
	}
	
	void process_release()
	{
	}
	
	void process_rise()
	{
	}
	
	void ReleaseVirtualWeapon()
	{
		// The class named like the virtualType member receives the release; then every machine
		// returns to the Projectile pool and the list empties.
		System.Type type = System.Type.GetType(virtualType.ToString());
		boss.zBossWeapons[type].ReleaseWeapon(boss.nextZWeaponType);
        boss.curZWeaponType = virtualType;

		for(int i = 0 ;i < machineList.Count; i++)
		{
			PoolManager.Pools["Projectile"].Despawn(machineList[i].transform);
		}
		
		machineList.Clear();
	}
}
