/*
 * Broadcasts ResetJoystick once when started, with no listener required.
 */
using UnityEngine;

public class ResetJoystick : MonoBehaviour
{
    private void Start()
    {
        Messenger.Broadcast("ResetJoystick", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
