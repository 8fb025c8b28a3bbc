using UnityEngine;

public class WeaponZombieKids : Weapon
{
	public GameObject ball;
	public Transform spawnPoint;
	
	private Zombie _zombie;
	
	public override void Awake()
	{
		base.Awake();
		index = int.Parse(code);
		hitDecision = GameData.GetHitDecision(index);
		_zombie = GetComponent<Zombie>();
	}
	
	public override void Move ()
	{
		animation.CrossFade("walk", 0.2f);
	}
	
	public override void PlayAttack ()
	{
		if(!animation.IsPlaying("damage"))
			animation.CrossFade("attack", 0.2f);
	}
	
	public override void CreateHitDecision ()
	{
		if(owner.isDead || owner.isStuned)
			return;
		
		FireProjectile(ball, spawnPoint.position, spawnPoint.rotation);
	}
	
	public override void FireProjectile (GameObject projectile, Vector3 position, Quaternion rotation)
	{
		Transform item = PoolManager.Pools["Projectile"].Spawn(projectile.transform, position, rotation);
		if(item != null)
		{
			// Uses the absolute target distance plus up to one unit of jitter, so a distance of -6
			// gives a value between 5 and 7.
			item.SendMessage("Shot", Mathf.Abs(_zombie.target.distance) + Random.Range(-1.0f, 1.0f), SendMessageOptions.DontRequireReceiver);
		}
	}
}
