/*
 * Tutorial step that advances the sequence as soon as a PickupItemBox message arrives while it is
 * enabled.
 */
using UnityEngine;

public class SequencePickupItemBox : MonoBehaviour
{
    private void OnEnable()
    {
        Messenger.AddListener("PickupItemBox", PickupItemBox);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("PickupItemBox", PickupItemBox);
    }

    private void PickupItemBox()
    {
        Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
