/*
 * Enables the confirm button only while both checkboxes are checked; confirming hides this panel.
 */
using UnityEngine;

public class UIAgreement : MonoBehaviour {
    public UICheckbox checkLeft;
    public UICheckbox checkRight;
    public UIButton btnConfirm;

	// Use this for initialization
	void Start () {
	}

    public void OnClickConfirm() {
        Debug.Log("Login Show Banner()");
        this.gameObject.SetActive(false);
    }

    public void OnClickAgreemnet() {
        // Both boxes are rechecked on every call, so unchecking either one disables confirm again.
        if (checkLeft.isChecked && checkRight.isChecked) {
            btnConfirm.isEnabled = true;
        }
        else {
            btnConfirm.isEnabled = false;
        }
    }
}
