/*
 * Has only an empty Awake, so it adds no runtime behavior.
 */
using UnityEngine;

public class PlatformAndroid : MonoBehaviour {
	
	void Awake() {
		
	}
}
