/*
 * On start, broadcasts the configured message name with no listener required; an empty or null
 * name sends nothing.
 */
using UnityEngine;

public class BroadcastMessage : MonoBehaviour
{
    public string message;

    private void Start()
    {
        if (!string.IsNullOrEmpty(message))
        {
            Messenger.Broadcast(message, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
