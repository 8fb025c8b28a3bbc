/*
 * Pickup that, after the base pickup, sends CollectShield to the picking object.
 */
using UnityEngine;

public class ItemBoxSpecialShield : ItemBox
{
    public override void Pickup(GameObject target)
    {
        base.Pickup(target);

        target.SendMessage("CollectShield", SendMessageOptions.DontRequireReceiver);
    }
}
