/*
 * Draws debugString in green at the top-left of the screen, and the object survives scene loads.
 */
using UnityEngine;

public class Debugger : MonoBehaviour {

	private string debugString = "EMPTY";
	
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	private void SetString(string str) {
		debugString = str;
	}
	
	void OnGUI() {
		GUI.color = Color.green;
		GUI.Label(new Rect(10, 10, 800, 480), debugString);
	}
}
