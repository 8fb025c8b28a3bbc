/*
 * Asks for the credit scene each time this option page is enabled, whether or not anything
 * listens.
 */
using UnityEngine;

/*
    developer display
*/
public class UIOptionDeveloper : MonoBehaviour
{
    void Start()
    {
    }

    void OnEnable()
    {
        Messenger.Broadcast("LoadCreditScene", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
