using UnityEngine;

public class WeaponZBoss : Weapon
{
	public enum type
	{
		WeaponZBossNone,
		WeaponZBossCamera,
		WeaponZBossForward,
		WeaponZBossBackward,
		WeaponZBossCannon,
		WeaponZBossMultiple,
		WeaponZBossFlame,
		WeaponZBossLaser,
		WeaponZBossScenario,
		WeaponZBossDeath,
	}
	
	public float coolTime = 0f;
	
	[HideInInspector]
	public float _coolTime = 0f;
	
	[HideInInspector]
	public float rangeMin;
	
	[HideInInspector]
	public float rangeMax;
	
	[HideInInspector]
	public float damage;
	
	[HideInInspector]
	public int fireCount;
	
	[HideInInspector]
	public float fireDelay;
	
	[HideInInspector]
	public ZombieBoss boss;
	
	[HideInInspector]
	public GameObject target = null;
	
	public override void Awake()
	{
		base.Awake();
		index = int.Parse(code);
		hitDecision = GameData.GetHitDecision(index);
		
		Transform parent = transform;
		// The search starts at this object itself. boss stays null if no object in the chain has a
		// ZombieBoss.
		do
		{
			boss = parent.gameObject.GetComponent<ZombieBoss>();
			parent = parent.parent;
		} while(boss == null && parent != null);
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		if(boss.curzBossWeapon != null)
			boss.curzBossWeapon.enabled = false;
		
		boss.curzBossWeapon = this;
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		boss.curzBossWeapon = null;
	}
	
	public void PlayAnim()
	{
		boss.anim._lower.front.Play();
		boss.anim._lower.back.Play();
		boss.anim._upper.tank.Play();
		boss.anim._upper.head.Play();
	}
	
	public virtual void UpdateAI()
	{
		
	}
	
	public virtual void SearchTarget()
	{
		if(target == null)
			target = GameObject.FindGameObjectWithTag("Player");
	}
	
	public virtual MoveDirection DirectionForTarget(Vector3 origin)
	{
		if(target == null)
			return MoveDirection.none;
		// A positive x difference means forward, for example target x 5 and origin x 2. Any
		// difference that is not positive, including 0, gives back.
		return (target.transform.position.x - origin.x) > 0f ? MoveDirection.forward : MoveDirection.back;
	}
	
	public virtual float DistanceForTarget(Vector3 origin)
	{
		if(target == null)
			return 0f;
		return Mathf.Abs(target.transform.position.x - origin.x);
	}
	
	public virtual bool ReadyToRelease()
	{
		return true;
	}
	
	public virtual void ReleaseWeapon(type next)
	{
		boss.EquipNextWeapon();
	}
	
	public virtual void RiseWeapon(type prev)
	{
		CompleteRise();
	}
	
	public virtual void CompleteRise()
	{
		PlayAnim();
	}
}
