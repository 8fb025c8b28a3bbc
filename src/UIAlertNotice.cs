/*
 * Alert dialog with one or two buttons. Show fills the labels and chooses the button layout, and
 * each button handler runs its optional callback and then destroys the dialog object. Because
 * OnEnable clears the callbacks, they must be assigned after the object becomes active.
 */
using UnityEngine;

public class UIAlertNotice : MonoBehaviour {
    public enum Mode {
        OneButton, TwoButton
    }

    public delegate void voidDelegate();

    public voidDelegate onClickOneButton;
    public voidDelegate onClickTwoButton1;
    public voidDelegate onClickTwoButton2;

    public UILabel labelTitle;
    public UILabel labelText;
    public GameObject buttonOne;
    public GameObject buttonTwo1;
    public GameObject buttonTwo2;

    private bool deactiveSelf = false;

    /// <summary>
    /// Callbacks from an earlier showing must not carry over into this one.
    /// </summary>
    void OnEnable() {
        onClickOneButton = null;
        onClickTwoButton1 = null;
        onClickTwoButton2 = null;
    }

    /// <summary>
    /// btnText2 is used only in TwoButton mode. Each button's text goes to the first UILabel found
    /// under that button.
    /// </summary>
    public void Show(string title, string text, Mode mode, string btnText1, string btnText2 = "") {
        this.gameObject.SetActive(true);

        labelTitle.text = title;
        labelText.text = text;

        switch (mode) {
            case Mode.OneButton:
                buttonOne.SetActive(true);
                buttonOne.GetComponentInChildren<UILabel>().text = btnText1;
                buttonTwo1.SetActive(false);
                buttonTwo2.SetActive(false);
                break;
            case Mode.TwoButton:
                buttonOne.SetActive(false);
                buttonTwo1.SetActive(true);
                buttonTwo2.SetActive(true);
                buttonTwo1.GetComponentInChildren<UILabel>().text = btnText1;
                buttonTwo2.GetComponentInChildren<UILabel>().text = btnText2;
                break;
        }
    }

    public void Hide() {
        // This destroys the object rather than deactivating it, so this dialog cannot be shown
        // again afterwards.
        Destroy(this.gameObject);
    }

    void OnClickOneButton() {
        if (onClickOneButton != null) {
            onClickOneButton();
        }
        
        Destroy(this.gameObject);
    }
    
    void OnClickTwoButton1() {
        if (onClickTwoButton1 != null) {
            onClickTwoButton1();
        }

        Destroy(this.gameObject);
    }
    
    void OnClickTwoButton2() {
        if (onClickTwoButton2 != null) {
            onClickTwoButton2();
        }

        Destroy(this.gameObject);
    }
}
