/*
 * On click, plays the tween in reverse and destroys the object when it ends, or destroys it
 * immediately without a tween.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour {
	public UITweener tween;
	
	void OnClick() {
		if (tween != null) {
			tween.Play(false);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "DestroySelf";
		}
		else {
			Destroy(gameObject);
		}
	}
	
	void DestroySelf() {
		Destroy(gameObject);
	}
}
