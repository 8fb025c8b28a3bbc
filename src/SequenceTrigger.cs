/*
 * Tutorial step that shows a trigger object while enabled. When an OnCustomTriggerEnter message
 * names that same object, it broadcasts NextSequence and hides the trigger; any other object is
 * ignored.
 */
using UnityEngine;

public class SequenceTrigger : MonoBehaviour
{
    public GameObject trigger;

    private void OnEnable()
    {
        Messenger<GameObject>.AddListener("OnCustomTriggerEnter", OnCustomTriggerEnter);
        trigger.SetActive(true);
    }

    private void OnDisable()
    {
        Messenger<GameObject>.RemoveListener("OnCustomTriggerEnter", OnCustomTriggerEnter);
    }

    private void OnCustomTriggerEnter(GameObject touched)
    {
        if (touched == trigger)
        {
            Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
            trigger.SetActive(false);
        }
    }
}
