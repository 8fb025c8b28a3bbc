/*
 * Gold pickup that adds to the base pickup: it spawns a gold particle at the box and broadcasts
 * the gold amount and a gold-item mission event.
 */
using UnityEngine;

public class ItemBoxGold : ItemBox
{
    public int gold;

    public override void Pickup(GameObject target)
    {
        base.Pickup(target);

        GameObject obj = Resources.Load("Particle/PS_Gold") as GameObject;
        Transform spawnedObj = PoolManager.Pools["Particle"].Spawn(obj.transform);
        if (spawnedObj != null)
        {
            spawnedObj.position = gameObject.transform.position;
        }
        
        int amount = gold; int usedRandom = ZombieServer.instance.usedRandomConsumable;
        // When the run's random consumable is Gold, the bonus stored in GameData.constantInts
        // under that key's number, as a string, is added.
        if (usedRandom == (int)RandomConsumableKey.Gold)
        {
            amount += GameData.constantInts[usedRandom.ToString()];
        }

        Messenger<int>.Broadcast("AddAcquireGold", amount, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int>.Broadcast("ProcessItemMission", (int)MissionType.MT_CollectItemGold, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
