/*
 * Relays trigger entry to eventReceiver's OnTriggerEnter with the entering collider.
 */
using UnityEngine;

public class TriggerMessage : MonoBehaviour {

	public GameObject eventReceiver;
	
	void OnTriggerEnter(Collider collider) {
		eventReceiver.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
	}
}
