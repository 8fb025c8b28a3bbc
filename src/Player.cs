/*
 * Runs the player character on top of Character. Awake loads the PlayerData for `index` and picks
 * its stats by owned-character level. OnEnable subscribes to messenger events and resets the
 * player. Start builds upper-body attack clips, and Update keeps the player inside a horizontal
 * band and outside ZombieBoss blockers. PlayHitDamage routes damage to the shield or to health,
 * then plays bounce, crisis or death. Stun and bomb are timed by coroutines that clear
 * `isPlayStun` and `isPlayBomb`, and these flags and `statePowerful` decide together when the
 * background change stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : Character {

	public const float		TURBO_TIME = 1.0f;
	// 아이템 획득 거리
	public const float PICKUP_DISTANCE = 1.5f;
	
	/// <summary>
	/// Update starts `runTrail` once `speed` reaches this value. MoveMe stops it on a direction
	/// change, so it replays only after the player speeds up again.
	/// </summary>
	public const float		RUN_TRAIL_SPEED = 4.0f;
	/// <summary>
	/// Selects both the PlayerData and the owned-character record in Awake, so it must be set
	/// before Awake runs.
	/// </summary>
	public int 		index;
	public AudioSource		audioDamage;
	public AudioSource		audioDead;
	public AudioSource		audioHeart;
	public AudioSource		audioRevive;
	public ParticleSystem	heal;
	public ParticleSystem	stun;
	public ParticleSystem	runTrail;
	/// <summary>
	/// Enabled after a hit the player survives. While it is enabled, PlayHitDamage ignores every
	/// hit.
	/// </summary>
	[HideInInspector] public StateBlink		stateBlink;
	/// <summary>
	/// Awake sets its duration from `_powerTime`. While it is enabled, hits are ignored and the
	/// stun end keeps the background change.
	/// </summary>
	[HideInInspector] public StatePowerful	statePowerful;
    /// <summary>
    /// True from PlayStun until CheckStunTime finishes. DeactivePowerful reads it so it does not
    /// stop the background change while a stun is still running.
    /// </summary>
    [HideInInspector] public bool isPlayStun;
    /// <summary>
    /// True for `_bombTime` seconds after StartBomb, and PlayHitDamage ignores hits while it is
    /// set.
    /// </summary>
    [HideInInspector] public bool isPlayBomb;
	
    /// <summary>
    /// Created in Start only when the Shield consumable is used. While it is non-null, hit damage
    /// goes to it instead of `health`.
    /// </summary>
    [HideInInspector] public GameObject	itemShield;
	
	/// <summary>
	/// Half-width of the allowed x band around `moveCenter`. ResetViewSize replaces it.
	/// </summary>
	float		_moveWidth = 14.0f;
	protected PlayerData	_data;
	float _attackSpeed = 1.0f;
	/// <summary>
	/// Base `maxSpeed`, restored by ResetPlayer and DeactivePowerful and multiplied by `turbo2`
	/// while powerful.
	/// </summary>
	protected float _defaultSpeed = 3.0f;
	float _stunTime = 1.0f;
	
    float _powerTime = 1.0f;
    float _bombTime = 2f;

	public float stunTime { get { return _stunTime; } }
	public float attackSpeed { get { return _attackSpeed; } }

	/// <summary>
	/// Seconds spent moving in the current direction. MoveMe zeroes it when the direction changes.
	/// </summary>
	float		_moveTime;
	
	/// <summary>
	/// Centre of the x clamp in Update, set through AdjustView.
	/// </summary>
	[HideInInspector] public float moveCenter;

	// 블럭 일 때 체크
	[HideInInspector] public List<ZombieBoss>		Collisions;
	/// <summary>
	/// The material read here is put back by DeactivePowerful after the powerful material swap.
	/// </summary>
	SkinnedMeshRenderer	_smr;
	protected Material		_defaultMaterial;
    

    /// <summary>
    /// Set once the ShowCompleteUI message arrives, and it stops SpawnRevivalEffect from creating
    /// effects.
    /// </summary>
    bool gameEnd = false;
	public override void Awake() {
		base.Awake();
		stateBlink = GetComponent<StateBlink>();
        statePowerful=GetComponent<StatePowerful>();
		_smr = GetComponentInChildren<SkinnedMeshRenderer>();
		if(_smr != null) {
			_defaultMaterial = _smr.material;
		}
		
		// data 초기화
		_data = GameData.GetPlayerData(index);
		
		// Stats come from per-level arrays. For example, level 2 reads `attackSpeed[2]`,
		// `moveSpeed[2]`, `stunTime[2]` and `powerTime[2]`. With no owned record, entry 0 of each
		// array is used.
		var owendCharacter = ZombieServer.instance.GetOwendCharacter(index);
		if(owendCharacter != null) {
			// 무기 공격 속도
			_attackSpeed = _data.attackSpeed[owendCharacter.level];
			// 이동 속도
			_defaultSpeed = _data.moveSpeed[owendCharacter.level];
			// 스턴 시간
			_stunTime = _data.stunTime[owendCharacter.level];
			// 파워 아이템 유지 시간
			_powerTime = _data.powerTime[owendCharacter.level];
		}
		else {
			// 무기 공격 속도
			_attackSpeed = _data.attackSpeed[0];
			// 이동 속도
			_defaultSpeed = _data.moveSpeed[0];
			// 스턴 시간
			_stunTime = _data.stunTime[0];
			// 파워 아이템 유지 시간
			_powerTime = _data.powerTime[0];
		}
        // Needs a StatePowerful component on the same object, since `statePowerful` is used here
        // without a null check.
        statePowerful.time = _powerTime;
        movePower = 100;
	}
	
	/// <summary>
	/// Every enable calls ResetPlayer, so re-enabling restores full health, the bat and the base
	/// speed.
	/// </summary>
	void OnEnable() {
		Messenger.AddListener("EnableStageUI", EnableStageUI);
		Messenger<float>.AddListener("ResetViewSize", ResetViewSize);
		Messenger<float, float>.AddListener("AdjustView", AdjustView);
		Messenger.AddListener("StartBomb", StartBomb);
        Messenger<bool>.AddListener("ShowCompleteUI", GameResult);
		ResetPlayer();
	}
	
	/// <summary>
	/// Removes the same five listeners that OnEnable added, so that repeated enable and disable
	/// does not stack handlers.
	/// </summary>
	void OnDisable() {
		if(weapon != null) {
			weapon.enabled = false;
		}
		Messenger.RemoveListener("EnableStageUI", EnableStageUI);
		Messenger<float>.RemoveListener("ResetViewSize", ResetViewSize);
		Messenger<float, float>.RemoveListener("AdjustView", AdjustView);
		Messenger.RemoveListener("StartBomb", StartBomb);
        Messenger<bool>.RemoveListener("ShowCompleteUI", GameResult);
	}
	
	/// <summary>
	/// Each attack clip is copied under an "_upper" name and masked to the spine bone. As a result
	/// the upper copy moves only the spine and its children, while other layers keep driving the
	/// legs.
	/// </summary>
	public override void Start () {
		// FindChild returns null if this path is missing. In that case the upper clips get no
		// mixing transform and affect the whole body.
		Transform		waistBone = transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine");		// <- waist bone
		
		// add animation clip
		animation.AddClip(animation["knife_attack_0"].clip, "knife_attack_upper_0");
		animation.AddClip(animation["knife_attack_1"].clip, "knife_attack_upper_1");
        animation.AddClip(animation["pistol_attack"].clip, "pistol_attack_upper");        
        animation.AddClip(animation["shotgun_attack"].clip, "shotgun_attack_upper");
        animation.AddClip(animation["rifle_attack"].clip, "rifle_attack_upper");
        animation.AddClip(animation["snipergun_attack"].clip, "snipergun_attack_upper");
        animation.AddClip(animation["minigun_attack"].clip, "minigun_attack_upper");
        animation.AddClip(animation["dualpistol_attack"].clip, "dualpistol_attack_upper");
        animation.AddClip(animation["flamegun_attack"].clip, "flamegun_attack_upper");
        animation.AddClip(animation["lasergun_attack"].clip, "lasergun_attack_upper");
        animation.AddClip(animation["shield_attack"].clip, "shield_attack_upper");
		
		
		if(waistBone != null) {
			animation["knife_attack_upper_0"].AddMixingTransform(waistBone);
			animation["knife_attack_upper_1"].AddMixingTransform(waistBone);
			animation["pistol_attack_upper"].AddMixingTransform(waistBone);
            animation["shotgun_attack_upper"].AddMixingTransform(waistBone);
            animation["rifle_attack_upper"].AddMixingTransform(waistBone);
            animation["snipergun_attack_upper"].AddMixingTransform(waistBone);
            animation["minigun_attack_upper"].AddMixingTransform(waistBone);

            animation["dualpistol_attack_upper"].AddMixingTransform(waistBone);
            animation["flamegun_attack_upper"].AddMixingTransform(waistBone);
            animation["lasergun_attack_upper"].AddMixingTransform(waistBone);

            animation["shield_attack_upper"].AddMixingTransform(waistBone);
		}
		
		// set layers
		animation["knife_attack_0"].layer = 1;
		animation["knife_attack_upper_0"].layer = 1;
		
		animation["knife_attack_1"].layer = 1;
		animation["knife_attack_upper_1"].layer = 1;
		
		animation["pistol_attack"].layer = 1;
		animation["pistol_attack_upper"].layer = 1;

        animation["shotgun_attack"].layer = 1;
        animation["shotgun_attack_upper"].layer = 1;

        animation["rifle_attack"].layer = 1;
        animation["rifle_attack_upper"].layer = 1;

        animation["snipergun_attack"].layer = 1;
        animation["snipergun_attack_upper"].layer = 1;

        animation["minigun_attack"].layer = 1;
        animation["minigun_attack_upper"].layer = 1;

        animation["dualpistol_attack"].layer = 1;
        animation["dualpistol_attack_upper"].layer = 1;

        animation["flamegun_attack"].layer = 1;
        animation["flamegun_attack_upper"].layer = 1;

        animation["lasergun_attack"].layer = 1;
        animation["lasergun_attack_upper"].layer = 1;


        animation["shield_attack"].layer = 1;
        animation["shield_attack_upper"].layer = 1;

		animation["dead"].layer = 2;
		animation["revive"].layer = 2;
		
		// 공격 속도
		animation["knife_attack_0"].speed = _attackSpeed;
		animation["knife_attack_1"].speed = _attackSpeed;
		animation["knife_attack_upper_0"].speed = _attackSpeed;
		animation["knife_attack_upper_1"].speed = _attackSpeed;

		// Because of short-circuiting, UseConsumable is reached only outside tutorial and relay
		// mode.
		if ( !ZombieServer.instance.isTutorial && !ZombieServer.instance.isRelay && ZombieServer.instance.UseConsumable( (int)ConsumableKey.Shield ) ) {
			itemShield = Instantiate( Resources.Load( "Particle/PS_Shield" ) ) as GameObject;
			// Parenting at local zero keeps the shield effect centred on the player as it moves.
			itemShield.transform.parent = cachedTransform;
			itemShield.transform.localPosition = Vector3.zero;
		}
	}
	
	// 플레이어 매 프레임에 _moveTime 계산
	public override void Update () {	
		base.Update();
                
		// Time counts only while a direction is held.
		if(direction != MoveDirection.none) {
			_moveTime += Time.deltaTime;
		}
		
		if(speed >= RUN_TRAIL_SPEED && !runTrail.isPlaying) {
			runTrail.Play(true);
		}
		
		Vector3		pos;
		pos = cachedTransform.position;
		// For example, with `moveCenter` 0 and `_moveWidth` 14, x stays within -14 to 14.
		pos.x = Mathf.Clamp(pos.x, moveCenter - _moveWidth, moveCenter + _moveWidth);
		
		// Each live ZombieBoss acts as a wall whose half-width is `length`*0.5 plus the controller
		// radius. For example, with a boss at x=10, length 4 and radius 0.5, dist is 2.5. A player
		// at 8.5 on its left is then pushed back to 7.5.
		if(Collisions != null) {
			for(int i=0;i<Collisions.Count;i++) {
				if(Collisions[i] == null || Collisions[i].isDead || Collisions[i].transform == null) {
					continue;
				}
				float		dist;
				
				dist = Collisions[i].length * 0.5f + controller.radius;
				
				if(pos.x - Collisions[i].cachedTransform.position.x < 0) {
					float		bx;
					
					bx = Collisions[i].cachedTransform.position.x - dist;
					if(pos.x > bx) {
						pos.x = bx;
					}
				}
				else {
					float		bx;
					
					bx = Collisions[i].cachedTransform.position.x + dist;
					if(pos.x < bx) {
						pos.x = bx;
					}
				}	
			}
		}
		// The corrected position is written straight to the transform rather than moved through
		// the controller.
		cachedTransform.position = pos;
	}
	
	public override float AdjustMoveSpeed() {
		// For example, with `maxSpeed` 3, `addMoveSpeed` 1 and `turbo1` 1.5, speed is capped at 6.
		// A weapon must be equipped.
		return Mathf.Clamp(speed, 0.0f, (maxSpeed + weapon.addMoveSpeed) * _data.turbo1);
	}

	void ResetViewSize (float value) {
		// Adds a 5-unit margin, so a view size of 9 gives a half-width of 14.
		_moveWidth = value + 5.0f;
	}

	public void AdjustView (float center, float size) {
		moveCenter = center;
		ResetViewSize(size);
	}

	public override void MoveMe (MoveDirection dir) {
		// Stopping the trail here means it only restarts once Update sees `speed` reach
		// RUN_TRAIL_SPEED again.
		if(direction != dir) {
			_moveTime = 0;
			runTrail.Stop(true);
		}
		base.MoveMe(dir);
	}

	// Item 슬롯의 item 얻기
	public virtual void PickupItem() {
		if(isDead) {
			return;
		}
		
		GameObject[]		objs;
		
		// Chooses the Item-tagged object nearest in x only, ignoring y and z. When two are equally
		// near, the earlier one is kept. If none is within PICKUP_DISTANCE, nothing is sent.
		objs = GameObject.FindGameObjectsWithTag("Item");
		
        if (objs.Length > 0) {
		 	GameObject	obj;
			float		dist;
            obj = objs[0];
            dist = Mathf.Abs(cachedTransform.position.x - obj.transform.position.x);
             
            for(int i=1;i< objs.Length;i++) {
                float		d;
                d = Mathf.Abs(cachedTransform.position.x - objs[i].transform.position.x);
                if(d < dist) {
                   obj = objs[i];
                   dist = d;
                }
            }
                
	        if (dist <= PICKUP_DISTANCE) {
                obj.SendMessage("Pickup",gameObject, SendMessageOptions.DontRequireReceiver);	
	        }				
		}
	}

	/// <summary>
	/// Velocity falls linearly from v0 = 2*bounce/T to 0 over T = 0.5 s, so the distance covered is
	/// about `bounce`. For example, bounce 1 gives v0 4 and a -8. The sign of `bounce` sets the
	/// direction.
	/// </summary>
	IEnumerator processBounce(float bounce) {
		float		T = 0.5f;
		float		t = 0.0f;
		float		v0 = bounce * 2.0f / T;
		float		a = (0 - v0) / T;
		
		while(t <= T) {
			float		v;
			
			v = a * t + v0;
			
			controller.SimpleMove(Vector3.right * v);
			
			yield return null;
			t += Time.deltaTime;
		}
		// Clears the flag that PlayHitDamage set, so it stays set for the whole push.
		isBouncing = false;
	}

	// 몬스터와 충돌 후 Player Hit 효과
	public override void PlayHitDamage (Transform owner, HitDecision hitDecision) {
		// Hits are dropped while the player is dead, unbeatable, blinking, powerful or bombing.
		if (isDead || isUnbeatable || stateBlink.enabled||statePowerful.enabled||isPlayBomb)
			return;

		// With a shield present, the whole hit goes to it and `health` is left unchanged.
		if (itemShield != null) {
			itemShield.SendMessage("TakeDamage", hitDecision.hitDamage, SendMessageOptions.DontRequireReceiver);
		}
		else {
			health -= hitDecision.hitDamage;
		}
		if(health > 0) {
			// 튕기는 효과
			if(hitDecision.bounce > 0.0f) {
				isBouncing = true;
				// The string-based stop ends a bounce already running, so a new hit restarts the
				// push instead of adding to it.
				StopCoroutine("processBounce");
				// The push points away from the attacker: a player left of `owner` moves left.
				if(cachedTransform.position.x - owner.position.x < 0) {
					StartCoroutine("processBounce", -hitDecision.bounce);
				}
				else {
					StartCoroutine("processBounce", hitDecision.bounce);
				}
			}

			// Crisis Effect
			if(health <= 20){
				if (!audioHeart.isPlaying) {
					audioHeart.Play();
				}
				Messenger.Broadcast("PlayCrisisEffect", MessengerMode.DONT_REQUIRE_LISTENER);
			}
			
			audioDamage.Play();
			// Blinking gives the period of invulnerability, because of the check at the top.
			stateBlink.enabled = true;
		}
		else {
			// Untagging removes the player from "Player" tag lookups such as Target.Find, so
			// enemies stop picking the player.
			gameObject.tag = "Untagged";
			health = 0;
			isDead = true;
			weapon.StopAttack();
			animation.Play("dead");
			audioDead.Play();
			audioHeart.Stop();
			Messenger.Broadcast("StopCrisisEffect", MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger<bool>.Broadcast("EnablePlayerInput", false, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		// Runs on both paths, so the health bar, shake and hit effect also play on the killing
		// blow.
		UpdateHealth();
		Camera.main.SendMessage("PlayShake", 0.8f, SendMessageOptions.DontRequireReceiver);
		Messenger.Broadcast("PlayHitEffect", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public override void Heal (int value) {
		base.Heal (value);
		if(heal != null) {
			heal.Play(true);
		}
		// Healing above the crisis threshold of 20 ends the heartbeat and the crisis effect.
		if(health > 20) {
			// Crisis Effect
			audioHeart.Stop();
			Messenger.Broadcast("StopCrisisEffect", MessengerMode.DONT_REQUIRE_LISTENER);
		}
		UpdateHealth();
	}
	
	// 플레이어 사망 애니메이션이 끝난후 불림
	void OnDeadAnimationEnd () {
		Messenger.Broadcast("PlayerDead", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	// 부활샷 장비 사용시 플레이어를 부활
	void Revive () {
		// Restores the tag and the bat and plays `revive` on layer 2. This method does not change
		// `health` or `isDead`.
		gameObject.tag = "Player";
		EquipWeapon(WeaponType.WeaponBat);
		audioRevive.Play();
		animation.Stop();
		animation.Play("revive");
	}
	
	// 부활샷 장비 사용시 부활되기 전 Revival Effect 생성
	void SpawnRevivalEffect () {
        // After the game result arrives, no revival effect is spawned.
        if(!gameEnd){
            Vector3		pos = transform.position + new Vector3(0, 0.5f, 0);
            GameObject go = Instantiate(Resources.Load("Particle/PS_Revival"), pos, Quaternion.identity) as GameObject;
            FollowTarget follow = go.GetComponent<FollowTarget>();
            // FollowTarget keeps the effect on the player's transform.
            follow.target = transform;
        }
	}

	/// <summary>
	/// Shared by OnEnable and RevivePlayer. It refills health from `_data.health` and drops any
	/// powerful speed back to the base speed.
	/// </summary>
	public virtual void ResetPlayer() {
		gameObject.tag = "Player";
		isDead = false;
		EquipWeapon(WeaponType.WeaponBat);

		audioHeart.Stop();
		
		maxHealth = _data.health;
		health = maxHealth;
		maxSpeed = _defaultSpeed;
		
		// 프로그래스바 갱신
		UpdateHealth();
	}
	
	// 플레이어 부활 시킴
	void RevivePlayer () {
		ResetPlayer();
		// 플레이어 InputSystem 활성화
		Messenger<bool>.Broadcast("EnablePlayerInput", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	// 스테이지 UI 활성화, 실드 아이템 사용하능 유무 체크
	void EnableStageUI () {
		// Reports 1 when a shield exists and 0 when it does not.
		if(itemShield == null) {
			Messenger<float>.Broadcast("UpdateShieldUI", 0, MessengerMode.DONT_REQUIRE_LISTENER);	
		}
		else {
			Messenger<float>.Broadcast("UpdateShieldUI", 1, MessengerMode.DONT_REQUIRE_LISTENER);	
		}
	}

	// 파워아이템 효과
	public virtual void EnablePowerful ( ) {

        // A second power item while one is active only restarts the timer, because the material
        // and speed are already applied.
        if(statePowerful.enabled){
            statePowerful.ResetTime();
            return;
        }
        statePowerful.enabled=true;
		_smr.sharedMaterial = Resources.Load("Material/M_color_special", typeof(Material)) as Material;
		// For example, a base speed of 3 with `turbo2` 2 gives a `maxSpeed` of 6.
		maxSpeed = _defaultSpeed * _data.turbo2;
		Messenger.Broadcast("PlayChangeBackground", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	// 파워 아이템 종료
	public virtual void DeactivePowerful () {
		_smr.sharedMaterial = _defaultMaterial;
		maxSpeed = _defaultSpeed;

		// While a stun is active its background change is kept, and CheckStunTime makes the same
		// check against `statePowerful` the other way.
		if(!isPlayStun) {
			Messenger.Broadcast("StopChangeBackground", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
	
	// 프로그래스바 갱신
	public void UpdateHealth () {
		// UIManager
		Messenger<float>.Broadcast("UpdateHealthUI", (float)health / (float)maxHealth, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void PlayStunSelf () {
		if(stun != null) {
			stun.Play(true);
		}
		PlayStun();
		// Stuns zombies around the player's position for `_stunTime` seconds. The 10 is passed
		// through as given.
		Messenger<Vector3, float, float>.Broadcast("StunZombie", transform.position, 10, _stunTime, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	// 스턴 물약사용 플레이어 스턴 효과
	void PlayStun () {
		// Restarting means repeated stuns last the full `_stunTime` from the latest one.
		StopCoroutine("CheckStunTime");
		Messenger.Broadcast("PlayStun", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("PlayChangeBackground", MessengerMode.DONT_REQUIRE_LISTENER);
		StartCoroutine("CheckStunTime");
		isPlayStun = true;
	}
	
	IEnumerator CheckStunTime () {
		float		elapsedTime=0.0f;
        
		while(elapsedTime < _stunTime) {
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		Messenger.Broadcast("StopStun", MessengerMode.DONT_REQUIRE_LISTENER);
		if(!statePowerful.enabled) {
			Messenger.Broadcast("StopChangeBackground", MessengerMode.DONT_REQUIRE_LISTENER);
		}
		isPlayStun = false;
	}
	
	void StartBomb (){
		// Restarting means a new bomb gives a fresh `_bombTime` window.
		StopCoroutine("CheckBombTime");
		StartCoroutine("CheckBombTime");
        isPlayBomb = true;
	}

    IEnumerator CheckBombTime () {
		float		elapsedTime=0.0f;
        
		while(elapsedTime < _bombTime) {
			elapsedTime += Time.deltaTime;
			yield return null;
		}
        isPlayBomb=false;
	}

    void GameResult(bool result) {
	    // The bool is ignored, and any game result sets the flag.
	    gameEnd=true;
	}
}
