/*
 * Pickup that, after the base pickup, sends CollectParts to the picking object.
 */
using UnityEngine;

public class ItemBoxSpecialParts : ItemBox
{
    public override void Pickup(GameObject target)
    {
        base.Pickup(target);

        target.SendMessage("CollectParts", SendMessageOptions.DontRequireReceiver);
    }
}
