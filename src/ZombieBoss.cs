/*
 * Runs a boss that fights with a set of swappable weapons chosen by a state machine. Awake indexes
 * the weapons by type; Update moves, lets the current weapon drive the AI and updates the body
 * animation in place of the base zombie logic. ChangeZBossWeapon asks the current weapon to
 * release toward the next type, and EquipNextWeapon enables that weapon and copies the current
 * pattern's settings onto it. Stuns switch to the camera weapon and restore the interrupted choice
 * afterwards; death switches to the death weapon and ends the wave.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using boss.vehicle.fsm;

public class ZombieBoss : Zombie {
	public boss.vehicle.body anim;
    public AudioSource soundFire;
    public Transform spawnPosition;
    [HideInInspector]
	public int bossId;
    [HideInInspector]
	public float length;
	[HideInInspector]
	public WeaponZBoss curzBossWeapon;
	[HideInInspector]
	public WeaponZBoss.type curZWeaponType;
	[HideInInspector]
	public WeaponZBoss.type nextZWeaponType;
	[HideInInspector]
	public boss.vehicle.fsm.manager fsmManager;
	[HideInInspector]
	public WeaponZBoss.type  reserveZWeaponType;
	[HideInInspector]
	public float maxDamaged = float.MaxValue;
	[HideInInspector]
	public Dictionary<Type, WeaponZBoss> zBossWeapons = new Dictionary<Type, WeaponZBoss>();

	/// <summary>
	/// Half the collider height measured in Awake.
	/// </summary>
	public override float radius {
		get {
			return length * 0.5f;
		}
	}

	public MeshRenderer mrTank {
		get {
			return this.anim._upper.mrTank;
		}
	}

	/// <summary>
	/// Remaining health on a 0 to 100 scale; 150 of 600 gives 25.
	/// </summary>
	public float hpPercent {
		get{
			return health * 100.0f / maxHealth;
		}
	}

	public override void Awake() {
		base.Awake();
        length = GetComponentInChildren<CapsuleCollider>().height;

        // Includes inactive children; only the first weapon of each concrete type is kept.
        WeaponZBoss[] weapons = gameObject.GetComponentsInChildren<WeaponZBoss>(true);

		for(int i = 0; i < weapons.Length; ++i)
		{
			if(!zBossWeapons.ContainsKey(weapons[i].GetType()))
			{
				zBossWeapons.Add(weapons[i].GetType(), weapons[i]);
			}
		}
		this.fsmManager = new boss.vehicle.fsm.manager(this);
		Debug.Log("new fsmManager!!");

    }

    public override void Start() {
        anim.InitMesh();
        this.soundFire.Play();
	}

	public override void UpdateAI() {
		curzBossWeapon.UpdateAI();
	}

	/// <summary>
	/// Replaces the base update entirely, so its stun, bounce and dead checks do not apply.
	/// </summary>
	public override void Update()
	{
		MoveUpdate();
        UpdateAI();
		anim.Update();
	}

	/// <summary>
	/// Only records the direction; lastDirection keeps the last value other than none, and a dead
	/// boss is forced to none.
	/// </summary>
	public override void MoveMe(MoveDirection dir)
    {
        if (isDead)
        {
			dir = MoveDirection.none;
        }

		if(direction != dir) {
			direction = dir;
			if(dir != MoveDirection.none)
				lastDirection = dir;
		}
	}

	public override void SpawnCriticalParticle()
	{
		var prefab = Resources.Load("Particle/PS_Critical") as GameObject;
		var particle = PoolManager.Pools["Particle"].Spawn(prefab.transform);
		if (particle != null)
		{
			particle.position = this.spawnPosition.position;
		}
	}

    public override void PlayStun(Vector3 origin, float range, float time)
    {
		float distance = Mathf.Abs(this.transform.position.x - origin.x);
		if(distance > range) return;

		// Stuns are ignored while in the death, forward or backward weapons.
		if (curZWeaponType == WeaponZBoss.type.WeaponZBossDeath
		   || curZWeaponType == WeaponZBoss.type.WeaponZBossForward
		   || curZWeaponType == WeaponZBoss.type.WeaponZBossBackward)
		{
			return;
		}

		// A pending change to another weapon is saved as the reserve so the stun does not lose it.
		if (reserveZWeaponType == WeaponZBoss.type.WeaponZBossNone){
			if (curZWeaponType != this.nextZWeaponType){
				this.reserveZWeaponType = this.nextZWeaponType;
			}
		}

		stunTime = time;
		this.MoveMe(MoveDirection.none);
		if (!isDead && !isStuned)
		 {
			isStuned = true;

            ChangeZBossWeapon(WeaponZBoss.type.WeaponZBossCamera);

			DespawnStunParticle();

			var particlePrefab = Resources.Load("Particle/PS_Stun") as GameObject;
			_stun = PoolManager.Pools["Particle"].Spawn(particlePrefab.transform);
			if(_stun != null) {
				_stun.position = this.spawnPosition.position;
				// Enlarged for the boss; StopStun sets the scale back to 1 before the particle
				// returns to the shared pool.
				_stun.localScale = new Vector3(5f, 5f, 5f);
			}
			StartCoroutine("CheckStunTime");
		}
		Debug.Log("boss play stun!!");

    }

	public override void StopStun()
	{
		_stun.localScale = new Vector3(1f, 1f, 1f);
		DespawnStunParticle();
		isStuned = false;
		Debug.Log("stop stun curWeaponType = " + this.curZWeaponType.ToString() + "    reserveZWeaponType = " + this.reserveZWeaponType.ToString());

		// After a stun, a saved reserve weapon takes priority over the state machine's selected
		// pattern, and the reserve is then cleared.
		if (curZWeaponType != WeaponZBoss.type.WeaponZBossDeath)
		{
			if (reserveZWeaponType != WeaponZBoss.type.WeaponZBossNone)
			{
				ChangeZBossWeapon(this.reserveZWeaponType);
				reserveZWeaponType = WeaponZBoss.type.WeaponZBossNone;
			}
			else
			{
				ChangeZBossWeapon(fsmManager.selectPattern.weapon);
			}
		}
		Debug.Log("boss stop stun!!");
    }

    /// <summary>
    /// Waits about 10 seconds after death; if the death weapon has still not taken over, forces the
    /// death and shows the completion UI.
    /// </summary>
    IEnumerator alternativeEnding()
    {
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            if (time > 10)
            {
                break;
            }
            yield return null;
        }

        if (curZWeaponType != WeaponZBoss.type.WeaponZBossDeath)
        {
            isDead = true;
            DeathBossZombie();
            Messenger<bool>.Broadcast("ShowCompleteUI", true);
        }
    }

    public override void PlayHitDamage(Transform owner, HitDecision hitDecision) {
		// Hits with this index leave the boss untouched.
		if(hitDecision.index == 101003) {
            return;
        }

		bool isCritical = false;
		int value = UnityEngine.Random.Range(0,100);
		if(value < hitDecision.criticalChance) isCritical = true;

		int hitDamage = hitDecision.hitDamage;
		if(isCritical) {
			hitDamage = hitDamage * 5;
			SpawnCriticalParticle();
		}

        // Caps hits other than bombs: with maxDamaged 50 a critical 20 x 5 = 100 becomes 50, while
        // a bomb keeps 100; the default float.MaxValue means no cap.
        if (hitDamage >= maxDamaged && hitDecision.hitType != HitDecision.HitType.Bomb)
        {
            hitDamage = (int)maxDamaged;
        }

        health -= hitDamage;
		// A surviving boss gets no knockback or damage clip.
		if(health > 0) {
		} else {
            AddPoint(hitDecision, point);
            Messenger<int>.Broadcast("BossDeath", bossId, MessengerMode.DONT_REQUIRE_LISTENER);
            DeathBossZombie();
            StartCoroutine("alternativeEnding");
        }

		if(!string.IsNullOrEmpty(hitDecision.hitSound))
			PlaySound(hitDecision.hitSound);

		SpawnHitParticle();
        StartHitFlash();
        
    }

    public override void SelfDeath()
    {

    }


	// overrides
    public override void DeathBossZombie()
    {
		gameObject.tag = "Untagged";

        if (curZWeaponType != WeaponZBoss.type.WeaponZBossDeath)
        {
            ChangeZBossWeapon(WeaponZBoss.type.WeaponZBossDeath);
        }

        Messenger<bool>.Broadcast("EnableWave", false, MessengerMode.DONT_REQUIRE_LISTENER);

		Messenger.Broadcast("KillZombieForGameEnd", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    IEnumerator processHitFlash()
    {
        float t = 0;

        while (t < 0.08f)
        {
            t = t + Time.deltaTime;
            yield return null;
        }

        anim.ChangeMaterial(ref anim.defaultMaterial);
    }

    /// <summary>
    /// Each hit starts its own coroutine that restores the default material after 0.08 s.
    /// </summary>
    public override void StartHitFlash()
    {
        Material material = Resources.Load("Material/M_color_hit", typeof(Material)) as Material;

		anim.ChangeMaterial(ref material);
		StartCoroutine("processHitFlash");

    }


	public void EquipNextWeapon()
	{
		// The weapon type is resolved from the enum name, so enum members must match weapon class
		// names.
		var type = System.Type.GetType(nextZWeaponType.ToString());
		var weapon = zBossWeapons[type];
		weapon.enabled = true;

        weapon.RiseWeapon(curZWeaponType);

		this.curZWeaponType = nextZWeaponType;

		pattern pat = fsmManager.currentPattern;

		weapon.rangeMin = pat.rangeMin;
        weapon.rangeMax = pat.rangeMax;
        weapon.damage = pat.damage;
		weapon.hitDecision.damage = (int)pat.damage;
		weapon.fireCount = pat.fireCount;
		float delay = 0;
		// While stunned the delay is float.MaxValue, so the new weapon waits instead of firing.
		if (isStuned){
			delay = float.MaxValue;
		}else{
			delay = pat.fireDelay;
		}
		weapon.fireDelay = delay;
    }


	public void ChangeZBossWeapon(WeaponZBoss.type next)
	{
		var type = Type.GetType(next.ToString());
		if(zBossWeapons.ContainsKey(type)) 
		{
			Debug.Log("########## change weapon    current = " + this.curZWeaponType.ToString() + "         next = " + next.ToString());

			// With no current weapon object, the cannon stands in as current and is enabled to
			// perform the release.
			if(curzBossWeapon == null)
			{
				this.curZWeaponType = WeaponZBoss.type.WeaponZBossCannon;
				var curType = System.Type.GetType(this.curZWeaponType.ToString());
				var curWeapon = zBossWeapons[curType];
				curWeapon.enabled = true;

				curWeapon.ReleaseWeapon(next);

				this.nextZWeaponType = next;
			}
			else
			{
				this.nextZWeaponType = next;
                curzBossWeapon.ReleaseWeapon(this.nextZWeaponType);
			}
		}
	}
}
