/*
 * Asks the server for new mail each time this object is enabled.
 */
using UnityEngine;

public class UIButtonMail : MonoBehaviour {

	private void OnEnable() {
		ZombieServer.instance.RequestNewMail();
	}
}
