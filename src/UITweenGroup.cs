/*
 * Plays every tween in the group in one direction at once. Only the first tween reports
 * completion, by calling functionName on eventReceiver.
 */
using UnityEngine;

public class UITweenGroup : IgnoreTimeScale {
    public UITweener[] tweenGroups;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration;
    public GameObject eventReceiver;
    public string functionName;

    public void Play(bool forward) {
        if (tweenGroups.Length > 0) {
            for (int i = 0; i < tweenGroups.Length; i++) {
                tweenGroups[i].enabled = true;
                tweenGroups[i].Play(forward);
            }
            tweenGroups[0].eventReceiver = eventReceiver;
            tweenGroups[0].callWhenFinished = functionName;
        }
    }
}
