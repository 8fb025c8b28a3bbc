/*
 * Each enable broadcasts SelectItem with the configured transform, moving the highlight onto it.
 */
using UnityEngine;

public class UISelectItem : MonoBehaviour
{
	public Transform selectItem;

    void OnEnable()
    {
        Messenger<Transform>.Broadcast("SelectItem", selectItem, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
