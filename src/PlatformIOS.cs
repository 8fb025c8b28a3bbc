/*
 * Switches off its own GameObject in Awake, hiding everything beneath it.
 */
using UnityEngine;

public class PlatformIOS : MonoBehaviour {

	void Awake() {
		gameObject.SetActive(false);
	}
}
