/*
 * Catalogue entry for one turret index: it shows a ribbon if the player owns that turret, and a
 * click broadcasts ShowSentrygunBookInfoUI with the index.
 */
using UnityEngine;

public class UISentrygunBookItem : MonoBehaviour
{
    public GameObject ribbon;
    public int index;

    void Start()
    {
        // Checked only once, at Start.
        if (ZombieServer.instance.HasSentrygunByIndex(index))
        {
            ribbon.SetActive(true);
        }
        else
        {
            ribbon.SetActive(false);
        }
    }

    void OnClick()
    {
        Messenger<int>.Broadcast("ShowSentrygunBookInfoUI", index, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
