using UnityEngine;

public class WeaponZBossBackward : WeaponZBossCamera
{
	[HideInInspector]
	public Vector3 targetPosition;
	
	public override void UpdateAI ()
	{
		base.UpdateAI ();
	}
	
	/// <summary>
	/// Left empty so no camera target is looked up; movement uses targetPosition instead.
	/// </summary>
	public override void SearchTarget ()
	{
		
	}
	
	public override MoveDirection DirectionForTarget (Vector3 origin)
	{
		return (targetPosition.x - origin.x) > 0f ? MoveDirection.forward : MoveDirection.back;
	}
	
	public override float DistanceForTarget (Vector3 origin)
	{
		return Mathf.Abs(targetPosition.x - origin.x);
	}
	
	public override void ReleaseWeapon (WeaponZBoss.type next)
	{
		System.Type type = System.Type.GetType(virtualType.ToString());
		boss.zBossWeapons[type].ReleaseWeapon(next);
		boss.curZWeaponType = virtualType;
	}
	
	public override void RiseWeapon (WeaponZBoss.type prev)
	{
		if(prev == WeaponZBoss.type.WeaponZBossCannon || prev == WeaponZBoss.type.WeaponZBossMultiple)
			virtualType = prev;
		iTween.MoveAdd(gameObject, iTween.Hash(
				"y", 0.0f,
				"time", 0.0f,
				"onComplete", "CompleteRise",
				"onCompleteTarget", gameObject,
				"easetype", iTween.EaseType.linear));
	}
	
	public override void CompleteRise ()
	{
		base.CompleteRise();
		
		targetPosition = transform.position;
		// Facing +x moves the point left: x 10 with rangeMax 4 gives 6. Facing -x gives 14.
		targetPosition.x = transform.forward.x > 0f ? targetPosition.x - rangeMax : targetPosition.x + rangeMax;
	}
	
	public override void processDirction ()
	{
		boss.cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
	}
}
