/*
 * Forwards a click as a SendMessage of functionName, with this object as argument, to target or to
 * target and all its descendants. Clicks within 0.5 seconds of the last accepted one are ignored.
 */
using UnityEngine;

public class UIButtonOneClick : MonoBehaviour {
    public GameObject target;
    public string functionName;
    public bool includeChildren = false;

    private float _lastTime = 0;

    void OnClick() {
        // Real time is used so the guard still works when timeScale is 0.
        float t = Time.realtimeSinceStartup;
        if (Mathf.Abs(t - _lastTime) > 0.5f) {
            _lastTime = t;

            if (string.IsNullOrEmpty(functionName)) {
                return;
            }

            // When no target is set, this object becomes the target.
            if (target == null) {
                target = gameObject;
            }

            if (includeChildren) {
                Transform[] transforms = target.GetComponentsInChildren<Transform>();
                for(int i = 0, imax = transforms.Length; i < imax; ++i) {
                    Transform child = transforms[i];
                    child.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
            else {
                target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
