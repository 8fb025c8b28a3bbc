/*
 * On enable, selects the first weapon whose state is Buy, or the first weapon when none can be
 * bought.
 */
using UnityEngine;

public class UISelectWeaponItem : MonoBehaviour
{
    public UIItemWeapon[] weapons;

    void OnEnable()
    {
        bool select = false;
        for (int i = 0; i < weapons.Length; ++i)
        {
            if (weapons[i].GetState() == ItemState.Buy)
            {
                Messenger<Transform>.Broadcast("SelectItem", weapons[i].transform, MessengerMode.DONT_REQUIRE_LISTENER);
                select = true;
                break;
            }
        }
        
        if (select == false)
        {
            // Requires weapons to hold at least one entry.
            Messenger<Transform>.Broadcast("SelectItem", weapons[0].transform, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
