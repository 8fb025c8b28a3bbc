/*
 * Base for characters that move along x with a CharacterController and pass attack commands to the
 * current Weapon. Awake fills a table of move routines by state and registers every Weapon
 * component under its runtime type for EquipWeapon to look up. Each Update runs the routine for
 * the current state, which ramps speed, clamps it through AdjustMoveSpeed and moves the
 * controller; the On methods relay calls to the current weapon.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
public class Character : MonoBehaviour 
{
	/// <summary>
	/// The last member, max, sizes the moveProc table, so any new state must be added before it.
	/// </summary>
	protected enum move
	{
		walk,
		levitation,
		max
	}
	[HideInInspector]
	protected move state;
	
	[HideInInspector]
	public Transform cachedTransform;
	[HideInInspector]
	public CharacterController controller;
	[HideInInspector]
	public CollisionFlags _collisionFlag;
	[HideInInspector]
	public MoveDirection direction;
	[HideInInspector]
	public MoveDirection lastDirection;
	[HideInInspector]
	public Vector3 _moveDirection;
	[HideInInspector]
	public float movePower;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float maxSpeed;
	
	[HideInInspector]
	public int health = 10;
	[HideInInspector]
	public int maxHealth = 10;
	
	[HideInInspector]
	public bool isDead = false;
	[HideInInspector]
	public bool isStuned = false;
	[HideInInspector]
	public bool isBouncing = false;
	[HideInInspector]
	public bool isUnbeatable = false;
	
	[HideInInspector]
	public Weapon weapon;
	
	bool _canNextAttack = false;
	
	[HideInInspector]
	public Dictionary<System.Type, Weapon> weaponList = new Dictionary<System.Type, Weapon>();
	
	delegate void processMove();
	processMove[] moveProc = new processMove[(int)move.max];
	
	public virtual float radius
	{
		get { return controller.radius;}
	}
	
	public virtual void Awake() 
	{
		moveProc[(int)move.walk] = move_walk;
		moveProc[(int)move.levitation] = move_levitation;
		
		cachedTransform = transform;
		controller = GetComponent<CharacterController>();
		
		Weapon[] weapons = GetComponents<Weapon>();
		foreach(Weapon weapon in weapons)
		{
			// Dictionary.Add throws if two weapons of the same type sit on one object.
			weaponList.Add(weapon.GetType(), weapon);
		}
		
		gameObject.AddComponent(typeof(GraphicSpecification));
	}
	
	public virtual void Start() 
	{
		direction = MoveDirection.none;
		lastDirection = MoveDirection.none;
	}
	
	void move_walk()
	{
		if (isDead || isBouncing)
			_moveDirection = Vector3.zero;
		else if (controller.isGrounded)
		{
			if(direction == MoveDirection.none)
			{
				weapon.Idle();
				
				// Speed falls by movePower per second when no direction is held and rises when one
				// is, before being clamped.
				speed -= movePower * Time.deltaTime;
			}
			else
			{
				weapon.Move();
				speed += movePower * Time.deltaTime;
			}
			
			speed = AdjustMoveSpeed();
			
			// Direction comes from lastDirection, so after release the character keeps coasting
			// the same way until speed reaches zero.
			if (lastDirection == MoveDirection.forward)
				_moveDirection = Vector3.right * speed;
			else if (lastDirection == MoveDirection.back) 
				_moveDirection = -Vector3.right * speed;
			
		}
		
		// Gravity is added every frame; in the air _moveDirection is not rewritten, so falling
		// speed builds up frame by frame.
		_moveDirection += Physics.gravity * Time.deltaTime;
		
		_collisionFlag = controller.Move(_moveDirection * Time.deltaTime);
	}
	
	/// <summary>
	/// Levitation uses the same speed ramp as walking but adds no gravity, skips the grounded check
	/// and does not call the weapon's Idle or Move.
	/// </summary>
	void move_levitation()
	{
		if (isDead || isBouncing)
			_moveDirection = Vector3.zero;
		else
		{
			if(direction == MoveDirection.none)
			{
				speed -= movePower * Time.deltaTime;
			}
			else
			{
				speed += movePower * Time.deltaTime;
			}
			
			speed = AdjustMoveSpeed();
			
			if (lastDirection == MoveDirection.forward)
				_moveDirection = Vector3.right * speed;
			else if (lastDirection == MoveDirection.back) 
				_moveDirection = -Vector3.right * speed;
			
			_collisionFlag = controller.Move(_moveDirection * Time.deltaTime);
		}
	}
	
	public void MoveUpdate()
	{
		moveProc[(int)state]();
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		MoveUpdate();
	}
	
	public virtual void MoveMe(MoveDirection dir)
	{
		if(isDead)
		{
			dir = MoveDirection.none;
			lastDirection = MoveDirection.none;
		}
		
		if (direction != dir)
		{
			weapon.MoveMe(dir);
			
			direction = dir;
			// Facing changes only for a real direction, so stopping keeps the last facing and
			// coasting direction.
			if (dir != MoveDirection.none)
			{
				lastDirection = dir;
				cachedTransform.rotation = Quaternion.LookRotation(Vector3.right * (int)dir);
			}
		}
	}
	
	public virtual void Heal(int value)
	{
		health = Mathf.Min (health + value, maxHealth);
	}
	
	
	public virtual void PlayHitDamage(Transform owner, HitDecision hitDecision)
	{
	}
	
	public virtual float AdjustMoveSpeed()
	{
		// The upper bound adds the weapon's speed bonus; e.g. maxSpeed 5 with addMoveSpeed 1
		// allows up to 6.
		return Mathf.Clamp(speed, 0.0f, maxSpeed + weapon.addMoveSpeed);
	}
	
	
	public virtual void PlayAttack()
	{
		if (isDead || state == move.levitation) return;
		
		// OnNextAttack arms this flag, so the next press continues the combo through NextAttack
		// instead of starting a new attack.
		if(_canNextAttack)
		{
			weapon.NextAttack();
			_canNextAttack = false;
		}
		else
		{
			weapon.PlayAttack();
		}
	}
	
	public void StopAttack()
	{
		weapon.StopAttack();
	}
	
	void OnNextAttack()
	{
		_canNextAttack = true;
	}
	
	public void OnCreateHitDecision()
	{
		if (isDead) return;
		
		weapon.CreateHitDecision();
	}
	
	public void OnDecreaseBulletCount()
	{
		weapon.DecreaseBulletCount(); 
	}
	
	public void OnChangeWeapon()
	{
		weapon.ChangeWeapon(); 
	}
	
	public void OnPlayWeaponSound()
	{
		weapon.PlayWeaponSound(); 
	}
	
	
	public virtual void EquipWeapon(WeaponType type)
	{
		// The enum name must match a Weapon class name exactly, because the type is resolved by
		// reflection from that string.
		System.Type typeWeapon = System.Type.GetType (type.ToString ());
		if (weaponList.ContainsKey(typeWeapon))
		{
			Weapon newWeapon = weaponList[typeWeapon];
			if (weapon == null)
			{
				newWeapon.enabled = true;
			}
			else
			{
				Debug.Log("EquipWeapon(WeaponType type) = " + type.ToString());
				
				// Picking up a single pistol while holding a pistol or dual pistols gives dual
				// pistols; the same rule holds for the In variants.
				if (weapon.GetType() == typeof(WeaponPistol) || weapon.GetType() == typeof(WeaponDualPistol))
				{
					if (newWeapon.GetType() == typeof(WeaponPistol))
						newWeapon = weaponList[typeof(WeaponDualPistol)];
				}
				
				if (weapon.GetType() == typeof(WeaponPistolIn) || weapon.GetType() == typeof(WeaponDualPistolIn))
				{
					if (newWeapon.GetType() == typeof(WeaponPistolIn))
						newWeapon = weaponList[typeof(WeaponDualPistolIn)];
				}
				
				// Equipping the weapon already held only reloads it.
				if (weapon == newWeapon)
				{
					weapon.Reload();
				}
				else
				{
					weapon.StopAttack();
					newWeapon.enabled = true;
				}
			}
		}
		
	}
	
	
	
	public void PlaySound(string prefab)
	{
		GameObject go = Resources.Load(prefab) as GameObject;
		PoolManager.Pools ["Audio"].Spawn(go.transform);
	}
}
