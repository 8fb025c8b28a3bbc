/*
 * Takes the SetText message and puts the text on its label.
 */
using UnityEngine;

public class UITutorialText : MonoBehaviour {
	public UILabel label;
	
	void SetText(string text) {
		label.text = text;
	}
}
