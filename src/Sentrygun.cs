/*
 * Drives a turret that waits, picks the nearest tagged enemy along x, turns its head toward that
 * side and starts an attack animation whenever its cooldown has filled. Update runs a two-state
 * loop. Idle rescans about once a second. Targeting keeps or replaces the target, turns the mover
 * and then starts the attack. Starting an attack sets isAttacking, which halts Update and the
 * cooldown timer until OnAttackAnimEnd clears it. The shot itself happens through
 * OnCreateHitDecision, whose virtual CreateHitDecision subclasses override, and player death and
 * revival messages pause and resume the loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sentrygun : SentrygunElement{
	public enum State{
		Idle,
        Search,
        Targeting
	}

    /// <summary>
    /// Divides Time.deltaTime in the turn Lerp factor, so at 60 fps each frame covers about 0.083
    /// of the remaining turn.
    /// </summary>
    public const float TURN_SPEED = 0.2f;   //좌우회전 경과시간

    [HideInInspector] public Zombie target;
    public AudioSource audioHead;
    public AudioSource audioSpin;
    public AudioSource audioShot;
    public ParticleSystem effectFire;

    public HitDecision hitDecision;
    public GameObject bullet;
    public Transform spawnPoint;

    [HideInInspector] public State state = State.Idle;
    [HideInInspector] public Transform mover;
    [HideInInspector] public Transform direction;

    [HideInInspector] public bool isPlayerDead;
    [HideInInspector] public bool isAttacking;			//공격중이면 true

    /// <summary>
    /// Seconds spent in Idle; reset after each rescan so a search runs about once per second.
    /// </summary>
    float _idleTimer;

    [HideInInspector] public float actionTimer;		// 쿨타임 경과시간
    /// <summary>
    /// Seconds between attacks; Awake replaces this with the value for the equipped level.
    /// </summary>
    [HideInInspector] public float coolTime = 5f;

    public override void Awake()
    {
        base.Awake();

        mover = transform.FindChild("Point01/move");
        direction = transform.FindChild("Point01/move/direction");

        SentrygunData data = GameData.GetSentrygunData(index);

        hitDecision = GameData.GetHitDecision(index);

        int level = ZombieServer.instance.EquippedSentrygunLevel();

        // Level N reads entry N-1, so level 3 uses coolTime[2]; level 0 or below falls back to the
        // first entry.
        if(level > 0)
        {
            coolTime = data.coolTime[level-1];
        }
        else
        {
            coolTime = data.coolTime[0];
        }
    }

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a disabled turret ignores
        // player death and revival.
        Messenger.AddListener("RevivePlayer", RevivePlayer);
        Messenger.AddListener("PlayerDead", PlayerDead);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("RevivePlayer", RevivePlayer);
        Messenger.RemoveListener("PlayerDead", PlayerDead);
    }

    void RevivePlayer()
    {
        isPlayerDead = false;
    }

    void PlayerDead()
    {
        isPlayerDead = true;
        // Clears isAttacking, which would otherwise keep Update returning early after revival
        // until OnAttackAnimEnd ran.
        isAttacking = false;
        animation.Play("idle");
    }

    void Update()
    {
        // While any of these holds, neither the state machine nor the cooldown timer advances.
        if (isPlayerDead || isAttacking || hp.isDead)
            return;

        switch (state)
        {
            case State.Idle:
                Idle();
                break;
            case State.Targeting:
                Targeting();
                break;
        }

        // The cooldown fills only on frames where the state machine ran, and the slider shows it
        // as a 0 to 1 fraction, so 2.5 s of a 5 s cooldown shows 0.5.
        actionTimer += Time.deltaTime;
        ui.CoolTime.sliderValue = Mathf.Clamp01(actionTimer / coolTime);
    }

    void Idle()
    {
        _idleTimer += Time.deltaTime;

        if(_idleTimer >= 1f)
        {
            FindTaget();
            _idleTimer = 0f;
        }
    }

    public virtual void Targeting()
    {
        // A missing or dead target, or one whose x gap exceeds hitDecision.range, triggers a
        // rescan instead of turning or firing this frame.
        if (target == null || target.isDead || Mathf.Abs(target.cachedTransform.position.x - transform.position.x) > hitDecision.range)
        {
            FindTaget();
            return;
        }

        // Turning continues until the mover's forward z passes about -1 for a target on the left
        // or +1 for one on the right. Attacking waits until the mover faces that side.
        if ((target.cachedTransform.position.x < transform.position.x && mover.forward.z > -0.999f) ||
            (target.cachedTransform.position.x > transform.position.x && mover.forward.z < 0.999f))
        {
            mover.rotation = Quaternion.Lerp(mover.rotation, Quaternion.LookRotation(target.cachedTransform.position.x < transform.position.x ? -Vector3.forward : Vector3.forward), Time.deltaTime / TURN_SPEED);
        }
        else
        {
            // isAttacking stays true until OnAttackAnimEnd, so only one attack runs at a time.
            if (actionTimer >= coolTime)
            {
                animation.Play("attack");
                actionTimer = 0f;
                isAttacking = true;
            }
        }
    }

    public virtual void FindTaget()
    {
        GameObject nearestCharacter = null;
        float nearestDistance = float.MaxValue;

        List<GameObject> enemies = new List<GameObject>();

        // Each entry in tagetLayers is used as a tag, and the matches for all tags are appended
        // into one list.
        for (int i = 0; i < hitDecision.tagetLayers.Count; i++)
        {
            GameObject[] characters = GameObject.FindGameObjectsWithTag(hitDecision.tagetLayers[i]);
            enemies.InsertRange(enemies.Count, characters);
        }

        foreach(GameObject character in enemies)
        {
            // Only the x gap counts. Because of <=, an equal distance replaces the earlier pick,
            // so the last of tied candidates wins.
            if (Mathf.Abs(character.transform.position.x - transform.position.x) <= nearestDistance)
            {
                nearestCharacter = character;
                nearestDistance = Mathf.Abs(character.transform.position.x - transform.position.x);
            }
        }

        // Accepts a target up to one unit beyond range. With no candidate, or none close enough,
        // the turret drops back to Idle.
        if (nearestCharacter != null && nearestDistance <= hitDecision.range + 1f)
        {
            target = nearestCharacter.GetComponent<Zombie>();
            state = State.Targeting;
            animation.CrossFade("aim");
        }
        else
        {
            state = State.Idle;
            animation.Play("idle");
        }
    }

    /// <summary>
    /// Public entry point that dispatches to the virtual CreateHitDecision, so the subclass
    /// override decides what a shot does.
    /// </summary>
    public void OnCreateHitDecision()
    {
        CreateHitDecision();
    }

    /// <summary>
    /// The base shot only plays the optional sound and muzzle effect; damage or projectiles come
    /// from overrides.
    /// </summary>
    public virtual void CreateHitDecision()
    {
        if (audioShot != null)
        {
            audioShot.Play();
        }

        if (effectFire != null)
        {
            effectFire.Play();
        }
    }

    public virtual void FireInstant()
    {
        // HitProcess returns the objects hit along the direction transform; only those carrying a
        // Character take damage.
        GameObject[] characters = hitDecision.HitProcess(direction);

        for(int i = 0; i < characters.Length; i++)
        {
            Character character = characters[i].GetComponent<Character>();

            if(character != null)
            {
                character.PlayHitDamage(transform, hitDecision);
            }
        }
    }

    /// <summary>
    /// The spawnPoint parameter hides the field of the same name, so each caller chooses the
    /// muzzle.
    /// </summary>
    public virtual void FireProjectile(GameObject projectile, Transform spawnPoint)
    {
        GameObject[] characters = hitDecision.HitProcess(direction);

        // Spawns hitDecision.count pooled bullets. The first ones are each given a hit object in
        // order, and any beyond the number of hits fly untargeted up to range. For example, count
        // 3 with 1 hit gives one targeted bullet and two free ones.
        for(int i = 0; i < hitDecision.count; i++)
        {
            Transform temp = PoolManager.Pools["Projectile"].Spawn(projectile.transform, spawnPoint.position, spawnPoint.rotation);
            Bullet bullet = temp.GetComponent<Bullet>();

            if(i < characters.Length)
            {
                bullet.target = characters[i].transform;
                bullet.hitDecision = hitDecision;
            }
            else
            {
                bullet.target = null;
                bullet.fireDistance = hitDecision.range;
            }
        }
    }


    /// <summary>
    /// Clears the flag set when the attack started, letting Update and the cooldown resume.
    /// </summary>
    void OnAttackAnimEnd()
    {
        isAttacking = false;
    }

    void OnPlayHeadSound()
    {
        if (audioHead != null)
        {
            audioHead.Play();
        }
    }

    void OnPlaySpinSound()
    {
        if(audioSpin != null)
        {
            audioSpin.Play();
        }
    }
}
