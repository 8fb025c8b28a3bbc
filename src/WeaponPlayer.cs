using UnityEngine;

public class WeaponPlayer : Weapon
{
	public GameObject model;
	public GameObject effect;
	public GameObject sound;
	public Transform spawnPoint;
	
	[HideInInspector]
	public PlayerWeaponData data;
	
	// 초기 탄환수
	[HideInInspector]
	public int defaultBullet;
	
	// 현재 탄환수
	[HideInInspector]
	public int bulletCount;
	
	[HideInInspector]
	public string bulletSprite;
	
	[HideInInspector]
	public string idle;
	
	[HideInInspector]
	public string run;
	
	[HideInInspector]
	public string[] attacks;
	
	[HideInInspector]
	public string[] attackUppers;
	
	[HideInInspector]
	public int attackIndex = 0;
	

	public bool isPlayAttack
	{
		get
		{
			for(int i = 0; i < attacks.Length; i++)
			{
				if (animation.IsPlaying(attacks[i])) return true;
			}
			for(int i = 0; i < attackUppers.Length; i++)
			{
				if (animation.IsPlaying(attackUppers[i])) return true;
			}
			return false;
		}
	}	
	
	public override void Awake()
	{
		base.Awake();
		
		// The id is "101" followed by code, so code "003" gives 101003. int.Parse throws if the
		// result is not numeric.
		index = int.Parse("101" + code);
		hitDecision = GameData.GetHitDecision(index);
		
		// Only this id range reads PlayerWeaponData. Other ids keep the GameData HitDecision, and
		// defaultBullet and addMoveSpeed are left as they were.
		if(index >= 101001 && index < 101010)
		{
			data = GameData.GetPlayerWeaponData(index);
			addMoveSpeed = -data.reduceSpeed;
			
			if(ZombieServer.instance.weaponList.ContainsKey(index))
			{
				OwnedWeapon ownedWeapon = ZombieServer.instance.weaponList[index];
				// The upgrade level indexes every stat array, so each array needs an entry for
				// that level.
				hitDecision.criticalChance = data.critical[ownedWeapon.upgradeLevel];
				hitDecision.damage = data.damage[ownedWeapon.upgradeLevel];
				defaultBullet = data.bullet[ownedWeapon.upgradeLevel];
				hitDecision.bonusPoint = data.bonus[ownedWeapon.upgradeLevel];
			}
			else
			{
				hitDecision.criticalChance = data.critical[0];
				hitDecision.damage = data.damage[0];
				defaultBullet = data.bullet[0];
				hitDecision.bonusPoint = data.bonus[0];
			}
		}
	}

	/// <summary>
	/// Swaps between the standing and moving attack clips mid-swing and copies the playback time,
	/// so an attack 0.3 s into the plain clip continues at 0.3 s in the upper clip.
	/// </summary>
	public override void MoveMe (MoveDirection dir)
	{
		
		if(dir == MoveDirection.none)
		{
			if(animation.IsPlaying(attackUppers[attackIndex]))
			{
				animation[attacks[attackIndex]].time = animation[attackUppers[attackIndex]].time;
				animation.Play(attacks[attackIndex]);
			}
		}
		else
		{
			if(animation.IsPlaying(attacks[attackIndex]))
			{
				animation[attackUppers[attackIndex]].time = animation[attacks[attackIndex]].time;
				animation.Play(attackUppers[attackIndex]);
			}
		}
	}

	public override void Idle ()
	{
		animation.CrossFade(idle, 0.1f);
	}
	
	public override void Move ()
	{
		animation.CrossFade(run, 0.1f);
	}
	public override void PlayAttack ()
	{
		if(owner.direction == MoveDirection.none)
			animation.Play (attacks[attackIndex]);
		else
			animation.Play (attackUppers[attackIndex]);
	}
	
	public override void StopAttack ()
	{
		if(owner.direction == MoveDirection.none)
			animation.Stop (attacks[attackIndex]);
		else
			animation.Stop (attackUppers[attackIndex]);
	}
	
	/// <summary>
	/// Cycles through the attack clips and wraps to 0 after the last one. With a single clip it
	/// replays clip 0.
	/// </summary>
	public override void NextAttack ()
	{
		attackIndex++;
		if(attackIndex >= attacks.Length)
			attackIndex = 0;
		
		PlayAttack();
	}
	
	public override void ActiveModel(bool isActive)
	{
		if (model != null)
		{
			model.SetActive(isActive);
		}
		// Broadcasts the icon and bullet sprite on both show and hide. Because it reads data.icon,
		// data must have been loaded in Awake.
		Messenger<string, string>.Broadcast("OnChangedWeapon", data.icon, bulletSprite, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	
	public override void Reload ()
	{
		base.Reload();
		bulletCount = defaultBullet;
		Messenger<int>.Broadcast("UpdateBulletCount", bulletCount, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public override void DecreaseBulletCount()
	{
		bulletCount--;
		Messenger<int>.Broadcast("UpdateBulletCount", bulletCount, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	// 탄환이 떨어지면 맨손으로 변경
	public override void ChangeWeapon()
	{
		// The bat never switches itself away, whatever its bullet count.
		if(this.GetType() != typeof(WeaponBat) && bulletCount <= 0)
		{
			Debug.Log ("public override void ChangeWeapon() ~~!!!!");
			owner.EquipWeapon(WeaponType.WeaponBat);
		}
	}
	
	public override void CreateHitDecision ()
	{
		if(effect != null)
		{
			// Spawns only the muzzle effect from the Particle pool. The shot itself is added by
			// subclasses after calling this.
			PoolManager.Pools["Particle"].Spawn(effect.transform, spawnPoint.position, spawnPoint.rotation);
		}
	}
	
	public override void PlayWeaponSound ()
	{
		if(sound != null)
		{
			PoolManager.Pools["Audio"].Spawn(sound.transform);
		}
	}	
}
