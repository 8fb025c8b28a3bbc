/*
 * Drives a pooled enemy that walks toward a target along the x axis, attacks when in reach, and
 * reacts to hits, stuns and game-wide kill messages. Each frame Update either wanders and searches
 * for a target or hands off to UpdateAI, which faces the target, attacks and picks a walk
 * direction. PlayHitDamage subtracts health, then either knocks the zombie back or picks a death
 * animation by hit type and awards points through AddPoint, which broadcasts score messages. Stun
 * and hit flash each run one coroutine that counts a timer down, so repeated triggers extend the
 * effect instead of stacking.
 */
using UnityEngine;
using System.Collections;

public class Zombie : Character {
    /// <summary>
    /// Created in Awake for this object; while it is empty, Update calls Find every frame.
    /// </summary>
    [HideInInspector] public Target target;
    /// <summary>
    /// Set by subclasses from their weapon's reach; UpdateAI adds the target's radius to it.
    /// </summary>
    [HideInInspector] public float attackRange;
    [HideInInspector] public bool isDespawned;
    /// <summary>
    /// Base score for a kill, scaled in AddPoint by waveBonus and the combo level.
    /// </summary>
    [HideInInspector] public int point;
    /// <summary>
    /// Seconds of stun left; CheckStunTime counts it down and each new stun in range overwrites it.
    /// </summary>
    [HideInInspector] public float stunTime;
    /// <summary>
    /// Height offsets added to the zombie's position when placing the hit, critical and stun
    /// particles.
    /// </summary>
    public float spawnHit;
    public float spawnCritical;
    public float spawnStun;

    private SkinnedMeshRenderer _smr;
    private Material _defaultMaterial;
    /// <summary>
    /// True while CheckHitFlashTime runs, so a later hit only resets _hitFlashTime instead of
    /// starting a second coroutine.
    /// </summary>
    private bool _isPlayHitFlash;
    private float _hitFlashTime;
    /// <summary>
    /// Multiplier on point in AddPoint; the default 1 leaves the score unchanged.
    /// </summary>
    [HideInInspector] public float waveBonus = 1;
	/// <summary>
	/// Pooled stun particle now shown, or null; DespawnStunParticle returns it and clears this
	/// field.
	/// </summary>
	protected Transform _stun;
    
    public override void Awake() {
        base.Awake();
       
        // When no skinned mesh exists the fallback material is loaded, and StartHitFlash shows no
        // flash.
        _smr = GetComponentInChildren<SkinnedMeshRenderer>();
        if(_smr != null)
        {
            _defaultMaterial = _smr.material;
        } else
        {
            _defaultMaterial = Resources.Load("Material/M_color", typeof(Material)) as Material;
        }
        movePower = 50.0f;
        target = new Target(gameObject);
    }

    #region
    /// <summary>
    /// Resets every per-life flag because the object is reused from the Zombie pool; without this a
    /// respawned zombie could start dead, bouncing or mid-flash. Listeners added here are removed
    /// in OnDisable, keeping subscriptions tied to the enabled period.
    /// </summary>
    public virtual void OnEnable() {
        Messenger<Vector3, float, float>.AddListener("StunZombie", PlayStun);
        Messenger.AddListener("KillZombieForGameEnd", SelfDeath);
        Messenger.AddListener("KillBossZombie", DeathBossZombie);
        
        animation.Stop();
        // Death sets the tag to Untagged, so it is restored here.
        gameObject.tag = "Enemy";
        isDead = false;
        isBouncing = false;
        isDespawned = false;
        _isPlayHitFlash = false;
        direction = MoveDirection.none;
        lastDirection = MoveDirection.none;

    }

    public virtual void OnDisable() {
        Messenger<Vector3, float, float>.RemoveListener("StunZombie", PlayStun);
        Messenger.RemoveListener("KillZombieForGameEnd", SelfDeath);
        Messenger.RemoveListener("KillBossZombie", DeathBossZombie);
    }
    #endregion
    

    public override void Update() {
        base.Update();
        // Stun, knockback and death freeze the AI, but the base update still runs first.
        if(isStuned || isBouncing || isDead) return;
        if(target.isEmpty) {
            // With no target the zombie keeps walking the way it faces: positive forward.x means
            // forward, otherwise back.
            if(cachedTransform.forward.x > 0) MoveMe(MoveDirection.forward);
            else MoveMe(MoveDirection.back);
            target.Find();
        } else {
            UpdateAI();
        }
    }

    /// <summary>
    /// The sign of target.distance picks the side. With attackRange 1.4, radius 0.5 and distance
    /// -1.6, 1.6 &lt; 1.9, so the zombie turns to face -x and attacks, then walks back once no
    /// attack or damage clip is playing.
    /// </summary>
    public virtual void UpdateAI() {
        float distance = target.distance;
        if(Mathf.Abs(distance) < attackRange + target.radius) {
            if(distance < 0) cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
            else cachedTransform.rotation = Quaternion.LookRotation(Vector3.right);
            PlayAttack();
        }
        // Holds position while a damage or attack clip plays so the zombie does not slide during
        // it.
        if(animation.IsPlaying("damage") || animation.IsPlaying("attack_0") || animation.IsPlaying("attack_1")) {
            MoveMe(MoveDirection.none);
        } else if(distance > 0) {
            MoveMe(MoveDirection.forward);
        } else {
            MoveMe(MoveDirection.back);
        }
    }

    public override void PlayHitDamage(Transform owner, HitDecision hitDecision) {
        if(isDead) return;

        float bounce = hitDecision.bounce;
        // A stunned zombie takes no knockback.
        if (isStuned) {
            bounce = 0.0f;
        }

        bool isCritical = false;
        // With criticalChance 25, rolls 0 to 24 are critical, and a 20-damage hit becomes 100.
        int value = Random.Range(0, 100);
        if(value < hitDecision.criticalChance) isCritical = true;

        int hitDamage = hitDecision.hitDamage;
        if(isCritical) {
            hitDamage = hitDamage * 5;
            SpawnCriticalParticle();
        } 

        health -= hitDamage;
        // Survivors are pushed back along z by bounce over 0.4 s; isBouncing keeps Update from
        // running the AI until OnBounceEnd clears it.
        if(health > 0) {
            iTween.MoveAdd(gameObject, iTween.Hash("z", -bounce, "time", 0.4f, "onComplete", "OnBounceEnd"));
            animation.Play("damage");
            isBouncing = true;
        } else {
            gameObject.tag = "Untagged";
            isDead = true;
            weapon.StopAttack();
            this.MoveMe(MoveDirection.none);
            // Stun left the body at a random yaw, so it is snapped back to face along x before the
            // death clip.
            if (isStuned) {
                if (cachedTransform.forward.x > 0)
                    cachedTransform.rotation = Quaternion.LookRotation(Vector3.right);
                else
                    cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
            }

            animation.Stop();
            switch (hitDecision.hitType)
            {
                // The target's weapon decides the fall: attackIndex 0 plays dead_L two times in
                // three, any other index dead_R two times in three, the remaining third dead_fall;
                // a weapon that is not a WeaponPlayer always plays dead_fall.
                case HitDecision.HitType.Bat:
                    if (target != null)
                    {
                        WeaponPlayer w = target.weapon as WeaponPlayer;
                        if (w != null)
                        {
                            if (w.attackIndex == 0)
                            {
                                switch (Random.Range(0, 3))
                                {
                                    case 0:
                                    case 1:
                                        animation.Play("dead_L");
                                        break;
                                    case 2:
                                        animation.Play("dead_fall");
                                        break;
                                }
                            }
                            else
                            {
                                switch (Random.Range(0, 3))
                                {
                                    case 0:
                                    case 1:
                                        animation.Play("dead_R");
                                        break;

                                    case 2:
                                        animation.Play("dead_fall");
                                        break;
                                }
                            }
                        }
                        else
                        {
                            animation.Play("dead_fall");
                        }
                    }
                    break;

                // Gun and flame kills also knock the body back, without the OnBounceEnd callback.
                case HitDecision.HitType.Gun:

                    iTween.MoveAdd(gameObject, iTween.Hash("z", -bounce, "time", 0.4f));
                    animation.Play("dead");
                    break;

                case HitDecision.HitType.Shotgun:
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            animation.Play("dead_L");
                            break;

                        case 1:
                            animation.Play("dead_R");
                            break;

                        case 2:
                            animation.Play("dead_fall");
                            break;
                    }
                    break;

                case HitDecision.HitType.Flame:

                    iTween.MoveAdd(gameObject, iTween.Hash("z", -bounce, "time", 0.4f));
                    animation.Play("dead");
                    break;

                // Laser kills play no death clip: a particle is spawned and the zombie is
                // despawned at once.
                case HitDecision.HitType.Laser:
                    PlayLaserDead();
                    break;


                case HitDecision.HitType.Bomb:
                case HitDecision.HitType.EMP:
                    // Rolls 0 to 5: 0, 1 and 2 give plain deaths; the other three of six turn the
                    // body to a random yaw of 45 to 135 degrees, or -135 to -45 when facing -x,
                    // and play a bomb death clip.
                    switch (Random.Range(0, 6)) {
                        case 0:
                            animation.Play("dead_L");
                            break;

                        case 1:
                            animation.Play("dead_R");
                            break;

                        case 2:
                            animation.Play("dead_fall");
                            break;

                        default:
                            if (cachedTransform.forward.x > 0)
                            {
                                Quaternion rotation = Quaternion.AngleAxis(Random.Range(45f, 135f), Vector3.up);
                                cachedTransform.rotation = rotation;
                                animation.Play("dead_bomb_R");
                            }
                            else
                            {
                                Quaternion rotation = Quaternion.AngleAxis(Random.Range(-135f, -45f), Vector3.up);
                                cachedTransform.rotation = rotation;
                                animation.Play("dead_bomb_L");
                            }
                            break;
                    }
                    break;
            }
            
            AddPoint(hitDecision, point);
        }

        // These run on killing hits too; after a laser kill isDespawned is already set, so
        // StartHitFlash does nothing.
        if (!string.IsNullOrEmpty(hitDecision.hitSound))
            PlaySound(hitDecision.hitSound);
        SpawnHitParticle();
        StartHitFlash();
    }

    public void PlayLaserDead() {
        var particlePrefab = Resources.Load("Particle/PS_Dead") as GameObject;
        PoolManager.Pools["Particle"].Spawn(particlePrefab.transform, cachedTransform.position, Quaternion.identity);
        OnDeadAnimationEnd();
    }

    /// <summary>
    /// Ends a life: clears the stun and its particle, returns the object to the Zombie pool and
    /// sets isDespawned, which blocks later hit flashes.
    /// </summary>
    public void OnDeadAnimationEnd() {
        this.isStuned = false;
        this.DespawnStunParticle();
        PoolManager.Pools["Zombie"].Despawn(cachedTransform);
        this.isDespawned = true;
    }

    /// <summary>
    /// iTween callback after knockback; resumes the stun clip if the stun is still active, since
    /// the damage clip replaced it.
    /// </summary>
    void OnBounceEnd() {
        isBouncing = false;
		if(health > 0 && isStuned) animation.Play("stun");
    }

    /// <summary>
    /// Combo levels 1 to 4 set the multiplier to 1.2, 1.4, 1.6 and 2.0; any other level keeps 1.0.
    /// The product is rounded by adding 0.5 and truncating, then bonusPoint is added: point 3 at
    /// level 1 gives 3.6 + 0.5 = 4.1, so 4.
    /// </summary>
    public void AddPoint(HitDecision hitDecision, int point) {
		float comboCoefficient = 1.0f;
		switch(ZombieServer.instance.comboLevel) {
			case 1:
				comboCoefficient = 1.2f;
				break;
			case 2:
				comboCoefficient = 1.4f;
				break;
			case 3:
				comboCoefficient = 1.6f;
				break;
			case 4:
				comboCoefficient = 2.0f;
				break;
		}
        int totalPoint = (int)((point * waveBonus * comboCoefficient) + 0.5f) + hitDecision.bonusPoint;

        // Floating text appears only when a GUI pool exists, 2 units above the zombie, coloured by
        // combo level.
        if(PoolManager.Pools.ContainsKey("GUI")) {
            var prefab = Resources.Load("GUI/FloatingText") as GameObject;
            var instance = PoolManager.Pools["GUI"].Spawn(prefab.transform);
            if(instance != null) {
                Vector3 pos = cachedTransform.position;
                pos.y += 2.0f;
				switch(ZombieServer.instance.comboLevel) {
					case 0:
						instance.GetComponent<FloatingText>().Play(pos, "+ " + totalPoint, Color.white);
						break;
					case 1:
						instance.GetComponent<FloatingText>().Play(pos, "+ " + totalPoint, Color.yellow);
						break;
					case 2:
						instance.GetComponent<FloatingText>().Play(pos, "+ " + totalPoint, Color.cyan);
						break;
					case 3:
						instance.GetComponent<FloatingText>().Play(pos, "+ " + totalPoint, Color.blue);
						break;
					case 4:
						instance.GetComponent<FloatingText>().Play(pos, "+ " + totalPoint, Color.red);
						break;
				}
            }
        }
		

		// Bomb kills send the score with first argument 0 and no KillZombie message; other kills
		// send KillZombie, then the score with 1.
		if(hitDecision.hitType == HitDecision.HitType.Bomb) {
			Messenger<int, int>.Broadcast("AddStageScore", 0, totalPoint, MessengerMode.DONT_REQUIRE_LISTENER);
		} else {
			// Indices between 100000 and 200000 report mission (index mod 100) + 10, so 101003
			// sends 13.
			if(hitDecision.index > 100000 && hitDecision.index < 200000 ) {
				Messenger<int>.Broadcast("ProcessWeaponMission", hitDecision.index % 100 + 10, MessengerMode.DONT_REQUIRE_LISTENER);
			}
            
			Messenger.Broadcast("KillZombie", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger<int, int>.Broadcast("AddStageScore", 1, totalPoint, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Counts stunTime down once per frame; a stun arriving meanwhile only rewrites stunTime, so
    /// this same loop runs longer.
    /// </summary>
    IEnumerator CheckStunTime() {
        while(stunTime > 0) {
            stunTime -= Time.deltaTime;
            yield return null;
        }
        StopStun();
    }

    /// <summary>
    /// Range is measured on x only: origin x 4, range 3 and a zombie at x 8 gives 4, so it is
    /// unaffected. Every stun in range stops the weapon, halts movement and rerolls the facing;
    /// only one that starts a stun plays the clip, spawns the particle and starts the countdown.
    /// </summary>
    public virtual void PlayStun(Vector3 origin, float range, float time) {
        float distance = Mathf.Abs(this.transform.position.x - origin.x);
        if(distance > range || isDead) return;

        stunTime = time;
        weapon.StopAttack();
        this.MoveMe(MoveDirection.none);
        if(cachedTransform.forward.x > 0) {
            Quaternion rotation = Quaternion.AngleAxis(Random.Range(0f, 180f), Vector3.up);
            cachedTransform.rotation = rotation;
        } else {
            Quaternion rotation = Quaternion.AngleAxis(Random.Range(0f, -180f), Vector3.up);
            cachedTransform.rotation = rotation;
        }
        if(!isDead && !isStuned) {
            isStuned = true;
            animation.Play("stun");


			// Returns any leftover particle first so only one stun effect is attached.
			DespawnStunParticle();

			var particlePrefab = Resources.Load("Particle/PS_Stun") as GameObject;
			_stun = PoolManager.Pools["Particle"].Spawn(particlePrefab.transform);
			if(_stun != null) {
				var pos = cachedTransform.position;
				pos.y += spawnStun;
				_stun.position = pos;
			}
			StartCoroutine("CheckStunTime");
        }
    }

    public virtual void StopStun() {
		DespawnStunParticle();
		animation.Stop("stun");
        isStuned = false;
    }

	public void DespawnStunParticle() {
		if(_stun != null) {
			PoolManager.Pools["Particle"].Despawn(_stun);
			_stun = null;
		}
	}

    /// <summary>
    /// Each hit resets the flash to 0.08 s; only the first starts the coroutine, so rapid hits
    /// lengthen one flash.
    /// </summary>
    public virtual void StartHitFlash() {
        if(isDespawned || _smr == null) return;
        _hitFlashTime = 0.08f;
        if(!_isPlayHitFlash) {
            _isPlayHitFlash = true;
            _smr.sharedMaterial = Resources.Load("Material/M_color_hit", typeof(Material)) as Material;
            StartCoroutine("CheckHitFlashTime");
        }
    }

    IEnumerator CheckHitFlashTime() {
        while(_hitFlashTime > 0) {
            _hitFlashTime -= Time.deltaTime;
            yield return null;
        }
        // Restores the material captured in Awake.
        _smr.sharedMaterial = _defaultMaterial;
        _isPlayHitFlash = false;
    }


    public void SpawnHitParticle() {
        var prefab = Resources.Load("Particle/PS_ZombieHit") as GameObject;
        var particle = PoolManager.Pools["Particle"].Spawn(prefab.transform);
        if(particle != null) {
            var pos = cachedTransform.position;
			pos.y += spawnHit;
			particle.position = pos;
        }
    }

    public virtual void SpawnCriticalParticle() {
        var prefab = Resources.Load("Particle/PS_Critical") as GameObject;
        var particle = PoolManager.Pools["Particle"].Spawn(prefab.transform);
        if(particle != null) {
			var pos = cachedTransform.position;
			pos.y += spawnCritical;
			particle.position = pos;
        }
    }

    /// <summary>
    /// Listener for KillZombieForGameEnd: kills without points, particles or a hit-type death
    /// choice.
    /// </summary>
    public virtual void SelfDeath()
	{
		gameObject.tag = "Untagged";
        isDead = true;
        weapon.StopAttack();
        
        this.MoveMe(MoveDirection.none);

        animation.Play("dead");
    }
    /// <summary>
    /// Listener for KillBossZombie; empty here and overridden by the boss.
    /// </summary>
    public virtual void DeathBossZombie()
    {

    }
}
