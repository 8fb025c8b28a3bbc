/*
 * Shows its tab page with the background sprite it had at Awake, or hides the page and switches to
 * that sprite name with _grey appended.
 */
using UnityEngine;

public class UITabButton : MonoBehaviour {
    public GameObject tab;

    private UISprite _bg;
    private string _spriteName;

    void Awake() {
        _bg = GetComponentInChildren<UISprite>();
        _spriteName = _bg.spriteName;
    }

    public void EnableTab() {
        tab.SetActive(true);
        _bg.spriteName = _spriteName;
    }

    public void DisableTab() {
        tab.SetActive(false);
        _bg.spriteName = _spriteName + "_grey";
    }
}
