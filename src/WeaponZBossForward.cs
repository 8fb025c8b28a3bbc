/*
 * Moves the boss toward a fixed point instead of a target: CompleteRise sets targetPosition
 * rangeMax along the facing x, and the direction and distance overrides measure only x to that
 * point. Release is passed straight to the inherited virtualType gun weapon.
 */
using UnityEngine;

public class WeaponZBossForward : WeaponZBossCamera {


    [HideInInspector]
    public Vector3 targetPosition;

    public override void UpdateAI()
    {
        base.UpdateAI();

    }
    /// <summary>
    /// Empty so no target search replaces targetPosition.
    /// </summary>
    public override void SearchTarget()
    {

    }
    public override MoveDirection DirectionForTarget(Vector3 origin)
    {
        return (targetPosition.x - origin.x) > 0 ? MoveDirection.forward : MoveDirection.back;
    }
    public override float DistanceForTarget(Vector3 origin)
    {
        return Mathf.Abs(targetPosition.x - origin.x);
    }
    public override void ReleaseWeapon(type next)
    {

        System.Type type = System.Type.GetType(virtualType.ToString());
        boss.zBossWeapons[type].ReleaseWeapon(next);
        boss.curZWeaponType = virtualType;

    }
    // going up
    public override void RiseWeapon(type prev)
    {

        if (prev == type.WeaponZBossCannon || prev == type.WeaponZBossMultiple)
        {
            virtualType = prev;
        }

        // Zero-length tween used only to have iTween call CompleteRise.
        iTween.MoveAdd(gameObject, iTween.Hash("y", 0f, "time", 0f, "onComplete", "CompleteRise", "onCompleteTarget", gameObject, "easetype", iTween.EaseType.linear));

    }

    public override void CompleteRise()
    {
        base.CompleteRise();

        targetPosition = transform.position;
        // Example: x 20, facing -x, rangeMax 8 gives a goal x of 12.
        targetPosition.x = transform.forward.x > 0 ? targetPosition.x + rangeMax : targetPosition.x - rangeMax;

    }
    public override void processDirction()
    {
        boss.cachedTransform.rotation = Quaternion.LookRotation(-Vector3.right);
    }

}
