/*
 * On an NGUI click, plays the given tween in reverse and deactivates the object when it finishes,
 * or deactivates it at once if no tween is set.
 */
using UnityEngine;

public class DeactiveOnClick : MonoBehaviour {
	public UITweener tween;
	
	void OnClick() {
		if (tween != null) {
			tween.Play(false);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "DeactiveSelf";
		}
		else {
			gameObject.SetActive(false);
		}
	}
	
	void DeactiveSelf() {
		gameObject.SetActive(false);
	}
}
