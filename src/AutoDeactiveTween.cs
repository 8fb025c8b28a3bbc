/*
 * Counts `time` seconds of scaled frame time in a coroutine, then plays the tween in reverse and
 * deactivates this object once that run finishes.
 */
using UnityEngine;
using System.Collections;

public class AutoDeactiveTween : MonoBehaviour {
    public UITweener tween;

    public float time;
    private float _elapsedTime;
	
	// Use this for initialization
	IEnumerator Start () {
        while (_elapsedTime < time) {
            _elapsedTime += Time.deltaTime;
            yield return null;
        }
        tween.Play(false);
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "DeactiveSelf";
	}

    void DeactiveSelf() {
        gameObject.SetActive(false);
    }
}
