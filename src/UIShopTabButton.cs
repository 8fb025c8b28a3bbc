/*
 * Shows or hides a shop tab's info, page and outline. Enabling replays the button tween from its
 * start and plays the icon tween; disabling stops both and resets the icon tween.
 */
using UnityEngine;

public class UIShopTabButton : MonoBehaviour {
    public UITweener tweenButton;
    public UITweener tweenIcon;
    public GameObject info;
    public GameObject tab;
    public GameObject outline;

    public void EnableTab() {
        info.SetActive(true);
        tab.SetActive(true);
        outline.SetActive(true);        
        tweenButton.Reset();
        tweenButton.Play(true);
        tweenIcon.Play(true);
    }

    public void DisableTab() {
        info.SetActive(false);
        tab.SetActive(false);
        outline.SetActive(false);
        tweenButton.enabled = false;
        tweenIcon.Reset();        
        tweenIcon.enabled = false;
    }
}
