/*
 * On click, sends functionName to target with no argument, if target is set.
 */
using UnityEngine;

public class UITouchEvent : MonoBehaviour {
    public GameObject target;
    public string functionName;

    void OnClick() {
        if (target != null) {
            target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
