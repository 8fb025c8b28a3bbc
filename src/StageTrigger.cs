/*
 * When any collider enters, sends value to eventReceiver as the method named by message.
 */
using UnityEngine;

public class StageTrigger : MonoBehaviour {

	public string message;
	public GameObject eventReceiver;
	public StageTriggerEvent value;
	
	void OnTriggerEnter(Collider collider) {
		eventReceiver.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
}
