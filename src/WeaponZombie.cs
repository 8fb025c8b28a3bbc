using UnityEngine;

public class WeaponZombie : Weapon
{
	private string[] _attackName = new string[]{
		"attack_0",
		"attack_1"
	};
	
	public override void Awake()
	{
		base.Awake();
		// Unlike player weapons, the code is used as the index with no prefix.
		index = int.Parse(code);
		hitDecision = GameData.GetHitDecision(index);
	}
	
	public override void Move ()
	{
		animation.CrossFade("walk", 0.2f);
	}
	
	public override void PlayAttack ()
	{
		// Won't start an attack during a hit reaction or while another attack plays. The int
		// Random.Range excludes its upper bound, so it picks clip 0 or 1.
		if(!animation.IsPlaying("damage") && 
			!animation.IsPlaying("attack_0") &&
			!animation.IsPlaying("attack_1"))
			animation.CrossFade(_attackName[Random.Range(0, 2)], 0.2f);
	}
	
	public override void FireInstant()
	{
		GameObject[] targets = hitDecision.HitProcess(transform);
		for (int i = 0; i < targets.Length; i++)
		{
			Character character = targets[i].GetComponent<Character>();
			if (character != null)
			{
				character.PlayHitDamage(transform, hitDecision);
			}
			else
			{
				// Targets without a Character get an OnDamaged message. It is ignored if nothing
				// handles it.
				targets[i].SendMessage("OnDamaged", hitDecision, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public override void CreateHitDecision ()
	{
		if(owner.isDead || owner.isStuned)
			return;
		
		FireInstant ();
	}
}
