/*
 * Keeps the last submitted text in a static field for infection rows to send, and hides itself on
 * click or when a send completes.
 */
using UnityEngine;

public class UIInfection : MonoBehaviour {

	public static string	currentText;

	private void OnEnable() {
		 Messenger.AddListener("OnCompleteSendInfection", OnClick);
	}

	private void OnDisable() {
		Messenger.RemoveListener("OnCompleteSendInfection", OnClick);
	}

	private void OnClick() {
		gameObject.SetActive(false);
	}

	private void OnSubmit(string inputString) {
		currentText = inputString;
	}
}
