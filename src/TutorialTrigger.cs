/*
 * Broadcasts OnCustomTriggerEnter with this object when a collider on the layer named `layer`
 * enters its trigger.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {
    public string layer;

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.layer == LayerMask.NameToLayer(layer)) {
            Messenger<GameObject>.Broadcast("OnCustomTriggerEnter", this.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
