/*
 * While enabled, sets this object's UILabel to the localized text for the key in each SetTextState
 * message.
 */
using UnityEngine;

public class UITextState : MonoBehaviour {
    private UILabel _label;

    void Awake() {
        _label = GetComponent<UILabel>();
    }

    void OnEnable() {
        Messenger<string>.AddListener("SetTextState", SetTextState);
    }

    void OnDisable() {
        Messenger<string>.RemoveListener("SetTextState", SetTextState);
    }

    void SetTextState(string key) {
        _label.text = Localization.instance.Get(key);
    }
}
