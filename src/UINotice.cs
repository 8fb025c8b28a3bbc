/*
 * Shared notice dialog offering OK or Yes/No, reached through the lazily created instance
 * property. Show activates it and sets the labels and buttons, and each button handler hides the
 * dialog before running its callback. Because OnEnable clears the callbacks, callers set them
 * after Show.
 */
using UnityEngine;

public class UINotice : MonoBehaviour {
    public enum Mode {
        OK, YesNo
    }

    public delegate void voidDelegate();

    public voidDelegate onClickOK;
    public voidDelegate onClickYes;
    public voidDelegate onClickNo;

    public UILabel labelTitle;
    public UILabel labelText;
    public GameObject buttonOK;
    public GameObject buttonYes;
    public GameObject buttonNo;

    private bool deactiveSelf = false;

    private static UINotice _instance;
    /// <summary>
    /// Looks for a UINotice already in the scene first, and loads the GUI/UI Notice prefab only
    /// when none is found. The created object persists across scene loads.
    /// </summary>
    public static UINotice instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(UINotice)) as UINotice;
                if (_instance == null) {
                    GameObject go = Instantiate(Resources.Load("GUI/UI Notice")) as GameObject;
                    _instance = go.GetComponent<UINotice>();
                    DontDestroyOnLoad(go);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clearing on every activation means a handler from an earlier showing never fires.
    /// </summary>
    void OnEnable() {
        onClickOK = null;
        onClickYes = null;
        onClickNo = null;
    }
    
    public void Show(string title, string text, Mode mode) {
        this.gameObject.SetActive(true);

        labelTitle.text = title;
        labelText.text = text;

        switch (mode) {
            case Mode.OK:
                buttonOK.SetActive(true);
                buttonYes.SetActive(false);
                buttonNo.SetActive(false);
                break;
            case Mode.YesNo:
                buttonOK.SetActive(false);
                buttonYes.SetActive(true);
                buttonNo.SetActive(true);
                break;
        }
    }

    public void Hide() {        
        this.gameObject.SetActive(false);
    }

    void OnClickOK() {        
        // Hiding comes before the callback, so a callback that calls Show again leaves the dialog
        // visible.
        this.gameObject.SetActive(false);

        if (onClickOK != null) {
            onClickOK();
        }
    }

    void OnClickYes() {
        this.gameObject.SetActive(false);
        
        if (onClickYes != null) {
            onClickYes();
        }
    }

    void OnClickNo() {
        this.gameObject.SetActive(false);

        if (onClickNo != null) {
            onClickNo();
        }
    }
}
