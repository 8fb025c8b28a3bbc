/*
 * The first click turns off this object's collider, so the button ignores further clicks until the
 * object is enabled again.
 */
using UnityEngine;

public class UIButtonDisable : MonoBehaviour {
    private Collider _collider;

    void Awake() {
        _collider = this.collider;
    }

    void OnEnable() {
        if (_collider != null) {
            _collider.enabled = true;
        }
    }

    void OnClick() {
        if (_collider != null) {
            _collider.enabled = false;
        }
    }
}
