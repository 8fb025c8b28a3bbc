/*
 * Power pickup that sends EnablePowerful to the picker and reports a shock-item collection to the
 * mission system.
 */
using UnityEngine;

public class ItemBoxPower : ItemBox
{
    public override void Pickup(GameObject target)
    {
        base.Pickup(target);

        target.SendMessage("EnablePowerful", SendMessageOptions.DontRequireReceiver);

        Messenger<int>.Broadcast("ProcessItemMission", (int)MissionType.MT_CollectItemShock, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
