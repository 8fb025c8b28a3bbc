/*
 * Health pickup that sends Heal to the picker, adding the HP bonus from GameData.constantInts when
 * that random consumable is in use.
 */
using UnityEngine;

public class ItemBoxHealth : ItemBox
{
    public int healValue;

    public override void Pickup(GameObject target)
    {
        base.Pickup(target);

        int heal = healValue;
        int usedRandom = ZombieServer.instance.usedRandomConsumable;
        if (usedRandom == (int)RandomConsumableKey.HP)
        {
            heal += GameData.constantInts[usedRandom.ToString()];
        }

        target.SendMessage("Heal", heal, SendMessageOptions.DontRequireReceiver);
    }
}
