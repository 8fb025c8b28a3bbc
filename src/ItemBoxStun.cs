/*
 * Stun pickup that makes the picker run PlayStunSelf and reports a stun-item collection to the
 * mission system.
 */
using UnityEngine;

public class ItemBoxStun : ItemBox
{
    public override void Pickup(GameObject target)
    {
        base.Pickup(target);

        target.SendMessage("PlayStunSelf", SendMessageOptions.DontRequireReceiver);

        Messenger<int>.Broadcast("ProcessItemMission", (int)MissionType.MT_CollectItemStun, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
