/*
 * Shows or hides a tutorial text object on Messenger broadcasts, listening only while enabled. The
 * text reaches the object through a SetText message that need not be handled.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour {
	public GameObject tutorialText;

	void OnEnable() {
		Messenger<string>.AddListener("ShowTutorialText", ShowTutorialText);
		Messenger.AddListener("HideTutorialText", HideTutorialText);
	}
	
	void OnDisable() {
		Messenger<string>.RemoveListener("ShowTutorialText", ShowTutorialText);
		Messenger.RemoveListener("HideTutorialText", HideTutorialText);
	}

	void ShowTutorialText(string text) {		
		tutorialText.SetActive(true);		
		tutorialText.SendMessage("SetText", text, SendMessageOptions.DontRequireReceiver);
	}
	
	void HideTutorialText() {		
		tutorialText.SetActive(false);		
	}
}
